using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ied
{
    /// <summary>
    /// Представляет класс конфигурации порта прибора ЭНИП-2.
    /// </summary>
    public class EnipPortConfiguration
    {
        /// <summary>
        /// The device exchanges the baud rate as an index into this table. The order of the entries
        /// defines the wire encoding.
        /// </summary>
        private static ReadOnlyCollection<Int32> baudRates = new ReadOnlyCollection<Int32>(new Int32[] { 38400, 19200, 9600, 4800, 2400, 1200 });

        private UInt16 address = 1;
        /// <summary>
        /// Index 1 makes 19200 the default.
        /// </summary>
        private byte baudRateIndex = 1;
        private Byte protocol = 0;

        /// <summary>
        /// Адрес порта
        /// </summary>
        public UInt16 Address
        {
            get { return address; }
            set
            {
                // Values outside 1 to 253 are silently ignored and the old address is kept.
                if (value > 0 && value < 254)
                    address = value;
            }
        }

        /// <summary>
        /// Скорость обмена
        /// </summary>
        public Int32 BaudRate
        {
            get { return baudRates[this.baudRateIndex]; }
            set
            {
                // A baud rate that is not in the table is ignored and the previous index is kept.
                for (Byte i = 0; i < baudRates.Count; i++)
                {
                    if (baudRates[i] == value)
                    {
                        this.baudRateIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Измерительный протокол
        /// </summary>
        public ProtocolType Protocol
        {
            get { return (ProtocolType)this.protocol; }
            set { this.protocol = (Byte)value; }
        }

        /// <summary>
        /// Унаращивает и устанавливает значения из служебного протокола прибора.
        /// </summary>
        /// <param name="data">Байты, полученные из служебного протокола прибора.</param>
        /// <param name="index">Сдвиг до информации о конфигурации порта.</param>
        public void RestoreFromBinaryData(Byte[] data, Int32 index)
        {
            // Raw values are stored without the checks done by the setters. An index above 5 makes
            // the BaudRate getter throw.
            this.address = BitConverter.ToUInt16(data, index);
            index += 2;
            this.baudRateIndex = data[index];
            ++index;
            this.protocol = data[index];
            ++index;
        }

        /// <summary>
        /// Конвертация значений конфигурации порта в байты.
        /// </summary>
        /// <returns>Конфигурация порта как массив байтов.</returns>
        public Byte[] GetBytes()
        {
            // Four-byte layout: address (2 bytes, machine byte order), baud rate index, protocol.
            // RestoreFromBinaryData reads the same layout.
            Byte[] bytes = new Byte[4];
            Int32 start = 0;

            BitConverter.GetBytes(this.address).CopyTo(bytes, start);
            start += 2;

            bytes[2] = this.baudRateIndex;
            ++start;

            bytes[3] = this.protocol;
            ++start;

            return bytes;
        }
    }
}
