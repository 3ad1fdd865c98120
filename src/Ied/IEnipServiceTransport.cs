/*
 * Callers drive the service port's link layer through sends, confirmations and repeats, and learn
 * the outcome only through its events.
 */
using System;
using Ied.Protocols.Iec101;

namespace Ied {
	/// <summary>
	/// Канальный уровень служебного порта: МЭК 60870-5-101 (FT1.2) или МЭК 60870-5-104.
	/// </summary>
	public interface IEnipServiceTransport {
		int BitRate { get; }

		/// <summary>
		/// Every method returns void, so answers, confirmations, rejections, timeouts and
		/// connection changes each arrive as an event carrying EnipServiceTransportEventArgs.
		/// </summary>
		event EventHandler<EnipServiceTransportEventArgs> AnswerReceived;
		event EventHandler<EnipServiceTransportEventArgs> BadConfirmationReceived;
		event EventHandler<EnipServiceTransportEventArgs> ConfirmationReceived;
		event EventHandler<EnipServiceTransportEventArgs> Connected;
		event EventHandler<EnipServiceTransportEventArgs> ConnectionFailed;
		event EventHandler<EnipServiceTransportEventArgs> ResponseTimedOut;

		void Disconnect();

		void Send(Asdu asdu);

		void SendConfirmation();

		void SendLastAsdu();

		void Resend();
	}
}
