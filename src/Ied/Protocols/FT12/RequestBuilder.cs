/*
 * Builds outgoing frames in two layouts: a variable-length frame that wraps an Asdu, and a
 * five-byte fixed-length frame that wraps a FixedLengthAsdu. Each constructor fills the whole
 * packet once, including a byte-sum checksum from SolvoZa.ByteSum and the 0x16 end marker.
 * GetBytes then hands out that array.
 */
using System;
using Ied.Protocols.Iec101;

namespace Ied.Protocols.FT12
{
    public class RequestBuilder : IRequestBuilder
    {
        /// <summary>
        /// Заголовок кадра переменной длины.
        /// </summary>
        private const byte VariableLengthPacketHeader = 0x68;
        /// <summary>
        /// Заголовок кадра фиксированной длины.
        /// </summary>
        private const byte FixedLengthPacketHeader = 0x10;
        /// <summary>
        /// Конец кадра.
        /// </summary>
        private const byte EndOfPacket = 0x16;
        private byte[] packet;

        /// <summary>
        /// Кадр переменной длины.
        /// </summary>
        /// <param name="asdu"></param>
        public RequestBuilder(Asdu asdu)
        {
            // The length byte counts the two bytes at indexes 4 and 5 plus the ASDU. For example,
            // an ASDU without data is 9 bytes, so the length is 11 and the packet is 17 bytes:
            // four header bytes, 11 counted bytes, the checksum and the end marker.
            byte length = (byte)(asdu.Length + 2);
            packet = new byte[length + 6];
            packet[0] = VariableLengthPacketHeader;
            packet[1] = length;
            packet[2] = length;
            packet[3] = VariableLengthPacketHeader;
            packet[4] = 0x43;
            packet[5] = 0x01;
            asdu.GetBytes().CopyTo(packet, 6);
            // The checksum runs over the counted bytes, starting at index 4, and is placed just
            // before the end marker.
            packet[packet.Length - 2] = SolvoZa.ByteSum.CalcSum(packet, 4, length);
            packet[packet.Length - 1] = EndOfPacket;
        }

        /// <summary>
        /// Кадр фиксированной длины.
        /// </summary>
        /// <param name="fixedAsdu"></param>
        public RequestBuilder(FixedLengthAsdu fixedAsdu)
        {
            packet = new byte[5];
            packet[0] = FixedLengthPacketHeader;
            fixedAsdu.GetBytes().CopyTo(packet, 1);
            // The checksum covers only the two ASDU bytes at indexes 1 and 2.
            packet[3] = SolvoZa.ByteSum.CalcSum(packet, 1, 2);
            packet[4] = EndOfPacket;
        }


        /// <summary>
        /// Returns the internal array itself, so changes made by a caller also show up in later
        /// calls.
        /// </summary>
        public byte[] GetBytes()
        {
            return packet;
        }
    }
}
