/*
 * The U-format control field. The command sits in the upper six bits of the first byte and the
 * format in the low two bits. When built, the other three bytes stay zero.
 */
using System;

namespace Ied.Protocols.Iec104
{
    /// <summary>
    /// АПРО формата U.
    /// </summary>
    public class AcpiFormatU : Acpi
    {
        private AcpiFormatUCommand _command;

        public override AcpiFormat Format
        {
            get { return AcpiFormat.FormatU; }
        }

        /// <summary>
        /// Функция управления.
        /// </summary>
        public AcpiFormatUCommand Command
        {
            get { return _command; }
        }


        public AcpiFormatU(byte[] data, int index)
        {
            if (GetFormat(data, index) != Format)
            {
                throw new InvalidOperationException("Неверный формат ACPI");
            }

            for (int i = 0; i < Packet.Length; i++)
            {
                Packet[i] = data[index + i];
            }

            // Masking with 0xfc removes the format bits. Command then equals the value given to
            // SetCommand whenever that value had its two low bits clear.
            _command = (AcpiFormatUCommand)(Packet[0] & 0xfc);
        }

        public AcpiFormatU(AcpiFormatUCommand command)
        {
            SetCommand(command);
        }


        private void SetCommand(AcpiFormatUCommand value)
        {
            _command = value;
            Packet[0] = (byte)_command;
            Packet[0] |= (byte)Format;
        }
    }
}
