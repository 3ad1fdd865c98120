using System;
using System.Collections;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Представляет линейку битов аппаратных настроек.
    /// </summary>
    [Serializable]
    public abstract class BitArraySetting : IExtraSetting, IEnumerable
    {
        /// <summary>
        /// Двоичные отдельные биты.
		/// Классы-наследники должны заполнить это поле при создании объекта.
        /// </summary>
        private BitSetting[] _settings;

        /// <summary>
        /// Отдельный бит линейки битов.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public BitSetting this[int index]
        {
            get
            {
                return _settings[index];
            }
            protected set
            {
                _settings[index] = value;
            }
        }

        /// <summary>
        /// Количество битов.
        /// </summary>
        public int Length
        {
            get { return _settings.Length; }
        }

        /// <summary>
        /// Включён ли бит.
        /// </summary>
        public bool Enabled
        {
            get { return true; }
            set
            {

            }
        }

        /// <summary>
        /// Количество байтов, занимаемых настройками.
        /// </summary>
        public abstract int BytesCount { get; }

        
        /// <summary>
        /// Инициализация нового экземпляра класса.
		/// Классы-наследники после создания данного объекта должны присвоить ему массив значений битов.
        /// </summary>
        public BitArraySetting()
        {

        }

        /// <summary>
        /// Инициализация нового экземпляра класса.
        /// </summary>
        /// <param name="length"></param>
        public BitArraySetting(int length)
        {
            _settings = new BitSetting[length];
        }


        /// <summary>
        /// Установка биов аппаратных настроек.
        /// </summary>
        /// <param name="settings"></param>
        protected void SetArray(BitSetting[] settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Строка для сохранения в файле INI.
        /// </summary>
        /// <returns></returns>
        public string GetIniString()
        {
            // Only single bits have ini entries, so this always throws.
            throw new ExtraSettingConvertException("Вызов метода GetIniString() для данного класса невозможен");
        }

        /// <summary>
        /// Массив байтов для отправки датчику.
        /// </summary>
        /// <returns></returns>
        public virtual byte[] GetBytes()
        {
            // Packs the bits least significant first. Example: bits 0 and 2 set give 0x0005, sent
            // as 05 00.
            ushort result = 0;
            ushort bitMask = 0x01;

            // Only the first 16 bits are used, and the result is always 2 bytes.
            for (int i = 0, j = 0; i < 16 && j < _settings.Length; i++, j++)
            {
                // Every slot must be filled, or this fails on a null element.
                if (_settings[j].Value)
                {
                    result |= bitMask;
                }

                bitMask *= 2;
            }

            return BitConverter.GetBytes(result);
        }

        public IEnumerator GetEnumerator()
        {
            return _settings.GetEnumerator();
        }
    }
}
