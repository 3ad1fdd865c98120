using System;
using System.Collections.ObjectModel;

namespace Ied
{
    /// <summary>
    /// Представляет класс информации из служебного протокола, содержащим настройки всего прибора ЭНИП-2 .
    /// </summary>
    public class EnipServiceConfiguration
    {
        private Byte ElementsCount;
        private Byte PowerType;
        private Byte SoftVersion;
        private UInt32 Serial;

        /// <summary>
        /// Первый коэффициент.
        /// </summary>
        public UInt16 CurrentCoefficient { get; private set; }

        /// <summary>
        /// Второй коэффициент
        /// </summary>
        public UInt16 VoltageCoefficient { get; private set; }

        /// <summary>
        /// Разрешение прибора.
        /// </summary>
        public EnipResolution Resolution { get; private set; }

        /// <summary>
        /// Конфигурации сервисного порта и ЕТН прибора.
        /// </summary>
        public ReadOnlyCollection<EnipPortConfiguration> Ports { get; private set; }

        /// <summary>
        /// Two ports are always present, the service port and the Ethernet port. Their order
        /// matches the order in the binary layout.
        /// </summary>
        internal EnipServiceConfiguration()
        {
            this.CurrentCoefficient = 1000;
            this.VoltageCoefficient = 1000;
            // A clone is used so that restoring values does not change the shared entry in the
            // static table.
            this.Resolution = EnipResolution.Resolutions[0].Clone();

            this.Ports = new ReadOnlyCollection<EnipPortConfiguration>
            (
                new System.Collections.Generic.List<EnipPortConfiguration>()
                {
                    new EnipPortConfiguration(),
                    new EnipPortConfiguration()
                }
            );
        }

        /// <summary>
        /// Получает и устанавливает значения конфигурации из сервисного протокола прибора.
        /// </summary>
        /// <param name="data">Байты, полученные из служебного протокола прибора.</param>
        /// <param name="index">Сдвиг до информации о конфигурации.</param>
        public void RestoreFromBinaryData(Byte[] data, Int32 index)
        {
            // Layout: two coefficients of 2 bytes each, resolution of 4 bytes, serial number of 4
            // bytes, three 1-byte fields and one skipped byte, then two 4-byte port blocks. 24
            // bytes in total.
            this.CurrentCoefficient = BitConverter.ToUInt16(data, index);
            index += 2;
            this.VoltageCoefficient = BitConverter.ToUInt16(data, index);
            index += 2;

            this.Resolution.RestoreFromBinaryData(data, index);
            index += 4;

            this.Serial = BitConverter.ToUInt32(data, index);
            index += 4;
            this.ElementsCount = data[index];
            index += 1;
            this.PowerType = data[index];
            index += 1;
            this.SoftVersion = data[index];
            index += 1;
            // One byte at offset 15 is skipped, so the port blocks start at offset 16.
            index += 1;

            foreach (EnipPortConfiguration info in this.Ports)
            {
                info.RestoreFromBinaryData(data, index);
                index += 4;
            }
        }

        /// <summary>
        /// Конвертация в байты конфигурации прибора.
        /// </summary>
        /// <returns>Информация о конфигурации прибора как массив байтов.</returns>
        public Byte[] GetBytes()
        {
            // The same 24-byte layout. Serial number, element count, power type and software
            // version are left as zero bytes, because these fields are only ever read from the
            // device.
            Byte[] bytes = new Byte[24];
            Int32 start = 0;

            BitConverter.GetBytes(this.CurrentCoefficient).CopyTo(bytes, start);
            start += 2;
            BitConverter.GetBytes(this.VoltageCoefficient).CopyTo(bytes, start);
            start += 2;

            this.Resolution.GetBytes().CopyTo(bytes, start);
            start += 4;

            start += 4;
            start += 1;
            start += 1;
            start += 1;
            start += 1;

            foreach (EnipPortConfiguration info in this.Ports)
            {
                info.GetBytes().CopyTo(bytes, start);
                start += 4;
            }

            return bytes;
        }
    }
}
