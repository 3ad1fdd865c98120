/*
 * Packs eight on/off algorithm flags into one byte on top of BitArraySetting. The constructor
 * builds eight BitSettings, passing true as the third argument to the first six when the group is
 * Energy and to the last two otherwise. It then registers them with SetArray in a fixed order that
 * fixes each flag's bit position. SetValue fills the flags from a byte or from an eight-character
 * string, and GetBytes and ToByte read them back as a single byte.
 */
using System;

namespace Ied.ExtraSettings
{
	[Serializable]
	public class AlgorithmBitSettings : BitArraySetting, IExtraSetting
	{
		private const int BitCount = 8;

		public BitSetting GeneralC100 { get; private set; }

		public BitSetting Group1C100 { get; private set; }

		public BitSetting Group2C100 { get; private set; }

		public BitSetting Group3C100 { get; private set; }

		public BitSetting Group4C100 { get; private set; }

		public BitSetting Group5C100 { get; private set; }

		public BitSetting GeneralC101 { get; private set; }

		public BitSetting Group1C101 { get; private set; }

		public override int BytesCount
		{
			get
			{
				return 1;
			}
		}

		public AlgorithmBitSettings(AlgorithmGroup algorithmGroup)
			: base(BitCount)
		{
			bool isEnergy = algorithmGroup == AlgorithmGroup.Energy;
			bool isQuality = !isEnergy;

			GeneralC100 = new BitSetting("Общий", false, isEnergy);
			Group1C100 = new BitSetting("Группа 1", false, isEnergy);
			Group2C100 = new BitSetting("Группа 2", false, isEnergy);
			Group3C100 = new BitSetting("Группа 3", false, isEnergy);
			Group4C100 = new BitSetting("Группа 4", false, isEnergy);
			Group5C100 = new BitSetting("Группа 5", false, isEnergy);
			GeneralC101 = new BitSetting("Общий", false, isQuality);
			Group1C101 = new BitSetting("Группа 1", false, isQuality);

			// The array order sets the bit index: GeneralC100 is index 0 and Group1C101 is index
			// 7, and both SetValue overloads rely on this order.
			SetArray(new[]
			{
				GeneralC100, Group1C100, Group2C100, Group3C100, Group4C100, Group5C100, GeneralC101, Group1C101
			});
		}

		public byte ToByte()
		{
			// This calls base.GetBytes rather than the override, because the override calls
			// ToByte, and calling it from here would recurse forever.
			return base.GetBytes()[0];
		}

		public void SetValue(byte[] value, int index)
		{
			int i = 0;
			int mask = 1;
			while (i < BitCount)
			{
				// Bit i is tested with mask 1 << i, so index 0 is the least significant bit. For
				// example, byte 0x05 sets indices 0 and 2 (GeneralC100 and Group2C100). Only
				// value[index] is read.
				this[i].Value = (value[index] & mask) == mask;
				i++;
				mask <<= 1;
			}
		}

		public void SetValue(string value)
		{
			if (value.Length != BitCount)
				throw new ArgumentException("Строка должна содержать 8 символов", value);
			for (int i = 0; i < BitCount; i++)
			{
				if (value[i] != '0' && value[i] != '1')
					throw new FormatException("Неверный формат строки");

				// Character i maps to index i, so the first character is bit 0, the reverse of
				// normal binary notation: "10000000" sets only GeneralC100. Each character is
				// checked as it is reached, so a bad character at position 3 leaves positions 0–2
				// already changed.
				this[i].Value = value[i] == '1';
			}
		}

		public override byte[] GetBytes()
		{
			return new[]
			{
				ToByte()
			};
		}
	}
}
