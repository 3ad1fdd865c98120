/*
 * Converts a board's extra settings between an ExtraSettings object and two file forms: an Intel
 * HEX image of a single byte block, and a sectioned INI text. The constructor that takes
 * ExtraSettings flattens it into one ordered list of settings, plus a list of section headers and
 * comment lines keyed by the list index they precede. WriteIniFile, MakeHexLines and ReadIniFile
 * all walk that single order, so it defines both layouts. MakeHexLines packs the list after an
 * 8-byte version and date header and ends the block with a checksum. ReadHexLines reverses this,
 * taking the version from the first data record and reading each field at offsets derived in the
 * same order, while ReadIniFile builds a fresh converter for the version named in the file and
 * assigns parameter lines to its settings one by one.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Класс, предоставляющий методы для чтения настроек из бинарного/ini файла
    /// и записи настроек в бинарный/ini файл. Обрабатывает настройки минимум 
    /// двух версий энипа
    /// </summary>
	public class HexIniConverter
	{
        /// <summary>
        /// Класс, описывающий структуру ini файла
        /// </summary>
        private class IniLine
        {
            /// <summary>
            /// Position in IExtraSettings that this line is written above; several IniLines may
            /// share an index, and they are then written in the order they were added.
            /// </summary>
            private int _index;
            private string _header;

            /// <summary>
            /// Индекс настройки в списке параметров, перед которой находится строка
            /// </summary>
            public int Index { get { return _index; } }

            /// <summary>
            /// Строка с заголовком раздела
            /// </summary>
            public string Header { get { return _header; } }

            /// <summary>
            /// Конструктор с параметрами
            /// </summary>
            public IniLine(int index, string header)
            {
                _index = index;
                _header = header;
            }

            /// <summary>
            /// Returning the header lets WriteIniFile pass an IniLine straight to
            /// TextWriter.WriteLine(object), which writes the object's ToString text.
            /// </summary>
            public override string ToString()
            {
                return _header;
            }
        }

        /// <summary>
        /// Board version that selects every layout decision below; a constructor sets it, and
        /// ReadIniFile and ReadHexLines replace it with the version found in the file they read.
        /// </summary>
        EnipTopBoardVersion _enipVersion;

        /// <summary>
		/// Список настроек
		/// </summary>
        private List<IExtraSetting> IExtraSettings = new List<IExtraSetting>(2978);

        /// <summary>
        /// Список строк ini файла
        /// </summary>
        private List<IniLine> IniLines = new List<IniLine>(10);

		/// <summary>
		/// Конструктор без параметров 
		/// </summary>
        public HexIniConverter()
        {
            // Both lists stay empty here, so this instance is only useful for the Read methods,
            // which overwrite the version with the file's own.
            _enipVersion = EnipTopBoardVersion.KnownVersions[0];
        }

        /// <summary>
        /// Конструкторс параметрами
        /// </summary>
        /// <param name="enipVersion">Версия энипа</param>
        public HexIniConverter(EnipTopBoardVersion enipVersion)
		{
            // As with the parameterless constructor, no settings are listed; only the version is
            // fixed.
            _enipVersion = enipVersion;
        }

        /// <summary>
		/// Конструктор с параметрами для создания объекта на основе объекта класса ExtraSettings
		/// </summary>
        public HexIniConverter(ExtraSettings extraSettings)
		{
            // Builds the ordered setting list and its INI headers in one pass. The order of the
            // Add calls is both the byte order of the HEX block and the line order of the INI
            // file, and ReadHexLines repeats it field by field, so any change here needs the same
            // change there.
            _enipVersion = extraSettings.EnipVersion;
            // Socket count: SchM120 is tested first and gets 2, other versions below Monster get
            // 3, and later versions use as many sockets as ClientAlgorithmSettings holds. This
            // count bounds all three per-socket loops below.
            int socketsCount = extraSettings.ClientAlgorithmSettings.Count;
            if (_enipVersion == EnipTopBoardVersion.SchM120)
            {
                socketsCount = 2;
            }
            else if (_enipVersion < EnipTopBoardVersion.Monster) 
            {
                socketsCount = 3;
            }

            // "[Settings]" is keyed to index 0, so it is written above the first connection
            // setting.
            IniLines.Add(new IniLine(0, "[Settings]"));
            if (_enipVersion == EnipTopBoardVersion.SchM120)
            {
                // SchM120 keeps only the first two ASDU address bytes, so they are copied into a
                // new two-byte ConnectionSetting with empty names instead of listing
                // ClientAsduAddresses itself; ReadIniFile copies them back at the end.
                IExtraSettings.AddRange(new IExtraSetting[] { extraSettings.IPAddress1, 
                    extraSettings.ClientIP1, 
                    extraSettings.ClientIP2,
                    new ConnectionSetting("", "", new byte[] { extraSettings.ClientAsduAddresses.Value[0], 
                                                               extraSettings.ClientAsduAddresses.Value[1] })});
            }
            else if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                IExtraSettings.AddRange(new IExtraSetting[] { extraSettings.IPAddress1, 
                    extraSettings.ClientIP1, 
                    extraSettings.ClientIP2,
                    extraSettings.ClientIP3,
                    extraSettings.ClientIP4,
                    extraSettings.ClientAsduAddresses});
            }
            else
            {
                // From Monster on, the connection block is whatever ConnectionSettings enumerates,
                // taken in that order.
                foreach (ConnectionSetting connSett in extraSettings.ConnectionSettings)
                {
                    IExtraSettings.Add(connSett);
                }
            }
            // The 6-byte placeholder keeps the first board's layout, a gap before ExtraInfo as
            // ReadHexLines expects. In the INI file it is a line of zeros with an empty name, which
            // the reader takes in its turn.
            if (_enipVersion == EnipTopBoardVersion.First) // для обратной совместимости
                IExtraSettings.Add(new ConnectionSetting("", "", 6));
            // Headers are keyed to the current Count, which is the index the next added setting
            // will take, so each lands directly above that setting.
            IniLines.Add(new IniLine(IExtraSettings.Count, ";Полная длина строки 256 байт"));
            IExtraSettings.Add(extraSettings.ExtraInfo);
            // ErrCounter в бинарнике не записывается
            IniLines.Add(new IniLine(IExtraSettings.Count, ";Aдрес модбаса, циклическая передача (0 или 1), линейное напряжение (0 или 1), скорость, коэффициент по напряжению, коэффициент по току"));
            // ModbusSettings is given the board version before it is listed, just as ReadHexLines
            // does before reading it.
            extraSettings.ModbusSettings.Version = _enipVersion;
            IExtraSettings.Add(extraSettings.ModbusSettings);
            if (_enipVersion > EnipTopBoardVersion.First)
            {
                IniLines.Add(new IniLine(IExtraSettings.Count, "[GlobalBitSettings]"));
                IniLines.Add(new IniLine(IExtraSettings.Count, ";Настройка синхронизации"));
                // Each bit block is the BitArraySetting followed by each of its BitSettings.
                // MakeHexLines takes bytes only from the array and skips the BitSettings, while
                // WriteIniFile writes lines only for the BitSettings and skips the array, so each
                // bit is stored once in either form.
                IExtraSettings.Add(extraSettings.GlobalBitSettings);
                foreach (BitSetting bs in extraSettings.GlobalBitSettings)
                    IExtraSettings.Add(bs);
                for (int clientAlgNum = 0; clientAlgNum < socketsCount; clientAlgNum++)
                {
                    // One bit block per socket, headed "[SocketNBitSettings]" with N counted from
                    // 1.
                    IniLines.Add(new IniLine(IExtraSettings.Count, string.Format("[Socket{0}BitSettings]", clientAlgNum + 1))); // Socket1BitSettings
                    IniLines.Add(new IniLine(IExtraSettings.Count, string.Format(";Запрет синхронизации и телеуправления по сокету {0}", clientAlgNum + 1)));
                    IExtraSettings.Add(extraSettings.ClientBitSettings[clientAlgNum]);
                    foreach (BitSetting bs in extraSettings.ClientBitSettings[clientAlgNum])
                        IExtraSettings.Add(bs);
                }
            }
            if (_enipVersion == EnipTopBoardVersion.Monster2014)
            {
                // Only Monster2014 carries the IEC 104 block, placed between the bit blocks and
                // the alignment pad.
                IExtraSettings.Add(extraSettings.Iec104Settings);
            }
            if (_enipVersion >= EnipTopBoardVersion.Monster)
            {
                // ReadHexLines skips the same two bytes for these versions.
                IExtraSettings.Add(new ConnectionSetting("", "", new byte[]{0, 0})); // для выравнивания массива на 4 байта
            }
            for (int clientAlgNum = 0; clientAlgNum < socketsCount; clientAlgNum++)
            {
                // Measurement-type comments work by an awaited type: an item whose MeasurementType
                // equals it gets a comment above it, and the awaited type moves on in the fixed
                // order Fast, Slow, FixedFast, FixedSlow, then None. Each comment thus appears at
                // most once, above the first matching item, and only while types arrive in that
                // order; with no Slow item the awaited type stays Slow and neither fixed comment
                // is written.
                MeasurementType currentMeasurementType = MeasurementType.Fast;
                IniLines.Add(new IniLine(IExtraSettings.Count, string.Format("[Socket{0}AlgorithmSettings]", clientAlgNum + 1))); // Socket1AlgorithmSettings
                // The column legend goes only into the first socket's section.
                if (clientAlgNum == 0)
                    IniLines.Add(new IniLine(IExtraSettings.Count, ";Наименование измеряемой величины = адрес ТИ (ТС), номер АСДУ, период передачи, команда 100 [5], команда 101 [3]"));
                // i starts at the index the socket's first item takes; each branch below adds
                // exactly one entry, so i equals Count before every item.
                int i = IExtraSettings.Count;
                foreach (AlgorithmSetting as1 in extraSettings.ClientAlgorithmSettings[clientAlgNum])
                {
                    if (as1.MeasurementType == currentMeasurementType)
                    {
                        if (currentMeasurementType == MeasurementType.Fast) {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Быстрые измерения"));
                            currentMeasurementType = MeasurementType.Slow;
                        }
                        else if (currentMeasurementType == MeasurementType.Slow)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Усредненные измерения"));
                            currentMeasurementType = MeasurementType.FixedFast;
                        }
                        else if (currentMeasurementType == MeasurementType.FixedFast)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Фиксированные быстрые измерения"));
                            currentMeasurementType = MeasurementType.FixedSlow;
                        }
                        else if (currentMeasurementType == MeasurementType.FixedSlow)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Фиксированные усредненные измерения"));
                            currentMeasurementType = MeasurementType.None;
                        }
                    }
                    // Before Third, discrete items named ТС7 and ТС8 are moved in front of
                    // ТС1..ТС6. With ТС1..ТС8 in a row from index p: ТС1..ТС6 are appended at
                    // p..p+5, ТС7 arrives with i = p+6 and is inserted at p, ТС8 arrives with i =
                    // p+7 and goes to p+1, giving ТС7, ТС8, ТС1..ТС6. ReadHexLines undoes this
                    // with offsets of +2 and -6 items.
                    if(_enipVersion < EnipTopBoardVersion.Third && as1.PhysicalMeaning == PhysicalMeaning.Discrete)
                    {
                        switch(as1.Name)
                        {
                            case "ТС1":
                            case "ТС2":
                            case "ТС3":
                            case "ТС4":
                            case "ТС5":
                            case "ТС6":
                                IExtraSettings.Add(as1);
                                break;
                            case "ТС7":
                            case "ТС8":
                                IExtraSettings.Insert(i - 6, as1);
                                break;
                            default:
                                IExtraSettings.Add(as1);
                                break;
                        }
                    }
                    else
                    {
                        IExtraSettings.Add(as1);
                    }
                    // i advances for moved and appended items alike, keeping it equal to the list
                    // count.
                    ++i;
                }
            }
            // Aperture blocks list only items without the Fixed flag, so fixed measurements have
            // no aperture in either file; their comments follow the same awaited-type scheme,
            // limited to Fast and Slow.
            for (int clientAlgNum = 0; clientAlgNum < socketsCount; clientAlgNum++)
			{
                MeasurementType currentMeasurementType = MeasurementType.Fast;
                IniLines.Add(new IniLine(IExtraSettings.Count, string.Format("[Socket{0}Aperture]", clientAlgNum + 1))); // Socket1Aperture
                foreach (AlgorithmSetting as1 in extraSettings.ClientAlgorithmSettings[clientAlgNum])
                {
                    if (as1.MeasurementType == currentMeasurementType)
                    {
                        if (currentMeasurementType == MeasurementType.Fast) {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Апертура для быстрых измерений"));
                            currentMeasurementType = MeasurementType.Slow;
                        }
                        else if (currentMeasurementType == MeasurementType.Slow)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Апертура для усредненных измерений"));
                            currentMeasurementType = MeasurementType.None;
                        }   
                    }
                    if((as1.MeasurementType & MeasurementType.Fixed) == 0)
                        IExtraSettings.Add(as1.Aperture);
                }
			}
        }

        /// <summary>
        /// Метод записывает файл в формате hex
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        public void WriteHexFile(string fileName)
		{
            // The lines are built before the file is opened, so an exception from MakeHexLines
            // leaves any existing file untouched.
            string[] hexLines = MakeHexLines();
            StreamWriter hexFile = null;
            // Open failures are rethrown with a localized message naming the folder or file.
            // DirectoryNotFoundException derives from IOException, so its catch must stay above
            // the IOException catch to be reached.
            try
            {
                // StreamWriter given a path creates the file, or overwrites it if it already
                // exists.
                hexFile = new StreamWriter(fileName);
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (UnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Невозможно открыть файл {0} для записи", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при создании файла");
            }
            try
            {
                foreach (string hexLine in hexLines)
                    hexFile.WriteLine(hexLine);
            }
            catch
            {
                throw new Exception("Возникла ошибка при создании файла");
            }
            finally
            {
                // finally closes the writer, flushing buffered lines, whether or not writing
                // succeeded.
                hexFile.Close();
            }
		}
		
        /// <summary>
        /// Метод записывает файл в формате ini
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        public void WriteIniFile(string fileName)
		{
			// Open errors are mapped exactly as in WriteHexFile.
			TextWriter iniFile = null;
            try
            {
                iniFile = new StreamWriter(fileName);
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (UnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Невозможно открыть файл {0} для записи", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при создании файла");
            }

            // [Init] holds only the load address; ReadIniFile uses nothing from this section.
            iniFile.WriteLine("[Init]");
            // The load address of MakeHexLines: offset 0xA000 in segment FF for boards before
            // Monster, offset 0x8000 in segment 3 for later boards.
            iniFile.WriteLine(_enipVersion < EnipTopBoardVersion.Monster ? "Address=0xffa000" : "Address=0x038000");
            iniFile.WriteLine();
            iniFile.WriteLine("[Common]");
            // Version and Date carry an L suffix; when parsing Version, ReadIniFile drops the L
            // and keeps only the digits, so "Version=3L" reads as 3.
            iniFile.WriteLine(string.Format("Version={0}L", _enipVersion.Number));
            iniFile.WriteLine(string.Format("Date={0}L", _enipVersion.Date));
            // For each setting, the headers keyed to its index come first, preceded by a single
            // blank line, and then the setting's own line.
            for (int i = 0; i < IExtraSettings.Count; ++i)
            {
                bool isEmptyLineNecessary = false;
                foreach (IniLine iniLine in IniLines)
                {
                    if(i == iniLine.Index)
                    {
                        if (!isEmptyLineNecessary)
                        {
                            iniFile.WriteLine();
                            isEmptyLineNecessary = true;
                        }
                        iniFile.WriteLine(iniLine);
                    }
                }
				Type type = IExtraSettings[i].GetType();
                // BitArraySetting and its direct subclasses write no line, since their bits appear
                // through the BitSetting entries listed after them. A setting whose GetIniString
                // throws ExtraSettingConvertException is left out of the file.
                if (type != typeof(BitArraySetting) && type.BaseType != typeof(BitArraySetting))
                {
                    try
                    {
                        iniFile.WriteLine(IExtraSettings[i].GetIniString());
                    }
                    catch (ExtraSettingConvertException) { }
                }
            }
            
            iniFile.Close();
		}
		
        /// <summary>
        /// Метод читает файл в формате hex и возвращает объект класса ExtraSettings
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        public ExtraSettings ReadHexFile(string fileName)
		{
			// All lines are read and the reader is closed before parsing, so ReadHexLines works
			// only on memory.
			List<string> lines = new List<string>(350);

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName);
                while (!sr.EndOfStream)
                    lines.Add(sr.ReadLine());
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException(string.Format("Указанный файл \"{0}\" не найден", Path.GetFileName(fileName)));
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при открытии файла");
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
			// ReadHexLines also replaces this converter's version with the one stored in the file.
			return ReadHexLines(lines.ToArray());
		}

        /// <summary>
        /// Метод читает файл в формате ini и возвращает объект класса ExtraSettings
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        public ExtraSettings ReadIniFile(string fileName)
        {
            // The result starts with ExtraSettings defaults, and each parameter line overwrites
            // the value of one setting.
            ExtraSettings extraSettings = new ExtraSettings();

            StreamReader iniFile = null;
            try
            {
                iniFile = new StreamReader(fileName);
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException(string.Format("Указанный файл \"{0}\" не найден", Path.GetFileName(fileName)));
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при открытии файла");
            }

            // lineCounter numbers lines from 1 for error messages; paramCounter is the next slot
            // in iniSettings.
            int lineCounter = 0; // счетчик строк файла
            // Starting at -1 means lines above the first header are still format-checked but
            // applied to nothing.
            int iniVersion = -1; 
            int paramCounter = 0;
            // The settings in the order WriteIniFile writes their lines for the file's version.
            List<IExtraSetting> iniSettings = null;
            // currentSection is used only in error messages.
            string currentSection = string.Empty;
            while (!iniFile.EndOfStream)
            {
                string line = iniFile.ReadLine();
                ++lineCounter;
                // Blank lines and lines starting with ';' are skipped entirely.
                if (line.Length > 0) // проверка на пустую строку
                {
                    if (line[0] != ';') // проверка на комментарий
                    {
                        if (line[0] == '[') // заголовок раздела
                        {
                            currentSection = string.Empty;
                            // Header checks run in order. When ']' is not the last character and
                            // the line has no ';', everything after ']' must be whitespace; then
                            // ']' must exist, and any ';' must come after it. For example,
                            // "[Settings] x" is rejected for 'x', while "[Settings] ;note" passes.
                            int commentIndex = line.IndexOf(';'); // индекс комментария в строке заголовка
                            int secIndex = line.IndexOf(']'); // индекс символа ']' в строке
                            if (secIndex > -1 && secIndex < line.Length - 1 && commentIndex == -1)
                            {
                                for (int i = secIndex + 1; i < line.Length; ++i)
                                {
                                    if (!Char.IsWhiteSpace(line[i]))
                                    {
                                        iniFile.Close();
                                        throw new FormatException(string.Format("Запрещенный символ \"{0}\" в заголовке раздела (строка: {1}, символ: {2})", 
                                            line[i], lineCounter, i + 1));
                                    }
                                }
                            }
                            if (secIndex == -1 || (commentIndex > -1 && commentIndex < secIndex))
                            {
                                iniFile.Close();
                                throw new FormatException(string.Format("Неверный формат строки заголовка раздела (строка: {0})", lineCounter));
                            }
                            // The name between '[' and ']' may hold only letters, digits and
                            // whitespace; those characters are collected into currentSection.
                            for (int i = 1; i < secIndex; ++i)
                            {
                                if (Char.IsLetterOrDigit(line[i]) || Char.IsWhiteSpace(line[i]))
                                    currentSection += line[i].ToString();
                                else
                                {
                                    if (line[i] == ';')
                                        break;
                                    else
                                    {
                                        iniFile.Close();
                                        throw new FormatException(string.Format("Запрещенный символ \"{0}\" в заголовке раздела (строка: {1}, символ: {2})", 
                                            line[i], lineCounter, i + 1));
                                    }
                                }
                            }
                            // iniVersion counts section headers, not a version. 0 is Init, 1 is
                            // Common and 2 is Settings; the sections after it are not told apart,
                            // and their names are not checked.
                            ++iniVersion;
                        }
                        else // строка параметра
                        {
                            // A parameter line needs an '=' with no ';' in front of it; the name
                            // is everything before the first '=', kept as written, spaces
                            // included.
                            int commentIndex = line.IndexOf(';'); // индекс комментария в строке
                            int eqIndex = line.IndexOf('=');
                            if (eqIndex == -1 || (commentIndex > -1 && commentIndex < eqIndex))
                            {
                                iniFile.Close();
                                throw new FormatException(string.Format("Неверный формат строки параметра (строка: {0})", lineCounter));
                            }
                            string paramName = line.Substring(0, eqIndex);
                            string paramValue = line.Substring(eqIndex + 1);
                            string formatted = string.Empty;
                            // From Common on, every value except the ExtraInfo text is reduced to
                            // its digits and commas: ';' ends it, 'L', 'S' and whitespace are
                            // dropped, and any other character raises FormatException. For
                            // example, "10, 20S ;x" becomes "10,20".
                            if (iniVersion > 0 && paramName != extraSettings.ExtraInfo.IniName)
                            {
                                for (int i = 0; i < paramValue.Length; ++i)
                                {
                                    if (Char.IsDigit(paramValue[i]) || paramValue[i] == ',')
                                        formatted += paramValue[i].ToString();
                                    else
                                    {
                                        if (paramValue[i] == ';')
                                            break;
                                        else if (paramValue[i] != 'L' && paramValue[i] != 'S' && !Char.IsWhiteSpace(paramValue[i]))
                                        {
                                            iniFile.Close();
                                            throw new FormatException(string.Format("Запрещенный символ \"{0}\" в строке параметра (раздел: \"{1}\", параметр: \"{2}\", строка: {3}, символ: {4})",
                                                paramValue[i], currentSection, paramName, lineCounter, paramName.Length + i + 1));
                                        }
                                    }
                                }
                            }
                            // Only Version is used from Common; Date and any other lines there are
                            // checked but ignored.
                            if (iniVersion == 1) // Common
                            {
                                if (paramName == "Version")
                                {
                                    // The number goes through EnipTopBoardVersion's explicit
                                    // conversion, and a null result is treated as an unknown
                                    // version. If no Version line appears, _enipVersion keeps its
                                    // value from the constructor.
                                    _enipVersion = (EnipTopBoardVersion)int.Parse(formatted);
                                    if (_enipVersion == null)
                                    {
                                        iniFile.Close();
                                        throw new UnknownExtraSettingsVersionException("Неизвестная версия конфигурации");
                                    }
                                }
                            }
                            else if (iniVersion > 1)
                            {
                                // From the Settings section on, the parameter lines are taken in
                                // order by the settings WriteIniFile writes lines for, so a line
                                // too many or too few is rejected.
                                if (iniSettings == null)
                                {
                                    // The settings list is built at the first parameter after
                                    // Common, once the version is known: extraSettings takes that
                                    // version, and a new converter lays out its settings.
                                    // BitArraySettings and BitSettings without an IniName are
                                    // dropped.
                                    extraSettings.EnipVersion = _enipVersion;
                                    iniSettings = new HexIniConverter(extraSettings).IExtraSettings.FindAll(item => !(item is BitArraySetting)
                                        && !(item is BitSetting && string.IsNullOrEmpty(((BitSetting)item).IniName)));
                                }
                                // ExtraInfo writes its length on a line of its own; only the text
                                // is read.
                                if (paramName == extraSettings.ExtraInfo.IniName + "Length")
                                    continue;
                                // A parameter line beyond the last setting raises
                                // IndexOutOfRangeException naming the current section.
                                if (paramCounter == iniSettings.Count)
                                {
                                    iniFile.Close();
                                    throw new IndexOutOfRangeException(
                                        string.Format("Количество параметров в разделе {0} превышает установленное значение", currentSection));
                                }
                                // Lines are matched to settings by position only; the parameter
                                // name is not compared with the setting's name.
                                IExtraSetting setting = iniSettings[paramCounter++];
                                try
                                {
                                    // Dispatch runs on the runtime type: ExtraInfo gets the raw
                                    // text and all the others get the filtered digits. A setting
                                    // of none of these types consumes the line without change. An
                                    // ArgumentException from SetValue becomes a FormatException
                                    // that carries it as the inner exception.
                                    if (setting is ExtraInfo)
                                        ((ExtraInfo)setting).SetValue(paramValue);
                                    else if (setting is ConnectionSetting)
                                        ((ConnectionSetting)setting).SetValue(formatted);
                                    else if (setting is ModbusSettings)
                                        ((ModbusSettings)setting).SetValue(formatted);
                                    else if (setting is Iec104Settings)
                                        ((Iec104Settings)setting).SetValue(formatted);
                                    else if (setting is BitSetting)
                                        ((BitSetting)setting).SetValue(formatted);
                                    else if (setting is AlgorithmSetting)
                                        ((AlgorithmSetting)setting).SetValue(formatted);
                                    else if (setting is Aperture)
                                        ((Aperture)setting).SetValue(formatted);
                                }
                                catch (ArgumentException argExc)
                                {
                                    iniFile.Close();
                                    throw new FormatException(string.Format("Неверный формат параметра {0} (раздел: {1}, строка: {2})",
                                        paramName, currentSection, lineCounter), argExc);
                                }
                            }
                        }
                    }
                }
            }
            // The reader is closed here on the normal path, before the final count checks.
            iniFile.Close();

            // Too few parameter lines, or none after Common, is also an error; together with the
            // check inside the loop, the count must equal the list size exactly.
            if (iniSettings == null || paramCounter != iniSettings.Count)
                throw new Exception("Неверное количество параметров в файле конфигурации");
            // SchM120 writes its two ASDU addresses from a copy (see the constructor).
            if (_enipVersion == EnipTopBoardVersion.SchM120)
                Array.Copy(((ConnectionSetting)iniSettings[3]).Value, extraSettings.ClientAsduAddresses.Value, 2);

            return extraSettings;
        }

        /// <summary>
        /// Метод конвертирует настройки в массив строк, которые можно записать в файл hex
        /// </summary>
        public string[] MakeHexLines()
        {
            // Bytes per data record; it is lowered only for a short final record.
            byte length = 16; // кол-во байт данных в строку
            ushort offset; // Смещение в сегменте

            ulong sum = 0; // контрольная сумма
            // The whole settings block, sized by version and starting zero-filled, so gaps and
            // unwritten items stay zero.
            byte[] bytes = new byte[_enipVersion.HexFileByteLength];

            // Capacity covers the data records plus the extra non-data records.
            List<string> hexLines = new List<string>(_enipVersion.HexFileLineCount + 3);

            // 16-bit address of the first data record; the upper address bits come from the type
            // 04 record added below.
            if (_enipVersion < EnipTopBoardVersion.Monster)
                offset = 0xA000;
            else
                offset = 0x8000;

            // Header: Number goes in bytes 0..3 and Date in bytes 4..7, written by BitConverter in
            // machine byte order (little-endian on usual platforms). ReadHexLines reads the first
            // four bytes back as the version.
            BitConverter.GetBytes(_enipVersion.Number).CopyTo(bytes, 0);
            BitConverter.GetBytes(_enipVersion.Date).CopyTo(bytes, 4);

            // Write position, starting just after the 8-byte header.
            int i = 8;
            for (int num = 0; num < IExtraSettings.Count; num++)
            {
                var item = IExtraSettings[num];
                var type = item.GetType();
                // BitSetting and its direct subclasses take no bytes, since their bits live in the
                // bytes of their BitArraySetting. Every other item advances i by its BytesCount
                // even when GetBytes throws, so later offsets do not shift; a failed item leaves
                // its slot zero.
                if (type != typeof(BitSetting) && type.BaseType != typeof(BitSetting))
                {
                    try
                    {
                        item.GetBytes().CopyTo(bytes, i);

                    }
                    catch (ExtraSettingConvertException) { }
                    catch { }
                    i += item.BytesCount;
                }
            }


            // Checksum sums the block as 16-bit words read by BitConverter, covering all but the
            // last two bytes.
            for (int j = 0; j < bytes.Length - 2; j += 2)
            {
                if (j + 1 > bytes.Length - 2)
                {
                    sum += bytes[j];
                }
                else
                {
                    sum += BitConverter.ToUInt16(bytes, j);
                }
            }
            // Before Monster, carries above 16 bits are folded back into the low 16 until none
            // remain, and the inverted result fills the last two bytes. For example, sum 0x12345
            // folds to 0x2345 + 0x1 = 0x2346 and is stored as 0xDCB9.
            if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                while ((sum & 0xFFFF0000) != 0)
                    sum = (sum & 0x0000FFFF) + (sum & 0xFFFF0000) / 65536; // переносим старший байт обратно в младший
                BitConverter.GetBytes((ushort)~sum).CopyTo(bytes, bytes.Length - 2); // Записываем инверсию суммы в последние два байта
            }
            else
            {
                // From Monster on, the low 32 bits of the unfolded sum are inverted and fill the
                // last four bytes.
                BitConverter.GetBytes((uint)~sum).CopyTo(bytes, bytes.Length - 4);
            }

            // Intel HEX extended linear address record (type 04), giving the upper 16 address bits
            // for the data records that follow.
            if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                hexLines.Add(":0200000400FFFB");
            }
            else
            {
                hexLines.Add(":020000040003F7");
            }

            // One data record per 16 bytes, laid out as count, address high byte then low byte,
            // type 0 (data, left at zero), data, checksum. For example, a 40-byte block before
            // Monster gives records of 16, 16 and 8 bytes at 0xA000, 0xA010 and 0xA020.
            for (int j = 0; j < bytes.Length; j += 16)
            {
                if (bytes.Length - j < length) // если осталось меньше length байт
                    length = (byte)(bytes.Length - j);

                byte[] tempBytes = new byte[length + 5];
                byte[] offsetBytes = BitConverter.GetBytes(offset);

                tempBytes[0] = length;
                // GetBytes yields the low byte first on little-endian machines, so index 1 is the
                // high byte; Intel HEX wants the address high byte first.
                tempBytes[1] = offsetBytes[1];
                tempBytes[2] = offsetBytes[0];
                int counter = j;
                for (int i1 = 4; i1 < tempBytes.Length - 1; ++i1)
                {
                    tempBytes[i1] = bytes[counter];
                    ++counter;
                }
                // MakeCrc runs while the last byte is still zero, so the sum covers exactly the
                // fields before it.
                tempBytes[tempBytes.Length - 1] = MakeCrc(tempBytes);

                string line = ":";
                for (int i1 = 0; i1 < tempBytes.Length; ++i1)
                    line += Convert.ToString(tempBytes[i1], 16).ToUpper().PadLeft(2, '0');
                hexLines.Add(line);
                offset += length; // обновляем смещение в сегменте для следующей строки
            }

            if (_enipVersion >= EnipTopBoardVersion.Monster)
            {
                // From Monster on, a start linear address record (type 05) with address 0 comes
                // before the end record.
                hexLines.Add(":0400000500000000F7");
            }

            // Intel HEX end-of-file record (type 01).
            hexLines.Add(":00000001FF");

            return hexLines.ToArray();
        }

        /// <summary>
        /// Метод читает массив строк из файла hex и возвращает объект класса ExtraSettings
        /// </summary>
        public ExtraSettings ReadHexLines(string[] lines)
        {
            // Every line must start with ':'. Records whose address field is zero, including the
            // 04, 05 and 01 records MakeHexLines writes, are skipped; the data of all others is
            // appended in file order, whatever their address.
            ExtraSettings extraSettings = new ExtraSettings();
            byte[] bytes = null;
            int byteCounter = 0;

            foreach (string line in lines)
            {
                if (line[0] == ':')
                {
                    ushort addressPart = 0;
                    try
                    {
                        // Both fields are parsed only to validate the format; the span of data
                        // bytes comes from the line length, not from this count.
                        byte length = byte.Parse(line.Substring(1, 2), NumberStyles.HexNumber); // не понадобится
                        addressPart = ushort.Parse(line.Substring(3, 4), NumberStyles.HexNumber);
                    }
                    catch (Exception exc)
                    {
                        throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex", exc);
                    }
                    if (addressPart != 0)
                    {
                        // The first record with a non-zero address supplies the version: its first
                        // four data bytes, since data starts at character 9 after ':', count,
                        // address and type, read as an Int32 by BitConverter.
                        if (bytes == null)
                        {
                            byte[] version = new byte[4] { 0x0, 0x0, 0x0, 0x0 };
                            int j = 0;
                            // i < line.Length - 3 stops before the two checksum digits at the end
                            // of the line.
                            for (int i = 9; i < line.Length - 3 && j < version.Length; i += 2, ++j)
                            {
                                try
                                {
                                    version[j] = byte.Parse(line.Substring(i, 2), NumberStyles.HexNumber);
                                }
                                catch (Exception exc)
                                {
                                    throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex", exc);
                                }
                            }
                            int version1 = BitConverter.ToInt32(version, 0);
                            // -1 means all four bytes are 0xFF and 0 means all are zero; both are
                            // rejected with their own message, and any other value must convert to
                            // a known EnipTopBoardVersion.
                            if (version1 == -1)
                            {
                                throw new UnknownExtraSettingsVersionException(
                                    "Конфигурация повреждена. Для устранения ошибки следует записать конфигурацию по умолчанию");
                            }
                            else if (version1 == 0)
                            {
                                throw new UnknownExtraSettingsVersionException("В ходе чтения конфигурации возникла ошибка, проверьте исправность подключения и повторите попытку");
                            }
                            else
                            {
                                _enipVersion = (EnipTopBoardVersion)version1;
                                if (_enipVersion == null)
                                {
                                    throw new UnknownExtraSettingsVersionException("В ходе чтения конфигурации возникла ошибка, проверьте исправность подключения и повторите попытку.\nЕсли ошибка повторится, обновите программное обеспечение до последней версии");
                                }
                            }

                            // The buffer is sized by version; the record holding the version is
                            // then copied in from byte 0, so the header is part of the block.
                            bytes = new byte[_enipVersion.HexFileByteLength];
                        }
                        // Data bytes past the expected length are dropped, because byteCounter
                        // stops at bytes.Length.
                        for (int i = 9; i < line.Length - 3 && byteCounter < bytes.Length; i += 2)
                        {
                            try
                            {
                                bytes[byteCounter++] = byte.Parse(line.Substring(i, 2), NumberStyles.HexNumber);
                            }
                            catch (Exception exc)
                            {
                                throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex", exc);
                            }
                        }
                    }
                }
                else
                    throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex");
            }

            // The file must have supplied at least as many data bytes as the version's block
            // length.
            if (bytes == null || byteCounter != bytes.Length)
                throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex");

            // The layout, the socket count among it, follows the version found in the file.
            extraSettings.EnipVersion = _enipVersion;
            // Socket count follows the same rule as the constructor: 2 for SchM120, 3 for other
            // versions below Monster, otherwise the count from ClientAlgorithmSettings.
            int socketsCount = extraSettings.ClientAlgorithmSettings.Count;
            if (_enipVersion == EnipTopBoardVersion.SchM120)
            {
                socketsCount = 2;
            }
            else if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                socketsCount = 3;
            }

            // Fields are read in the order the constructor lists them, starting after the 8-byte
            // header; each read advances byteCounter by the field's BytesCount.
            byteCounter = 8;
            if (_enipVersion == EnipTopBoardVersion.SchM120)
            {
                for (int i = 0; i < extraSettings.IPAddress1.BytesCount; i++)
                    extraSettings.IPAddress1.Value[i] = bytes[byteCounter++];
                for (int i = 0; i < extraSettings.ClientIP1.BytesCount; i++)
                    extraSettings.ClientIP1.Value[i] = bytes[byteCounter++];
                for (int i = 0; i < extraSettings.ClientIP2.BytesCount; i++)
                    extraSettings.ClientIP2.Value[i] = bytes[byteCounter++];
                // SchM120 reads socketsCount (2) ASDU bytes, matching the two-byte copy that the
                // constructor lists.
                for (int i = 0; i < socketsCount; i++)
                    extraSettings.ClientAsduAddresses.Value[i] = bytes[byteCounter++];
            }
            else if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                for(int i = 0; i < extraSettings.IPAddress1.BytesCount; i++)
                    extraSettings.IPAddress1.Value[i] = bytes[byteCounter++];
                for (int i = 0; i < extraSettings.ClientIP1.BytesCount; i++)
                    extraSettings.ClientIP1.Value[i] = bytes[byteCounter++];
                for (int i = 0; i < extraSettings.ClientIP2.BytesCount; i++)
                    extraSettings.ClientIP2.Value[i] = bytes[byteCounter++];
                for(int i = 0; i < extraSettings.ClientIP3.BytesCount; i++)
                    extraSettings.ClientIP3.Value[i] = bytes[byteCounter++];
                for(int i = 0; i < extraSettings.ClientIP4.BytesCount; i++)
                    extraSettings.ClientIP4.Value[i] = bytes[byteCounter++];
                for(int i = 0; i < extraSettings.ClientAsduAddresses.BytesCount; i++)
                    extraSettings.ClientAsduAddresses.Value[i] = bytes[byteCounter++];
            }
            else
            {
                foreach(ConnectionSetting connSett in extraSettings.ConnectionSettings)
                {
                    // Each connection setting gets a fresh array of its own size before it is
                    // filled.
                    connSett.Value = new byte[connSett.BytesCount];
                    for (int i = 0; i < connSett.BytesCount; i++)
                    {
                        connSett.Value[i] = bytes[byteCounter++];
                    }
                }
            }
            // Skips the 6-byte placeholder that the constructor lists for First.
            if (_enipVersion == EnipTopBoardVersion.First) // для обратной совместимости
                byteCounter += 6;
            extraSettings.ExtraInfo.SetValue(bytes, byteCounter);
            byteCounter += extraSettings.ExtraInfo.BytesCount;
            // ErrCounter в бинарнике не записывается
            extraSettings.ModbusSettings.Version = _enipVersion;
            extraSettings.ModbusSettings.SetValue(bytes, byteCounter);
            byteCounter += extraSettings.ModbusSettings.BytesCount;
            // Only the BitArraySettings are read; BitSettings take no bytes, as in MakeHexLines.
            if (_enipVersion > EnipTopBoardVersion.First)
            {
                extraSettings.GlobalBitSettings.SetValue(bytes, byteCounter);
                byteCounter += extraSettings.GlobalBitSettings.BytesCount;
                for (int i = 0; i < socketsCount; i++)
                {
                    extraSettings.ClientBitSettings[i].SetValue(bytes, byteCounter);
                    byteCounter += extraSettings.ClientBitSettings[i].BytesCount;
                }
            }
            if(_enipVersion == EnipTopBoardVersion.Monster2014)
            {
                extraSettings.Iec104Settings.SetValue(bytes, byteCounter);
                byteCounter += extraSettings.Iec104Settings.BytesCount;
            }
            // Skips the two alignment bytes listed for Monster and later.
            if (_enipVersion >= EnipTopBoardVersion.Monster)
            {
                byteCounter += 2;
            }
            for (int i = 0; i < socketsCount; i++)
			{
                // The for statement adds each item's BytesCount after the body, so while an item
                // is read, byteCounter is its offset in plain order.
                for (int j = 0; j < extraSettings.ClientAlgorithmSettings[i].Length; byteCounter += extraSettings.ClientAlgorithmSettings[i][j].BytesCount, ++j)
                {
                    var item = extraSettings.ClientAlgorithmSettings[i][j];
                    // Undoes the constructor's reordering, where ТС7 and ТС8 are stored ahead of
                    // ТС1..ТС6: ТС1..ТС6 are read two items further on, and ТС7 and ТС8 six items
                    // back. With 2-byte items and ТС1 at offset 100, ТС1 reads at 104 and ТС7
                    // (offset 112) reads at 100; this holds only when all eight share one size.
                    if(_enipVersion < EnipTopBoardVersion.Third && item.PhysicalMeaning == PhysicalMeaning.Discrete)
                    {
                        switch(item.Name)
                        {
                            case "ТС1":
                            case "ТС2":
                            case "ТС3":
                            case "ТС4":
                            case "ТС5":
                            case "ТС6":
                                item.SetValue(bytes, byteCounter + item.BytesCount*2);
                                break;
                            case "ТС7":
                            case "ТС8":
                                item.SetValue(bytes, byteCounter - item.BytesCount*6);
                                break;
                            default:
                                item.SetValue(bytes, byteCounter);
                                break;
                        }
                    }
                    else
                    {
                        item.SetValue(bytes, byteCounter);
                    }
                }
			}
            for (int i = 0; i < socketsCount; i++)
			{
                // Apertures are read only for items without the Fixed flag, as the constructor
                // lists them, and reading stops once fewer than two bytes remain.
                for (int j = 0; j < extraSettings.ClientAlgorithmSettings[i].Length && byteCounter < bytes.Length - 1; ++j)
                {
                    if ((extraSettings.ClientAlgorithmSettings[i][j].MeasurementType & MeasurementType.Fixed) == 0)
                    {
                        extraSettings.ClientAlgorithmSettings[i][j].Aperture.SetValue(bytes, byteCounter);
                        byteCounter += extraSettings.ClientAlgorithmSettings[i][j].Aperture.BytesCount;
                    }
                }
			}
            return extraSettings;   
        }

        /// <summary>
        /// Метод, вычисляющий контрольный байт для последовательности байт
        /// </summary>
        /// <param name="data">Байты, для которых необходимо вычислить контрольный байт</param>
        /// <returns>Контрольный байт</returns>
        private byte MakeCrc(byte[] data)
		{
	        // Intel HEX record checksum: the two's complement of the byte sum, modulo 256. For 02
	        // 00 00 04 00 FF the sum is 0x105, its low byte is 0x05, and 0x100 - 0x05 = 0xFB, the
	        // last byte of ":0200000400FFFB".
	        byte crc = 0;
	        for (int i = 0; i < data.Length; i++)
	        	crc = (byte)((crc + data[i]) & 0xFF);
	        crc = (byte)((0 - crc) & 0xFF);
	        return crc;
        }
    }
}
