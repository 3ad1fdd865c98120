/*
 * Holds Modbus serial settings and converts them to and from an INI line and a binary block. The
 * block's length and layout depend on Version: 13 bytes for SchM120, 11 otherwise. The two Sync
 * methods keep the current and voltage coefficients consistent with a resolution. The first copies
 * the coefficients from a service configuration. The second rescales them when the resolution
 * changes. Both SetValue overloads clear Resolution, so the next Sync(EnipResolution) only stores
 * the new resolution without rescaling.
 */
using System;

namespace Ied.ExtraSettings
{
	[Serializable]
	public class ModbusSettings : IExtraSetting
	{
		public int BytesCount
		{
			get
			{
				// The size is 3 flag bytes + 4 baud bytes + 2 + 2 coefficient bytes = 11, plus 2
				// extra bytes after the flags for SchM120.
				return Version == EnipTopBoardVersion.SchM120 ? 13 : 11;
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

		public int BaudRate { get; set; }

		public byte Address { get; set; }

		public ushort CurrentCoefficient { get; set; }

		public ushort VoltageCoefficient { get; set; }

		public bool Periodical { get; set; }

		public bool LineVoltage { get; set; }

		public EnipResolution Resolution { get; set; }

		public EnipTopBoardVersion Version { get; set; }

		public ModbusSettings()
		{
			this.IniName = "Modbus";
			this.BaudRate = 19200;
			this.Address = 1;
			this.CurrentCoefficient = 1;
			this.VoltageCoefficient = 1;
		}

		internal void Sync(EnipServiceConfiguration serviceConfiguration)
		{
			this.CurrentCoefficient = serviceConfiguration.CurrentCoefficient;
			this.VoltageCoefficient = serviceConfiguration.VoltageCoefficient;
			this.Resolution = serviceConfiguration.Resolution.Clone();
		}

		internal void Sync(EnipResolution resolution)
		{
			if (this.Resolution != null)
			{
				// Scales each coefficient by the ratio of old to new normalization, so coefficient
				// × normalization stays about the same. For example, coefficient 10 with old
				// normalization 2 and new normalization 4 gives 5.
				double currentCoefficient = Math.Round(this.CurrentCoefficient * this.Resolution.Current.Normalization / resolution.Current.Normalization);
				double voltageCoefficient = Math.Round(this.VoltageCoefficient * this.Resolution.Voltage.Normalization / resolution.Voltage.Normalization);

				// The result is clamped to the range 1..65535 before the ushort cast, so it can
				// neither wrap nor become 0.
				this.CurrentCoefficient = Math.Max((ushort)1, (ushort)Math.Min(currentCoefficient, UInt16.MaxValue));
				this.VoltageCoefficient = Math.Max((ushort)1, (ushort)Math.Min(voltageCoefficient, UInt16.MaxValue));
			}
			// The new resolution becomes the baseline for the next rescale.
			this.Resolution = resolution.Clone();
		}

		public string GetIniString()
		{
			// With the defaults this gives "Modbus=1,00,00,19200L,1S,1S". Version and Resolution
			// are not part of the INI text.
			return string.Format("{0}={1},{2},{3},{4}L,{5}S,{6}S", IniName, Address, Periodical ? "01" : "00", LineVoltage ? "01" : "00", BaudRate, CurrentCoefficient, VoltageCoefficient);
		}

		public byte[] GetBytes()
		{
			byte[] bytes = new byte[this.BytesCount];
			int index = 0;
			bytes[index++] = this.Address;
			bytes[index++] = (byte)(this.Periodical ? 1 : 0);
			bytes[index++] = (byte)(this.LineVoltage ? 1 : 0);
			// For SchM120, two bytes are skipped and left zero; SetValue skips the same two bytes.
			if (Version == EnipTopBoardVersion.SchM120)
				index += 2;
			BitConverter.GetBytes(this.BaudRate).CopyTo(bytes, index);
			index += 4;
			// In the binary block the voltage coefficient comes before the current coefficient,
			// the opposite of the INI text order. Both are written as at least 1.
			BitConverter.GetBytes(Math.Max(this.VoltageCoefficient, (ushort)1)).CopyTo(bytes, index);
			index += 2;
			BitConverter.GetBytes(Math.Max(this.CurrentCoefficient, (ushort)1)).CopyTo(bytes, index);
			index += 2;
			return bytes;
		}

		public void SetValue(string value)
		{
			string[] settings = value.Split(',');
			if (settings.Length != 6)
				throw new ArgumentException("Неверное число параметров");

			this.Address = byte.Parse(settings[0]);
			// Any value greater than zero counts as true, not only "01".
			this.Periodical = int.Parse(settings[1]) > 0;
			this.LineVoltage = int.Parse(settings[2]) > 0;
			this.BaudRate = int.Parse(settings[3]);
			this.CurrentCoefficient = ushort.Parse(settings[4]);
			this.VoltageCoefficient = ushort.Parse(settings[5]);
			this.Resolution = null; // ставим в null, чтоб не перепутать тип настроек (до 120 плат или 120 платы)
		}

		public void SetValue(byte[] data, int index)
		{
			this.Resolution = null; // ставим в null, чтоб не перепутать тип настроек (до 120 плат или 120 платы)
			this.Address = data[index++];
			this.Periodical = data[index++] > 0;
			this.LineVoltage = data[index++] > 0;
			if (Version == EnipTopBoardVersion.SchM120)
				index += 2;
			// The baud rate takes 4 bytes as an Int32, matching the 4 bytes GetBytes writes.
			this.BaudRate = BitConverter.ToInt32(data, index);
			index += 4;
			this.VoltageCoefficient = BitConverter.ToUInt16(data, index);
			index += 2;
			this.CurrentCoefficient = BitConverter.ToUInt16(data, index);
			index += 2;
		}
	}
}
