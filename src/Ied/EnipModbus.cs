/*
 * Drives a Modbus RTU conversation with one device through a single pending-request state machine.
 * Each public operation records the request kind in sentRequest and sends one frame. Analyze then
 * routes the reply by that kind, and OnResponseTimerElapsed retries or falls back when no reply
 * arrives. Connection probes the settings registers, then the measurement starting address, then
 * one measurement register; a missing starting-address reply is taken to mean the Extended model.
 * A data cycle reads the periodical settings, the register map (on first use) and the discretes,
 * then the measurement registers, and finally decodes them into MeasurementData. Only one request
 * may be outstanding, since sentRequest, Failures and readWriteIndex are shared by every chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Modbus = Ied.Protocols.Modbus.Modbus;
using ModbusBitConverter = Ied.Protocols.Modbus.ModbusBitConverter;
using RequestBuilder = Ied.Protocols.Modbus.RequestBuilder;

///<summary> Пространство имен предметной области </summary>
namespace Ied
{
    /// <summary>
    /// Протокол, используемый для общения с ИЭД
    /// </summary>
    public sealed class EnipModbus : Enip
    {
        /// <summary>
        /// Kind of the single outstanding request; Analyze and OnResponseTimerElapsed switch on it
        /// to decide what a reply or a timeout means.
        /// </summary>
        private enum RequestType
        {
            /// <summary>
            /// Nothing pending: Analyze ignores a reply in this state apart from clearing Failures,
            /// and a timeout falls into the default retry branch.
            /// </summary>
            None = 0,

            // Подключение
            TryReadPeriodicalModbusSettings = 1,
            /// <summary>
            /// Connection probe whose timeout means the device has no starting-address register,
            /// which is handled as the Extended model.
            /// </summary>
            TryReadStartingAddress = 2,
            /// <summary>
            /// Last connection probe; a reply completes the connection, repeated silence fails it.
            /// </summary>
            TryReadMeasurementData = 3,

            // Специализированные операции чтения
            ReadStartingAddresses = 4,
            /// <summary>
            /// Paged read of the 504-byte register map; readWriteIndex tracks how many bytes have
            /// arrived.
            /// </summary>
            ReadAddressConfiguration = 5,
            ReadPeriodicalModbusSettings = 6,
            /// <summary>
            /// Sends the same frame as ReadPeriodicalModbusSettings; only this tag makes
            /// OnPeriodicalModbusSettingsReceived raise the coefficients event instead.
            /// </summary>
            ReadCoefficients = 7,
            ReadDiscretes = 8,
            ReadMeasurementData = 9,
            /// <summary>
            /// Read of 122 registers at a fixed address; completes after one reply whatever its
            /// length.
            /// </summary>
            ReadMeasurementDataFloat = 10,

            // Специализированные операции записи
            ChangeAddressOrBaudRate = 11,
            /// <summary>
            /// Follows every address or baud-rate change; both its reply and its timeout lead to
            /// OnReset and a fresh Connect.
            /// </summary>
            Reset = 12,
            ChangeProtocol = 13,
            WriteDiscretes = 14,
            WriteCoefficients = 15,
            /// <summary>
            /// One tag covers every register of a multi-register configuration write; progress is
            /// in readWriteIndex.
            /// </summary>
            WriteAddressConfiguration = 16,
            WritePeriodicalModbusSettings = 17,
        }


        //============================================================================================================================
        // Constructors

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="parent"> Родительский коммуникационный порт </param>
        /// <param name="name"> Имя </param>
        /// <param name="baudRate"> Скорость передачи данных </param>
        /// <param name="address"> Modbus адрес </param>
        public EnipModbus(ComGroup parent, string name, int baudRate, byte address)
        {
            // These defaults equal the ones ApplyExtendedModelConfiguration sets, so measurement
            // reads have a window before any configuration has been read.
            DataProcessor = new Modbus();
            Parent = parent;
            Name = name;
            BaudRate = baudRate;
            Address = address;
            // -1 marks that no paged read or write has started; each chain sets it to 0 before its
            // first step.
            readWriteIndex = -1;
            measurementsRegisterCount = 69;
            measurementsStartingAddress = 304;
            privateConfiguration = new ModbusAddressConfiguration();
        }

        //============================================================================================================================
        // Methods

        /// <summary>
        /// Пробует подключиться к ИЭД по Modbus
        /// </summary>
        public override void Connect()
        {
            // Clears connection flags, periodical polling and the description before the first
            // probe.
            OnConnect();
            // First step of the full connect: Modbus function 3 reads 7 registers from 60007. The
            // reply runs through OnDescriptionDataReceived, which parses the settings and then
            // calls TryReadStartingAddress.
            sentRequest = RequestType.TryReadPeriodicalModbusSettings;
            Send(new RequestBuilder(Address, 3, 60007, 7));
        }

        /// <summary>
        /// Пробует подключиться к ИЭД, начиная с чтения начального адреса измерений
        /// </summary>
        public override void ConnectFast()
        {
            OnConnect();
            // Skips the settings read and starts at the starting-address probe.
            // OnResponseTimerElapsed also lands here after five failed settings reads.
            TryReadStartingAddress();
        }

        /// <summary>
        /// Определяет необходимость выполнения запросов конфигурации для запуска запросов измерений и сигнализаций
        /// </summary>
        public override void StartDataDemand(int capacity)
        {
            // Marking the configuration unknown makes the next GetData re-read the periodical
            // settings and the register map before any discretes are polled.
            Description.Reset();
            configurationUnknown = true;
            useFastMeasurements = false;
            base.StartDataDemand(capacity);
        }

        /// <summary>
        /// Разрывает соединение с устройством ИЭД
        /// </summary>
        public override void Disconnect()
        {
            // With sentRequest set to None, a late reply matches no branch in Analyze, so no chain
            // continues after disconnecting.
            MeasurementsRequested = false;
            sentRequest = RequestType.None;
            base.Disconnect();
        }

        /// <summary>
        /// Переключает протокол ИЭД
        /// </summary>
        public override void ToggleProtocol()
        {
            // Function 6 writes 0 to 60002; the reply, or the 2×reliability-factor timeout limit,
            // raises OnProtocolChanged.
            sentRequest = RequestType.ChangeProtocol;
            Send(new RequestBuilder(Address, 6, 60002, 0));
        }

        /// <summary>
        /// Устанавливает скорость передачи данных через ИЭД
        /// </summary>
        public override void SetBaudRate(int newBaudRate)
        {
            // Held until OnReset, which applies it only after the device has been reset, so
            // BaudRate keeps its current value for the reset request.
            NewBaudRate = newBaudRate;

            // Encodes the rate as log2(38400 / rate). For example, 9600 gives 38400 / 9600 = 4,
            // then log2 gives 2, so 2 is written; 19200 gives 1. A non-positive rate is treated as
            // 38400 and writes 0.
            byte value = (byte)Math.Log(38400 / (newBaudRate > 0 ? newBaudRate : 38400), 2);
            sentRequest = RequestType.ChangeAddressOrBaudRate;
            Send(new RequestBuilder(Address, 6, 60000, value));
        }

        /// <summary>
        /// Устанавливает адрес ИЭД
        /// </summary>
        public override void SetAddress(byte newAddress)
        {
            // Address keeps its old value until OnReset, so the reset command still reaches the
            // device at its current address.
            NewAddress = newAddress;
            sentRequest = RequestType.ChangeAddressOrBaudRate;
            Send(new RequestBuilder(Address, 6, 60001, newAddress));
        }

        /// <summary>
        /// Считывает коэффициенты ИЭД
        /// </summary>
        public override void ReadCoefficients()
        {
            sentRequest = RequestType.ReadCoefficients;
            // Same frame as the settings read; the ReadCoefficients tag decides which event
            // OnPeriodicalModbusSettingsReceived raises.
            Send(new RequestBuilder(Address, 3, 60007, 7));
        }

        /// <summary>
        /// Записывает коэффициенты тока и напряжения ИЭД
        /// </summary>
        /// <param name="currentCoefficient"> Коэффициент тока </param>
        /// <param name="voltageCoefficient"> Коэффициент напряжения </param>
        public override void WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)
        {
            // For RatedCurrent 1 the current value is divided by 5; for example, 100 becomes 20.
            // Integer division can reach 0, so Math.Max keeps at least 1.
            int currentDivider = Description.RatedCurrent == 1 ? 5 : 1;
            int voltageMultiplier = Description.RatedVoltage == 380 ? 4 : 1;
            ushort current = (ushort)Math.Max(currentCoefficient / currentDivider, 1);
            // The voltage value is scaled by 4 for RatedVoltage 380 (for example, 50 becomes 200)
            // and held until the current write is acknowledged. Because it is at least 1,
            // OnCoefficientsWritten always sends it as a second write.
            this.voltageCoefficient = (ushort)Math.Max(voltageCoefficient * voltageMultiplier, 1);
            sentRequest = RequestType.WriteCoefficients;
            // Only the current coefficient (register 60007) goes out now; OnCoefficientsWritten
            // sends 60008 after this write is acknowledged.
            Send(new RequestBuilder(Address, 6, 60007, current));
        }

        /// <summary>
        /// Считывает настройки Modbus регистров ИЭД
        /// </summary>
        public override void ReadModbusAddressConfiguration()
        {
            // Clearing MeasurementsRequested makes OnAddressConfigurationReceived end by
            // publishing the configuration instead of going on to poll data.
            MeasurementsRequested = false;
            GetModbusConfigurationData();
        }

        /// <summary>
        /// Записывает настройки Modbus регистров ИЭД
        /// </summary>
        public override void WriteModbusAddressConfiguration(ModbusAddressConfiguration configuration)
        {
            // The device map is about to change, so the next data cycle must read it again.
            configurationUnknown = true;
            useFastMeasurements = false;
            ModbusAddressConfiguration = configuration;
            readWriteIndex = 0;
            // Flattens the configuration into ushorts that are written one per request to 60098 +
            // index.
            configurationDataArray = ModbusAddressConfiguration.GetConfigurationDataArray();
            // Post-increment sends index 0 and leaves readWriteIndex at 1, the next index
            // OnConfigurationWritten will send.
            WriteModbusConfigurationRegister(readWriteIndex++);
        }

        /// <summary>
        /// Пробует прочесть настройки периодического опроса Modbus
        /// </summary>
        public override void ReadPeriodicalModbusSettings()
        {
            sentRequest = RequestType.ReadPeriodicalModbusSettings;
            Send(new RequestBuilder(Address, 3, 60007, 7));
        }

        /// <summary>
        /// Записывает настройки периодического опроса Modbus
        /// </summary>
        public override void WritePeriodicalModbusSettings(PeriodicalModbusSettings settings)
        {
            // Values go to consecutive registers from 60011. For three values, the writes go to
            // 60011, 60012 and 60013 before the base event fires.
            configurationDataArray = settings.GetConfigurationDataArray();
            readWriteIndex = 0;
            sentRequest = RequestType.WritePeriodicalModbusSettings;
            WritePeriodicalModbusSettings();
        }
        #region Execution

        /// <summary>
        /// Запрашивает данные, соответствующие текущей конфигурации
        /// </summary>
        protected override void GetData()
        {
            // With the configuration unknown, the chain runs: settings, then starting addresses,
            // then register map, then back to GetData. OnAddressConfigurationReceived clears the
            // flag before calling GetData again, so this recursion ends.
            if (configurationUnknown)
            {
                // Сначала читаем настройки конфигурации
                MeasurementsRequested = true;
                // The flag set just before this call makes both the settings reply and a settings
                // timeout continue to the register map instead of raising events.
                ReadPeriodicalModbusSettings();
            }
            else
            {
                // Чтение телесигнализации
                sentRequest = RequestType.ReadDiscretes;
                // Function 1 reads 16 discrete bits from the configured starting address;
                // OnDiscreteDataReceived then starts the measurement read.
                Send(new RequestBuilder(Address, 1, privateConfiguration.DiscretesStartingAddress, 16));
            }
        }

        /// <summary>
        /// Вызывается, когда закончилось время ожидания ответа
        /// </summary>
        protected override void OnResponseTimerElapsed()
        {
            // Коэффициент надежности выше для зашумленных линий или при включенном периодическом опросе
            int reliabilityFactor = privateConfiguration.Periodical.Enabled || (Parent != null && Parent.Noise) ? 5 : 1;

            // Most branches retry with the same Request until Failures reaches a limit, then fall
            // back. Analyze resets Failures on every reply from this device. With
            // reliabilityFactor 1, most limits are 2 attempts; with 5, they are 10.
            switch (sentRequest)
            {
                // The limit here is a fixed 5, unlike the other branches.
                case RequestType.TryReadPeriodicalModbusSettings:
                    // The first connection step gives up after 5 timeouts regardless of line noise
                    // and falls back to the shorter connect path, which counts its own timeouts.
                    if (++Failures >= 5)
                    {
                        Failures = 0;
                        ConnectFast();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // Silence here is the sign of the Extended model. Its fixed configuration is
                // applied and the last probe reads from
                // privateConfiguration.MeasurementsStartingAddress.
                case RequestType.TryReadStartingAddress:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        // Считаем, что это Расширенная модель
                        Failures = 0;
                        ApplyExtendedModelConfiguration();
                        TryReadMeasurementData();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // Failures is not reset in this branch.
                case RequestType.TryReadMeasurementData:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        // ИЭД не отвечает
                        sentRequest = RequestType.None;
                        // Clears every flag a later Connect would rely on before
                        // OnConnectionFailed reports the failure.
                        IsConnecting = false;
                        IsConnected = false;
                        configurationUnknown = true;
                        useFastMeasurements = false;
                        OnConnectionFailed();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // During a data cycle a silent settings read is skipped and the chain continues
                // with the register map; outside a data cycle it is reported as an error.
                case RequestType.ReadPeriodicalModbusSettings:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        // Устройство не отвечает на запрос при нескольких попытках
                        Failures = 0;
                        if (MeasurementsRequested)
                        {
                            GetModbusConfigurationData();
                        }
                        else
                        {
                            sentRequest = RequestType.None;
                            OnPeriodicalModbusSettingsReadError();
                        }
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // A silent register-map read is taken to mean the Extended model.
                // ApplyExtendedModelConfiguration marks the configuration known, so the GetData
                // call below polls discretes at once instead of looping back to the settings read.
                case RequestType.ReadStartingAddresses:
                case RequestType.ReadAddressConfiguration:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        // Нет ответа Modbus - считаем, что это Расширенная модель
                        Failures = 0;
                        ApplyExtendedModelConfiguration();
                        if (MeasurementsRequested)
                        {
                            if (DiscreteNumber != 0)
                            {
                                SetDiscrete();
                            }
                            else
                            {
                                GetData();
                            }
                        }
                        else
                        {
                            // Outside a data cycle the map read came from
                            // ReadModbusAddressConfiguration, and a reconnect follows instead of a
                            // configuration event.
                            Connect();
                        }
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // An unconfirmed change still goes on to the reset step, where OnReset applies the
                // new values and reconnects.
                case RequestType.ChangeAddressOrBaudRate:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        // Изменение скорости или адреса не подтверждено
                        Failures = 0;
                        OnAddressOrBaudRateChanged();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // A reset gets no retries; the first timeout goes straight to OnReset.
                case RequestType.Reset:
                    Failures = 0;
                    OnReset();
                    break;
                case RequestType.ChangeProtocol:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        Failures = 0;
                        sentRequest = RequestType.None;
                        OnProtocolChanged();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // Flash writes get a higher limit (10 or 50 attempts) and reconnect on failure,
                // which drops the remaining registers of the write.
                case RequestType.WriteAddressConfiguration:
                    if (++Failures >= 10 * reliabilityFactor)
                    {
                        Failures = 0;
                        Connect();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                case RequestType.WritePeriodicalModbusSettings:
                    if (++Failures >= 2 * reliabilityFactor)
                    {
                        Failures = 0;
                        sentRequest = RequestType.None;
                        OnPeriodicalModbusSettingsWriteError();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // Covers the data-cycle requests, coefficient reads and writes, discrete writes
                // and None. After 5×reliabilityFactor timeouts, data demand is stopped and the
                // connection restarted. SyncRoot guards Failures and DataDemandInProgress here.
                default:
                    lock (SyncRoot)
                        if (++Failures >= 5 * reliabilityFactor)
                        {
                            Failures = 0;
                            DataDemandInProgress = false;
                            Connect();
                        }
                        else
                        {
                            Send(Request);
                        }
                    break;
            }
        }

        /// <summary>
        /// Вызывается, когда получен пакет данных
        /// </summary>
        /// <param name="data"> Буфер, содержащий данные ответа </param>
        protected override void Analyze(byte[] data)
        {
            // Byte 0 of an RTU reply is the slave address. A mismatch resends without touching
            // Failures, so stray frames don't count as success.
            if (Address != data[0])
            {
                Send(Request); // Не наш ответ, отправим повторный запрос (адрес slave не совпадает)
                return;
            }
            // Any reply from this device resets the retry counter shared by all timeout branches.
            Failures = 0;
            switch (sentRequest)
            {
                case RequestType.TryReadPeriodicalModbusSettings:
                case RequestType.TryReadStartingAddress:
                case RequestType.TryReadMeasurementData:
                    OnDescriptionDataReceived(data);
                    break;
                case RequestType.ReadStartingAddresses:
                    OnStartingAddressReceived(data);
                    break;
                case RequestType.ReadAddressConfiguration:
                    OnAddressConfigurationReceived(data);
                    break;
                case RequestType.ReadPeriodicalModbusSettings:
                case RequestType.ReadCoefficients:
                    OnPeriodicalModbusSettingsReceived(data);
                    break;
                case RequestType.ReadDiscretes:
                    OnDiscreteDataReceived(data);
                    break;
                case RequestType.ReadMeasurementData:
                case RequestType.ReadMeasurementDataFloat:
                    OnMeasurementDataReceived(data);
                    break;
                case RequestType.ChangeAddressOrBaudRate:
                    OnAddressOrBaudRateChanged();
                    break;
                case RequestType.Reset:
                    // Blocks for 2100 ms after the reset reply before reconnecting; the timeout
                    // path calls OnReset without this pause.
                    WaitHandle.WaitOne(2100, false);
                    OnReset();
                    break;
                case RequestType.ChangeProtocol:
                    sentRequest = RequestType.None;
                    OnProtocolChanged();
                    break;
                case RequestType.WriteDiscretes:
                    OnDiscretesWritten();
                    break;
                case RequestType.WriteCoefficients:
                    OnCoefficientsWritten();
                    break;
                case RequestType.WriteAddressConfiguration:
                    OnConfigurationWritten();
                    break;
                case RequestType.WritePeriodicalModbusSettings:
                    OnPeriodicalModbusSettingsWritten();
                    break;
            }
        }

        /// <summary>
        /// Подготавливает подключение к ИЭД
        /// </summary>
        private void OnConnect()
        {
            // Clearing periodical polling here makes reliabilityFactor depend only on line noise
            // until the settings are read again.
            IsConnected = false;
            IsConnecting = true;
            privateConfiguration.Periodical.Enabled = false;
            Description.Reset();
        }

        /// <summary>
        /// Попытки чтения начального адреса для измерений
        /// </summary>
        private void TryReadStartingAddress()
        {
            sentRequest = RequestType.TryReadStartingAddress;
            // A reply means the device holds a starting address at 60099, which marks it as the
            // Base model; silence means Extended, per the timeout handler.
            Send(new RequestBuilder(Address, 3, 60099, 1));
        }

        /// <summary>
        /// Пытается прочитать регистры измерений
        /// </summary>
        private void TryReadMeasurementData()
        {
            sentRequest = RequestType.TryReadMeasurementData;
            // Reads one register at whatever start the previous step stored: from the device for
            // Base, or from the defaults ApplyExtendedModelConfiguration leaves in
            // privateConfiguration for Extended.
            Send(new RequestBuilder(Address, 3, privateConfiguration.MeasurementsStartingAddress, 1));
        }

        /// <summary>
        /// Запрашивает настройки Modbus регистров
        /// </summary>
        private void GetModbusConfigurationData()
        {
            sentRequest = RequestType.ReadStartingAddresses;
            // Two registers from 60098: the discretes start and the measurements start, read by
            // OnStartingAddressReceived at byte offsets 3 and 5.
            Send(new RequestBuilder(Address, 3, 60098, 2));
        }

        /// <summary>
        /// Устанавливает телесигнал
        /// </summary>
        private void SetDiscrete()
        {
            // Counts register positions until the input whose Number equals DiscreteNumber. That
            // position is added to the discretes start to get the target address. If no input
            // matches, the count ends at Discretes.Count.
            int ordinalNumber = 0;
            ModbusAddressConfiguration modbusAddressConfiguration = privateConfiguration;
            if (Description.Model == EnipModel.Extended)
            {
                // The Extended model has no readable register map, so the fixed Extended default
                // layout is used.
                modbusAddressConfiguration = ModbusAddressConfiguration.ExtendedModelDefault;
            }
            foreach (ModbusDiscreteRegister discreteRegister in modbusAddressConfiguration.Discretes)
            {
                if (discreteRegister.DiscreteType == DiscreteType.Input && discreteRegister.Number == DiscreteNumber)
                {
                    break;
                }
                ordinalNumber++;
            }
            // Cleared before sending so the pending discrete is not written again by the next
            // GetData.
            DiscreteNumber = 0;
            sentRequest = RequestType.WriteDiscretes;
            // The reply routes to OnDiscretesWritten, which calls GetData so the poll shows the
            // new state.
            Send(new RequestBuilder(Address, (ushort)(modbusAddressConfiguration.DiscretesStartingAddress + ordinalNumber)));
        }

        /// <summary>
        /// Записывает регистр конфигурации Modbus
        /// </summary>
        /// <param name="index"> Индекс регистра конфигурации (смещение от адреса 60098) </param>
        private void WriteModbusConfigurationRegister(int index)
        {
            // Пауза в 15 миллисекунд между операциями записи во внутреннюю флеш-память ИЭД
            WaitHandle.WaitOne(15, false);

            sentRequest = RequestType.WriteAddressConfiguration;
            // Each register goes to 60098 + index, so the array layout must match the device's
            // register order starting at that address.
            Send(new RequestBuilder(Address, 6, (ushort)(60098 + index),
                    configurationDataArray[index]));
        }

        /// <summary>
        /// Записывает настройки периодического опроса Modbus
        /// </summary>
        private void WritePeriodicalModbusSettings()
        {
            // Uses readWriteIndex without changing it; OnPeriodicalModbusSettingsWritten advances
            // it after each acknowledgement.
            Send(new RequestBuilder(Address, 6,
                    (ushort)(60011 + readWriteIndex), configurationDataArray[readWriteIndex]));
        }

        /// <summary>
        /// Вызывается при получении данных описания устройства
        /// </summary>
        private void OnDescriptionDataReceived(byte[] data)
        {
            switch (sentRequest)
            {
                case RequestType.TryReadPeriodicalModbusSettings:
                    // Parses coefficients and periodical settings from the first probe; the
                    // settings call may also raise settings events before the next probe is sent.
                    OnPeriodicalModbusSettingsReceived(data);
                    TryReadStartingAddress();
                    break;
                case RequestType.TryReadStartingAddress:
                    // Only a device that answered the starting-address probe reaches this branch,
                    // so it is marked Base with integer measurements.
                    Description.Model = EnipModel.Base;
                    FloatValues = false;
                    // Индекс начального адреса = 3 (после адреса устройства, кода функции и длины ответа)
                    privateConfiguration.MeasurementsStartingAddress = ModbusBitConverter.ToUInt16(data, 3);
                    TryReadMeasurementData();
                    break;
                case RequestType.TryReadMeasurementData:
                    // Already-connected devices get OnUpdated instead of a second OnConnected, so
                    // a reconnect after a reset or write reports as an update.
                    sentRequest = RequestType.None;
                    if (IsConnected)
                    {
                        IsConnecting = false;
                        OnUpdated();
                    }
                    else
                    {
                        IsConnecting = false;
                        IsConnected = true;
                        OnConnected();
                    }
                    break;
            }
        }

        /// <summary>
        /// Обрабатывает ответ с начальным адресом
        /// </summary>
        private void OnStartingAddressReceived(byte[] data)
        {
            // Payload bytes 3–4 and 5–6 are the two registers from 60098; both start addresses
            // feed the later discrete and measurement reads.
            privateConfiguration.DiscretesStartingAddress = ModbusBitConverter.ToUInt16(data, 3);
            privateConfiguration.MeasurementsStartingAddress = ModbusBitConverter.ToUInt16(data, 5);
            // The map read starts at byte 0 of a fresh buffer; OnAddressConfigurationReceived
            // allocates it when readWriteIndex is 0.
            readWriteIndex = 0;
            sentRequest = RequestType.ReadAddressConfiguration;
            // First page of 84 registers (168 bytes) of the map starting at 60100.
            Send(new RequestBuilder(Address, 3, 60100, 84));
        }

        /// <summary>
        /// Обрабатывает ответ с конфигурацией Modbus регистров
        /// </summary>
        private void OnAddressConfigurationReceived(byte[] data)
        {
            // Only Base devices answer the map read, so the model is set from any page that
            // arrives.
            Description.Model = EnipModel.Base;
            FloatValues = false;

            // Обработка ответа
            if (readWriteIndex == 0)
            {
                // 504 bytes is 252 registers, which is three 84-register pages.
                configurationBinaryData = new byte[504];
            }
            // length - 5 = адрес + код функции + длина + CRC (2 байта)
            int received = Math.Max(0, Math.Min(data.Length - 5, configurationBinaryData.Length - readWriteIndex));
            for (int i = 0; i < received; i++)
            {
                configurationBinaryData[readWriteIndex + i] = data[i + 3];
            }
            readWriteIndex += received;

            // The next request starts at register readWriteIndex / 2. After 168 and 336 bytes,
            // pages are read from 60184 and then 60268; the third page fills the buffer to 504
            // bytes.
            if (readWriteIndex != configurationBinaryData.Length)
            {
                // Читаем оставшиеся регистры
                int registerIndex = readWriteIndex / 2;
                // Считываем регистры кусками по 84
                Send(new RequestBuilder(Address, 3, (ushort)(60100 + registerIndex),
                        84));
            }
            else
            {
                // Считывания регистров завершено
                privateConfiguration.RestoreFromBinaryData(configurationBinaryData);
                // Dropped so the next map read starts from a fresh buffer.
                configurationBinaryData = null;
                // Runs after RestoreFromBinaryData, since it derives the measurement read window
                // from the restored registers.
                CalcStartingAddressAndLength();
                // Marked known before GetData, so GetData reads discretes instead of starting the
                // configuration chain again.
                configurationUnknown = false;

                // Если запрошены измерения, начнем запрос измерений
                if (MeasurementsRequested)
                {
                    if (DiscreteNumber != 0)
                    {
                        SetDiscrete();
                    }
                    else
                    {
                        GetData();
                    }
                }
                else
                {
                    sentRequest = RequestType.None;
                    // A copy is published, so edits made through the public property cannot change
                    // the map used for polling.
                    ModbusAddressConfiguration = privateConfiguration.Clone();
                    OnModbusAddressConfigurationReceived();
                }
            }
        }

        /// <summary>
        /// Вызывается при получении настроек периодического опроса Modbus
        /// </summary>
        /// <param name="data"> Бинарные данные ответа </param>
        private void OnPeriodicalModbusSettingsReceived(byte[] data)
        {
            // Индекс начального адреса = 3 (после адреса устройства, кода функции и длины ответа)
            Description.SetCoefficients(data, 3, true);
            // Reply layout from payload offset 3: coefficients, then resolution at 7, then
            // periodical settings at 11, all from the 7 registers read at 60007.
            Description.SetResolution(data, 7, true);
            privateConfiguration.Periodical.RestoreFromBinaryData(data, 11);

            // Keeps the public configuration, if one has been published, in step with the device's
            // periodical settings.
            if (ModbusAddressConfiguration != null)
            {
                ModbusAddressConfiguration.Periodical.RestoreFromBinaryData(data, 11);
            }
            if (privateConfiguration.Periodical.Enabled && Parent != null)
            {
                // Turns on the noise flag, which makes OnResponseTimerElapsed use
                // reliabilityFactor 5. This method never clears it.
                Parent.Noise = true;
            }

            // Если запрошены измерения, продолжаем чтением настроек Modbus регистров
            if (MeasurementsRequested)
            {
                // Continues the data cycle with the starting-address read, whichever request
                // produced this reply.
                GetModbusConfigurationData();
            }
            else
            {
                if (sentRequest == RequestType.ReadPeriodicalModbusSettings)
                {
                    OnPeriodicalModbusSettingsReceived();
                }
                else if (sentRequest == RequestType.ReadCoefficients)
                {
                    OnCoefficientsReceived();
                }
            }
        }

        /// <summary>
        /// Вызывается при получении дискретов телесигнализации
        /// </summary>
        private void OnDiscreteDataReceived(byte[] data)
        {
            // A fresh MeasurementData is created each cycle; OnCompleteMeasurementDataReceived
            // fills this same object, so discretes must be read before measurements.
            measurements = new MeasurementData();
            // BitArray takes bits least-significant first within each byte. Bit 0 is data[3] bit 0
            // and bit 8 is data[4] bit 0, matching the 16 coils read.
            BitArray discreetFlags = new BitArray(new byte[] { data[3], data[4] });
            bool[] measured = new bool[measurements.Discretes.Count];
            ModbusAddressConfiguration modbusAddressConfiguration = privateConfiguration;
            if (Description.Model == EnipModel.Extended)
            {
                modbusAddressConfiguration = ModbusAddressConfiguration.ExtendedModelDefault;
            }
            int i;
            int j;
            int k = 0;
            // j is the next coil bit; k counts configured entries accounted for. Empty entries use
            // up a bit without being stored. Outputs numbered above 8 only increase k. The loop
            // stops early once k reaches the number of discretes in MeasurementData.
            for (i = 0, j = 0; i < modbusAddressConfiguration.Discretes.Count; i++)
            {
                ModbusDiscreteRegister register = modbusAddressConfiguration.Discretes[i];
                if (register.DiscreteType == DiscreteType.Output && register.Number > 8)
                {
                    k += 1;
                    continue;
                }
                if (register == ModbusDiscreteRegister.Empty)
                {
                    j += 1;
                    continue;
                }
                int qi;
                for (qi = 0; qi < measurements.Discretes.Count; qi++)
                {
                    if (register.DiscreteType == measurements.Discretes[qi].Type && register.Number == measurements.Discretes[qi].Number)
                    {
                        // Only the first configured register for a given discrete takes a bit; a
                        // repeat neither stores a value nor advances j.
                        if (!measured[qi])
                        {
                            measurements.Discretes[qi].Value = discreetFlags[j];
                            measured[qi] = true;
                            k += 1;
                            j += 1;
                        }
                        break;
                    }
                }
                if (k == measurements.Discretes.Count)
                {
                    break;
                }
            }
            readWriteIndex = 0;
            // The float read uses a fixed 122-register block at 358 and completes after one reply;
            // the integer read uses the window from CalcStartingAddressAndLength.
            if (FloatValues)
            {
                measurementsBinaryData = new byte[244]; // 122 регистра по 2 байта
                sentRequest = RequestType.ReadMeasurementDataFloat;
                Send(new RequestBuilder(Address, 3, (ushort)(325 + 33), 122));
            }
            else
            {
                measurementsBinaryData = new byte[measurementsRegisterCount * 2];
                sentRequest = RequestType.ReadMeasurementData;
                Send(new RequestBuilder(Address, 3, measurementsStartingAddress,
                        Math.Min(measurementsRegisterCount, (ushort)125)));
            }
        }

        /// <summary>
        /// Вызывается при получении регистров измерений
        /// </summary>
        private void OnMeasurementDataReceived(byte[] data)
        {
            // Appends the payload (frame length minus 5) after the bytes already received, clipped
            // to the buffer.
            int received = Math.Max(0, Math.Min(data.Length - 5, measurementsBinaryData.Length - readWriteIndex));
            for (int i = 0; i < received; i++)
            {
                measurementsBinaryData[i + readWriteIndex] = data[i + 3];
            }
            readWriteIndex += received;
            int registerIndex = readWriteIndex / 2;
            // Completes when the whole window is filled; a float read completes after its single
            // reply even if it is short.
            if (registerIndex == measurementsRegisterCount || sentRequest == RequestType.ReadMeasurementDataFloat)
            {
                OnCompleteMeasurementDataReceived(measurementsBinaryData);
            }
            else
            {
                // Asks for only the registers still missing, from the window start plus those
                // already received.
                Send(new RequestBuilder(Address, 3, (ushort)(measurementsStartingAddress + registerIndex),
                        (ushort)(measurementsRegisterCount - registerIndex)));
            }
        }

        /// <summary>
        /// Обрабатывает полные данные измерений
        /// </summary>
        private void OnCompleteMeasurementDataReceived(byte[] data)
        {
            ModbusAddressConfiguration modbusAddressConfiguration = privateConfiguration;
            int startingAddress = measurementsStartingAddress;
            int registerCount = measurementsRegisterCount;
            // Extended devices decode with a fixed layout. The float read uses ExtendedModelFloat,
            // and the window is that layout's start and total register count; integer reads use
            // ExtendedModelDefault.
            if (Description.Model == EnipModel.Extended)
            {
                if (sentRequest == RequestType.ReadMeasurementDataFloat)
                {
                    modbusAddressConfiguration = ModbusAddressConfiguration.ExtendedModelFloat;
                    startingAddress = modbusAddressConfiguration.MeasurementsStartingAddress;
                    registerCount = 0;
                    foreach (ModbusMeasurementRegister register in modbusAddressConfiguration.Measurements)
                    {
                        registerCount += register.RegisterCount;
                    }
                }
                else
                {
                    modbusAddressConfiguration = ModbusAddressConfiguration.ExtendedModelDefault;
                }
            }

            int i = 0;
            int j = 0;
            // Address of the next register as the layout is walked from its own measurement start.
            int registersCount = modbusAddressConfiguration.MeasurementsStartingAddress;
            // Only registers of this type, or of type None, are decoded; others are stepped over
            // by their size.
            MeasurementType measurementType = useFastMeasurements || Description.Model == EnipModel.Extended
                ? MeasurementType.Fast
                : MeasurementType.Slow;
            // Steps over registers before the window, so i is the first one inside it. For Base
            // devices, CalcStartingAddressAndLength set the window start to the layout start plus
            // the sizes of the registers before i, so this walk stops exactly at i.
            while (registersCount < startingAddress)
            {
                registersCount += modbusAddressConfiguration.Measurements[i++].RegisterCount;
            }
            j = i;
            // j becomes one past the last register starting inside the window, bounded by the
            // layout length.
            while (registersCount < (startingAddress + registerCount - 1) && j < modbusAddressConfiguration.Measurements.Count)
            {
                registersCount += modbusAddressConfiguration.Measurements[j++].RegisterCount;
            }
            // offset tracks each register's byte position in the buffer, which starts at the
            // window start. Every skipped register still advances it so later values stay aligned.
            for (int k = i, offset = 0; k < j; k++)
            {
                ModbusMeasurementRegister register = modbusAddressConfiguration.Measurements[k];
                if (register == ModbusMeasurementRegister.Empty)
                {
                    offset += register.RegisterCount * 2;
                    continue;
                }
                if (register.MeasurementType != MeasurementType.None && register.MeasurementType != measurementType)
                {
                    offset += register.RegisterCount * 2;
                    continue;
                }
                foreach (Quantity quantity in measurements)
                {
                    if (register.Definition != quantity.Definition)
                    {
                        continue;
                    }
                    // The type tests come first; a timestamp meaning is checked only when the type
                    // is none of ushort, short or uint.
                    if (register.Type == typeof(ushort))
                    {
                        quantity.Value = (float)ModbusBitConverter.ToUInt16(data, offset);
                    }
                    else if (register.Type == typeof(short))
                    {
                        quantity.Value = (float)ModbusBitConverter.ToInt16(data, offset);
                    }
                    else if (register.Type == typeof(uint))
                    {
                        quantity.Value = (float)ModbusBitConverter.ToUInt32(data, offset);
                    }
                    else if (register.Definition.PhysicalMeaning == PhysicalMeaning.TimeStampWMilliseconds)
                    {
                        // Seconds as a 32-bit Unix time at offset, plus milliseconds in the next
                        // register at offset + 4.
                        quantity.Value = SolvoZa.EsDateTime.FromUnix(ModbusBitConverter.ToUInt32(data, offset), ModbusBitConverter.ToUInt16(data, offset + 4));
                    }
                    else if (register.Definition.PhysicalMeaning == PhysicalMeaning.TimeStamp)
                    {
                        quantity.Value = SolvoZa.EsDateTime.FromUnix(ModbusBitConverter.ToUInt32(data, offset));
                    }
                    else if (register.Type == typeof(float))
                    {
                        quantity.Value = ModbusBitConverter.ToSingle(data, offset);
                    }
                    // Each register fills at most one quantity, the first whose definition
                    // matches.
                    break;
                }
                offset += register.RegisterCount * 2;
            }
            // The flag tells consumers whether these values came from the float block.
            OnMeasurementDataReceived(measurements, sentRequest == RequestType.ReadMeasurementDataFloat);
        }

        /// <summary>
        /// Обрабатывает изменение адреса или скорости
        /// </summary>
        private void OnAddressOrBaudRateChanged()
        {
            // Every address or baud-rate change, confirmed or not, ends with this reset command to
            // 60006; OnReset then applies the new values.
            sentRequest = RequestType.Reset;
            Send(new RequestBuilder(Address, 6, 60006, 21930));
        }

        /// <summary>
        /// Обрабатывает перезагрузку ИЭД (после изменения скорости или адреса)
        /// </summary>
        private void OnReset()
        {
            // Zero means no change is pending, so only values set by SetAddress or SetBaudRate are
            // applied; both are then cleared.
            if (NewAddress != 0)
            {
                Address = NewAddress;
            }
            if (NewBaudRate != 0)
            {
                BaudRate = NewBaudRate;
            }
            NewAddress = 0;
            NewBaudRate = 0;
            // Reconnects with the new address and rate, starting again from the settings probe.
            Connect();
        }

        /// <summary>
        /// Обрабатывает запись дискрета
        /// </summary>
        private void OnDiscretesWritten()
        {
            GetData();
        }

        /// <summary>
        /// Обрабатывает запись настроек Modbus
        /// </summary>
        private void OnConfigurationWritten()
        {
            OnModbusSingleRegisterWritten();
            // readWriteIndex already points at the next unsent index because of the post-increment
            // in the previous call.
            if (readWriteIndex < configurationDataArray.Length)
            {
                WriteModbusConfigurationRegister(readWriteIndex++);
            }
            else
            {
                sentRequest = RequestType.None;
                OnModbusAddressConfigurationWritten();
            }
        }

        /// <summary>
        /// Обработка записи коэффициентов
        /// </summary>
        protected override void OnCoefficientsWritten()
        {
            // The first acknowledgement comes from the current write; this sends the stored
            // voltage value to 60008 and clears it. The second acknowledgement then finds 0 and
            // raises the base event.
            if (voltageCoefficient != 0)
            {
                Send(new RequestBuilder(Address, 6, 60008, voltageCoefficient));
                voltageCoefficient = 0;
            }
            else
            {
                base.OnCoefficientsWritten();
            }
        }

        /// <summary>
        /// Обрабатывает запись периодических настроек Modbus
        /// </summary>
        protected override void OnPeriodicalModbusSettingsWritten()
        {
            // Counts the register just acknowledged. With N values, the base event fires after the
            // Nth acknowledgement; otherwise the next register is written.
            readWriteIndex++;
            if (readWriteIndex == configurationDataArray.Length)
            {
                base.OnPeriodicalModbusSettingsWritten();
            }
            else
            {
                WritePeriodicalModbusSettings();
            }
        }

        /// <summary>
        /// Применяет конфигурацию Расширенной модели
        /// </summary>
        private void ApplyExtendedModelConfiguration()
        {
            // Marks the configuration known so data polling starts without reading a register map,
            // which Extended devices do not answer.
            configurationUnknown = false;
            Description.Model = EnipModel.Extended;
            measurementsStartingAddress = 304;
            measurementsRegisterCount = 69;
        }

        /// <summary>
        /// Подсчитывает количество регистров для чтения
        /// </summary>
        private void CalcStartingAddressAndLength()
        {
            // Tries a window of slow measurements first; if none are found, the fast ones are used
            // and later decoding selects fast registers.
            if (!CalcStartingAddressAndLength(MeasurementType.Slow))
            {
                useFastMeasurements = true;
                CalcStartingAddressAndLength(MeasurementType.Fast);
            }
        }

        /// <summary>
        /// Вычисляет начальный адрес и количество регистров для выбранного типа измерений
        /// </summary>
        /// <param name="measurementType"> Тип измерений </param>
        private bool CalcStartingAddressAndLength(MeasurementType measurementType)
        {
            // i is the first register in the window, j is one past its end, and k counts the
            // MeasurementData quantities placed.
            int i = 0;
            int j = 0;
            int k = 0;
            MeasurementData measurements = new MeasurementData();
            List<QuantityDefinition> definitions = new List<QuantityDefinition>();
            foreach (Quantity quantity in measurements)
            {
                definitions.Add(quantity.Definition);
            }
            SolvoZa.RestrictedList<ModbusMeasurementRegister> registers = privateConfiguration.Measurements;
            int[] positions = new int[measurements.Count];
            measurementsStartingAddress = privateConfiguration.MeasurementsStartingAddress;
            ushort length = 0;
            // Finds the first register of the requested type whose quantity is in MeasurementData.
            // The sizes of the registers before it are added to the start address. For example, a
            // 3-register entry ahead of it shifts the start by 3.
            for (ushort y = 0; y < registers.Count; y++)
            {
                ModbusMeasurementRegister register = registers[y];
                if (register.MeasurementType == measurementType && definitions.Contains(register.Definition))
                {
                    measurementsStartingAddress += length;
                    break;
                }
                i += 1;
                length += register.RegisterCount;
            }
            // No register of this type: the window is left at 1 register and the caller is told
            // so.
            if (i == registers.Count)
            {
                measurementsRegisterCount = 1;
                return false;
            }
            j = i;
            for (int y = 0; y < positions.Length; y++)
            {
                positions[y] = -1;
            }
            // Each quantity takes the first register after i with its definition and a matching or
            // None type; later duplicates are ignored. The scan ends once every quantity is
            // placed, leaving j one past the last one found.
            for (; j < registers.Count && k < definitions.Count; j++)
            {
                ModbusMeasurementRegister register = registers[j];
                if (!definitions.Contains(register.Definition))
                {
                    continue;
                }
                for (int y = 0; y < definitions.Count; y++)
                {
                    if (definitions[y] != register.Definition)
                    {
                        continue;
                    }
                    if (register.MeasurementType != measurementType && register.MeasurementType != MeasurementType.None)
                    {
                        continue;
                    }
                    if (positions[y] != -1)
                    {
                        break;
                    }
                    positions[y] = j;
                    k++;
                    break;
                }
            }
            if (k < definitions.Count)
            {
                int maxPos = 0;
                for (int pos1 = 0; pos1 < positions.Length; pos1++)
                {
                    maxPos = Math.Max(maxPos, positions[pos1]);
                }
                // If some quantities were never found, the window ends with the furthest one found.
                j = maxPos + 1;
            }
            // The count starts at 1 before adding register sizes. For example, registers of 2 and
            // 1 registers in the window give 1 + 2 + 1 = 4.
            measurementsRegisterCount = 1;
            for (int y = i; y < j; y++)
            {
                measurementsRegisterCount += privateConfiguration.Measurements[y].RegisterCount;
            }
            // False when the window is empty, which makes the caller switch to fast measurements.
            return j > i;
        }
        #endregion

        /// <summary>
        /// True until the register map has been read or the Extended defaults applied; while true,
        /// GetData starts the configuration chain instead of polling.
        /// </summary>
        private bool configurationUnknown;
        /// <summary>
        /// Set when no slow measurements exist in the map; selects fast registers when decoding
        /// Base devices.
        /// </summary>
        private bool useFastMeasurements;
        /// <summary>
        /// Start of the integer measurement read window, from CalcStartingAddressAndLength or the
        /// Extended defaults.
        /// </summary>
        private ushort measurementsStartingAddress;
        private ushort measurementsRegisterCount;
        /// <summary>
        /// Holds the pending second coefficient write; 0 means none is pending.
        /// </summary>
        private ushort voltageCoefficient;
        /// <summary>
        /// Position shared by every paged chain: bytes received for the map and measurement reads,
        /// and register index for the configuration and periodical writes. Only one chain can be
        /// running because sentRequest holds a single request.
        /// </summary>
        private int readWriteIndex;
        private byte[] measurementsBinaryData;
        private byte[] configurationBinaryData;
        /// <summary>
        /// Register values for whichever write is in progress; the configuration and
        /// periodical-settings writes share it.
        /// </summary>
        private ushort[] configurationDataArray;
        private MeasurementData measurements;
        /// <summary>
        /// Map used for polling and decoding; the public ModbusAddressConfiguration gets a clone of
        /// it.
        /// </summary>
        private ModbusAddressConfiguration privateConfiguration;
        /// <summary>
        /// Set before every Send that expects a specific reply; Analyze and OnResponseTimerElapsed
        /// read it to choose the next step.
        /// </summary>
        private RequestType sentRequest;
    }
}
