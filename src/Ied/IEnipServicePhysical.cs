using System;

namespace Ied {
	/// <summary>
	/// Физический канал служебного порта: последовательный порт, USB или TCP.
	/// </summary>
	public interface IEnipServicePhysical {
		int BitRate { get; }

		bool IsConnected { get; }

		event EventHandler<EnipServicePhysicalEventArgs> Connected;
		event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;
		event EventHandler<EnipServicePhysicalEventArgs> DataReceived;

		void Connect();

		void Disconnect();

		void Send(byte[] data);

		/// <summary>
		/// Повторяет последнюю посылку.
		/// </summary>
		void Resend();
	}
}
