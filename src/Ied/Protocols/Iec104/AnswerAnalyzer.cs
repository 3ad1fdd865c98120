/*
 * Parses a received 104 frame. Byte 1 holds the length of everything after the first two bytes,
 * and bytes 2 to 5 hold the control field. The format from GetFormat picks the control class. Only
 * I-format frames carry an Asdu; otherwise Asdu stays null.
 */
using System;
using Ied.Protocols.Iec101;

namespace Ied.Protocols.Iec104
{
    /// <summary>
    /// Анализ ответного пакета.
    /// </summary>
    public class AnswerAnalyzer
    {
        private Acpi acpi;
        private Asdu asdu;


        public Acpi Acpi { get { return acpi; } }

        public Asdu Asdu { get { return asdu; } }


        public AnswerAnalyzer(byte[] data)
        {
            // Rejects a frame that is shorter than the two header bytes plus the control field, or
            // whose length byte claims more bytes than were received.
            if (data.Length < 2 + Iec104.Acpi.Length || data[1] + 2 > data.Length)
            {
                throw new InvalidOperationException("Неверная длина кадра");
            }

            AcpiFormat format = Iec104.Acpi.GetFormat(data, 2);

            switch (format)
            {
                case AcpiFormat.FormatS:
                    acpi = new AcpiFormatS(data, 2);
                    break;
                case AcpiFormat.FormatU:
                    acpi = new AcpiFormatU(data, 2);
                    break;
                case AcpiFormat.FormatI:
                    acpi = new AcpiFormatI(data, 2);
                    // The ASDU length is the frame length minus the four control bytes.
                    asdu = new Asdu(data, 6, data[1] - Iec104.Acpi.Length);
                    break;
            }
        }
    }
}
