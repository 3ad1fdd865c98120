using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Thrown when an extra-settings file cannot be parsed in the expected layout.
    /// </summary>
    public class InvalidExtraSettingsFileFormatException : Exception
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public InvalidExtraSettingsFileFormatException()
        {

        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="message"></param>
        public InvalidExtraSettingsFileFormatException(string message) : base(message)
        {

        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public InvalidExtraSettingsFileFormatException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
