/*
 * Holds a named list of ComGroup objects and saves or loads them, with their Enip devices, through
 * IXmlSerializable. WriteXml writes a Name attribute and a Groups element of ComGroup elements,
 * each holding a Devices element of Enip elements with optional child sections. ReadXml reads the
 * older ECGroup layout through ReadObsoleteXml when the version is 0, and the current layout
 * otherwise. Both readers rebuild the group list from scratch, create devices through Enip.Create
 * with their group as owner, and store a clone of the matching EnipResolution.Resolutions entry as
 * the device's resolution. Clear disconnects each group before dropping it, and Dispose disposes
 * each group.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SolvoZa;
using Ied;

namespace Ied {
	public class ComObject : IDisposable, IXmlSerializable {
		List<ComGroup> groups;
		ReadOnlyList<ComGroup> readOnlyGroups;
		
		/// <summary>
		/// Written as an attribute by WriteObsoleteXml, but never read back by either reader.
		/// </summary>
		public int Index { get; internal set; }
		
		public string Name { get; set; }
		
		public ReadOnlyList<ComGroup> Groups {
			get { return readOnlyGroups; }
		}

		public ComObject() {
			groups = new List<ComGroup>();
			readOnlyGroups = new ReadOnlyList<ComGroup>(groups);
		}
		
		public ComObject(string name) : this() {
			Name = name;
		}
		
		/// <summary>
		/// Returns -1 when the group is absent, and ComGroup.Index relies on this.
		/// </summary>
		public int IndexOf(ComGroup group) {
			return groups.IndexOf(group);
		}
		
		public void Add(ComGroup group) {
			groups.Add(group);
		}
		
		public bool Remove(ComGroup group) {
			return groups.Remove(group);
		}
		
		/// <summary>
		/// Each group is disconnected first, which closes its port on a worker thread, before the
		/// list is emptied.
		/// </summary>
		public void Clear() {
			foreach (ComGroup item in groups) {
				item.Disconnect();
			}
			
			groups.Clear();
		}
		
		/// <summary>
		/// Disposes every group but leaves them in the list.
		/// </summary>
		public void Dispose() {
			foreach (ComGroup item in groups) {
				item.Dispose();
			}
		}
		
		public XmlSchema GetSchema() {
			return null;
		}

		public void ReadXml(XmlReader reader) {
			// Reads the current layout, the one WriteXml writes.
			ReadXml(reader, ComTree.Version);
		}
		
		/// <summary>
		/// The reader must stand on this object's element. Its Name attribute is read first, then
		/// Read moves into the content. Any version other than 0 uses the current layout.
		/// </summary>
		public void ReadXml(XmlReader reader, int version) {
			if (version == 0) {
				ReadObsoleteXml(reader);
			} else {
				groups.Clear();
				
				Name = reader["Name"];
				reader.Read();
				
				reader.ReadStartElement("Groups");
				while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "ComGroup") {
					// An unknown protocol name makes Enum.Parse throw. The converted Protocol is
					// then checked by the ComGroup constructor, which throws for anything but FT3
					// and Modbus.
					ProtocolType protocolType = (ProtocolType)Enum.Parse(typeof(ProtocolType), reader["Protocol"]);
					
					ComGroup group = new ComGroup(this, reader["Name"], (Protocol)protocolType, reader["PortName"]);
					reader.Read();
					
					reader.ReadStartElement("Devices");
					while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Enip") {
						// BaudRate and Address are written in invariant culture and parsed back
						// here. For example, Address="17" gives byte 17, and a value above 255
						// would throw.
						Enip device = Enip.Create(group, reader["Name"], int.Parse(reader["BaudRate"]), byte.Parse(reader["Address"]));
						reader.Read();

						// Optional sections are recognised only in the order
						// UserDefinedParameters, Service, ModbusAddressConfiguration,
						// ExtraSettings, which matches WriteXml. A section out of this order is
						// not picked up, and the ReadEndElement below would fail on it.
						if (reader.Name == "UserDefinedParameters") {
							reader.ReadStartElement();

							// The stored Current and Voltage are matched against the known
							// resolutions. With no match, the device keeps whatever resolution
							// Create gave it. On a match, a clone is stored rather than the shared
							// table entry.
							if (reader.Name == "Resolution") {
								ushort current = ushort.Parse(reader["Current"]);
								ushort voltage = ushort.Parse(reader["Voltage"]);
								
								foreach (EnipResolution res in EnipResolution.Resolutions) {
									if ((Resolution)res.Current == current && (Resolution)res.Voltage == voltage) {
										device.UserDefinedResolution = (EnipResolution)res.Clone();
										break;
									}
								}
								
								reader.Read();
							}
							// EthernetPorts is required here because WriteXml always writes it
							// inside UserDefinedParameters.
							device.UserDefinedEthernetPorts = int.Parse(reader.ReadElementString("EthernetPorts"));
							
							reader.ReadEndElement();
						}
						
						// Present only when the device had a service connection type other than
						// None. IPAddress is optional and read only when the attribute exists.
						if (reader.Name == "Service") {
							device.ExtraSettingsEnabled = bool.Parse(reader["Enabled"]);
							device.ServiceConnectionType = (EnipServiceConnectionType)Enum.Parse(typeof(EnipServiceConnectionType), reader["Type"]);
							device.ServicePortName = reader["PortName"];
							device.ServiceBaudRate = int.Parse(reader["BaudRate"]);
							if (reader["IPAddress"] != null)
								device.ServiceIPAddress = IPAddress.Parse(reader["IPAddress"]);
							device.ServiceAsduAddress = byte.Parse(reader["AsduAddress"]);
							reader.Read();
						}
						
						// The settings object is created only if Create did not already supply
						// one, then filled by its own ReadXml with the same version.
						if (reader.Name == "ModbusAddressConfiguration") {
							reader.MoveToContent();
							if (device.ModbusAddressConfiguration == null) {
								device.ModbusAddressConfiguration = new ModbusAddressConfiguration();
							}
							device.ModbusAddressConfiguration.ReadXml(reader, version);
						}
						
						if (reader.Name == "ExtraSettings") {
							if (device.ExtraSettings == null) {
								device.ExtraSettings = new ExtraSettings.ExtraSettings();
							}
							reader.MoveToContent();
							device.ExtraSettings.ReadXml(reader, version);
						}
						
						reader.ReadEndElement();
						group.Add(device);
					}
					
					// An empty device list is written as a self-closing Devices element with no
					// end tag, so the end tag is read only when the reader stands on one.
					if (reader.Name == "Devices") {
						reader.ReadEndElement();
					}
					
					reader.ReadEndElement();
					groups.Add(group);
				}
				
				if (reader.Name == "Groups") {
					reader.ReadEndElement();
				}
				
				// Closes this object's own element, which leaves the reader after it.
				reader.ReadEndElement();
			}
		}
		
		/// <summary>
		/// Writes only attributes and content, since the enclosing element is written by the caller
		/// of IXmlSerializable.WriteXml.
		/// </summary>
		public void WriteXml(XmlWriter writer) {
			writer.WriteAttributeString("Name", Name);
			
			writer.WriteStartElement("Groups");
			foreach (ComGroup group in groups) {
				writer.WriteStartElement("ComGroup");
				writer.WriteAttributeString("Name", group.Name);
				// Writes the ProtocolType name that ReadXml parses back with Enum.Parse.
				writer.WriteAttributeString("Protocol", group.Protocol.Type.ToString());
				writer.WriteAttributeString("PortName", group.PortName);
				
				writer.WriteStartElement("Devices");
				foreach (Enip device in group.Devices) {
					writer.WriteStartElement("Enip");
					writer.WriteAttributeString("Name", device.Name);
					writer.WriteAttributeString("BaudRate", device.BaudRate.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteAttributeString("Address", device.Address.ToString(System.Globalization.CultureInfo.InvariantCulture));
					// Always written, even with no resolution, so that EthernetPorts is always
					// present for the reader.
					writer.WriteStartElement("UserDefinedParameters");
					if (device.UserDefinedResolution != null) {
						writer.WriteStartElement("Resolution");
						writer.WriteAttributeString("Current", device.UserDefinedResolution.Current.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
						writer.WriteAttributeString("Voltage", device.UserDefinedResolution.Voltage.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
						writer.WriteEndElement();
					}
					writer.WriteElementString("EthernetPorts", device.UserDefinedEthernetPorts.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteEndElement();
					
					if (device.ServiceConnectionType != EnipServiceConnectionType.None) {
						writer.WriteStartElement("Service");
						// Lowercased to "true" or "false", both of which bool.Parse accepts.
						writer.WriteAttributeString("Enabled", device.ExtraSettingsEnabled.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant());
						writer.WriteAttributeString("Type", device.ServiceConnectionType.ToString());
						writer.WriteAttributeString("PortName", device.ServicePortName);
						writer.WriteAttributeString("BaudRate", device.ServiceBaudRate.ToString());
						if (device.ServiceIPAddress != null)
							writer.WriteAttributeString("IPAddress", device.ServiceIPAddress.ToString());
						writer.WriteAttributeString("AsduAddress", device.ServiceAsduAddress.ToString());
						writer.WriteEndElement();
					}

					// ModbusAddressConfiguration comes before ExtraSettings here, which is the
					// reverse of the obsolete layout.
					if (device.ModbusAddressConfiguration != null) {
						writer.WriteStartElement("ModbusAddressConfiguration");
						device.ModbusAddressConfiguration.WriteXml(writer, 0);
						writer.WriteEndElement();
					}
					
					if (device.ExtraSettings != null) {
						writer.WriteStartElement("ExtraSettings");
						device.ExtraSettings.WriteXml(writer, 0);
						writer.WriteEndElement();
					}
					
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Reads the older layout of ECGroup elements, where Enip keeps Name and
		/// ExtraSettingsEnabled as attributes and other fields as child elements. The children are
		/// read in a fixed order: optional UserDefinedResolution, optional
		/// UserDefinedDiscretesNumber, PortName, BaudRate, Address, optional IPAddress, then
		/// optional ExtraSettings and ModbusAddressConfiguration.
		/// </summary>
		void ReadObsoleteXml(XmlReader reader) {
			groups.Clear();
			
			Name = reader["Name"];
			reader.Read();
			reader.ReadStartElement("Groups");
			while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "ECGroup") {
				ProtocolType protocolType = (ProtocolType)Enum.Parse(typeof(ProtocolType), reader["Protocol"]);
				ComGroup group = new ComGroup(this, reader["Name"], (Protocol)protocolType, reader["PortName"]);
				reader.Read();
				
				reader.ReadStartElement("Devices");
				while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Enip") {
					string name = reader["Name"];
					bool extraSettingsEnabled = bool.Parse(reader["ExtraSettingsEnabled"]);
					reader.Read();

					// The resolution and flag are held in locals because Enip.Create needs the
					// baud rate and address, which come later in the element.
					EnipResolution userDefinedResolution = null;
					if (reader.Name == "UserDefinedResolution") {
						reader.ReadStartElement("UserDefinedResolution");

						// An optional Name child inside the resolution is skipped.
						if (reader.Name == "Name") {
							reader.ReadElementString();
						}
						
						ushort current = ushort.Parse(reader.ReadElementString("Current"));
						ushort voltage = ushort.Parse(reader.ReadElementString("Voltage"));

						reader.ReadEndElement();
						
						foreach (EnipResolution res in EnipResolution.Resolutions) {
							if ((Resolution)res.Current == current && (Resolution)res.Voltage == voltage) {
								userDefinedResolution = (EnipResolution)res.Clone();
								break;
							}
						}
					}
					
					if (reader.Name == "UserDefinedDiscretesNumber") {
						reader.ReadElementString("UserDefinedDiscretesNumber"); // unused
					}
					
					reader.ReadElementString("PortName"); // unused
					int baudRate = int.Parse(reader.ReadElementString("BaudRate"));
					byte address = byte.Parse(reader.ReadElementString("Address"));
					if (reader.Name == "IPAddress") {
						reader.ReadElementString("IPAddress"); // unused
					}

					Enip device = Enip.Create(group, name, baudRate, address);
					device.ExtraSettingsEnabled = extraSettingsEnabled;
					device.UserDefinedResolution = userDefinedResolution;

					if (reader.Name == "ExtraSettings") {
						reader.MoveToContent();
						if (device.ExtraSettings == null) {
							device.ExtraSettings = new ExtraSettings.ExtraSettings();
						}
						// The nested readers are called without a version in this layout.
						device.ExtraSettings.ReadXml(reader);
					}

					if (reader.Name == "ModbusAddressConfiguration") {
						reader.MoveToContent();
						if (device.ModbusAddressConfiguration == null) {
							device.ModbusAddressConfiguration = new ModbusAddressConfiguration();
						}
						device.ModbusAddressConfiguration.ReadXml(reader);
					}

					reader.ReadEndElement();
					group.Add(device);
				}
				
				if (reader.Name == "Devices") {
					reader.ReadEndElement();
				}
				
				reader.ReadEndElement();
				groups.Add(group);
			}
			
			if (reader.Name == "Groups") {
				reader.ReadEndElement();
			}
			
			reader.ReadEndElement();
		}
		
		/// <summary>
		/// Writes the layout ReadObsoleteXml reads, plus Index and a per-device Protocol attribute
		/// that the reader ignores.
		/// </summary>
		void WriteObsoleteXml(XmlWriter writer) {
			writer.WriteAttributeString("Index", Index.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Name", Name);
			
			writer.WriteStartElement("Groups");
			foreach (ComGroup group in groups) {
				writer.WriteStartElement("ECGroup");
				writer.WriteAttributeString("Name", group.Name);
				writer.WriteAttributeString("Protocol", group.Protocol.Type.ToString());
				writer.WriteAttributeString("PortName", group.PortName);
				
				writer.WriteStartElement("Devices");
				foreach (Enip device in group.Devices) {
					writer.WriteStartElement("Enip");
					writer.WriteAttributeString("Name", device.Name);
					writer.WriteAttributeString("Protocol", group.Protocol.Type.ToString());
					writer.WriteAttributeString("ExtraSettingsEnabled", device.ExtraSettingsEnabled.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant());
					
					if (device.UserDefinedResolution != null) {
						writer.WriteStartElement("UserDefinedResolution");
						
						writer.WriteElementString("Current", device.UserDefinedResolution.Current.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
						writer.WriteElementString("Voltage", device.UserDefinedResolution.Voltage.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
						
						writer.WriteEndElement();
					}
					
					writer.WriteElementString("UserDefinedDiscretesNumber", "4"); // Unused
					writer.WriteElementString("PortName", device.PortName);
					writer.WriteElementString("BaudRate", device.BaudRate.ToString(System.Globalization.CultureInfo.InvariantCulture));
					writer.WriteElementString("Address", device.Address.ToString(System.Globalization.CultureInfo.InvariantCulture));

					if (device.IPAddress != null) {
						writer.WriteElementString("IPAddress", device.IPAddress.ToString());
					}

					if (device.ExtraSettings != null) {
						writer.WriteStartElement("ExtraSettings");
						device.ExtraSettings.WriteXml(writer, 0);
						writer.WriteEndElement();
					}
					
					if (device.ModbusAddressConfiguration != null) {
						writer.WriteStartElement("ModbusAddressConfiguration");
						device.ModbusAddressConfiguration.WriteXml(writer, 0);
						writer.WriteEndElement();
					}
					
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
