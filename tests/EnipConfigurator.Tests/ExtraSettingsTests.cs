/*
 * Round-trips ExtraSettings through hex lines, an ini file and XML for every known top-board
 * version, and compares a text description of the settings written with that of the settings read.
 * Describe flattens what each format keeps into a list of strings, so a single Assert.Equal covers
 * every field. Other tests check that an over-long info text leaves the hex image in place, and
 * that XML written with an explicit format version reads back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Ied;
using Ied.ExtraSettings;
using Xunit;

namespace EnipConfigurator.Tests {
	public class ExtraSettingsTests {
		/// <summary>
		/// Pairs every known version with every format; the version travels as its number and is
		/// cast back in the test.
		/// </summary>
		public static IEnumerable<object[]> VersionsAndFormats() {
			return from version in EnipTopBoardVersion.KnownVersions
				   from format in new[] { "hex", "ini", "xml" }
				   select new object[] { version.Number, format };
		}

		[Theory]
		[MemberData(nameof(VersionsAndFormats))]
		public void SettingsSurviveWriteAndReadWithTheirBoardVersion(int number, string format) {
			var version = (EnipTopBoardVersion)number;
			// SchM120 has 2 client sockets, versions below Monster have 3 and the rest 8; only
			// that many clients are changed and compared.
			int sockets = version == EnipTopBoardVersion.SchM120 ? 2 : version < EnipTopBoardVersion.Monster ? 3 : 8;
			var settings = new ExtraSettings { EnipVersion = version };
			settings.ExtraInfo.Text = "подстанция 7";
			settings.ModbusSettings.Address = 17;
			settings.ClientIP2.Value = new byte[] { 10, 0, 0, 2 };
			settings.ClientAsduAddresses.Value[1] = 5;
			// The last socket's client is changed so that the highest index is covered.
			ClientAlgorithmSettings last = settings.ClientAlgorithmSettings[sockets - 1];
			last.UseFloat = true;
			last.First(s => s.Name == "ТС7").Address = 77;
			last.First(s => s.Name == "Iar").Period.RealValue = 9;
			last.First(s => s.Name == "Iar").Aperture.RealValue = 33;
			last.First(s => s.Name == "Wp-").BitSettings.Group1C101.Value = true;
			// Last rather than First: the last setting of that name is the one disabled.
			last.Last(s => s.Name == "Uab1").Enabled = false;

			ExtraSettings read;
			if (format == "hex") {
				// Each reader starts from a new converter, so nothing read can come from the
				// object that was written.
				read = new HexIniConverter().ReadHexLines(new HexIniConverter(settings).MakeHexLines());
			} else if (format == "ini") {
				// GetTempFileName creates the file; finally deletes it even when writing or
				// reading throws.
				string path = Path.GetTempFileName();
				try {
					new HexIniConverter(settings).WriteIniFile(path);
					read = new HexIniConverter().ReadIniFile(path);
				} finally {
					File.Delete(path);
				}
			} else {
				var serializer = new XmlSerializer(typeof(ExtraSettings));
				var text = new StringWriter();
				serializer.Serialize(text, settings);
				using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString()), new XmlReaderSettings { IgnoreWhitespace = true }))
					read = (ExtraSettings)serializer.Deserialize(reader);
			}

			// Assert.Same: the reader must return the known instance for the version number, not
			// merely an equal one.
			Assert.Same(version, read.EnipVersion);
			Assert.Equal(Describe(settings, sockets), Describe(read, sockets));
		}

		[Fact]
		public void LongInfoTextLeavesTheHexImageInPlace() {
			// The length byte holds at most 255: a text of 256 keeps its first 255 characters.
			var settings = new ExtraSettings();
			settings.ExtraInfo.Text = new string('a', 256);
			settings.ModbusSettings.Address = 17;
			ExtraSettings read = new HexIniConverter().ReadHexLines(new HexIniConverter(settings).MakeHexLines());
			Assert.Equal(new string('a', 255), read.ExtraInfo.Text);
			Assert.Equal(17, read.ModbusSettings.Address);

			// A text too long for its 256 bytes is left out, and the settings after it keep their places.
			settings.ExtraInfo.Text = new string('a', 300);
			read = new HexIniConverter().ReadHexLines(new HexIniConverter(settings).MakeHexLines());
			Assert.Equal(17, read.ModbusSettings.Address);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void XmlWrittenWithAVersionReadsBack(int version) {
			var settings = new ExtraSettings();
			settings.ModbusSettings.Address = 17;
			settings.GlobalBitSettings.EnableEthernetPortReservation.Value = true;
			var text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text)) {
				writer.WriteStartElement("ExtraSettings");
				// The version argument picks the layout WriteXml writes; the serializer must read
				// both 0 and 1 back.
				settings.WriteXml(writer, version);
				writer.WriteEndElement();
			}

			var read = (ExtraSettings)new XmlSerializer(typeof(ExtraSettings)).Deserialize(
				XmlReader.Create(new StringReader(text.ToString()), new XmlReaderSettings { IgnoreWhitespace = true }));
			Assert.Equal(17, read.ModbusSettings.Address);
			Assert.True(read.GlobalBitSettings.EnableEthernetPortReservation.Value);
		}

		/// <summary>
		/// What every format keeps: a disabled setting goes out as zeros, so only its state counts.
		/// </summary>
		private static List<string> Describe(ExtraSettings settings, int sockets) {
			// The ToString results of the client IP and ASDU addresses stand for their values.
			var result = new List<string> { settings.ExtraInfo.Text, settings.ModbusSettings.Address.ToString(), settings.ClientIP2.ToString(), settings.ClientAsduAddresses.ToString() };
			foreach (ClientAlgorithmSettings client in settings.ClientAlgorithmSettings.Take(sockets)) {
				// A disabled setting is written only as off, its fields dropped; the aperture
				// counts only for measurement types without Fixed, and as 0 when it is disabled.
				result.AddRange(client.Select(s => s.Name + "=" + (s.Enabled ? s.Address + "," + s.AsduCode + "," + s.Period.RealValue + "," + s.BitSettings.ToByte() : "off")
					+ ((s.MeasurementType & MeasurementType.Fixed) == 0 ? ":" + (s.Aperture.Enabled ? s.Aperture.RealValue : 0) : "")));
			}
			return result;
		}
	}
}
