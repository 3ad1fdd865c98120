using System;

namespace UsbHid
{
    /// <summary>
    /// Исключение при работе с USB HID устройством
    /// </summary>
    public class HidException : Exception
    {
        /// <summary>
        /// Thrown by EnipHidBase after repeated I/O timeouts or a report out of sequence.
        /// </summary>
        public HidException() : base() { }
        public HidException(string message) : base(message) { }
    }
}
