namespace Ied.ExtraSettings
{
    using System;

    /// <summary>
    /// Исключение: ошибка при перемещении параметра расширенной настройки.
    /// </summary>
    public class ExtraSettingConvertException : Exception
    {
        /// <summary>
        /// Thrown when a parameter of an extended setting cannot be converted.
        /// </summary>
        public ExtraSettingConvertException()
            : base()
        {
        }

        public ExtraSettingConvertException(string message)
            : base(message)
        {
        }
    }
}
