/*
 * Converts between .NET values and Modbus register bytes, which are sent high byte first. Each
 * method rearranges the bytes into the order BitConverter expects before calling it, so the
 * results assume a little-endian machine. A 32-bit value spans two registers. WordOrder picks
 * which register comes first, and the overloads without it use LowFirst.
 */
using System;

namespace Ied.Protocols.Modbus
{
    /// <summary>
    /// Преобразование данных Modbus.
    /// </summary>
    public class ModbusBitConverter
    {
        /// <summary>
        /// Reads the low byte of a register, and only exactly 1 counts as true; for example, 0x00
        /// 0x02 is false.
        /// </summary>
        public static bool ToBool(byte[] value, int startIndex)
        {
            return value[startIndex + 1] == 0x01;
        }

        /// <summary>
        /// Returns the low byte and ignores the high byte at startIndex.
        /// </summary>
        public static byte ToByte(byte[] value, int startIndex)
        {
            return value[startIndex + 1];
        }

        public static ushort ToUInt16(byte[] value, int startIndex)
        {
            // Example: the bytes 0x12 0x34 give 0x1234.
            return BitConverter.ToUInt16(new [] {value[startIndex + 1], value[startIndex]}, 0);
        }

        public static short ToInt16(byte[] value, int startIndex)
        {
            return BitConverter.ToInt16(new [] {value[startIndex + 1], value[startIndex]}, 0);
        }

        public static uint ToUInt32(byte[] value, int startIndex, WordOrder wordOrder)
        {
            if (wordOrder == WordOrder.LowFirst)
            {
                // With LowFirst, the first register holds the low 16 bits; for example, 0x00 0x01
                // 0x00 0x00 gives 1.
                return BitConverter.ToUInt32(new[] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] }, 0);
            }
            else
            {
                // Any other WordOrder reads all four bytes as big-endian; for example, 0x00 0x00
                // 0x00 0x01 gives 1.
                return BitConverter.ToUInt32(new [] {value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex]}, 0);
            }
        }

        public static uint ToUInt32(byte[] value, int startIndex)
        {
            return ToUInt32(value, startIndex, WordOrder.LowFirst);
        }

        public static int ToInt32(byte[] value, int startIndex, WordOrder wordOrder)
        {
            if (wordOrder == WordOrder.LowFirst)
            {
                return BitConverter.ToInt32(new[] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] }, 0);
            }
            else
            {
                return BitConverter.ToInt32(new[] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] }, 0);
            }
        }

        public static int ToInt32(byte[] value, int startIndex)
        {
            return ToInt32(value, startIndex, WordOrder.LowFirst);
        }

        public static float ToSingle(byte[] value, int startIndex, WordOrder wordOrder)
        {
            if (wordOrder == WordOrder.LowFirst)
            {
                // Uses the same reordering as ToUInt32, then reads the bits as an IEEE 754 single.
                return BitConverter.ToSingle(new byte[] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] }, 0);
            }
            else
            {
                return BitConverter.ToSingle(new byte[] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] }, 0);
            }
        }

        public static float ToSingle(byte[] value, int startIndex)
        {
            return ToSingle(value, startIndex, WordOrder.LowFirst);
        }

        public static byte[] GetBytes(bool value)
        {
            // Writes a register with high byte 0 and low byte 1 or 0, the reverse of ToBool.
            return new byte[] { 0x00, (byte)(value ? 0x01 : 0x00) };
        }

        public static byte[] GetBytes(byte value)
        {
            return new byte[] { 0x00, value };
        }

        public static byte[] GetBytes(short value)
        {
            byte[] arg = BitConverter.GetBytes(value);
            // Example: 0x1234 becomes 0x12 0x34.
            return new [] {arg[1], arg[0]};
        }

        public static byte[] GetBytes(ushort value)
        {
            byte[] arg = BitConverter.GetBytes(value);
            return new [] {arg[1], arg[0]};
        }

        public static byte[] GetBytes(uint value, WordOrder wordOrder)
        {
            byte[] arg = BitConverter.GetBytes(value);

            if (wordOrder == WordOrder.LowFirst)
            {
                // Example: 1 with LowFirst becomes 0x00 0x01 0x00 0x00, with the low register
                // first.
                return new [] {arg[1], arg[0], arg[3], arg[2]};
            }
            else
            {
                return new [] {arg[3], arg[2], arg[1], arg[0]};
            }
        }

        public static byte[] GetBytes(int value, WordOrder wordOrder)
        {
            byte[] arg = BitConverter.GetBytes(value);

            if (wordOrder == WordOrder.LowFirst)
            {
                return new[] { arg[1], arg[0], arg[3], arg[2] };
            }
            else
            {
                return new[] { arg[3], arg[2], arg[1], arg[0] };
            }
        }

        public static byte[] GetBytes(float value, WordOrder wordOrder)
        {
            byte[] arg = BitConverter.GetBytes(value);

            if (wordOrder == WordOrder.LowFirst)
            {
                // Uses the same layout as the integer overloads, so ToSingle with the same
                // WordOrder reads the value back.
                return new[] { arg[1], arg[0], arg[3], arg[2] };
            }
            else
            {
                return new[] { arg[3], arg[2], arg[1], arg[0] };
            }
        }
    }
}
