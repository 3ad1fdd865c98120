/*
 * Builds a project of two objects, three groups and three devices, saves it with the program's
 * Serializer and reads it back. It also writes and reads one ComObject through its own XML, then
 * compares both results with the original tree line by line. Describe flattens each object, group
 * and device, with indexes and parent names, so both comparisons also check that the read tree
 * rebuilds the parent links and positions.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Ied;
using Xunit;

namespace EnipConfigurator.Tests {
	public class ProjectFileTests {
		[Fact]
		public void ProjectFileReadsBackAsWritten() {
			var tree = new ComTree();
			tree.Add(new ComObject("Подстанция 1"));
			tree.Add(new ComObject("Подстанция 2"));
			ComObject first = tree.Objects[0];
			// Each group is given its parent object in the constructor and then added to it.
			// Describe later checks Parent.Name and Index after reading.
			var ft3 = new ComGroup(first, "Ввод 1", Protocol.FT3, "COM3");
			var modbus = new ComGroup(first, "Ввод 2", Protocol.Modbus, "COM4");
			first.Add(ft3);
			first.Add(modbus);
			// The second object gets a group of its own, so indexes are checked past the first
			// object.
			tree.Objects[1].Add(new ComGroup(tree.Objects[1], "Резерв", Protocol.Modbus, "COM5"));

			ft3.Add(Enip.Create(ft3, "ЭНИП 1", 9600, 1));
			Enip extra = Enip.Create(ft3, "ЭНИП 2", 19200, 2);
			extra.UserDefinedResolution = EnipResolution.Resolutions[3].Clone();
			extra.UserDefinedEthernetPorts = 2;
			extra.ExtraSettingsEnabled = true;
			// Every service field is set while the connection type is Ethernet. The comparison
			// then shows that the file keeps the serial settings too, whatever the type.
			extra.ServiceConnectionType = EnipServiceConnectionType.Ethernet;
			extra.ServicePortName = "COM7";
			extra.ServiceBaudRate = 115200;
			extra.ServiceIPAddress = IPAddress.Parse("10.0.0.7");
			extra.ServiceAsduAddress = 3;
			extra.ExtraSettings = new Ied.ExtraSettings.ExtraSettings();
			extra.ExtraSettings.ExtraInfo.Text = "ячейка 5";
			extra.ExtraSettings.ModbusSettings.Address = 17;
			extra.ExtraSettings.ClientIP2.Value = new byte[] { 10, 0, 0, 2 };
			ft3.Add(extra);
			Enip mapped = Enip.Create(modbus, "ЭНИП 3", 57600, 9);
			mapped.ServiceConnectionType = EnipServiceConnectionType.Serial;
			// The Modbus map and its periodical settings are set on a clone, so the shared preset
			// is not changed.
			mapped.ModbusAddressConfiguration = ModbusAddressConfiguration.BaseModelOld.Clone();
			mapped.ModbusAddressConfiguration.DiscretesStartingAddress = 100;
			mapped.ModbusAddressConfiguration.Periodical.Enabled = true;
			mapped.ModbusAddressConfiguration.Periodical.StartingAddress = 304;
			mapped.ModbusAddressConfiguration.Periodical.Count = 10;
			mapped.ModbusAddressConfiguration.Periodical.Interval = 5;
			modbus.Add(mapped);

			// Saved and opened as the program does it: its Serializer over ComTree's WriteXml and ReadXml.
			string path = Path.GetTempFileName();
			ComTree read;
			try {
				// Serialize reports success with its return value. The finally block deletes the
				// temporary file even when an assertion fails.
				Assert.True(Serializer.Serialize(path, tree));
				read = Serializer.Deserialize<ComTree>(path);
			} finally {
				File.Delete(path);
			}

			Assert.NotNull(read);
			Assert.Equal(Describe(tree), Describe(read));
		}

		[Fact]
		public void ObjectReadsBackThroughItsOwnXml() {
			var tree = new ComTree();
			var obj = new ComObject("Подстанция 1");
			tree.Add(obj);
			var group = new ComGroup(obj, "Ввод 1", Protocol.Modbus, "COM3");
			obj.Add(group);
			group.Add(Enip.Create(group, "ЭНИП 1", 9600, 4));
			var serializer = new XmlSerializer(typeof(ComObject));
			var text = new StringWriter();
			serializer.Serialize(text, obj);
			var read = new ComTree();
			// The object is read back with no tree around it and then added to a fresh tree. The
			// indexes that Describe prints must therefore come out the same as in the original
			// tree.
			read.Add((ComObject)serializer.Deserialize(XmlReader.Create(new StringReader(text.ToString()), new XmlReaderSettings { IgnoreWhitespace = true })));
			Assert.Equal(Describe(tree), Describe(read));
		}

		/// <summary>
		/// Everything the file keeps, with each item's index and parent.
		/// </summary>
		static List<string> Describe(ComTree tree) {
			// Writes one line per object, group and device. A device with a Modbus map or extra
			// settings gets one more line for each, so a missing block shows up as a missing line.
			var lines = new List<string>();
			foreach (ComObject obj in tree.Objects) {
				lines.Add(obj.Index + " " + obj.Name);
				foreach (ComGroup group in obj.Groups) {
					lines.Add(string.Join(" ", group.Index, group.Parent.Name, group.Name, group.Protocol, group.PortName));
					foreach (Enip d in group.Devices) {
						lines.Add(string.Join(" ", d.Index, d.Parent.Name, d.GetType().Name, d.Name, d.BaudRate, d.Address,
							d.UserDefinedResolution == null ? "-" : d.UserDefinedResolution.Current.Value + "/" + d.UserDefinedResolution.Voltage.Value,
							d.UserDefinedEthernetPorts, d.ExtraSettingsEnabled, d.ServiceConnectionType, d.ServicePortName, d.ServiceBaudRate,
							d.ServiceIPAddress, d.ServiceAsduAddress));
						if (d.ModbusAddressConfiguration != null) {
							PeriodicalModbusSettings p = d.ModbusAddressConfiguration.Periodical;
							// The map is compared through its configuration word array, joined by
							// commas, followed by the four periodical settings.
							lines.Add(string.Join(",", d.ModbusAddressConfiguration.GetConfigurationDataArray()) + " " + p.Enabled + " " + p.StartingAddress + " " + p.Count + " " + p.Interval);
						}
						if (d.ExtraSettings != null)
							lines.Add(string.Join(" ", d.ExtraSettings.EnipVersion.Number, d.ExtraSettings.ExtraInfo.Text, d.ExtraSettings.ModbusSettings.Address, d.ExtraSettings.ClientIP2));
					}
				}
			}
			return lines;
		}
	}
}
