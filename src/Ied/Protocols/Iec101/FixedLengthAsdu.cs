/*
 * The two-byte control and address pair carried by the fixed-length FT1.2 frame. It is either
 * built with defaults for a request or read from two bytes of a received frame.
 */
using System;

namespace Ied.Protocols.Iec101
{
    public class FixedLengthAsdu
    {
        private byte _command = 0x4a;
        private byte _address = 0x01;

        /// <summary>
        /// Команда (функция, подфункция).
        /// </summary>
        public byte Command
        {
            get { return _command; }
        }


        public FixedLengthAsdu()
        {

        }

        /// <summary>
        /// There is no bounds check, so index + 1 must lie inside data.
        /// </summary>
        public FixedLengthAsdu(byte[] data, int index)
        {
            _command = data[index];
            _address = data[index + 1];
        }


        /// <summary>
        /// Массив байтов ASDU.
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            var result = new Byte[] { _command, _address};
            return result;
        }
    }
}
