using System;

namespace Ied.Protocols.Iec104
{
    /// <summary>
    /// Апро формата S.
    /// </summary>
    public class AcpiFormatS : Acpi
    {
        private ushort nr;

        public override AcpiFormat Format
        {
            get { return AcpiFormat.FormatS; }
        }

        /// <summary>
        /// Номер приёма.
        /// </summary>
        public ushort ReceivedNumber
        {
            get { return nr; }
        }


        public AcpiFormatS(byte[] data, int index)
        {
            if (GetFormat(data, index) != Format)
            {
                throw new InvalidOperationException("Неверный формат ACPI");
            }

            for (int i = 0; i < Packet.Length; i++)
            {
                Packet[i] = data[index + i];
            }

            // The number sits in the upper 15 bits, so the raw word is halved. Example: raw 0x000A
            // gives 5.
            nr = (ushort)(BitConverter.ToUInt16(Packet, 2) / 2);
        }

        /// <summary>
        /// Номер приёма (0...2^15).
        /// </summary>
        /// <param name="receivedNumber"></param>
        public AcpiFormatS(int receivedNumber) :this((ushort)receivedNumber)
        {

        }

        /// <summary>
        /// Номер приёма (0...2^15).
        /// </summary>
        /// <param name="receivedNumber"></param>
        public AcpiFormatS(ushort receivedNumber)
        {
            SetReceivedNumber(receivedNumber);
        }


        /// <summary>
        /// Values of 32768 and above are replaced by 0 (2 &lt;&lt; 14 is 32768). Stored doubled so
        /// bit 0 stays free.
        /// </summary>
        private void SetReceivedNumber(ushort value)
        {
            if (value < (2 << 14))
            {
                nr = value;
            }
            else
            {
                nr = 0;
            }

            BitConverter.GetBytes((ushort)(nr * 2)).CopyTo(Packet, 2);
            // Sets the format bits in byte 0 so GetFormat reads it back as S.
            Packet[0] |= (byte)Format;
        }
    }
}
