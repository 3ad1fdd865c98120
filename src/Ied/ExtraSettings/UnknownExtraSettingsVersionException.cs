using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Thrown when a settings file names a version the loader does not handle.
    /// </summary>
    public class UnknownExtraSettingsVersionException : Exception
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public UnknownExtraSettingsVersionException()
        {

        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="message"></param>
        public UnknownExtraSettingsVersionException(string message) : base(message)
        {

        }
    }
}
