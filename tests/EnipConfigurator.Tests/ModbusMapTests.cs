/*
 * Checks that the Modbus address map comes back the same from its device word array and from
 * XmlSerializer text, that the extended presets fill their windows, and how register moves and
 * copies reorder the list. Every test that changes a map works on a Clone of a preset, and the
 * last test checks that the preset itself is left as it was.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Ied;
using Xunit;

namespace EnipConfigurator.Tests {
	public class ModbusMapTests {
		static ushort[] MeasurementIds(ModbusAddressConfiguration c) {
			return c.Measurements.Select(r => r.Id).ToArray();
		}

		static ushort[] DiscreteIds(ModbusAddressConfiguration c) {
			return c.Discretes.Select(r => r.Id).ToArray();
		}

		[Fact]
		public void BinaryFormWrittenAndReadBackGivesTheSameMap() {
			var map = ModbusAddressConfiguration.BaseModelOld.Clone();
			// An Empty register and the one found by id 416 are added, so the round trip covers a
			// placeholder row as well as a looked-up row.
			map.AddMeasurementRegister(ModbusMeasurementRegister.Empty);
			map.AddMeasurementRegister(ModbusMeasurementRegister.GetById(416));
			map.DiscretesStartingAddress = 100;

			// The words go to 60098 on; the device returns 60100 on as big-endian bytes.
			ushort[] words = map.GetConfigurationDataArray();
			Assert.Equal(254, words.Length);
			// The first two words are skipped, and each remaining word is split into two bytes
			// with the high byte first.
			byte[] data = words.Skip(2).SelectMany(w => new[] { (byte)(w >> 8), (byte)w }).ToArray();
			var read = new ModbusAddressConfiguration();
			read.RestoreFromBinaryData(data);

			// The leading 100 is the DiscretesStartingAddress set above, so the start addresses
			// travel in the two words that the byte image leaves out.
			Assert.Equal(new ushort[] { 100, 304 }, words.Take(2));
			Assert.Equal(MeasurementIds(map), MeasurementIds(read));
			Assert.Equal(DiscreteIds(map), DiscreteIds(read));
		}

		[Fact]
		public void XmlFileFormReadsBackTheSameMap() {
			var map = ModbusAddressConfiguration.ExtendedModelFloat.Clone();
			// With a start of 358 and a count of 10, EndingAddress reads back as 358 + 10 - 1 =
			// 367.
			map.Periodical.StartingAddress = 358;
			map.Periodical.Count = 10;
			map.Periodical.Interval = 15;
			map.Periodical.Enabled = true;
			var serializer = new XmlSerializer(typeof(ModbusAddressConfiguration));
			var text = new StringWriter();
			serializer.Serialize(text, map);

			var settings = new XmlReaderSettings { IgnoreWhitespace = true };
			var read = (ModbusAddressConfiguration)serializer.Deserialize(XmlReader.Create(new StringReader(text.ToString()), settings));

			// 358 is the float preset's own measurement start address, which survives the XML
			// round trip.
			Assert.Equal(358, read.MeasurementsStartingAddress);
			Assert.Equal(MeasurementIds(map), MeasurementIds(read));
			Assert.Empty(read.Discretes);
			Assert.True(read.Periodical.Enabled);
			Assert.Equal(367, read.Periodical.EndingAddress);
			Assert.Equal(15, read.Periodical.Interval);
		}

		[Fact]
		public void ExtendedPresetsFillTheFixedReadWindows() {
			// EnipModbus reads 69 integer registers from 304 and 122 float registers from 358.
			var integers = ModbusAddressConfiguration.ExtendedModelDefault;
			var floats = ModbusAddressConfiguration.ExtendedModelFloat;
			Assert.Equal(304, integers.MeasurementsStartingAddress);
			Assert.Equal(69, integers.Measurements.Sum(r => r.RegisterCount));
			Assert.Equal(358, floats.MeasurementsStartingAddress);
			Assert.Equal(122, floats.Measurements.Sum(r => r.RegisterCount));
		}

		[Fact]
		public void MoveAndCopyFollowTheDialogListOrder() {
			var map = ModbusAddressConfiguration.BaseModelDefault.Clone();
			ushort[] ids = MeasurementIds(map);
			// The dialog removes the row first, then inserts it at the target of the shorter list.
			map.MoveMeasurementRegister(0, 2);
			// Index 1 now holds the row that started as ids[2]. Copying it to Count appends a
			// duplicate at the end.
			map.CopyMeasurementRegister(1, map.Measurements.Count);

			Assert.Equal(new[] { ids[1], ids[2], ids[0], ids[3] }, MeasurementIds(map).Take(4));
			Assert.Equal(ids[2], map.Measurements[map.Measurements.Count - 1].Id);
			// The move and copy touched only the clone, so the preset keeps its original order.
			Assert.Equal(ids, MeasurementIds(ModbusAddressConfiguration.BaseModelDefault));
		}
	}
}
