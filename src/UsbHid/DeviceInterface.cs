using System;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace UsbHid
{    
    /// <summary>
    /// Mirrors SP_DEVICE_INTERFACE_DATA for SetupDi calls. The layout must not change, and Size
    /// must be set by ResetSize before use.
    /// </summary>
    internal struct DeviceInterface
    {
        /// <summary>
        /// Размер структуры
        /// </summary>
        public UInt32 Size;

        /// <summary>
        /// Класс устройства
        /// </summary>
        public Guid InterfaceClassGuid;

        /// <summary>
        /// Флаги
        /// </summary>
        public UInt32 Flags;

        /// <summary>
        /// Зарезервировано
        /// </summary>
        public UIntPtr Reserved;

        /// <summary>
        /// Устанавливает размер структуры
        /// </summary>
        public void ResetSize()
        {
            // The size includes padding for the process's bitness, which SetupDi checks.
            Size = (UInt32)Marshal.SizeOf(typeof(DeviceInterface));
        }
    }
}
