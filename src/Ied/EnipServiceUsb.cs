/*
 * Adapts an EnipUsb device to IEnipServicePhysical. Connect reports its outcome only through the
 * Connected or ConnectionFailed event. Send connects on demand and stores the packet for Resend.
 * It then writes and reads on a new thread, raising DataReceived from that thread when a reply
 * arrives.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

using UsbHid;

namespace Ied {
	public class EnipServiceUsb : IEnipServicePhysical {
		private EnipUsb _enipUsb;
		private byte[] _lastPacketSent;

		public int BitRate => 115200;

		public bool IsConnected => _enipUsb.IsConnected;

		public event EventHandler<EnipServicePhysicalEventArgs> Connected;
		public event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;

		public event EventHandler<EnipServicePhysicalEventArgs> DataReceived;

		/// <summary>
		/// Exceptions from EnipUsb.Connect are swallowed and the outcome is read back from
		/// IsConnected, so each call raises one of the two events when it has subscribers.
		/// </summary>
		public void Connect() {
			try {
				if (!_enipUsb.IsConnected) {
					_enipUsb.Connect();
				}
			}
			catch {
				// Если получаем исключение, оставляем _enipUsb.IsConnected == false
			}

			if (_enipUsb.IsConnected) {
				if (Connected != null) {
					Connected.Invoke(this, EnipServicePhysicalEventArgs.Empty);
				}
			}
			else {
				if (ConnectionFailed != null) {
					ConnectionFailed.Invoke(this, EnipServicePhysicalEventArgs.Empty);
				}
			}
		}

		public void Disconnect() {
			_enipUsb.Disconnect();
		}

		public void Send(byte[] data) {
			// Send returns before the packet is written; a failed connect here is reported only
			// through ConnectionFailed.
			if (!_enipUsb.IsConnected) {
				Connect();
			}

			_lastPacketSent = data;

			// Запускаем в отдельном потоке
			new Thread(() => {
				byte[] responseData = null;

				try {
					// Отправляем
					_enipUsb.Send(data);

					// Если отправляли не команду перезагрузки
					if (data[0] != 254) {
						// Ждём ответ
						Thread.Sleep(5);
						responseData = _enipUsb.Read();
						Thread.Sleep(5);
					}
				}
				catch (HidException) { }
				catch (Win32Exception) { }
				catch (ObjectDisposedException) { }
				catch (InvalidOperationException) { }
				catch (IOException) { }
				// Не все исключения перехватываем, чтобы не скрывать и не исправлять реальные проблемы

				if (responseData != null) {
					// Если получили ответ, направляем его во вьюху
					if (DataReceived != null) {
						// Raised on the worker thread, not on the thread that called Send.
						DataReceived.Invoke(this, new EnipServicePhysicalEventArgs(responseData));
					}
				}
			}).Start();
		}

		public void Resend() {
			Send(_lastPacketSent);
		}

		public EnipServiceUsb(EnipUsb enipUsb) {
			if (enipUsb == null)
				throw new ArgumentNullException("enipUsb");

			_enipUsb = enipUsb;
		}
	}
}
