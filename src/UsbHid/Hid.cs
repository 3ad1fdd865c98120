using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using System.Threading;
using System.IO;
using System.ComponentModel;

namespace UsbHid
{
    /// <summary>
    /// Wraps one HID device node opened through CreateFile. It also provides static device
    /// enumeration and the arrival and removal notifications.
    /// </summary>
    public sealed class Hid : IDisposable
    {
        private static readonly IntPtr InvalidHandle = new IntPtr(-1);

        private const uint DIGCF_DEVICEINTERFACE = 0x10;
        private const uint DIGCF_PRESENT = 0x02;
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 0x0005;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x0000;
        private const uint OPEN_EXISTING = 3;
        private const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        private const uint FILE_FLAG_NO_BUFFERING = 0x20000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint GENERIC_READ = 0x80000000;
        private const int ERROR_SUCCESS = 0;
        private const int ERROR_IO_PENDING = 997;
        private const int ERROR_NO_TOKEN = 1008;
        private const int ERROR_DEVICE_NOT_CONNECTED = 1167;
        /// <summary>
        /// GetHRForLastWin32Error turns error 0 into this value, so it means "no error".
        /// </summary>
        private const int HRESULT_SUCCESS = unchecked((int)0x80070000);

        private string path;   // устройства в операционной системе
        private bool accessible;   // признак доступности устройства    
        private SafeFileHandle handle;                     // дескриптор устройства        
        private HidAttributes attributes;                  // атрибуты устройства        
        private HidCapabilitites capabilities;             // возможности        
        private string productName;                        // имя устройства
        private int vendorId = -1;          // номер производителя
        private int productId = -1;            // номер продукта

        #region Public Properties
        /// <summary>
        /// Признак доступности устройства
        /// </summary>
        public bool Accessible
        {
            get { return accessible; }
        }

        /// <summary>
        /// Номер производителя
        /// </summary>
        public int VendorId
        {
            get { return accessible ? attributes.VendorId : vendorId; }
        }

        /// <summary>
        /// Номер продукта
        /// </summary>
        public int ProductId
        {
            get { return accessible ? attributes.ProductId : productId; }
        }

        /// <summary>
        /// Номер версии устройства
        /// </summary>
        public int VersionNumber
        {
            get { return accessible ? attributes.VersionNumber : -1; }
        }

        /// <summary>
        /// Имя устройства
        /// </summary>
        public string ProductName
        {
            get { return accessible ? productName : string.Empty; }
        }

        /// <summary>
        /// Количество байт для записи на каждом отчете
        /// </summary>
        public int OutputReportByteLength
        {
            get { return accessible ? capabilities.OutputReportByteLength : -1; }
        }

        /// <summary>
        /// Количество байт для чтения на каждом отчете
        /// </summary>
        public int InputReportByteLength
        {
            get { return accessible ? capabilities.InputReportByteLength : -1; }
        }

        /// <summary>
        /// True, если устройство открыто в неблокирующем режиме
        /// </summary>
        public bool IsAsync { get; private set; }

        /// <summary>
        /// True, если устройство открыто
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Количество байтов переданных на запись
        /// </summary>
        public ulong BytesWritten { get; private set; }

        /// <summary>
        /// Количество байтов полученных на чтение
        /// </summary>
        public ulong BytesReceived { get; private set; }

        /// <summary>
        /// Путь к устройству в операционной системе
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                if (IsOpen)
                {
                    throw new InvalidOperationException("Stream is opened");
                }
                path = value;
                OnPathChanged();
            }
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Событие добавления USB устройства
        /// </summary>
        public static event EventHandler<HidEventArgs> DeviceArrived;

        /// <summary>
        /// Событие удаления USB устройства
        /// </summary>
        public static event EventHandler<HidEventArgs> DeviceRemoveComplete;
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Возвращает пути всех USB HID-устройств
        /// </summary>
        public static string[] GetDevicePaths()
        {
            return GetDevicePaths(GetHidGuid());
        }

        /// <summary>
        /// Registration needs a window handle, so when the handle does not exist yet it is deferred
        /// to HandleCreated. The returned notification handle is kept for unregistering.
        /// </summary>
        public static void RegisterDeviceNotification(Form form)
        {
            IntPtr notification = IntPtr.Zero;
            if (form.IsHandleCreated)
            {
                notification = RegisterDeviceNotification(form.Handle, GetHidGuid());
            }
            else
            {
                form.HandleCreated += delegate
                {
                    // регистрируем уведомление об изменении устройства для формы
                    notification = RegisterDeviceNotification(form.Handle, GetHidGuid());
                };
            }

            form.FormClosed += delegate
            {
                // отменяем регистрацию
                UnregisterDeviceNotification(notification);
            };
        }

        /// <summary>
        /// Открывает устройство по указанному пути
        /// </summary>
        /// <param name="path">Путь к устройству</param>
        /// <param name="async">Режим (блокирующий или нет)</param>
        /// <returns>Дескриптор устройства</returns>
        public static SafeFileHandle CreateFile(string path, bool async)
        {
            uint flags = FILE_FLAG_NO_BUFFERING;
            if (async)
            {
                flags |= FILE_FLAG_OVERLAPPED;
            }

            SafeFileHandle result = NativeMethods.CreateFile(
                path, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, flags, IntPtr.Zero);

            if (result.IsInvalid)
            {
                throw new Win32Exception("Error creating file", GetLastErrorException());
            }

            return result;
        }
        #endregion

        #region Message Handling
        /// <summary>
        /// Must be called from the registered form's WndProc, because the events only fire from
        /// here. Only interface-type broadcasts carry a path; for any other type the path is null.
        /// </summary>
        public static void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_DEVICECHANGE)
            {
                switch (msg.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        OnDeviceArrived(new HidEventArgs(GetPath(msg.LParam)));
                        break;
                    case DBT_DEVICEREMOVECOMPLETE:
                        OnDeviceRemoveComplete(new HidEventArgs(GetPath(msg.LParam)));
                        break;
                }
            }
        }
        #endregion

        #region Private Static Methods
        private static string GetPath(IntPtr lParam)
        {
            string path = null;
            DeviceBroadcastHeader header = GetStructure<DeviceBroadcastHeader>(lParam);

            switch (header.DeviceType)
            {
                case DBT_DEVTYP_DEVICEINTERFACE:
                    DeviceBroadcastInterface broadcastInterface = GetStructure<DeviceBroadcastInterface>(lParam);
                    path = broadcastInterface.Name;
                    break;
            }

            return path;
        }

        private static T GetStructure<T>(IntPtr handle) where T : struct
        {
            return (T)Marshal.PtrToStructure(handle, typeof(T));
        }

        private static void OnDeviceArrived(HidEventArgs e)
        {
            EventHandler<HidEventArgs> handler = DeviceArrived;

            if (handler != null)
            {
                // The events are static, so the sender is always null.
                handler(null, e);
            }
        }

        private static void OnDeviceRemoveComplete(HidEventArgs e)
        {
            EventHandler<HidEventArgs> handler = DeviceRemoveComplete;

            if (handler != null)
            {
                handler(null, e);
            }
        }

        private static Guid GetHidGuid()
        {
            Guid guid;
            NativeMethods.HidD_GetHidGuid(out guid);
            return guid;
        }

        /// <summary>
        /// Walks the interface indexes from 0 until the enumeration fails, meaning there are no
        /// more items. Any device whose detail query fails is skipped.
        /// </summary>
        private static string[] GetDevicePaths(Guid guid)
        {
            List<string> result = new List<string>();
            uint i = 0;

            using (SafeInfoSetHandle infoSet = GetDeviceInfoSet(guid))
            {
                DeviceInterface deviceInterface = new DeviceInterface();
                DeviceInterfaceDetail deviceInterfaceDetail = new DeviceInterfaceDetail();

                deviceInterface.ResetSize();
                deviceInterfaceDetail.ResetSize();

                /// пытаемся получить интерфейс устройства по указанному Guid
                while (NativeMethods.SetupDiEnumDeviceInterfaces(infoSet, IntPtr.Zero, ref guid, i++, ref deviceInterface))
                {
                    /// если интерфейс был успешно получен, выполняем попытку получения информации
                    uint size = GetRequiredSize(infoSet, deviceInterface);

                    if (NativeMethods.SetupDiGetDeviceInterfaceDetail(
                        infoSet, ref deviceInterface, ref deviceInterfaceDetail, size, IntPtr.Zero, IntPtr.Zero))
                    {
                        /// если информация была успешно получена, добовляем путь к устройству в список результатов
                        result.Add(deviceInterfaceDetail.Path);
                    }
                }
            }

            return result.ToArray();
        }

        private static SafeInfoSetHandle GetDeviceInfoSet(Guid guid)
        {
            const uint flags = DIGCF_DEVICEINTERFACE | DIGCF_PRESENT;
            SafeInfoSetHandle result = NativeMethods.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flags);

            if (result.IsInvalid)
            {
                throw new Win32Exception("Could not get device information set");
            }

            return result;
        }

        private static uint GetRequiredSize(SafeInfoSetHandle infoSet, DeviceInterface deviceInterface)
        {
            // для получения размера пакета, зарезервированного под информацию, возвращаемую SetupDiGetDeviceInterfaceDetail
            // пытаемся получить информацию передавая NULL (IntPtr.Zero) в buffer и detailSize (ref uint)
            uint detailSize = 0;
            // This first call is expected to fail. It only reports the buffer size needed for the
            // detail structure.
            NativeMethods.SetupDiGetDeviceInterfaceDetail(
                infoSet, ref deviceInterface, IntPtr.Zero, 0, ref detailSize, IntPtr.Zero);

            // возвращаем размер, полученный из последнего вызова метода
            return detailSize;
        }

        private static IntPtr RegisterDeviceNotification(IntPtr handle, Guid classGuid)
        {
            DeviceBroadcastInterface broadcastInterface = new DeviceBroadcastInterface();
            broadcastInterface.ClassGuid = classGuid;
            broadcastInterface.DeviceType = DBT_DEVTYP_DEVICEINTERFACE;
            broadcastInterface.Size = (uint)Marshal.SizeOf(typeof(DeviceBroadcastInterface));

            return NativeMethods.RegisterDeviceNotification(
                handle, ref broadcastInterface, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        private static bool UnregisterDeviceNotification(IntPtr handle)
        {
            return NativeMethods.UnregisterDeviceNotification(handle);
        }

        /// <summary>
        /// Получает атрибуты устройства
        /// </summary>
        /// <param name="deviceHandle">Дескриптор устройства</param>
        /// <returns>Атрибуты устройства</returns>
        private static HidAttributes GetAttributes(SafeFileHandle deviceHandle)
        {
            HidAttributes result = new HidAttributes();
            result.ResetSize();

            if (!NativeMethods.HidD_GetAttributes(deviceHandle, ref result))
            {
                throw new Win32Exception("Could not get HID attributes", GetLastErrorException());
            }

            return result;
        }

        /// <summary>
        /// Получает возможности устройства
        /// </summary>
        /// <param name="deviceHandle">Дескриптор устройства</param>
        /// <returns>Возможности устройства</returns>
        private static HidCapabilitites GetCapabilities(SafeFileHandle deviceHandle)
        {
            HidCapabilitites result;
            Exception error = null;
            IntPtr preparsedData;

            if (!NativeMethods.HidD_GetPreparsedData(deviceHandle, out preparsedData))
            {
                throw new Win32Exception("Could not get HID preparsed data", GetLastErrorException());
            }

            if (!NativeMethods.HidP_GetCaps(preparsedData, out result))
            {
                // The error is deferred and thrown once the preparsed data is freed.
                error = new Win32Exception("Could not get HID capabilities", GetLastErrorException());
            }
            NativeMethods.HidD_FreePreparsedData(preparsedData);

            if (error != null)
            {
                throw error;
            }

            return result;
        }

        /// <summary>
        /// Получает имя устройства
        /// </summary>
        /// <param name="deviceHandle">Дескриптор устройства</param>
        /// <returns>Имя устройства</returns>
        private static string GetProductName(SafeFileHandle deviceHandle)
        {
            byte[] buffer = new byte[256];

            if (!NativeMethods.HidD_GetProductString(deviceHandle, buffer, 256))
            {
                throw new Win32Exception("Could not get HID product string", GetLastErrorException());
            }

            return GetString(buffer);
        }

        /// <summary>
        /// Получает серийный номер устройства
        /// </summary>
        /// <param name="deviceHandle">Дескриптор устройства</param>
        /// <returns>Серийный номер устройства</returns>
        private static string GetSerialNumber(SafeFileHandle deviceHandle)
        {
            byte[] buffer = new byte[256];

            if (!NativeMethods.HidD_GetSerialNumberString(deviceHandle, buffer, 256))
            {
                throw new Win32Exception("Could not get HID serial number string", GetLastErrorException());
            }

            return GetString(buffer);
        }

        /// <summary>
        /// Преобразует строку в кодировке Unicode, завершенную нулем
        /// </summary>
        /// <param name="data">Данные строки</param>
        /// <returns>Строка</returns>
        private static string GetString(byte[] data)
        {
            // Scans UTF-16 code units for the terminating zero. A buffer with no terminator gives
            // all 256 bytes, which is 128 characters.
            int length = 0;

            // ищем завершающий ноль
            for (; length < data.Length; length += 2)
            {
                if (BitConverter.ToUInt16(data, length) == 0)
                {
                    break;
                }
            }

            return Encoding.Unicode.GetString(data, 0, length);
        }

        /// <summary>
        /// Возвращает исключение для последней ошибки или null, если ошибки нет
        /// </summary>
        private static Exception GetLastErrorException()
        {
            int hresult = Marshal.GetHRForLastWin32Error();

            if (hresult != HRESULT_SUCCESS)
            {
                return Marshal.GetExceptionForHR(hresult);
            }

            return null;
        }
        #endregion

        #region Contructor / Destructor
        public Hid() { }

        public Hid(string path)
            : this()
        {
            Path = path;
        }

        ~Hid()
        {
            Dispose(false);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (handle != null)
            {
                handle.Close();
            }
            // The handle is closed but not set to null, so Dispose can run again, and a later Open
            // replaces it.
            IsAsync = IsOpen = false;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Открывает устройство в блокирущем режиме
        /// </summary>
        public void Open()
        {
            Open(false);
        }

        /// <summary>
        /// Открывает устройство в выбраной режиме (блокирующий или нет)
        /// </summary>
        /// <param name="async">Режим</param>
        public void Open(bool async)
        {
            // Fails if the path is unset or the device is already open, before any handle is
            // created.
            if (string.IsNullOrEmpty(Path))
            {
                throw new InvalidOperationException("Path is not set");
            }

            if (IsOpen)
            {
                throw new InvalidOperationException("Stream is already opened");
            }

            // открываем устройство в выбранном режиме
            handle = CreateFile(path, async);
            // устанавливаем его состояние
            IsOpen = true;
            // Attributes are read after IsOpen is set, so if a query throws, the Hid stays marked
            // open with the handle held. Only Close or Dispose clears that state.
            IsAsync = async;

            // получаем информацию об устройстве
            attributes = GetAttributes(handle);
            capabilities = GetCapabilities(handle);
            productName = GetProductName(handle);

            // помечаем устройство как доступное для чтения/записи
            accessible = true;

            // обнуляем каунтеры
            BytesReceived = 0;
            BytesWritten = 0;
        }

        /// <summary>
        /// Закрывает устройство
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Записывает данные в устройство
        /// </summary>
        /// <param name="bytes">Данные для передачи на устройство</param>
        /// <param name="delay">Задержка ожидания отправки</param>
        public bool Write(byte[] bytes, int delay)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            if (!IsOpen)
            {
                throw new InvalidOperationException("Stream is closed");
            }

            bool result = false;
            uint bytesWritten = 0;
            byte[] output = GetOutput(bytes);
            
            // выполняем асинхронную или блокирующую запись
            if (IsAsync)
            {
                result = WriteAsync(output, delay, out bytesWritten);
            }
            else
            {
                result = Write(output, delay, out bytesWritten);
            }
            BytesWritten += bytesWritten;
            return result;
        }

        /// <summary>
        /// Читает данные с устройства
        /// </summary>
        /// <param name="bytes">Данные выходного буфера</param>
        /// <param name="delay">Задержка ожидания данных</param>
        public bool Read(out byte[] bytes, int delay)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException("Stream is closed");
            }

            bool result = false;
            uint bytesRead = 0;

            // выполняем асинхронное или блокирующее чтение
            if (IsAsync)
            {
                result = ReadAsync(out bytes, delay, out bytesRead);
            }
            else
            {
                result = Read(out bytes, delay, out bytesRead);
            }
            BytesReceived += bytesRead;
            return result;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Получает данные для записи
        /// </summary>
        /// <param name="bytes">Записываемые данные</param>
        /// <returns>Данные для записи</returns>
        private byte[] GetOutput(byte[] bytes)
        {
            int length = capabilities.OutputReportByteLength;
            byte[] output;

            // Resizes to exactly one output report, padding with zeros or truncating as needed.
            if (bytes.Length != length)
            {
                output = new byte[length];
                Array.Copy(bytes, output, Math.Min(bytes.Length, output.Length));
            }
            else
            {
                output = bytes;

            }
            return output;
        }

        /// <summary>
        /// Возвращает структуру OVERLAPPED
        /// </summary>
        /// <param name="waitHandle">Событие, сигнализирующее, когда операция будет выполнена</param>
        /// <returns>Структура OVERLAPPED</returns>
        private NativeOverlapped GetOverlapped(WaitHandle waitHandle)
        {
            NativeOverlapped overlapped = new NativeOverlapped();
            overlapped.EventHandle = waitHandle.SafeWaitHandle.DangerousGetHandle();
            return overlapped;
        }

        /// <summary>
        /// Выполняем запись через WriteFile
        /// </summary>
        /// <param name="output">Данные для записи</param>
        /// <param name="delay">Задержка для ожидания</param>
        /// <param name="bytesWritten">Количество записанных байтов</param>
        private bool Write(byte[] output, int delay, out uint bytesWritten)
        {
            // выполняем запись
            bool result = NativeMethods.WriteFile(handle, output, (uint)output.Length, out bytesWritten, IntPtr.Zero);
            // проверяем результат операции
            return result || CheckLastError();
        }

        /// <summary>
        /// Выполняем асинронную запись через WriteFile
        /// </summary>
        /// <param name="output">Данные для записи</param>
        /// <param name="delay">Задержка ожидания</param>
        /// <param name="bytesWritten">Количество записанных байтов</param>
        private bool WriteAsync(byte[] output, int delay, out uint bytesWritten)
        {
            bool result = false;
            using (ManualResetEvent writeEvent = new ManualResetEvent(false))
            {
                NativeOverlapped overlapped = GetOverlapped(writeEvent);
                // выполняем запись
                NativeMethods.WriteFile(handle, output, (uint)output.Length, out bytesWritten, ref overlapped);
                result = EndWrite(writeEvent, delay);
                // The byte count is taken from the overlapped structure after the wait, because
                // the out value from WriteFile is not final for pending I/O.
                bytesWritten = (uint)overlapped.InternalHigh.ToInt32();
            }

            return result;
        }

        /// <summary>
        /// Завершает асинхронную операцию записи
        /// </summary>
        /// <param name="waitHandle">Событие, которое ожидает завершения операции</param>
        /// <param name="delay">Задержка ожидания</param>
        private bool EndWrite(WaitHandle waitHandle, int delay)
        {
            return EndPendingAsyncOperation(waitHandle, delay);
        }

        /// <summary>
        /// Выполняем чтение через ReadFile
        /// </summary>
        /// <param name="input">Данные, полученные при чтении</param>
        /// <param name="delay">Задержка ожидания</param>
        /// <param name="bytesRead">Количество рпочитанных байтов</param>
        private bool Read(out byte[] input, int delay, out uint bytesRead)
        {
            input = new byte[capabilities.InputReportByteLength];
            // выполняем чтение
            bool result = NativeMethods.ReadFile(handle, input, (uint)input.Length, out bytesRead, IntPtr.Zero);
            // проверяем результат операции
            return result || CheckLastError();
        }

        /// <summary>
        /// Выполняем асинхронное чтениe через ReadFile
        /// </summary>
        /// <param name="input">Данные, полученные при чтении</param>
        /// <param name="delay">Задержка ожидания</param>
        /// <param name="bytesRead">Количество рпочитанных байтов</param>
        private bool ReadAsync(out byte[] input, int delay, out uint bytesRead)
        {
            input = new byte[capabilities.InputReportByteLength];
            bool result;
            using (ManualResetEvent readEvent = new ManualResetEvent(false))
            {
                NativeOverlapped overlapped = GetOverlapped(readEvent);
                // выполняем чтение
                NativeMethods.ReadFile(handle, input, (uint)input.Length, out bytesRead, ref overlapped);
                result = EndRead(readEvent, delay);
                bytesRead = (uint)overlapped.InternalHigh.ToInt32();
            }

            return result;
        }

        /// <summary>
        /// Завершаем асинхронную операцию чтения
        /// </summary>
        /// <param name="waitHandle">Событие, которое выполнения операции</param>
        /// <param name="delay">Задержка ожидания</param>
        private bool EndRead(WaitHandle waitHandle, int delay)
        {
            return EndPendingAsyncOperation(waitHandle, delay);
        }

        /// <summary>
        /// Завершаем асинхронную операцию
        /// </summary>
        /// <param name="waitHandle">Событие, которое выполнения операции</param>
        /// <param name="delay">Задержка ожидания</param>
        private bool EndPendingAsyncOperation(WaitHandle waitHandle, int delay)
        {
            bool result = true;
            // IO_PENDING counts as success only in async mode. On a timeout the I/O is cancelled
            // and the event is waited on without a limit, so the buffer and overlapped structure
            // are not released while the driver still uses them.
            if (!CheckLastError() || !waitHandle.WaitOne(delay, true))
            {
                CancelIo(waitHandle);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Проверяет последнюю ошибку при работе с устройством
        /// </summary>
        private bool CheckLastError()
        {
            bool result = false;
            // Reads the error the last native call left behind. Blocking reads and writes ask only
            // when they fail; for asynchronous ones the error code decides the result.
            switch (Marshal.GetLastWin32Error())
            {
                case ERROR_NO_TOKEN:
                    throw new IOException("No token");
                case ERROR_DEVICE_NOT_CONNECTED:
                    throw new IOException("Device not connected");
                case ERROR_SUCCESS:
                    result = true;
                    break;
                case ERROR_IO_PENDING:
                    result = IsAsync;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Отменяет операцию CancelIo
        /// </summary>
        private void CancelIo(WaitHandle waitHandle)
        {
            if (!handle.IsClosed)
            {
                NativeMethods.CancelIo(handle);

                if (Marshal.GetLastWin32Error() == ERROR_DEVICE_NOT_CONNECTED)
                {
                    throw new IOException("Device not connected");
                }
                waitHandle.WaitOne();
            }
        }

        private void OnPathChanged()
        {
            accessible = false;
            vendorId = productId = -1;

            if (!string.IsNullOrEmpty(path))
            {
                // Takes the four hex digits after "vid_" and "pid_" in any case. A path without these
                // substrings makes IndexOf return -1, and then characters from index 3 are read. A
                // failed parse leaves 0, not -1.
                string vid = path.Substring(path.IndexOf("vid", StringComparison.OrdinalIgnoreCase) + 4, 4);
                string pid = path.Substring(path.IndexOf("pid", StringComparison.OrdinalIgnoreCase) + 4, 4);
                int.TryParse(vid, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out vendorId);
                int.TryParse(pid, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out productId);
            }
        }
        #endregion
    }
}
