using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Отдельный бит.
    /// </summary>
    [Serializable]
    public class BitSetting : IExtraSetting
    {
        private bool _value;
        private bool _isReadOnly;

        /// <summary>
        /// Имя элемента.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Имя для файла ini.
        /// </summary>
        public string IniName { get; private set; }

        /// <summary>
        /// Включён ли бит.
        /// </summary>
        public bool Enabled
        {
            // Always reports enabled; assignments are ignored.
            get { return true; }
            set
            {

            }
        }

        /// <summary>
        /// Значение бита.
        /// </summary>
        public bool Value
        {
            get { return _value; }
            // Writes to a read-only bit are ignored silently, with no error.
            set
            {
                if (!_isReadOnly)
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Количество байтов, занимаемых настройками.
        /// </summary>
        public int BytesCount
        {
            // A lone bit has no byte size, so this always throws.
            get { throw new ExtraSettingConvertException("Вызов свойства BytesCount для данного класса невозможен"); }
        }


        /// <summary>
        /// Инициализация объекта бита в пакете.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="isReadonly"></param>
        public BitSetting(string name, bool value, bool isReadonly)
        {
            Name = name;
            _value = value;
            _isReadOnly = isReadonly;
        }

        /// <summary>
        /// Инициализация объекта бита в пакете.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="iniName"></param>
        /// <param name="value"></param>
        /// <param name="isReadonly"></param>
        public BitSetting(string name, string iniName, bool value, bool isReadonly)
        {
            Name = name;
            IniName = iniName;
            _value = value;
            _isReadOnly = isReadonly;
        }


        /// <summary>
        /// Строка для сохранения в файле INI.
        /// </summary>
        /// <returns></returns>
        public string GetIniString()
        {
            if (string.IsNullOrEmpty(IniName))
            {
                throw new ExtraSettingConvertException("Невозможно создать строку ini-файла, так как неуказано имя элемента");
            }

            // Writes 1 or 0. Throws when no ini name was given, e.g. when the first constructor
            // was used.
            return string.Format("{0}={1}", IniName, Value ? 1 : 0);
        }

        /// <summary>
        /// Массив байтов для отправки датчику.
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            throw new ExtraSettingConvertException("Вызов метода GetBytes() для данного класса невозможен");
        }

        /// <summary>
        /// Any positive number means true. Non-numeric text throws FormatException, even when the
        /// bit is read-only.
        /// </summary>
        public void SetValue(string value)
        {
            if (!_isReadOnly)
            {
                _value = ushort.Parse(value) > 0;
            }
        }
    }
}
