/*
 * Holds a byte array of fixed length under an INI name and an XML name. The array is filled from
 * decimal text with a detected delimiter and written back as comma-separated INI text or as dotted
 * text. Parsed values are copied into Value only if every part parses as a byte; otherwise Value
 * keeps its old contents.
 */
using System;
using System.Globalization;

namespace Ied.ExtraSettings
{
	[Serializable]
	public class ConnectionSetting : IExtraSetting
	{
		public int BytesCount
		{
			get
			{
				return Value.Length;
			}
		}

		public string IniName { get; private set; }

		public string XmlName { get; private set; }

		public byte[] Value { get; set; }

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

		public ConnectionSetting(string iniName, string xmlName, int length)
		{
			IniName = iniName;
			XmlName = xmlName;
			Value = new byte[length];
		}


		public ConnectionSetting(string iniName, string xmlName, byte[] value)
		{
			IniName = iniName;
			XmlName = xmlName;
			Value = value;
		}

		private void SetValue(string[] value)
		{
			bool parsed = true;
			byte[] data = new byte[value.Length];
			// The loop stops at the first part that fails to parse, and parsed stays false, so the
			// copy below is skipped entirely.
			for (int i = 0; i < value.Length && parsed; i++)
				parsed = byte.TryParse(value[i], out data[i]);
			if (parsed)
			{
				for (int i = 0; i < data.Length; i++)
					Value[i] = data[i] < 0xFF ? data[i] : (byte)0xFF;
			}
		}

		public void SetValue(string s)
		{
			char delimeter = ',';
			foreach (var c in s)
			{
				if (!Char.IsDigit(c))
				{
					delimeter = c;
					break;
				}
			}
			SetValue(s, delimeter);
		}

		public void SetValue(string s, char delimeter)
		{
			SetValue(s.Split(delimeter));
		}

		/// <summary>
		/// Runs the same all-or-nothing byte check as the private SetValue but stores nothing; an
		/// empty array returns true.
		/// </summary>
		public static bool TryParse(string[] strings)
		{
			bool parsed = true;
			byte data;
			for (int i = 0; i < strings.Length && parsed; i++)
				parsed = byte.TryParse(strings[i], out data);
			return parsed;
		}

		public string GetIniString()
		{
			string beforeParams = string.Empty;
			for (int i = 0; i < Value.Length; i++)
			{
				beforeParams += Value[i].ToString(CultureInfo.InvariantCulture);
				if (i < Value.Length - 1) // don't put ',' in the end
					beforeParams += ",";
			}
			// For example, Value {10,0,0,1} with IniName "Name" gives "Name=10,0,0,1".
			return IniName + "=" + beforeParams;
		}

		public byte[] GetBytes()
		{
			// Returns the stored array itself, so a caller that writes into the result also
			// changes Value.
			return Value;
		}

		public override string ToString()
		{
			string result = string.Empty;
			for (int i = 0; i < Value.Length; i++)
			{
				// Uses current-culture formatting and '.' as the separator, unlike GetIniString,
				// which uses ',' and the invariant culture.
				result += Value[i].ToString();
				if (i != Value.Length - 1)
				{
					result += ".";
				}
			}
			return result;
		}
	}
}
