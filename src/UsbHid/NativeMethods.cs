using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace UsbHid {
	/// <summary>
	/// Функции Win32 для работы с HID. Все сохраняют код ошибки: Hid читает его после каждого вызова.
	/// </summary>
	internal static class NativeMethods {
		/// <summary>
		/// CharSet.Auto selects CreateFileW on Unicode Windows, so fileName is passed as UTF-16.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode,
			IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool WriteFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToWrite,
			out uint numberOfBytesWritten, IntPtr overlapped);

		/// <summary>
		/// Windows writes the result into the NativeOverlapped when the operation completes, so it
		/// must stay at the same address until then.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool WriteFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToWrite,
			out uint numberOfBytesWritten, ref NativeOverlapped overlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool ReadFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToRead,
			out uint numberOfBytesRead, IntPtr overlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool ReadFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToRead,
			out uint numberOfBytesRead, ref NativeOverlapped overlapped);

		/// <summary>
		/// CancelIo cancels only the I/O that the calling thread started on this handle.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool CancelIo(SafeFileHandle file);

		/// <summary>
		/// The interface class GUID that SetupDiGetClassDevs and SetupDiEnumDeviceInterfaces take
		/// to enumerate HID devices.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern void HidD_GetHidGuid(out Guid hidGuid);

		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetAttributes(SafeFileHandle device, ref HidAttributes attributes);

		/// <summary>
		/// The garbage collector does not release this IntPtr; it must go back through
		/// HidD_FreePreparsedData once HidP_GetCaps has read it.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetPreparsedData(SafeFileHandle device, out IntPtr preparsedData);

		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_FreePreparsedData(IntPtr preparsedData);

		/// <summary>
		/// Возвращает NTSTATUS; как bool любое ненулевое значение, в том числе код ошибки, даёт true.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidP_GetCaps(IntPtr preparsedData, out HidCapabilitites capabilities);

		/// <summary>
		/// The buffer receives a UTF-16 string; bufferLength counts bytes, not characters.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetProductString(SafeFileHandle device, byte[] buffer, uint bufferLength);

		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetSerialNumberString(SafeFileHandle device, byte[] buffer, uint bufferLength);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern SafeInfoSetHandle SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator,
			IntPtr parent, uint flags);

		/// <summary>
		/// Past the last device it returns false with ERROR_NO_MORE_ITEMS, which ends the
		/// enumeration. deviceInterfaceData.cbSize must be set before the call.
		/// </summary>
		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern bool SetupDiEnumDeviceInterfaces(SafeInfoSetHandle deviceInfoSet, IntPtr deviceInfoData,
			ref Guid interfaceClassGuid, uint memberIndex, ref DeviceInterface deviceInterfaceData);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiGetDeviceInterfaceDetail(SafeInfoSetHandle deviceInfoSet,
			ref DeviceInterface deviceInterfaceData, ref DeviceInterfaceDetail deviceInterfaceDetailData,
			uint deviceInterfaceDetailDataSize, IntPtr requiredSize, IntPtr deviceInfoData);

		/// <summary>
		/// With a null buffer this overload only reports requiredSize, and it fails with
		/// ERROR_INSUFFICIENT_BUFFER. The other overload fills the structure only if its cbSize is
		/// what Windows expects.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiGetDeviceInterfaceDetail(SafeInfoSetHandle deviceInfoSet,
			ref DeviceInterface deviceInterfaceData, IntPtr deviceInterfaceDetailData,
			uint deviceInterfaceDetailDataSize, ref uint requiredSize, IntPtr deviceInfoData);

		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

		/// <summary>
		/// Returns IntPtr.Zero on failure. A handle it returns is released through
		/// UnregisterDeviceNotification.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr RegisterDeviceNotification(IntPtr recipient,
			ref DeviceBroadcastInterface notificationFilter, int flags);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool UnregisterDeviceNotification(IntPtr handle);
	}
}
