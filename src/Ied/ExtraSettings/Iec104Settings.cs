/*
 * Holds six IEC 104 link parameters with defaults and converts them to and from an INI line of six
 * comma-separated numbers and an 8-byte block. In the block, bytes 0–1 hold TcpMtu, and bytes 2–6
 * hold K, W, T1, T2 and T3 in that order; byte 7 stays zero.
 */
using System;

namespace Ied.ExtraSettings
{
	[Serializable]
	public class Iec104Settings : IExtraSetting
	{
		public int BytesCount
		{
			get
			{
				return 8;
			}
		}

		public bool Enabled
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public string IniName { get; private set; }

		public ushort TcpMtu { get; set; }

		public byte K { get; set; }

		public byte W { get; set; }

		public byte T1 { get; set; }

		public byte T2 { get; set; }

		public byte T3 { get; set; }

		public Iec104Settings()
		{
			IniName = "104";
			TcpMtu = 1024;
			K = 12;
			W = 1;
			T1 = 15;
			T2 = 8;
			T3 = 20;
		}

		public string GetIniString()
		{
			return string.Format("{0}={1},{2},{3},{4},{5},{6}", IniName, TcpMtu, K, W, T1, T2, T3);
		}

		public byte[] GetBytes()
		{
			byte[] bytes = new byte[BytesCount];
			int index = 0;
			// BitConverter writes in the machine's byte order, which is little-endian on x86.
			BitConverter.GetBytes(TcpMtu).CopyTo(bytes, index);
			index += 2;
			bytes[index++] = K;
			bytes[index++] = W;
			bytes[index++] = T1;
			bytes[index++] = T2;
			bytes[index++] = T3;
			return bytes;
		}

		public void SetValue(string value)
		{
			string[] settings = value.Split(',');
			if (settings.Length != 6)
				throw new ArgumentException("Неверное число параметров");

			// Parse throws on non-numeric or out-of-range text. Fields assigned before the failing
			// one have already been replaced.
			TcpMtu = ushort.Parse(settings[0]);
			K = byte.Parse(settings[1]);
			W = byte.Parse(settings[2]);
			T1 = byte.Parse(settings[3]);
			T2 = byte.Parse(settings[4]);
			T3 = byte.Parse(settings[5]);
		}

		public void SetValue(byte[] data, int index)
		{
			// Reads seven bytes starting at index; the eighth byte of the block is not read.
			TcpMtu = BitConverter.ToUInt16(data, index);
			index += 2;
			K = data[index++];
			W = data[index++];
			T1 = data[index++];
			T2 = data[index++];
			T3 = data[index++];
		}
	}
}
