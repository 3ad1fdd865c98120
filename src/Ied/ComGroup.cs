/*
 * Coordinates several devices that share one serial port so that only one request is outstanding
 * at a time. Enqueue sends to a device at once when the port is free, otherwise it parks the
 * device in a queue. Bytes received under SyncRoot go to the device at activeIndex. When a device
 * calls NextOrDisconnect, the group can start the next queued device, or disconnect when nothing
 * is queued or in progress. Disconnect closes the port on a separate thread that waits on
 * portInUseHandle, so the close never overlaps a read in the data handler. Devices are matched by
 * baud rate and address for serial protocols, and by IP address for LAN ones.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using SolvoZa;
using Ied;

namespace Ied {
	public class ComGroup : IDisposable {
		/// <summary>
		/// Set by Disconnect and Dispose. While it is true, SendRequest and the data handler return
		/// at once. ClosePort clears it after the port is closed.
		/// </summary>
		bool disconnecting;
		/// <summary>
		/// Index into devices of the device whose reply is awaited, or -1 when the port is free.
		/// </summary>
		int activeIndex;
		SerialPort port;
		bool noise;
		/// <summary>
		/// Devices waiting for the port. Enqueue adds a device at most once, keyed by baud rate and
		/// address.
		/// </summary>
		List<Enip> queue;
		List<Enip> devices;
		ReadOnlyList<Enip> readOnlyDevices;
		/// <summary>
		/// Auto-reset event created unsignaled and never set in this class, so each WaitOne on it
		/// is a fixed pause of its timeout.
		/// </summary>
		System.Threading.EventWaitHandle sendWaitHandle;
		/// <summary>
		/// Manual-reset event that starts signaled. The data handler resets it while reading and
		/// sets it afterwards, and ClosePort waits for it.
		/// </summary>
		System.Threading.EventWaitHandle portInUseHandle;
		
		public int DefinedCount { get; set; }
		
		public string Name { get; set; }
		
		public string PortName {
			get {
				if (port == null) {
					return string.Empty;
				} else {
					return port.PortName;
				}
			}
			set {
				if (value != port.PortName) {
					if (port.IsOpen) {
						throw new InvalidOperationException("Нельзя изменить имя порта, пока порт открыт");
					} else {
						port.PortName = value;
					}
				}
			}
		}
		
		public Protocol Protocol { get; set; }
		
		public bool PortIsOpen {
			get { return port != null && port.IsOpen; }
		}
		
		internal object SyncRoot { get; private set; }
		
		/// <summary>
		/// The setter ignores false, so once noise is seen the flag stays true for the life of the
		/// group.
		/// </summary>
		internal bool Noise {
			get {
				return noise;
			}
			set {
				if (value == true)
					noise = true;
			}
		}
		
		public ComObject Parent { get; internal set; }
		
		public ReadOnlyList<Enip> Devices {
			get { return readOnlyDevices; }
		}

		/// <summary>
		/// Position in the parent's group list, or -1 if the parent does not hold this group.
		/// </summary>
		public int Index {
			get { return Parent.IndexOf(this); }
		}
		
		public ComGroup(ComObject parent, string name, Protocol protocol, string portName) {
			if (protocol != Ied.Protocol.FT3 && protocol != Ied.Protocol.Modbus) {
				throw new ArgumentException("Недопустимое значение", "Protocol");
			}
			
			if (portName == null) {
				throw new ArgumentNullException("PortName");
			}
			if (portName.Length == 0) {
				throw new ArgumentException("Значение PortName не может быть пустым.", "PortName");
			}
			// Rejects names beginning with two backslashes.
			if (portName.StartsWith("\\\\", StringComparison.Ordinal)) {
				throw new ArgumentException("Имя порта не может начинаться с '\\'.", "PortName");
			}
			
			lock (SyncRoot = new object()) {
				sendWaitHandle = new System.Threading.AutoResetEvent(false);
				// Starts signaled so that ClosePort does not block when no data has ever arrived.
				portInUseHandle = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);
				activeIndex = -1;
				Parent = parent;
				Name = name;
				Protocol = protocol;
				queue = new List<Enip>();
				devices = new List<Enip>();
				readOnlyDevices = new ReadOnlyList<Enip>(devices);
				
				port = new SerialPort(portName);
				port.DataReceived += Port_DataReceived;
			}
		}
		
		#region ICollection

		/// <summary>
		/// The key used depends on Protocol.ConnectionType, and any other connection type yields
		/// -1.
		/// </summary>
		public int IndexOf(Connection conection) {
			lock (SyncRoot) {
				if (Protocol.ConnectionType == ConnectionType.Serial) {
					return IndexOf(conection.BaudRate, conection.Address, devices);
				} else if (Protocol.ConnectionType == ConnectionType.Lan) {
					return IndexOf(conection.IPAddress, devices);
				} else {
					return -1;
				}
			}
		}
		
		public int IndexOf(Enip device) {
			lock (SyncRoot) {
				if (Protocol.ConnectionType == ConnectionType.Serial) {
					return IndexOf(device.BaudRate, device.Address, devices);
				} else if (Protocol.ConnectionType == ConnectionType.Lan) {
					return IndexOf(device.IPAddress, devices);
				} else {
					return -1;
				}
			}
		}
		
		/// <summary>
		/// No duplicate check is made. The IndexOf overloads return the first match, so a later
		/// device with the same key is never found.
		/// </summary>
		public void Add(Enip device) {
			lock (SyncRoot) {
				devices.Add(device);
			}
		}
		
		/// <summary>
		/// Also drops the device from the queue so it is not sent a request later.
		/// </summary>
		public void Remove(Enip device) {
			lock (SyncRoot) {
				queue.Remove(device);
				devices.Remove(device);
			}
		}
		
		public void Clear() {
			lock (SyncRoot) {
				queue.Clear();
				devices.Clear();
			}
		}
		
		/// <summary>
		/// The flag is set first so SendRequest and the data handler stop at once. The close runs
		/// on its own thread because this method can be reached from the data handler, which holds
		/// portInUseHandle reset, so waiting for it here would block forever.
		/// </summary>
		public void Disconnect() {
			lock (SyncRoot) {
				disconnecting = true;
				activeIndex = -1;
				queue.Clear();

				foreach (Enip device in devices) {
					device.Disconnect();
				}
				
				System.Threading.Thread thread = new System.Threading.Thread(ClosePort);
				thread.Start();
			}
		}

		public void Dispose() {
			disconnecting = true;
			port.Close();
			if (port != null) {
				port.DataReceived -= Port_DataReceived;
				port.Dispose();
			}
		}
		
		#endregion
		
		#region Interface

		/// <summary>
		/// Unknown devices are ignored. Example: with A at index 0 active and B at index 1,
		/// Enqueue(B) queues B, while Enqueue(A) sends to A again.
		/// </summary>
		internal void Enqueue(Enip device) {
			lock (SyncRoot) {
				int index = IndexOf(device);
				if (index != -1) {
					if (activeIndex == -1 || activeIndex == index) {
						SendRequest(index);
					} else {
						if (IndexOf(device.BaudRate, device.Address, queue) == -1) {
							queue.Add(device);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Example: A is active and the queue is [B, C]. When A finishes, B is sent but stays at
		/// queue[0]. When B finishes it is removed and C is sent.
		/// </summary>
		internal void NextOrDisconnect(Enip device) {
			lock (SyncRoot) {
				// Обработка подозрений что в порт слали ответы нескольких устройств, но мы их убрать из очереди не успели и теперь они устройство немного не свое значит.
				int index = IndexOf(device.BaudRate, device.Address, queue);
				if (index != -1) {
					queue.RemoveAt(index);
				}
				
				if (queue.Count > 0) {
					if (activeIndex == IndexOf(device)) {
						int queueIndex = IndexOf(queue[0]);
						// Pauses 100 ms while holding SyncRoot. The input buffer is then discarded
						// so stale bytes are not passed to the next device.
						sendWaitHandle.WaitOne(100, false);
                        if( port.IsOpen ) port.DiscardInBuffer();
                        activeIndex = -1;
						if (queueIndex != -1) {
							SendRequest(queueIndex);
						} else {
							// A queued device that is no longer in devices is handled as if it had
							// finished, which removes it and moves on.
							NextOrDisconnect(queue[0]);
						}
					}
				} else if (!disconnecting && !DevicesInQueue()) {
                    Disconnect();
				}
			}
		}

		#endregion

		#region Internal
		
		int IndexOf(int baudRate, byte address, IList<Enip> collection) {
			lock (SyncRoot) {
				for (int i = 0; i < collection.Count; i++) {
					if (collection[i].BaudRate == baudRate && collection[i].Address == address) {
						return i;
					}
				}
			}
			return -1;
		}
		
		int IndexOf(IPAddress ipAddress, IList<Enip> collection) {
			lock (SyncRoot) {
				for (int i = 0; i < collection.Count; i++) {
					if (collection[i].IPAddress.Equals(ipAddress)) {
						return i;
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// True when anything is queued, or when any device reports a data demand in progress. The
		/// loop stops at the first true.
		/// </summary>
		bool DevicesInQueue() {
			lock (SyncRoot) {
				bool demandInProgress = queue.Count > 0;
				for (int i = 0; !demandInProgress && i < devices.Count; demandInProgress |= devices[i].DataDemandInProgress, i++);

				return demandInProgress;
			}
		}
		
		/// <summary>
		/// Runs on a worker thread and waits until no read is in progress before closing. Clearing
		/// the flag afterwards lets the group send again.
		/// </summary>
		void ClosePort() {
			portInUseHandle.WaitOne();
			if (port != null && port.IsOpen) {
				try {
					port.Close();
				} catch (ArgumentNullException) {
				} catch (NullReferenceException) {
				}
			}
			disconnecting = false;
		}
		
		/// <summary>
		/// activeIndex is set before writing so the reply is routed to this device. The baud rate
		/// is changed only when it differs, and the port is opened on first use. The index must be
		/// valid in devices.
		/// </summary>
		void SendRequest(int index) {
			if (disconnecting == true)
				return;

			lock (SyncRoot) {
				Enip device = devices[index];
                activeIndex = index;
                if (port.BaudRate != device.BaudRate) {
					port.BaudRate = device.BaudRate;
				}
                if ( !port.IsOpen ) port.Open();
                byte[] data = device.BeforeSend();
				Send(data);
				device.AfterSend(true);
			}
		}
		
		/// <summary>
		/// Waits 10 ms before each write and skips the write if the port is closed.
		/// </summary>
		void Send(byte[] data) {
			sendWaitHandle.WaitOne(10, false);
            if (port.IsOpen) port.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Reads every available byte at once. The bound check on activeIndex covers devices
		/// removed since the request was sent. Data arriving while no device is active marks noise
		/// and may disconnect the group.
		/// </summary>
		void Port_DataReceived(object sender, SerialDataReceivedEventArgs e) {
			if( disconnecting == true )
				return;
			
			lock (SyncRoot) {
				portInUseHandle.Reset();
				if (port.IsOpen) {
					byte[] data = null;
					int bytesToRead = port.BytesToRead;
					data = new byte[bytesToRead];
					port.Read(data, 0, bytesToRead);
					if (activeIndex != -1 && activeIndex < devices.Count) {
						devices[activeIndex].Process(data);
					} else {	//не должны быть открыты ни какие, а тут получили что то
						Noise = true;
						if (!DevicesInQueue()) {
							Disconnect();
						}
					}
				}
				portInUseHandle.Set();
			}
		}
		#endregion
	}
}
