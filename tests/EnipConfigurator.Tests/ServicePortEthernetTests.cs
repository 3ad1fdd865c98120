using System;
using System.Linq;
using System.Net;
using System.Threading;
using EnipDevice;
using Ied;
using Ied.ExtraSettings;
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
			var address = IPAddress.Parse("127.0.0.24");
			var device = new Device(address, 4242, EnipTopBoardVersion.Third);
			device.Start();
			var service = new EnipService(address, 1);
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

			try
			{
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
			}
			finally
			{
				service.Disconnect();
				device.Stop();
			}
		}
	}
}
