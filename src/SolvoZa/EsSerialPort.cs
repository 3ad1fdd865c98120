using System;
using System.IO.Ports;

namespace SolvoZa
{
	public static class EsSerialPort
	{
		/// <summary>
		/// The serial ports of the computer in ComparePortNames order.
		/// </summary>
		public static string[] GetPortNames()
		{
			string[] names = SerialPort.GetPortNames();
			Array.Sort(names, ComparePortNames);
			return names;
		}

		/// <summary>
		/// Compares the names without their trailing numbers first, then the numbers by value, so
		/// COM2 comes before COM10.
		/// </summary>
		public static int ComparePortNames(string x, string y)
		{
			int xDigits = NumberStart(x);
			int yDigits = NumberStart(y);
			int result = string.Compare(x.Substring(0, xDigits), y.Substring(0, yDigits), StringComparison.OrdinalIgnoreCase);
			if (result == 0)
			{
				// Of two numbers without leading zeros the shorter is the smaller.
				result = (x.Length - xDigits).CompareTo(y.Length - yDigits);
			}
			if (result == 0)
			{
				result = string.CompareOrdinal(x.Substring(xDigits), y.Substring(yDigits));
			}
			return result;
		}

		private static int NumberStart(string name)
		{
			int i = name.Length;
			while (i > 0 && char.IsDigit(name[i - 1]))
			{
				i--;
			}
			return i;
		}
	}
}
