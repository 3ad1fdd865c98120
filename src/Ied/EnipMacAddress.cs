using System;

namespace Ied
{
    /// <summary>
    /// Аппаратный адрес прибора ЭНИП-2
    /// </summary>
    public class EnipMacAddress
    {
        /// <summary>
        /// Second byte of every address this class reads or writes.
        /// </summary>
        private const Byte Type = 0xE1;

        /// <summary>
        /// Месяц выпуска прибора ЭНИП-2
        /// </summary>
        public Int32 ProductionMonth { get; set; }

        /// <summary>
        /// Год выпуска прибора ЭНИП-2
        /// </summary>
        public Int32 ProductionYear { get; set; }

        /// <summary>
        /// Серийный номер прибора ЭНИП-2
        /// </summary>
        public UInt32 SerialNumber { get; set; }

        /// <summary>
        /// Дата выпуска прибора (первое число месяца выпуска)
        /// </summary>
        public DateTime ProductionDate
        {
            get
            {
                // Throws if ProductionMonth is outside 1 to 12.
                return new DateTime(this.ProductionYear, this.ProductionMonth, 1);
            }
            set
            {
                this.ProductionYear = value.Year;
                this.ProductionMonth = value.Month;
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EnipMacAddress"/>.
        /// </summary>
        public EnipMacAddress()
        {
            this.ProductionMonth = DateTime.Now.Month;
            this.ProductionYear = DateTime.Now.Year;
            // MaxValue means the serial number is not set. ToString prints "??" and GetBytes
            // refuses to produce bytes.
            this.SerialNumber = UInt32.MaxValue;
        }

        /// <summary>
        /// Приведение типа INT32 в строку шестнадцатерично-кодированного числа.
        /// </summary>
        /// <param name="value">Число которое выводит.</param>
        /// <returns>Текстовое представление шестнадцатерично-кодированного числа.</returns>
        private static String MakeHexString(Int32 value)
        {
            // Pads to at least two hex digits. Values above 0xFF produce more digits.
            return System.Convert.ToString(value, 16).ToUpper().PadLeft(2, '0');
        }

        /// <summary>
        /// Строкове отображение mac-адреса, для включения в умолчальную настройку прибора.
        /// </summary>
        /// <returns>Строковое представление хексовых кодов.</returns>
        public override string ToString()
        {
            String productionMonth = MakeHexString(this.ProductionMonth);
            // Takes the last two digits of the year, for example 2023 gives 23, which is "17" in
            // hex.
            String productionYear = MakeHexString(this.ProductionYear % 100 & 0xFF);

            if (this.SerialNumber != UInt32.MaxValue)
            {
                // BitConverter follows the machine's byte order. On little-endian hardware
                // serial[1] and serial[0] are the low 16 bits, high byte first.
                Byte[] serial = BitConverter.GetBytes(this.SerialNumber);

                String serial3 = MakeHexString(serial[1]);
                String serial4 = MakeHexString(serial[0]);

                return String.Format("00.E1.{0}.{1}.{2}.{3}", productionMonth, productionYear, serial3, serial4);
            }

            return String.Format("00.E1.{0}.{1}.??.??", productionMonth, productionYear);
        }

        /// <summary>
        /// Преобразует адрес в массив байтов для записи в прибор
        /// </summary>
        /// <returns>Адрес как массив байтов.</returns>
        public Byte[] GetBytes()
        {
            if (this.SerialNumber == UInt32.MaxValue)
                throw new InvalidOperationException("Нельзя записать MAC-адрес, если не задан серийный номер ЭНИП");

            Byte[] value = new Byte[6];

            Byte[] serial = BitConverter.GetBytes(this.SerialNumber);

            // value[0] stays 0, which matches the 0x00 check in RestoreFromBinaryData.
            value[1] = Type;
            value[2] = (Byte)this.ProductionMonth;
            // The modulus is 1000 here, while ToString uses 100. For a year such as 2023 the
            // result is 23 both times, because 1000 keeps 23 and the mask keeps it within a byte.
            value[3] = (Byte)(this.ProductionYear % 1000 & 0xFF);
            value[4] = serial[1];
            value[5] = serial[0];

            return value;
        }

        /// <summary>
        /// Разбирает адрес полученный от устройства в массиве байтов.
        /// </summary>
        /// <param name="value">Байты из которых производится разбор адреса.</param>
        /// <param name="index">Сдвиг в байтах до данных.</param>
        public void RestoreFromBinaryData(Byte[] value, Int32 index)
        {
            // The first two bytes must be 00 and E1. Anything else is rejected before any field is
            // changed.
            if (value[index + 0] != 0x00 || value[index + 1] != Type)
                throw new InvalidOperationException("Массив данных не соответствует формату MAC-адреса ЭНИП");
            index += 2;

            this.ProductionMonth = value[index];
            index += 1;
            // The year is stored as an offset from 2000, so this reverses GetBytes only for years
            // from 2000 to 2255.
            this.ProductionYear = 2000 + value[index];
            index += 1;

            // Only 16 bits of the serial number are stored, big-endian. A serial above 65535 does
            // not survive a write and read back.
            this.SerialNumber = (UInt32)((value[index] << 8) | value[index + 1]);
        }
    }
}
