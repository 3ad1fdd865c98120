using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EnipDevice;
using Ied;
using Ied.ExtraSettings;
using Ied.Protocols.Iec101;
using Ied.Protocols.Iec104;
using Xunit;

namespace EnipConfigurator.Tests
{
	public class ServicePortEthernetTests
	{
		[Fact]
		public void ReadsWritesAndReadsBackSettingsOverEthernet()
		{
			// The client always connects to port 2404; a loopback address of its own keeps this test
			// apart from any other stand-in.
			OnStandIn("127.0.0.24", address => new Device(address, 4242, EnipTopBoardVersion.Third), (service, device) =>
			{
				var done = new AutoResetEvent(false);
				string outcome = null;
				EventHandler On(string name)
				{
					return (s, e) => { outcome = name; done.Set(); };
				}
				string Run(Action request)
				{
					outcome = null;
					request();
					Assert.True(done.WaitOne(30000), "no answer");
					return outcome;
				}
				service.Connected += On("Connected");
				service.ConnectionFailed += On("ConnectionFailed");
				service.HexDataReceived += On("HexDataReceived");
				service.CoefficientsWritten += On("CoefficientsWritten");
				service.PortConfigurationWritten += On("PortConfigurationWritten");
				service.HexDataWritten += On("HexDataWritten");
				service.HexDataWriteErrorOccurred += On("HexDataWriteErrorOccurred");

				Assert.Equal("Connected", Run(service.Connect));
				Assert.Equal(4242u, service.Serial);
				Assert.Same(EnipTopBoardVersion.Third, service.EnipVersion);
				Assert.Equal(1000, service.Configuration.CurrentCoefficient);

				Assert.Equal("HexDataReceived", Run(service.ReadHex));
				var settings = new HexIniConverter(EnipTopBoardVersion.Third).ReadHexLines(service.HexLines);
				Assert.Equal(new ExtraSettings().IPAddress1.Value, settings.IPAddress1.Value);

				settings.IPAddress1.Value = new byte[] { 10, 1, 2, 3 };
				var lines = new HexIniConverter(settings).MakeHexLines();
				var port = new EnipPortConfiguration { Address = 7, BaudRate = 9600 };
				Assert.Equal("CoefficientsWritten", Run(() => service.WriteCoefficients(1234, 567)));
				Assert.Equal("PortConfigurationWritten", Run(() => service.WritePortConfiguration(2, port)));
				// An image cut short is broken: the error code read after the reset reports it.
				Assert.Equal("HexDataWriteErrorOccurred", Run(() => service.WriteHex(lines.Take(10).ToArray())));
				Assert.Equal("HexDataWritten", Run(() => service.WriteHex(lines)));

				Assert.Equal("Connected", Run(service.Connect));
				Assert.Equal(1234, service.Configuration.CurrentCoefficient);
				Assert.Equal(567, service.Configuration.VoltageCoefficient);
				Assert.Equal(7, service.Configuration.Ports[1].Address);
				Assert.Equal(9600, service.Configuration.Ports[1].BaudRate);
				Assert.Equal("HexDataReceived", Run(service.ReadHex));
				settings = new HexIniConverter(EnipTopBoardVersion.Third).ReadHexLines(service.HexLines);
				Assert.Equal(new byte[] { 10, 1, 2, 3 }, settings.IPAddress1.Value);
			});
		}

		[Fact]
		public void SendsWholeFramesOnlyAndNoticesTheDeviceClosingTheLink()
		{
			// The stand-in drops the link on a byte that starts no frame; the second request of a
			// connect follows the S-frame that confirms the first.
			OnStandIn("127.0.0.25", address => new Device(address, 4243, EnipTopBoardVersion.Third), (service, device) =>
			{
				var events = Events(service, "Connected", "ConnectionFailed");
				service.Connect();
				Assert.Equal("Connected", Next(events));

				// A device that closes the link is noticed at once, not by a timer 15 s or more later.
				device.Stop();
				Assert.Equal("ConnectionFailed", Next(events, 5000));
			});
		}

		[Fact]
		public void ConnectsAgainAfterADeactivationReplyAndAfterACancelledRead()
		{
			OnStandIn("127.0.0.26", address => new Stalling(address), (service, device) =>
			{
				var events = Events(service, "Connected", "ConnectionFailed", "HexLineReceived", "HexDataReceived");
				service.Connect();
				Assert.Equal("ConnectionFailed", Next(events));
				service.Connect();
				Assert.Equal("Connected", Next(events));

				service.ReadHex();
				Assert.Equal("HexLineReceived", Next(events));
				service.CancelReading();
				Assert.Equal("Connected", Next(events));
			});
		}

		[Fact]
		public void KeepsTheLinkWhereAnswersConfirmTheSentFrames()
		{
			// In send mode a device may confirm what it got by the receive number of its answers
			// alone, with no S-frame; the link outlasts the 10 s wait for a confirmation.
			var address = IPAddress.Parse("127.0.0.27");
			var listener = new TcpListener(address, 2404);
			listener.Start();
			var transport = new EnipService104(address);
			var answered = new ManualResetEvent(false);
			transport.AnswerReceived += (s, e) => answered.Set();
			transport.SetSendMode(12);
			transport.Send(new Asdu(1, COT.Activation, SubFunction.ReadSerialNumber));
			try
			{
				using (var peer = listener.AcceptSocket())
				{
					var frame = new byte[256];
					peer.Receive(frame);
					peer.Send(new RequestBuilder(new AcpiFormatU(AcpiFormatUCommand.StartDTConfirm)).GetBytes());
					peer.Receive(frame);
					peer.Send(new RequestBuilder(new AcpiFormatI(0, 1),
						new Asdu(1, COT.RequestOrAnswer, SubFunction.ReadSerialNumber, new byte[8])).GetBytes());
					Assert.True(answered.WaitOne(5000), "no answer");

					Thread.Sleep(11000);
					// A STOPDT act would be waiting here had the link been given up.
					Assert.Equal(0, peer.Available);
				}
			}
			finally
			{
				transport.Disconnect();
				listener.Stop();
			}
		}

		/// <summary>
		/// A stand-in that answers its first serial-number request with a deactivation, and sends only
		/// the first line of a configuration read, as while the rest is on its way.
		/// </summary>
		private class Stalling : Device
		{
			private bool deactivate = true;

			public Stalling(IPAddress address)
				: base(address, 4244, EnipTopBoardVersion.Third)
			{
			}

			protected override IEnumerable<Asdu> Operate(Asdu request)
			{
				if (deactivate && request.SubFunction == SubFunction.ReadSerialNumber)
				{
					deactivate = false;
					return new[] { new Asdu(request.StationAddress, COT.Deactivation, request.SubFunction) };
				}
				if (request.COT == COT.Activation && request.SubFunction == SubFunction.ReadConfiguration)
					return base.Operate(request).Take(1);
				return base.Operate(request);
			}
		}

		/// <summary>
		/// Runs a job of a service on the device stand-in made for a loopback address of the test's own.
		/// </summary>
		private static void OnStandIn(string ipAddress, Func<IPAddress, Device> create, Action<EnipService, Device> job)
		{
			var address = IPAddress.Parse(ipAddress);
			var device = create(address);
			device.Start();
			var service = new EnipService(address, 1);
			try
			{
				job(service, device);
			}
			finally
			{
				service.Disconnect();
				device.Stop();
			}
		}

		/// <summary>
		/// Collects the names of the given events of the service in the order they come.
		/// </summary>
		private static BlockingCollection<string> Events(EnipService service, params string[] names)
		{
			var events = new BlockingCollection<string>();
			foreach (var name in names)
				typeof(EnipService).GetEvent(name).AddEventHandler(service, (EventHandler)((s, e) => events.Add(name)));
			return events;
		}

		/// <summary>
		/// Names the next event, or gives null where none comes in time.
		/// </summary>
		private static string Next(BlockingCollection<string> events, int milliseconds = 30000)
		{
			string name;
			return events.TryTake(out name, milliseconds) ? name : null;
		}
	}
}
