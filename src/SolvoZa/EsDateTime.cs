using System;

namespace SolvoZa
{
	/// <summary>
	/// Seconds since 1970-01-01 00:00 as the devices count them: on the clock of the device's own
	/// time zone, so a DateTime converts as it reads, without any time zone shift (the FT3 protocol
	/// counts its seconds since 2000 the same way).
	/// </summary>
	public static class EsDateTime
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

		public static uint ToUnix(DateTime dateTime)
		{
			return (uint)(dateTime - Epoch).TotalSeconds;
		}

		public static DateTime FromUnix(uint seconds)
		{
			return Epoch.AddSeconds(seconds);
		}

		public static DateTime FromUnix(uint seconds, ushort milliseconds)
		{
			return Epoch.AddSeconds(seconds).AddMilliseconds(milliseconds);
		}
	}
}
