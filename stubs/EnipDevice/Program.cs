// Stand-in for the Enip device's IEC 104 service port, not the device itself (see Device.cs).
// Usage: EnipDevice.exe [address=127.0.0.1] [serial=12345] [board version number=1101004]
using System;
using System.Net;
using System.Threading;
using Ied;

namespace EnipDevice
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			var address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
			var serial = args.Length > 1 ? uint.Parse(args[1]) : 12345u;
			var version = (EnipTopBoardVersion)(args.Length > 2 ? int.Parse(args[2]) : EnipTopBoardVersion.Third.Number);
			if (version == null)
			{
				Console.Error.WriteLine("Unknown board version: " + args[2]);
				return 1;
			}

			new Device(address, serial, version).Start();
			Console.WriteLine("Enip service port stand-in on {0}:2404, serial {1}, board version {2}", address, serial, version.Number);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
