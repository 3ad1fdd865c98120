/*
 * The I-format control field of a 104 frame, which holds the send and receive sequence numbers.
 * The parsing constructor copies four bytes and halves each 16-bit field to drop the low bit. The
 * building constructors store each number doubled, so bit 0 stays clear, which is how GetFormat
 * recognises I-format.
 */
using System;

namespace Ied.Protocols.Iec104
{
    public class AcpiFormatI : Acpi
    {
        private ushort ns;
        private ushort nr;

        public override AcpiFormat Format
        {
            get { return AcpiFormat.FormatI; }
        }

        /// <summary>
        /// Номер передачи.
        /// </summary>
        public ushort SentNumber
        {
            get { return ns; }
        }

        /// <summary>
        /// Номер приёма.
        /// </summary>
        public ushort ReceivedNumber
        {
            get { return nr; }
        }


        public AcpiFormatI(byte[] data, int index)
        {
            if (GetFormat(data, index) != Format)
            {
                throw new InvalidOperationException("Неверный формат ACPI");
            }

            for (int i = 0; i < Packet.Length; i++)
            {
                Packet[i] = data[index + i];
            }

            // On a little-endian machine, the bytes 0x0A 0x00 give 10 / 2 = 5.
            ns = (ushort)(BitConverter.ToUInt16(Packet, 0) / 2);
            nr = (ushort)(BitConverter.ToUInt16(Packet, 2) / 2);
        }

        /// <summary>
        /// Casting int to ushort keeps only the low 16 bits; for example, 65537 becomes 1 before
        /// the range check.
        /// </summary>
        public AcpiFormatI(int sentNumber, int receivedNumber) :this((ushort)sentNumber,(ushort)receivedNumber)
        {
        }

        public AcpiFormatI(ushort sentNumber, ushort receivedNumber)
        {
            SetSentNumber(sentNumber);
            SetReceivedNumber(receivedNumber);
        }


        /// <summary>
        /// Out-of-range values (32768 and up) become 0. Doubling leaves bit 0 clear, which marks
        /// the frame as I-format.
        /// </summary>
        private void SetSentNumber(ushort value)
        {
            // Doubling 32767 gives 65534, which still fits in 16 bits.
            if (value < (2 << 14))
            {
                ns = value;
            }
            else
            {
                ns = 0;
            }

            BitConverter.GetBytes((ushort)(ns * 2)).CopyTo(Packet, 0);
        }

        /// <summary>
        /// The same range rule as the send number, written to bytes 2 and 3.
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
        }
    }
}
