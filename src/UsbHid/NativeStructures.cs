using System;
using System.Runtime.InteropServices;

namespace UsbHid {
	/// <summary>
	/// HIDD_ATTRIBUTES.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct HidAttributes {
		public uint Size;
		public ushort VendorId;
		public ushort ProductId;
		public ushort VersionNumber;

		public void ResetSize() {
			Size = (uint)Marshal.SizeOf(typeof(HidAttributes));
		}
	}

	/// <summary>
	/// HIDP_CAPS.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct HidCapabilitites {
		public ushort Usage;
		public ushort UsagePage;
		public ushort InputReportByteLength;
		public ushort OutputReportByteLength;
		public ushort FeatureReportByteLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
		public ushort[] Reserved;
		public ushort NumberLinkCollectionNodes;
		public ushort NumberInputButtonCaps;
		public ushort NumberInputValueCaps;
		public ushort NumberInputDataIndices;
		public ushort NumberOutputButtonCaps;
		public ushort NumberOutputValueCaps;
		public ushort NumberOutputDataIndices;
		public ushort NumberFeatureButtonCaps;
		public ushort NumberFeatureValueCaps;
		public ushort NumberFeatureDataIndices;
	}

	/// <summary>
	/// DEV_BROADCAST_HDR.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct DeviceBroadcastHeader {
		public uint Size;
		public uint DeviceType;
		public uint Reserved;
	}

	/// <summary>
	/// DEV_BROADCAST_DEVICEINTERFACE с именем фиксированной длины.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct DeviceBroadcastInterface {
		public uint Size;
		public uint DeviceType;
		public uint Reserved;
		public Guid ClassGuid;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
		public string Name;
	}

	/// <summary>
	/// SP_DEVICE_INTERFACE_DETAIL_DATA с путём фиксированной длины.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct DeviceInterfaceDetail {
		public uint Size;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Path;

		/// <summary>
		/// SetupDi ждёт размер заголовка структуры, а не буфера: 8 в 64-битном процессе, иначе
		/// DWORD и один символ.
		/// </summary>
		public void ResetSize() {
			Size = IntPtr.Size == 8 ? 8 : (uint)(4 + Marshal.SystemDefaultCharSize);
		}
	}
}
