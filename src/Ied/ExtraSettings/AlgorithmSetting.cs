/*
 * Holds one extended measurement setting: an address, an ASDU type code, a period, an aperture and
 * a byte of group bits, and converts it to and from an INI-style text line and a six-byte block.
 * Every constructor funnels into Initialize, which picks the setting group from the physical
 * meaning, sets the default group bit and derives the ASDU code, measurement type and period from
 * address ranges. After that, the ASDU code changes only through its setter, which keeps it inside
 * its starting family, and through UseFloat and TimeStamp, which step between paired codes of that
 * family. SetValue reads back text fields or a byte block, and a zero address marks the setting
 * disabled.
 */
namespace Ied.ExtraSettings
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Уровень квантования расширенной настройки
    /// </summary>
    [Serializable]
    public class AlgorithmSetting : IExtraSetting
    {
        /// <summary>
        /// Written directly only by Initialize; everywhere else it goes through the AsduCode setter
        /// and its family check.
        /// </summary>
        private byte asduCode;

        /// <summary>
        /// Four display names for the setting groups; the array stays private so callers only see
        /// it through the read-only wrapper below.
        /// </summary>
        private static readonly string[] algorithmGroupNames = new string[] { "ТИ (осн. гармоника)", "ТИ (действ.)", "Дискретные сигналы", "Энергия" };

        /// <summary>
        /// Список групп расширенных настроек
        /// </summary>
        public static ReadOnlyCollection<string> AlgorithmGroupNames
        {
            get
            {
                // Array.AsReadOnly wraps the static array, so callers cannot replace its entries.
                return Array.AsReadOnly(algorithmGroupNames);
            }
        }
        

        public int BytesCount
        {
            // Matches GetBytes: two address bytes, the ASDU code, the bit byte and two period
            // bytes.
            get { return 6; }
        }

        public string Name { get; private set; }

        public string IniName { get; private set; }

        public string XmlName { get; private set; }

        /// <summary>
        /// Тип ASDU
        /// </summary>
        public byte AsduCode
        {
            get { return asduCode; }
            // The value is accepted only when it is in the same family as the current code: {1,
            // 30}, {0xB, 0xD, 0x23, 0x24} or {0xF, 0x25}. Any other value is silently ignored. For
            // example, 0x23 can become 0xD, but a request for 1 leaves 0x23 unchanged, and a
            // current code of 0 can never be changed here.
            internal set
            {
                if ((value == 1) || (value == 30))
                {
                    if ((asduCode == 1) || (asduCode == 30))
                    {
                        asduCode = value;
                    }
                }
                else
                if ((value == 0xB) || (value == 0xD) || (value == 0x23) || (value == 0x24))
                {
                    if ((asduCode == 0xB) || (asduCode == 0xD) || (asduCode == 0x23) || (asduCode == 0x24))
                    {
                        asduCode = value;
                    }
                }
                else
                if ((value == 0xF) || (value == 0x25))
                {
                    if ((asduCode == 0xF) || (asduCode == 0x25))
                    {
                       asduCode = value;
                    }
                }
            }
        }

        public bool IsAddressUnique { get; internal set; }

        /// <summary>
        /// Используется ли настройка
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Адрес ТИ
        /// </summary>
        public ushort Address { get; set; }

        /// <summary>
        /// Используется ли число с плавающей точкой (FLOAT)
        /// </summary>
        public bool UseFloat 
        {
            get
            {
                // Of the codes used here, only 0xD and 0x24 count as float; 0x24 is the
                // time-stamped partner of 0xD.
                return (AsduCode == 0x24) || (AsduCode == 0xD);
            }
            set
            {
                // Switches only between the float and non-float pairs 0xB/0xD and 0x23/0x24 and
                // keeps the time-stamp state. For example, 0x23 becomes 0x24. Any other code is
                // left as it is.
                if (value)
                {
                    if (AsduCode == 0x23)
                        AsduCode = 0x24;
                    else
                    if (AsduCode == 0xB)
                        AsduCode = 0xD;
                }
                else
                {
                    if (AsduCode == 0x24)
                        AsduCode = 0x23;
                    else
                    if (AsduCode == 0xD)
                        AsduCode = 0xB;
                }
            }
        }

        /// <summary>
        /// Используется ли метка времени (TIMETAG)
        /// </summary>
        public bool TimeStamp 
        {
            get
            {
                // Only the time-stamped codes 0x1E, 0x23, 0x24 and 0x25 report true.
                switch (AsduCode)
                {
                    case 0x1E:
                    case 0x25:
                    case 0x24:
                    case 0x23:
                        return true;

                    default:
                        return false;
                }
            }
            set
            {
                // Moves each plain code to its time-stamped partner and keeps the float state, so
                // 0xD becomes 0x24 and 1 becomes 0x1E. Codes that are already time-stamped, and
                // 0x0C or 0x0E, are left unchanged.
                if (value)
                {
                    switch (AsduCode)
                    {
                        case 0x0C:
                        case 0x0E:
                        case 0x25:
                        case 0x24:
                        case 0x23:
                            break;
                        case 0x01:
                            AsduCode = 0x1E;
                            break;
                        case 0x0B:
                            AsduCode = 0x23;
                            break;
                        case 0x0D:
                            AsduCode = 0x24;
                            break;
                        case 0x0F:
                            AsduCode = 0x25;
                            break;
                    }
                }
                else
                {
                    // The exact reverse of the mapping above. Codes without a partner keep their
                    // value.
                    switch (AsduCode)
                    {
                        case 0x1E:
                            AsduCode = 0x01;
                            break;
                        case 0x23:
                            AsduCode = 0x0B;
                            break;
                        case 0x24:
                            AsduCode = 0x0D;
                            break;
                        case 0x25:
                            AsduCode = 0x0F;
                            break;
                    }
                }
            }
        }

        public MeasurementType MeasurementType
        { 
            get 
            {
                // Comes from the Period that Initialize builds, so it is fixed by the address
                // given at construction.
                return Period.MeasurementType; 
            } 
        }

        public PhysicalMeaning PhysicalMeaning
        {
            get
            {
                // Comes from the Aperture, which Initialize creates with the constructor's
                // physical meaning.
                return Aperture.PhysicalMeaning;
            }
        }

        /// <summary>
        /// Период ТИ
        /// </summary>
        public Period Period
        {
            get;
            private set;
        }

        /// <summary>
        /// Диапазон (ступень квантования)
        /// </summary>
        public Aperture Aperture 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Группа настроек
        /// </summary>
        public AlgorithmGroup AlgorithmGroup 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Битовые настройки
        /// </summary>
        public AlgorithmBitSettings BitSettings 
        { 
            get; 
            private set; 
        }

        public AlgorithmSetting(  string name, 
                                string xmlName, 
                                ushort address, 
                                PhysicalMeaning physicalMeaning, AlgorithmGroup algorithmGroup)
        {
            // This overload and the next reuse the display name as the INI name.
            Initialize(name, xmlName, name, address, physicalMeaning, algorithmGroup);
        }

        public AlgorithmSetting( string name, 
                                string xmlName, 
                                ushort address, 
                                PhysicalMeaning physicalMeaning)
        {
            // Active and reactive energy map to Energy, Discrete maps to Discrete, and every other
            // physical meaning maps to Fi.
            AlgorithmGroup algorithmGroup = physicalMeaning == PhysicalMeaning.ActiveEnergy ||
                                            physicalMeaning == PhysicalMeaning.ReactiveEnergy ?
                                            AlgorithmGroup.Energy :
                                            physicalMeaning == PhysicalMeaning.Discrete ? AlgorithmGroup.Discrete : AlgorithmGroup.Fi;

            Initialize(name, xmlName, name, address, physicalMeaning, algorithmGroup);
        }

        /// <summary>
        /// Создает экземпляр класса расширенной настройки
        /// </summary>
        /// <param name="name">Название параметра расширенной настройки</param>
        /// <param name="xmlName">Название параметра расширенной настройки для Xml документа</param>
        /// <param name="iniName">Название параметра для Ini файла</param>
        /// <param name="address">Адрес ТИ</param>
        /// <param name="physicalMeaning">Тип измеряемого параметра</param>
        public AlgorithmSetting(string name, 
                                string xmlName,
                                string iniName,
                                ushort address, 
                                PhysicalMeaning physicalMeaning
                                )
        {
            AlgorithmGroup algorithmGroup = physicalMeaning == PhysicalMeaning.ActiveEnergy ||
                                            physicalMeaning == PhysicalMeaning.ReactiveEnergy ?
                                            AlgorithmGroup.Energy :
                                            physicalMeaning == PhysicalMeaning.Discrete ? AlgorithmGroup.Discrete : AlgorithmGroup.Fi;

            Initialize(name, xmlName, iniName, address, physicalMeaning, algorithmGroup);
        }

        /// <summary>
        /// Создает экземпляр класса расширенной настройки
        /// </summary>
        /// <param name="name">Название параметра расширенной настройки</param>
        /// <param name="xmlName">Название параметра расширенной настройки для Xml документа</param>
        /// <param name="iniName">Название параметра для Ini файла</param>
        /// <param name="address">Адрес ТИ</param>
        /// <param name="physicalMeaning">Тип измеряемого параметра</param>
        public AlgorithmSetting( string name, 
                                string xmlName, 
                                string iniName,
                                ushort address, 
                                PhysicalMeaning physicalMeaning,
                                AlgorithmGroup algorithmGroup)
        {
               Initialize(name, xmlName, iniName, address, physicalMeaning, algorithmGroup);
        }

        private void Initialize(string name,
                                string xmlName,
                                string iniName,
                                ushort address,
                                PhysicalMeaning physicalMeaning,
                                AlgorithmGroup algorithmGroup)
        {
            Name = name;
            IniName = iniName;
            XmlName = xmlName;
            Enabled = true;
            Address = address;
            // The aperture is keyed by the INI name and starts with a raw step of 20.
            Aperture = new Aperture(iniName, physicalMeaning, 20);
            AlgorithmGroup = algorithmGroup;

            BitSettings = new AlgorithmBitSettings(algorithmGroup);

            // Energy settings start with the general C101 bit set, and all other groups with the
            // general C100 bit.
            if (AlgorithmGroup == AlgorithmGroup.Energy)
            {
                BitSettings.GeneralC101.Value = true;
            }
            else
            {
                BitSettings.GeneralC100.Value = true;
            }

            // The first matching range wins. 0x000–0x010 and 0x801–0xA00 give 0x1E; then below
            // 0x233, 0x601–0xA32 or above 0xE00 give 0x23; then below 0x409 or 0xC01–0xC08 give
            // 0x25. For example, 0x300 falls to the third test and gets 0x25. Addresses matching
            // none of these, such as 0x500, keep code 0.
            if ((Address < 0x11)
                || ((Address > 0x800) 
                    && (Address < 0xA01)))
            {
                asduCode = 0x1E;
            }
            else if ((Address < 0x233)
                        || ((Address > 0x600) 
                            && (Address < 0xA33)) 
                        || (Address > 0xE00))
            {
                asduCode = 0x23;
            }
            else
            if ((Address < 0x409)
                || ((Address > 0xC00) 
                    && (Address < 0xC09)))
            {
                asduCode = 0x25;
            }
            
            // 0x601–0x800 is Slow and 0x801–0xE00 is FixedFast. Because that branch already takes
            // 0xD9D–0xE00, FixedSlow applies only above 0xE00, and everything else is Fast. For
            // example, 0x700 gives Slow.
            MeasurementType measurementType = ((Address > 0x600) && (Address < 0x801))
                                                ? MeasurementType.Slow
                                                : ((Address > 0x800) && (Address < 0xE01))
                                                    ? MeasurementType.FixedFast
                                                    : (Address > 0xD9C)
                                                        ? MeasurementType.FixedSlow
                                                        : MeasurementType.Fast;

            // Ranges are tested in order. Below 0x401 or 0x62E–0x800 gives 50, 0x401–0x404 gives
            // 80, 0x405–0x5FF gives 512, 0x600–0x62D gives 100, and anything above 0x800 gives 35.
            // For example, 0x402 gives 80 and 0x900 gives 35.
            if ((Address < 0x401)
                ||
                    ((Address > 0x62D)
                    && (Address < 0x801)))
            {
                Period = new Period(measurementType, 50);
            }
            else 
                if (Address < 0x405)
                {
                    Period = new Period(measurementType, 80);
                }
                else
                    if (Address < 0x600)
                    {
                        Period = new Period(measurementType, 512);
                    }
                    else
                        if (Address < 0x62E)
                        {
                            Period = new Period(measurementType, 100);
                        }
                        else
                        {
                            Period = new Period(measurementType, 35);
                        }
        }

        public string GetIniString()
        {
            // Twelve placeholders: the INI name and eleven values. The address and the period each
            // carry an S suffix.
            string format = "{0}={1}S,{2},{3}S,{4},{5},{6},{7},{8},{9},{10},{11}";
            // A disabled setting writes 0 for the address, the code, the period and all eight
            // flags.
            object[] values = 
            { 
                IniName,
                Enabled ? Address : 0,
                Enabled ? AsduCode : 0,
                Enabled ? Period.RealValue : 0,
                Enabled && BitSettings.GeneralC100.Value ? 1 : 0,
                Enabled && BitSettings.Group1C100.Value ? 1 : 0,
                Enabled && BitSettings.Group2C100.Value ? 1 : 0,
                Enabled && BitSettings.Group3C100.Value ? 1 : 0,
                Enabled && BitSettings.Group4C100.Value ? 1 : 0,
                Enabled && BitSettings.Group5C100.Value ? 1 : 0,
                Enabled && BitSettings.GeneralC101.Value ? 1 : 0,
                Enabled && BitSettings.Group1C101.Value ? 1 : 0,
            };

            return String.Format(format, values);
        }

        public byte[] GetBytes()
        {
            // Left all zero when disabled, so a disabled setting still fills its six bytes.
            var bytes = new byte[6];
            if (Enabled)
            {
                // BitConverter writes the address and the period in the machine's byte order, and
                // SetValue(byte[], int) reads them back the same way.
                BitConverter.GetBytes(Address).CopyTo(bytes, 0);
                bytes[2] = AsduCode;
                bytes[3] = BitSettings.ToByte();
                BitConverter.GetBytes(Period.RealValue).CopyTo(bytes, 4);
            }
            return bytes;
        }

        public void SetValue(string value)
        {
            // Accepts either three fields (address, ASDU code, period) or eleven, where fields
            // 3–10 are the eight flags. Any other count throws ArgumentException, and an
            // unparsable field makes Parse throw.
            string[] parts = value.Split(new char[] { ',' });
            if (parts.Length != 3 && parts.Length != 11)
            {
                throw new ArgumentException("Неверное число параметров", "value");
            }
            
            Address = UInt16.Parse(parts[0]);

            // A zero address disables the setting and leaves the ASDU code as it was. A nonzero
            // code still passes the family check in the AsduCode setter.
            Enabled = Address != 0;
            if (Enabled)
            {
                AsduCode = Byte.Parse(parts[1]);
            }

            // The period is stored even for a disabled setting.
            Period.RealValue = UInt16.Parse(parts[2]);

            if (parts.Length == 11)
            {
                // Flag fields go to BitSettings indexes 0–7 in text order.
                for (int i = 0; i < 8; ++i)
                {
                    BitSettings[i].SetValue(parts[i + 3]);
                }
            }
        }

        public void SetValue(byte[] data, int index)
        {
            // Reads the same six-byte layout that GetBytes writes, starting at index. The data
            // must hold at least index + 6 bytes.
            Address = BitConverter.ToUInt16(data, index);
            Enabled = Address != 0;
            if (Enabled)
            {
                AsduCode = data[index + 2];
            }
            // The bit byte at offset 3 and the period at offset 4 are read whether or not the
            // setting is enabled.
            BitSettings.SetValue(data, index + 3);
            Period.RealValue = BitConverter.ToUInt16(data, index + 4);
        }

    }

}
