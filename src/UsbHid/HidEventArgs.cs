using System;

namespace UsbHid
{
    /// <summary>
    /// Arguments for USB device arrival and removal events.
    /// </summary>
    public class HidEventArgs : EventArgs
    {
        public string Path
        {
            get;
            private set;
        }

        /// <summary>
        /// Path is null for broadcasts that are not device interfaces.
        /// </summary>
        public HidEventArgs(string path)
        {
            Path = path;
        }
    }
}
