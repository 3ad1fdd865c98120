/*
 * Represents the application data unit carried by the FT1.2 and 104 frames: a 9-byte header (type,
 * structure classifier, cause of transmission, station address and a 16-bit subfunction) followed
 * by optional data. An Asdu is either parsed from a received frame by the analyzers or built for a
 * request and written out by GetBytes. Both directions use the same fixed offsets.
 */
using System;

namespace Ied.Protocols.Iec101
{
    public class Asdu
    {
        /// <summary>
        /// Size of the header; data always starts at this offset.
        /// </summary>
        public const byte ControlLength = 9;
        /// <summary>
        /// Defaults used when building a request; parsing overwrites them.
        /// </summary>
        private byte typeId = 0xa0;
        private byte varStructClassifier = 0x01;
        private byte[] _data;
        private byte _stationAddress = 0x01;
        private COT _cot;
        private SubFunction _subFunction;

        /// <summary>
        /// Причина передачи.
        /// </summary>
        public COT COT
        {
            get { return _cot; }
        }

        /// <summary>
        /// Подфункция.
        /// </summary>
        public SubFunction SubFunction
        {
            get { return _subFunction; }
        }

        /// <summary>
        /// Адрес станции.
        /// </summary>
        public byte StationAddress
        {
            get { return _stationAddress; }
        }

        /// <summary>
        /// Данные.
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Длина блока.
        /// </summary>
        public byte Length
        {
            // The result fits in a byte only while the data is at most 246 bytes, since 246 + 9 =
            // 255.
            get
            {
                if (_data != null)
                {
                    return (byte)(_data.Length + ControlLength);
                }

                return ControlLength;
            }
        }


        /// <summary>
        /// Получить объект класса из потока байтов.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        public Asdu(byte[] data, int index, int length)
        {
            // Requires at least 8 bytes after index, or length bytes if that is larger, so the
            // subfunction at index + 6 and index + 7 can be read. A length of 9 or less leaves
            // Data null.
            if (index < 0 || data.Length - index < Math.Max(length, 8))
            {
                throw new InvalidOperationException("Неверная длина ASDU");
            }

            typeId = data[index];
            varStructClassifier = data[index + 1];

            _cot = (COT)data[index + 2];
            _stationAddress = data[index + 4];
            // Read in machine byte order through BitConverter, which matches how GetBytes writes
            // it.
            _subFunction = (SubFunction)BitConverter.ToUInt16(data, index + 6);

            if (length > ControlLength)
            {
                _data = new byte[length - ControlLength];

                for (int i = 0; i < _data.Length; i++)
                {
                    _data[i] = data[i + index + ControlLength];
                }
            }
        }

        /// <summary>
        /// Data stays null here, so Length is 9.
        /// </summary>
        public Asdu(byte stationAddress, COT cot, SubFunction subFunction)
        {
            _stationAddress = stationAddress;
            _cot = cot;
            _subFunction = subFunction;
        }

        public Asdu(byte stationAddress, COT cot, SubFunction subFunction, byte[] data) : this(stationAddress, cot, subFunction)
        {
            // The given array is stored by reference, not copied.
            _data = data;
        }


        /// <summary>
        /// Массив байтов ASDU.
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            // Bytes 3, 5, 7 and 8 are left zero; byte 7 is the high subfunction byte unless
            // BitConverter fills it.
            var result = new Byte[Length];
            result[0] = typeId;
            result[1] = varStructClassifier;
            result[2] = (byte)_cot;
            result[4] = _stationAddress;
            BitConverter.GetBytes((ushort)_subFunction).CopyTo(result, 6);

            if (_data != null)
            {
                _data.CopyTo(result, ControlLength);
            }

            return result;
        }
    }
}
