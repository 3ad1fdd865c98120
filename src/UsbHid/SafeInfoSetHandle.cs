using Microsoft.Win32.SafeHandles;

namespace UsbHid
{
    /// <summary>
    /// SafeHandle for use as the return value of SetupDiGetClassDevs and the first
    /// parameter of functions taking an HDEVINFO.
    /// </summary>
    public class SafeInfoSetHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Releasing the handle destroys the device info list that SetupDiGetClassDevs returned.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NativeMethods.SetupDiDestroyDeviceInfoList(handle);
        }

        /// <summary>
        /// A private parameterless constructor, so P/Invoke marshalling can create the handle it
        /// returns.
        /// </summary>
        private SafeInfoSetHandle()
            : base(true)
        {
        }

        public SafeInfoSetHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }
    }
}
