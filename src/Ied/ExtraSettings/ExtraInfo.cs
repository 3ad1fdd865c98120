using System;
using System.Text;

namespace Ied.ExtraSettings
{
	[Serializable]
	public class ExtraInfo : IExtraSetting
	{
		/// <summary>
		/// One length byte followed by 256 bytes of code page 1251 text.
		/// </summary>
		public int BytesCount
		{
			get
			{
				return 1 + 256;
			}
		}

		public string IniName { get; private set; }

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

		public string Text { get; set; }

		public ExtraInfo()
		{
			IniName = "Info";
			Text = "object №xx, setup at xx.xx.xx";
		}

		public void SetValue(string s)
		{
			// Quotes are stripped because GetIniString wraps Text in quotes itself.
			Text = s.Replace("\"", string.Empty);
		}

		/// <summary>
		/// data[index] is the text length, and the text starts at index + 1.
		/// </summary>
		public void SetValue(byte[] data, int index)
		{
			Text = Encoding.GetEncoding(1251).GetString(data, index + 1, data[index]);
		}

		public string GetIniString()
		{
			return IniName + "Length=" + Text.Length + Environment.NewLine + IniName + "=\"" + Text + "\"";
		}

		public byte[] GetBytes()
		{
			// Text longer than 256 characters makes CopyTo throw. The length byte holds at most
			// 255, so the 256th character of a full buffer is not counted.
			byte[] bytes = new byte[257];
			bytes[0] = (byte)Math.Min(Text.Length, 255);
			Encoding.GetEncoding(1251).GetBytes(Text).CopyTo(bytes, 1);
			return bytes;
		}
	}
}
