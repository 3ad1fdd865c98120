/*
 * Holds one section of device settings and moves it to and from XML: two Ethernet port addresses,
 * eight client IP addresses with packed ASDU addresses, Modbus, IEC 104 and bit flags, a board
 * version and per-client algorithm settings. RestoreDefaults, which the constructor runs, builds
 * the settings objects and fills ConnectionSettings with the same objects the named address
 * properties hold, so working through an index of that list changes the named property too.
 * ReadXml sends version 0 or a missing Version attribute to the element-based ReadObsoleteXml and
 * any other version to the attribute-based reader, while WriteXml writes the attribute-based
 * layout. CopyFrom and RestoreDefaults take a flag that limits them to the info text and the
 * algorithm settings. Both readers match settings by position rather than by name, so they depend
 * on the element order their writers produce.
 */
namespace Ied.ExtraSettings
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Globalization;
    using System.Collections.Generic;
    
    /// <summary>
    /// Represents extra settings section
    /// </summary>
    [Serializable]
    public class ExtraSettings : IXmlSerializable
    {
        #region [Private fields]

        /// <summary>
        /// Running total of bytes, summed by CountBytesAndParameters from the BytesCount of each
        /// part.
        /// </summary>
        private int _bytesCount;

        /// <summary>
        /// Running count of parameters, added to by CountBytesAndParameters: one per connection,
        /// three fixed, one per algorithm and one per counted aperture.
        /// </summary>
        private int _parametersCount;

        #endregion [Private fields]


        #region [Properties]

        /// <summary>
        /// First Ethernet port address; after RestoreDefaults ConnectionSettings[0] is this same
        /// object, and ReadXml fills it through that index.
        /// </summary>
        public ConnectionSetting IPAddress1 { get; private set; }

        /// <summary>
        /// Second port address, the object at ConnectionSettings[1].
        /// </summary>
        public ConnectionSetting IPAddress2 { get; private set; }

        /// <summary>
        /// Client addresses 1 to 8 sit at ConnectionSettings indexes 2 to 9, and the XML code
        /// reaches them only through those indexes, with zero-based client i at index i + 2.
        /// </summary>
        public ConnectionSetting ClientIP1 { get; private set; }
        public ConnectionSetting ClientIP2 { get; private set; }
        public ConnectionSetting ClientIP3 { get; private set; }
        public ConnectionSetting ClientIP4 { get; private set; }
        public ConnectionSetting ClientIP5 { get; private set; }
        public ConnectionSetting ClientIP6 { get; private set; }
        public ConnectionSetting ClientIP7 { get; private set; }
        public ConnectionSetting ClientIP8 { get; private set; }

        /// <summary>
        /// Four bytes, one ASDU address each for clients 1 to 4, held at ConnectionSettings index
        /// 10; the defaults are all 1.
        /// </summary>
        public ConnectionSetting ClientAsduAddresses { get; private set; }
        /// <summary>
        /// Same packing for clients 5 to 8 at index 11: for zero-based client i the byte is i % 4,
        /// so client index 5 (Client6) uses byte 1 here.
        /// </summary>
        public ConnectionSetting ClientAsduAddressesCont { get; private set; }

        /// <summary>
        /// Order set by RestoreDefaults: ports at 0 and 1, clients at 2 to 9, ASDU address blocks
        /// at 10 and 11. The index arithmetic in ReadXml and WriteXml assumes this order.
        /// </summary>
        public ReadOnlyCollection<ConnectionSetting> ConnectionSettings { get; private set; }

        /// <summary>
        /// Free text stored as the Info attribute; it is reset and copied together with the
        /// algorithm settings, not with the other settings.
        /// </summary>
        public ExtraInfo ExtraInfo { get; private set; }

        /// <summary>
        /// Serial settings plus the current and voltage coefficients, which the attribute layout
        /// keeps in a separate Coefficients element.
        /// </summary>
        public ModbusSettings ModbusSettings { get; private set; }

        /// <summary>
        /// Local time flags and the Ethernet port reservation flag, written together as the
        /// GlobalSettings element.
        /// </summary>
        public GlobalBitSettings GlobalBitSettings { get; private set; }
        /// <summary>
        /// One entry per client, eight after RestoreDefaults; its Count also locates the ASDU
        /// address entries in ConnectionSettings at 2 + Count.
        /// </summary>
        public ReadOnlyCollection<ClientBitSettings> ClientBitSettings { get; private set; }

        /// <summary>
        /// K, W, T1 to T3 and the TCP MTU; the attribute reader fills these only when an
        /// Iec104Settings element is present.
        /// </summary>
        public Iec104Settings Iec104Settings { get; private set; }

        /// <summary>
        /// One algorithm list per client, eight after RestoreDefaults; its Count drives the client
        /// loops in ReadXml and WriteXml, which index ClientBitSettings and ConnectionSettings by
        /// the same position.
        /// </summary>
        public ReadOnlyCollection<ClientAlgorithmSettings> ClientAlgorithmSettings { get; private set; }

        /// <summary>
        /// Board version, written as its Number; unlike the other settings RestoreDefaults leaves
        /// it untouched.
        /// </summary>
        public EnipTopBoardVersion EnipVersion { get; set; }

        #endregion [Properties]


        #region [Ctor's]
    
        public ExtraSettings()
        {
            this.RestoreDefaults();

            // RestoreDefaults does not set the board version, so the constructor takes the first
            // entry of KnownVersions here.
            this.EnipVersion = EnipTopBoardVersion.KnownVersions[0];
        }

        #endregion [Ctor's]


        #region [Private members]

        /// <summary>
        /// Adds to both counters: each connection adds one parameter and its bytes, the Modbus,
        /// info, global bit and IEC 104 parts add their bytes, each client's bit settings add
        /// bytes, and each algorithm adds one parameter and its bytes. With the twelve default
        /// connections that gives 12 + 3 = 15 parameters before any algorithm is counted.
        /// </summary>
        private void CountBytesAndParameters()
        {
            foreach (var connection in this.ConnectionSettings)
            {
                this._parametersCount++;
                
                this._bytesCount += connection.BytesCount;
            }

            // Three parameters are added once, however many connections or clients there are.
            this._parametersCount += 3;
            
            this._bytesCount += this.ModbusSettings.BytesCount;
            
            this._bytesCount += this.ExtraInfo.BytesCount;
            this._bytesCount += this.GlobalBitSettings.BytesCount;
            this._bytesCount += this.Iec104Settings.BytesCount;
            foreach (var clientBitSettings in this.ClientBitSettings)
            {
                this._bytesCount += clientBitSettings.BytesCount;
            }

            foreach (var settings in this.ClientAlgorithmSettings)
            {
                foreach (var alg in settings)
                {

                    this._parametersCount++;

                    this._bytesCount += alg.BytesCount;

                    // Если контроль запрограммирован, опускаем значение контролируемого отклонения
                    if ((alg.MeasurementType & MeasurementType.Fixed) == 0)
                    {
                        this._parametersCount++;
                        this._bytesCount += alg.Aperture.BytesCount;
                    }
                }
            }
        }

        #endregion [Private members]


       #region [Public methods]

        /// <summary>
        /// Copy extra settings from another object
        /// </summary>
        /// <param name="settings">Instance of <see cref="ExtraSettings"/> from which values will be set</param>
        /// <param name="algoritmsOnly">Copy only algorithm settings</param>
        public void CopyFrom(ExtraSettings settings, bool algoritmsOnly)
        {
            // Without the flag every settings object and collection is taken over by reference, so
            // both instances share them afterwards and a change made through one shows in the
            // other.
            if (!algoritmsOnly)
            {
                this.IPAddress1 = settings.IPAddress1;
                this.IPAddress2 = settings.IPAddress2;

                this.ClientIP1 = settings.ClientIP1;
                this.ClientIP2 = settings.ClientIP2;
                this.ClientIP3 = settings.ClientIP3;
                this.ClientIP4 = settings.ClientIP4;
                this.ClientIP5 = settings.ClientIP5;
                this.ClientIP6 = settings.ClientIP6;
                this.ClientIP7 = settings.ClientIP7;
                this.ClientIP8 = settings.ClientIP8;

                this.ClientAsduAddresses = settings.ClientAsduAddresses;
                this.ClientAsduAddressesCont = settings.ClientAsduAddressesCont;

                // Taken together with the named properties above, so its indexes still point at
                // the same objects as those properties.
                this.ConnectionSettings = settings.ConnectionSettings;

                this.ModbusSettings = settings.ModbusSettings;
                this.GlobalBitSettings = settings.GlobalBitSettings;
                this.ClientBitSettings = settings.ClientBitSettings;
                this.Iec104Settings = settings.Iec104Settings;
                // The board version fixes the layout these settings are saved in.
                this.EnipVersion = settings.EnipVersion;
            }
            // The text is copied into this instance's own ExtraInfo object, while the algorithm
            // list is shared with the source; both steps run even when only algorithms are
            // requested.
            this.ExtraInfo.Text = settings.ExtraInfo.Text;
            this.ClientAlgorithmSettings = settings.ClientAlgorithmSettings;
        }
        
        /// <summary>
        /// Restore default extra settings
        /// </summary>
        public void RestoreDefaults()
        {
            // Full reset of every settings object; EnipVersion is not part of it.
            this.RestoreDefaults(false);
        }

        /// <summary>
        /// Restore default extra settings
        /// </summary>
        /// <param name="algorithmsOnly">Restore only algorithm settings</param>
        public void RestoreDefaults(bool algorithmsOnly)
        {
            // With algorithmsOnly set, connections, Modbus, IEC 104 and bit settings keep their
            // current objects and values.
            if (!algorithmsOnly)
            {
                this.ModbusSettings = new ModbusSettings();
                this.GlobalBitSettings = new GlobalBitSettings();
                this.Iec104Settings = new Iec104Settings();
                
                this.IPAddress1 = new ConnectionSetting("IP", "IPSetting", new byte[] { 172, 17, 0, 73 });
                this.IPAddress2 = new ConnectionSetting("IP", "IPSetting", new byte[] { 172, 17, 0, 74 });

                this.ClientIP1 =
                    new ConnectionSetting("IP1", "IP1Setting", new byte[] { 172, 17, 0, 1 });
                this.ClientIP2 =
                    new ConnectionSetting("IP2", "IP2Setting", new byte[] { 172, 17, 0, 2 });
                this.ClientIP3 =
                    new ConnectionSetting("IP3", "IP3Setting", new byte[] { 172, 17, 0, 3 });
                this.ClientIP4 =
                    new ConnectionSetting("IP4", "IP4Setting", new byte[] { 172, 17, 0, 4 });
                this.ClientIP5 =
                    new ConnectionSetting("IP5", "IP4Setting", new byte[] { 172, 17, 0, 5 });
                this.ClientIP6 =
                    new ConnectionSetting("IP6", "IP4Setting", new byte[] { 172, 17, 0, 6 });
                this.ClientIP7 =
                    new ConnectionSetting("IP7", "IP4Setting", new byte[] { 172, 17, 0, 7 });
                this.ClientIP8 = new ConnectionSetting("IP8", "IP4Setting", new byte[] { 172, 17, 0, 8 });

                // Every client starts with ASDU address 1, since each of these four bytes serves
                // one of clients 1 to 4.
                this.ClientAsduAddresses =
                    new ConnectionSetting("Address", "AdrSetting", new byte[] { 1, 1, 1, 1 });

                this.ClientAsduAddressesCont =
                    new ConnectionSetting("Address", "AdrSetting", new byte[] { 1, 1, 1, 1 });

                // The XML code relies on this order. The entries are the same objects as the
                // properties just set, so the list and the named properties stay in step.
                this.ConnectionSettings = Array.AsReadOnly(new[]
                {
                    this.IPAddress1,
                    this.IPAddress2,

                    this.ClientIP1,
                    this.ClientIP2,
                    this.ClientIP3,
                    this.ClientIP4,
                    this.ClientIP5,
                    this.ClientIP6,
                    this.ClientIP7,
                    this.ClientIP8,
                    this.ClientAsduAddresses,
                    this.ClientAsduAddressesCont,
                });
                // Eight entries, matching the eight algorithm lists built below, since the client
                // loops index both by the same position.
                this.ClientBitSettings = Array.AsReadOnly(new[]
                {
                    new ClientBitSettings(),
                    new ClientBitSettings(),
                    new ClientBitSettings(),
                    new ClientBitSettings(),
                    new ClientBitSettings(),
                    new ClientBitSettings(),
                    new ClientBitSettings(),
                    new ClientBitSettings()
                });
            }

            // Info text and algorithm lists are rebuilt in both modes; this is the part that
            // algorithmsOnly still resets.
            this.ExtraInfo = new ExtraInfo();
            this.ClientAlgorithmSettings = Array.AsReadOnly(new[]
            {
                new ClientAlgorithmSettings("IP1"),
                new ClientAlgorithmSettings("IP2"),
                new ClientAlgorithmSettings("IP3"),
                new ClientAlgorithmSettings("IP4"),
                new ClientAlgorithmSettings("IP5"),
                new ClientAlgorithmSettings("IP6"),
                new ClientAlgorithmSettings("IP7"),
                new ClientAlgorithmSettings("IP8")
            });            
        }

        /// <summary>
        /// Восстановление стандартных коэффициентов адресов
        /// </summary>
        public void RestoreAddresses()
        {
            // A fresh list built with an empty name serves as the template, and only each
            // algorithm's Address is copied back from it by position, so Enabled, Period,
            // apertures and groups stay as they are. Each client list must be no longer than the
            // template, or standartSettings[j] is indexed past its end.
            ClientAlgorithmSettings standartSettings = new ClientAlgorithmSettings("");
            for (int i = 0; i < this.ClientAlgorithmSettings.Count; i++)
            {
                for (int  j=0; j < this.ClientAlgorithmSettings[i].Length; j++)
                {
                    this.ClientAlgorithmSettings[i][j].Address = standartSettings[j].Address;
                }
            }           
        }
        
        #region [IXmlSerializable Members]
     
        /// <summary>
        /// Not implemented. Do not use.
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads xml node contains extra settings section
        /// </summary>
        /// <exception cref="ArgumentNullException"><c>reader</c> is null</exception>
        /// <exception cref="XmlException">Xml string is invalid or contains invalid value</exception>
        /// <param name="reader">Must be positioned at node containing extra settings section</param>
        public void ReadXml(XmlReader reader)
        {
            // A missing Version attribute makes the indexer return null, which Convert.ToInt32
            // turns into 0, so such sections take the element-based path.
            this.ReadXml(reader, Convert.ToInt32(reader["Version"]));
        }
        
        /// <summary>
        /// Reads xml node contains extra settings section
        /// </summary>
        /// <param name="reader">Must be positioned at node containing extra settings section</param>
        public void ReadXml(XmlReader reader, int version)
        {
            // Version 0 is the element-based layout; every other value, including ones above 1, is
            // read with the attribute layout below.
            if (version == 0)
            {
                this.ReadObsoleteXml(reader);

                return;
            }
            // Files without the board version or the info text keep the current ones.
            if (reader["EnipVersion"] != null) this.EnipVersion = (EnipTopBoardVersion)int.Parse(reader["EnipVersion"]) ?? this.EnipVersion;
            if (reader["Info"] != null) this.ExtraInfo.Text = reader["Info"];
            // The section element's attributes must be read before this Read moves into its
            // children; after it the reader has to be at Coefficients.
            reader.Read();
            reader.ReadStartElement("Coefficients");
            reader.MoveToContent();
            // Current and Voltage are taken in this order by position; their element names are not
            // checked.
            this.ModbusSettings.CurrentCoefficient = ushort.Parse(reader["Value"]);
            reader.Read();
            reader.MoveToContent();
            this.ModbusSettings.VoltageCoefficient = ushort.Parse(reader["Value"]);
            reader.Read();
            // Closes Coefficients. The reader then sits on ModbusSettings, whose BaudRate and
            // Address are attributes of that element itself.
            reader.ReadEndElement(); // Coefficients

            reader.MoveToContent();
            this.ModbusSettings.BaudRate = int.Parse(reader["BaudRate"]);
            this.ModbusSettings.Address = byte.Parse(reader["Address"]);
            // IndicatorCompatibility is the only child of ModbusSettings; after its attributes,
            // the Read and ReadEndElement below step past it and close ModbusSettings.
            reader.ReadToDescendant("IndicatorCompatibility");
            reader.MoveToContent();
            this.ModbusSettings.Periodical = bool.Parse(reader["Periodical"]);
            this.ModbusSettings.LineVoltage = bool.Parse(reader["LineVoltage"]);
            reader.Read();
            reader.ReadEndElement();

            // Iec104Settings is read only when the reader sits on an element of that name;
            // otherwise the IEC 104 values keep what they had.
            if (reader.Name == "Iec104Settings")
            {
                reader.MoveToContent();
                this.Iec104Settings.K = byte.Parse(reader["K"]);
                this.Iec104Settings.W = byte.Parse(reader["W"]);
                this.Iec104Settings.T1 = byte.Parse(reader["T1"]);
                this.Iec104Settings.T2 = byte.Parse(reader["T2"]);
                this.Iec104Settings.T3 = byte.Parse(reader["T3"]);
                reader.Read();
                // TcpMtu is a sibling element after Iec104Settings, not a child, which matches
                // WriteXml.
                this.Iec104Settings.TcpMtu = ushort.Parse(reader.ReadElementString());
            }
            // The two EthernetPort elements are taken in order into indexes 0 and 1; SetValue gets
            // the address text with '.' as separator.
            for (int i = 0; i < 2; i++)
            {
                reader.MoveToContent();
                this.ConnectionSettings[i].SetValue(reader["IPAddress"], '.');
                reader.Read();
            }

            // EnableEthernetPortReservation is optional; without it the current value is kept.
            reader.MoveToContent();
            this.GlobalBitSettings.UseLocalTime.Value = bool.Parse(reader["UseLocalTime"]);
            this.GlobalBitSettings.UseLocalTimeSynchronization.Value = bool.Parse(reader["UseLocalTimeSync"]);
            if (reader["EnableEthernetPortReservation"] != null) this.GlobalBitSettings.EnableEthernetPortReservation.Value = bool.Parse(reader["EnableEthernetPortReservation"]);
            reader.Read();

            // One Client element per algorithm list. With eight clients, client i's IP goes to
            // index i + 2 and its ASDU address into byte i % 4 of entry 10 (i < 4) or 11 (i >= 4);
            // i = 6 gives entry 2 + 8 + 1 = 11, byte 2.
            for (int i = 0; i < this.ClientAlgorithmSettings.Count; i++)
            {
                reader.MoveToContent();
                ConnectionSettings[i + 2].SetValue(reader["IPAddress"], '.');
                ConnectionSettings[2 + this.ClientBitSettings.Count + (i / 4)].Value[i - (4 * (i / 4))] = byte.Parse(reader["AsduAddress"]);
                this.ClientBitSettings[i].DenySynchronization.Value = bool.Parse(reader["DenySync"]);
                this.ClientBitSettings[i].DenyDiscreteControl.Value = bool.Parse(reader["DenyDiscreteControl"]);
                // Protocol is optional: Enum.Parse takes the enum member name that WriteXml
                // writes, and when the attribute is missing the current protocol stays.
                if (reader["Protocol"] != null) this.ClientBitSettings[i].Protocol = (EthernetProtocol)Enum.Parse(typeof(EthernetProtocol), reader["Protocol"]);
                reader.Read();
                // Read has moved into the Client element; this consumes the AlgorithmSettings
                // start tag without checking its name.
                reader.ReadStartElement();
                // Setting elements are matched to algorithms by position, and their Name and Type
                // attributes are never read, so the file must list them in the same order and
                // number as this list.
                foreach (var ex in this.ClientAlgorithmSettings[i])
                {
                    reader.MoveToContent();
                    ex.Enabled = bool.Parse(reader["Enabled"]);
                    ex.Address = ushort.Parse(reader["Address"]);
                    ex.Period.RealValue = ushort.Parse(reader["Period"]);
                    ex.AsduCode = byte.Parse(reader["AsduCode"]);
                    // Groups holds one 0 or 1 digit per bit setting, as WriteXml produces it.
                    ex.BitSettings.SetValue(reader["Groups"]);
                    // Read moves into Setting and on to its Aperture child; the Read after the
                    // aperture values steps past the empty Aperture element, and ReadEndElement
                    // closes Setting.
                    reader.Read();
                    reader.MoveToContent();
                    ex.Aperture.Enabled = bool.Parse(reader["Enabled"]);
                    ex.Aperture.RealValue = ushort.Parse(reader["Value"]);
                    reader.Read();
                    reader.ReadEndElement();
                }
                // Closes AlgorithmSettings, then the Client element.
                reader.ReadEndElement();
                reader.ReadEndElement();
            }

            // Closes the section element itself, leaving the reader after it.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes xml node contain extra settings section
        /// </summary>
        /// <exception cref="ArgumentNullException"><c>writer</c> is null</exception>
        /// <param name="writer">Must be positioned at node what will contain extra settings</param>
        public void WriteXml(XmlWriter writer)
        {
            // Serialize with version number
            this.WriteXml(writer, 1);
        }

        /// <summary>
        /// Writes xml node contain extra settings section
        /// </summary>
        /// <exception cref="ArgumentNullException"><c>writer</c> is null</exception>
        /// <param name="writer">Must be positioned at node what will contain extra settings</param>
        public void WriteXml(XmlWriter writer, int version)
        {
            // The layout written here is the current one, so version 0 is marked as 1; with no
            // attribute ReadXml would take it for the legacy layout.
            writer.WriteAttributeString("Version", Math.Max(version, 1).ToString());
            // The board version goes out as its Number, which ReadXml turns back through the
            // explicit conversion.
            writer.WriteAttributeString("EnipVersion", this.EnipVersion.Number.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Info", this.ExtraInfo.Text);

            // Each value below pairs with a read in ReadXml in the same order. The reader checks
            // only some element names, so moving or inserting an element here breaks reading.
            writer.WriteStartElement("Coefficients");
            writer.WriteStartElement("Current");
            writer.WriteAttributeString("Value", this.ModbusSettings.CurrentCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            writer.WriteStartElement("Voltage");
            writer.WriteAttributeString("Value", this.ModbusSettings.VoltageCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("ModbusSettings");
            writer.WriteAttributeString("BaudRate", this.ModbusSettings.BaudRate.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Address", this.ModbusSettings.Address.ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("IndicatorCompatibility");
            // Booleans are lower-cased to "true" or "false"; bool.Parse in ReadXml accepts either
            // case.
            writer.WriteAttributeString("Periodical", this.ModbusSettings.Periodical.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteAttributeString("LineVoltage", this.ModbusSettings.LineVoltage.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Always written, so a section from this method always takes the Iec104Settings branch
            // in ReadXml.
            writer.WriteStartElement("Iec104Settings");
            writer.WriteAttributeString("K", this.Iec104Settings.K.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("W", this.Iec104Settings.W.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("T1", this.Iec104Settings.T1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("T2", this.Iec104Settings.T2.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("T3", this.Iec104Settings.T3.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            // TcpMtu follows as a sibling of Iec104Settings, where ReadXml expects it.
            writer.WriteElementString("TcpMtu", this.Iec104Settings.TcpMtu.ToString(CultureInfo.InvariantCulture));

            // Indexes 0 and 1 are the two ports; ReadXml passes this text back to SetValue with
            // '.' as separator.
            for (int i = 0; i < 2; i++)
            {
                ConnectionSetting settings = this.ConnectionSettings[i];
                writer.WriteStartElement(string.Format("EthernetPort{0}", i + 1));
                writer.WriteAttributeString("IPAddress", settings.ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("GlobalSettings");
            writer.WriteAttributeString("UseLocalTime", this.GlobalBitSettings.UseLocalTime.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteAttributeString("UseLocalTimeSync", this.GlobalBitSettings.UseLocalTimeSynchronization.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            // Always written here, although ReadXml treats it as optional.
            writer.WriteAttributeString("EnableEthernetPortReservation", this.GlobalBitSettings.EnableEthernetPortReservation.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();

            for (int i = 0; i < this.ClientAlgorithmSettings.Count; i++)
            {
                ConnectionSetting ipSettings = this.ConnectionSettings[i + 2];
                // Same packing as ReadXml: client i's ASDU address is byte i - 4 * (i / 4), that
                // is i % 4, of the entry at 2 + ClientBitSettings.Count + i / 4; with eight
                // clients i = 3 gives entry 10, byte 3.
                byte addrSetting = this.ConnectionSettings[2 + this.ClientBitSettings.Count + (i / 4)].Value[i - (4 * (i / 4))];
                writer.WriteStartElement(string.Format("Client{0}", i + 1));
                writer.WriteAttributeString("IPAddress", ipSettings.ToString());
                writer.WriteAttributeString("AsduAddress", addrSetting.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("DenySync",
                    this.ClientBitSettings[i].DenySynchronization.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                writer.WriteAttributeString("DenyDiscreteControl",
                    this.ClientBitSettings[i].DenyDiscreteControl.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                // Protocol is written by enum member name, the form Enum.Parse reads back.
                writer.WriteAttributeString("Protocol",
                    this.ClientBitSettings[i].Protocol.ToString());

                writer.WriteStartElement("AlgorithmSettings");
                foreach (var alg in this.ClientAlgorithmSettings[i])
                {
                    writer.WriteStartElement("Setting");
                    // Name and Type only describe the setting for a reader of the file; ReadXml
                    // ignores both.
                    writer.WriteAttributeString("Name", alg.Name);
                    writer.WriteAttributeString("Type", alg.Period.MeasurementType.ToString());
                    writer.WriteAttributeString("Enabled", alg.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("Address", alg.Address.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Period", alg.Period.RealValue.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("AsduCode", alg.AsduCode.ToString(CultureInfo.InvariantCulture));
                    // Writing one 0 or 1 per bit setting into a single attribute builds a digit
                    // string, so settings true, false, true give "101".
                    writer.WriteStartAttribute("Groups");
                    
                    foreach (BitSetting bitSetting in alg.BitSettings)
                    {
                        writer.WriteValue(bitSetting.Value==true?1:0);
                    }
                    writer.WriteEndAttribute();

                    writer.WriteStartElement("Aperture");
                    writer.WriteAttributeString("Enabled", alg.Aperture.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("Value", alg.Aperture.RealValue.ToString(CultureInfo.InvariantCulture));       
                    writer.WriteEndElement(); // Aperture
                    writer.WriteEndElement(); // Setting
                }
                writer.WriteEndElement(); // AlgorithmSettings
                writer.WriteEndElement(); // Client
            }
        }

        #region [Read/write xml using old structures]
        /// <summary>
        /// Reads xml node contains extra settings section in old format
        /// </summary>
        /// <exception cref="ArgumentNullException"><c>reader</c> is null</exception>
        /// <exception cref="XmlException">Xml string is invalid or contains invalid value</exception>
        /// <param name="reader">Must be positioned at node containing extra settings section</param>
        private void ReadObsoleteXml(XmlReader reader)
        {
            // Read steps from the section element into its first child; one element per
            // ConnectionSettings entry follows, in that order.
            reader.Read();
            foreach (var ipAddr in this.ConnectionSettings)
            {
                reader.MoveToContent();

                // An entry carries its address either as a Value attribute in dotted text or only
                // as a Value child element. MoveToAttribute leaves the reader on the element when
                // the attribute is missing, and the NodeType test detects that.
                reader.MoveToAttribute("Value");
                if (reader.NodeType == XmlNodeType.Attribute)
                {
                    ipAddr.SetValue(reader["Value"], '.');

                    reader.MoveToElement();
                    // Skip passes the whole element, including the Value child that
                    // WriteObsoleteXml also emits.
                    reader.Skip();
                }
                else
                {
                    // Without the attribute, the reader moves to the Value child and reads its
                    // content as the byte array.
                    reader.Read();
                    ipAddr.Value = (byte[])reader.ReadElementContentAs(typeof(byte[]), null);
                    reader.ReadEndElement();
                    reader.Read();
                }
            }

            reader.MoveToContent();
            // In this layout the board version is the Number attribute of its own element, and no
            // null fallback is applied.
            this.EnipVersion = (EnipTopBoardVersion)int.Parse(reader["Number"]);
            reader.Read();

            // The Modbus children follow in the order WriteObsoleteXml emits them; each
            // ReadElementContent call consumes one element and moves on to the next.
            reader.Read();
            this.ModbusSettings.BaudRate = reader.ReadElementContentAsInt();
            this.ModbusSettings.Address = (byte)reader.ReadElementContentAs(typeof(byte), null);
            this.ModbusSettings.CurrentCoefficient = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
            this.ModbusSettings.VoltageCoefficient = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
            this.ModbusSettings.Periodical = reader.ReadElementContentAsBoolean();
            this.ModbusSettings.LineVoltage = reader.ReadElementContentAsBoolean();
            // Skip current and voltage index
            reader.ReadElementContentAsInt();
            reader.ReadElementContentAsInt();
            // Closes ModbusSettings; the following Reads step into GlobalBitSettings and its
            // LocalTime element.
            reader.ReadEndElement();
            reader.Read();

            reader.Read();
            // Each flag lives in a Value child of its own element; the IniName attributes are not
            // read back.
            this.GlobalBitSettings.UseLocalTime.Value = reader.ReadElementContentAsBoolean();
            reader.ReadEndElement();
            reader.Read();
            this.GlobalBitSettings.UseLocalTimeSynchronization.Value = reader.ReadElementContentAsBoolean();
            reader.ReadEndElement();
            reader.ReadEndElement();
            reader.Read();

            // One AdditionalBitSettings child per client, in ClientBitSettings order, each holding
            // Synchronization and then TU.
            foreach (var bitSetting in this.ClientBitSettings)
            {
                reader.Read();
                reader.Read();
                bitSetting.DenySynchronization.Value = reader.ReadElementContentAsBoolean();
                reader.ReadEndElement();
                reader.Read();
                bitSetting.DenyDiscreteControl.Value = reader.ReadElementContentAsBoolean();
                reader.ReadEndElement();
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
            reader.Read();

            // One IEC104AlgorithmSettings child per client; its Name element is read and
            // discarded, so clients are matched by position.
            foreach (var clientSetting in this.ClientAlgorithmSettings)
            {
                reader.Read();
                reader.ReadElementContentAsString();
                foreach (var setting in clientSetting)
                {
                    reader.MoveToContent();
                    // Attributes of the setting element itself; its Name and IniName attributes
                    // are ignored, so settings are matched by position.
                    setting.Enabled = bool.Parse(reader["Enabled"]);
                    setting.Address = ushort.Parse(reader["Address"]);
                    setting.AsduCode = byte.Parse(reader["AsduCode"]);

                    reader.Read();
                    reader.Read();
                    // Discards MeasurementType, then reads RealValue, so the measurement type is
                    // not restored from the file.
                    reader.ReadElementContentAsString();
                    setting.Period.RealValue = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
                    reader.ReadEndElement();
                    reader.MoveToContent();
                    setting.Aperture.Enabled = bool.Parse(reader["Enabled"]);
                    reader.Read();
                    // PhysicalMeaning is discarded the same way before the aperture value.
                    reader.ReadElementContentAsString();
                    setting.Aperture.RealValue = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
                    reader.ReadEndElement();

                    // Discards AlgorithmGroup, leaving the reader at Groups, whose Value attribute
                    // holds the bit digits.
                    reader.ReadElementContentAsString();
                    reader.MoveToContent();
                    setting.BitSettings.SetValue(reader["Value"]);

                    // These two Reads step past the empty Groups element and the closing tag of
                    // the setting.
                    reader.Read();
                    reader.Read();
                }
                reader.ReadEndElement();
            }
            // Closes the outer IEC104AlgorithmSettings element, then the section element.
            reader.ReadEndElement();

            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes xml node contain extra settings section in old format
        /// </summary>
        /// <exception cref="ArgumentNullException"><c>writer</c> is null</exception>
        /// <param name="writer">Must be positioned at node what will contain extra settings</param>
        private void WriteObsoleteXml(XmlWriter writer)
        {
            // Writes the layout ReadObsoleteXml reads. No Version attribute is written, so
            // ReadXml(XmlReader) reads such a section as version 0. The layout has no IEC 104
            // settings, Protocol, port reservation flag or info text, so reading it back leaves
            // those at their current values.
            foreach (var ipAddr in this.ConnectionSettings)
            {
                // The address goes out twice, as dotted text in the Value attribute and as a Value
                // child with the raw bytes; the reader uses the attribute when it is present.
                writer.WriteStartElement(ipAddr.XmlName);
                writer.WriteAttributeString("IniName", ipAddr.IniName);
                writer.WriteAttributeString("Value", ipAddr.ToString());
                writer.WriteStartElement("Value");
                writer.WriteValue(ipAddr.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteStartElement("EnipVersion");
            writer.WriteAttributeString(
                "Number", this.EnipVersion.Number.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            writer.WriteStartElement("ModbusSettings");
            writer.WriteElementString(
                "BaudRate", this.ModbusSettings.BaudRate.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "Address", this.ModbusSettings.Address.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "CurrentCoefficient",
                this.ModbusSettings.CurrentCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "VoltageCoefficient",
                this.ModbusSettings.VoltageCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "CycleSend",
                this.ModbusSettings.Periodical.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteElementString(
                "LinearVoltage",
                this.ModbusSettings.LineVoltage.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            // Both index elements are fixed at 0; ReadObsoleteXml reads and drops them.
            writer.WriteElementString("RatedCurrentIndex", "0");
            writer.WriteElementString("RatedVoltageIndex", "0");
            writer.WriteEndElement();

            writer.WriteStartElement("GlobalBitSettings");
            writer.WriteStartElement("LocalTime");
            writer.WriteAttributeString("IniName", this.GlobalBitSettings.UseLocalTime.IniName);
            writer.WriteElementString(
                "Value", this.GlobalBitSettings.UseLocalTime.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();
            writer.WriteStartElement("LocalTimeSynchronization");
            writer.WriteAttributeString(
                "IniName", this.GlobalBitSettings.UseLocalTimeSynchronization.IniName);
            writer.WriteElementString(
                "Value",
                this.GlobalBitSettings.UseLocalTimeSynchronization.Value.ToString(
                    CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("AdditionalBitSettings");
            foreach (var bitSetting in this.ClientBitSettings)
            {
                // The per-client element reuses the name of its container; the reader goes by
                // position, not name.
                writer.WriteStartElement("AdditionalBitSettings");
                writer.WriteStartElement("Synchronization");
                writer.WriteAttributeString(
                    "IniName", bitSetting.DenySynchronization.IniName);
                writer.WriteElementString(
                    "Value",
                    bitSetting.DenySynchronization.Value.ToString(
                        CultureInfo.InvariantCulture).ToLowerInvariant());
                writer.WriteEndElement();
                writer.WriteStartElement("TU");
                writer.WriteAttributeString(
                    "IniName", bitSetting.DenyDiscreteControl.IniName);
                writer.WriteElementString(
                    "Value",
                    bitSetting.DenyDiscreteControl.Value.ToString(
                        CultureInfo.InvariantCulture).ToLowerInvariant());
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("IEC104AlgorithmSettings");
            foreach (var clientSetting in this.ClientAlgorithmSettings)
            {
                // Per-client element with the same name as its container, starting with the Name
                // element the reader discards.
                writer.WriteStartElement("IEC104AlgorithmSettings");
                writer.WriteElementString("Name", clientSetting.Name);
                foreach (var setting in clientSetting)
                {
                    writer.WriteStartElement(setting.XmlName);
                    writer.WriteAttributeString("Name", setting.Name);
                    writer.WriteAttributeString("IniName", setting.IniName);
                    writer.WriteAttributeString(
                        "Enabled", setting.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString(
                        "Address", setting.Address.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString(
                        "AsduCode", setting.AsduCode.ToString(CultureInfo.InvariantCulture));
                    writer.WriteStartElement("Period");
                    // MeasurementType, PhysicalMeaning and AlgorithmGroup are written for the
                    // file's reader only; ReadObsoleteXml discards all three.
                    writer.WriteElementString(
                        "MeasurementType", setting.Period.MeasurementType.ToString());
                    writer.WriteElementString(
                        "RealValue", setting.Period.RealValue.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                    writer.WriteStartElement("Aperture");
                    writer.WriteAttributeString(
                        "IniName", setting.Aperture.IniName);
                    writer.WriteAttributeString(
                        "Enabled",
                        setting.Aperture.Enabled.ToString(
                            CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteElementString(
                        "PhysicalMeaning",
                        setting.Aperture.PhysicalMeaning.ToString());
                    writer.WriteElementString(
                        "RealValue",
                        setting.Aperture.RealValue.ToString(
                            CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                    writer.WriteElementString(
                        "AlgorithmGroup",
                        setting.AlgorithmGroup.ToString());
                    writer.WriteStartElement("Groups");
                    // Same digit string as the attribute layout, placed here in the Value
                    // attribute of a Groups element.
                    writer.WriteStartAttribute("Value");
                    
                    foreach (BitSetting bitSetting in setting.BitSettings)
                    {
                        writer.WriteValue(bitSetting.Value==true?1:0);
                    }
                    writer.WriteEndAttribute();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion [Read/write xml using old structures]

        #endregion [IXmlSerializable Members]

        #endregion [Public methods]
    }
}
