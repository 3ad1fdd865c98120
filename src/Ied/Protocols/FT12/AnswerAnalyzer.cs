/*
 * Parses the ASDU of a received variable-length frame. The ASDU starts at byte 6, and its size is
 * the length byte minus the two bytes at indexes 4 and 5.
 */
using Ied.Protocols.Iec101;

namespace Ied.Protocols.FT12
{
    public class AnswerAnalyzer
    {
        public Asdu Asdu { get; private set; }

        public AnswerAnalyzer(byte[] data)
        {
            Asdu = new Asdu(data, 6, data[1] - 2);
        }
    }
}
