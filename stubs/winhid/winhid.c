/*
 * Stand-in for the Windows calls of UsbHid.NativeMethods (hid.dll, setupapi.dll, user32.dll,
 * kernel32.dll) on machines without Windows. It is not a HID driver: it answers as Windows does
 * on a machine with no HID device attached (the HID class GUID, an empty device list, a
 * registration handle). build.sh builds it as libhid.so, libsetupapi.so, libuser32.so and
 * libkernel32.so, which Mono finds through LD_LIBRARY_PATH.
 */
#include <errno.h>
#include <string.h>

#define ERROR_NO_MORE_ITEMS 259

typedef struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } Guid;

/* GUID_DEVINTERFACE_HID {4D1E55B2-F16F-11CF-88CB-001111000030} */
void HidD_GetHidGuid(Guid *guid)
{
	static const Guid hid = { 0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
	*guid = hid;
}

/* An empty device information set: a valid handle that enumerates nothing. */
void *SetupDiGetClassDevs(const Guid *guid, void *enumerator, void *parent, unsigned int flags)
{
	return (void *)1;
}

int SetupDiEnumDeviceInterfaces(void *set, void *data, const Guid *guid, unsigned int index, void *iface)
{
	errno = ERROR_NO_MORE_ITEMS;
	return 0;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
	return 1;
}

void *RegisterDeviceNotification(void *recipient, void *filter, unsigned int flags)
{
	return (void *)1;
}

int UnregisterDeviceNotification(void *handle)
{
	return 1;
}
