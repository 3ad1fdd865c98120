/*
 * Holds one device's connection parameters. Protocol, IP address and port are set only at
 * construction; baud rate and address stay writable afterwards.
 */
using System.Net;

namespace Ied {
	/// <summary>
	/// Параметры подключения устройства, по которым группа ищет уже добавленные устройства.
	/// </summary>
	public class Connection {
		public Protocol Protocol { get; private set; }
		public int BaudRate { get; set; }
		public byte Address { get; set; }
		public IPAddress IPAddress { get; private set; }
		public int Port { get; private set; }

		/// <summary>
		/// The serial-only overload leaves IPAddress null and Port 0.
		/// </summary>
		public Connection(Protocol protocol, int baudRate, byte address)
			: this(protocol, baudRate, address, null, 0) {
		}

		public Connection(Protocol protocol, int baudRate, byte address, IPAddress ipAddress, int port) {
			Protocol = protocol;
			BaudRate = baudRate;
			Address = address;
			IPAddress = ipAddress;
			Port = port;
		}
	}
}
