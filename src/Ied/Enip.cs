#region Using Directives

using System;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using System.Timers;

using Ied.ExtraSettings;
using Ied.Protocols;
using Ied.Protocols.Modbus;

#endregion

namespace Ied
{
    /// <summary>
    /// Представляет прибор ЭНИП-2.<para/>
    /// Класс является абстрактным, поэтому необходимо использовать <see cref="Create"/> для создания экземпляров класса.
    /// </summary>
    public abstract class Enip : IDevice
    {
        #region Variables

        /// <summary>
        /// Counts measurements since the last averaged result. It is clamped to the list size
        /// before each increment and reset to zero once an average is published or the resolution
        /// changes.
        /// </summary>
        private int count;
        private int userDefinedEthernetPorts;
        private EnipResolution userDefinedResolution;

        /// <summary>
        /// One-shot timer (AutoReset is false). When it elapses, OnResponseTimerElapsed runs on a
        /// thread-pool thread, not on the caller's thread.
        /// </summary>
        private System.Timers.Timer responseTimer;
        /// <summary>
        /// Sliding window of received measurements, bounded by its Capacity. StartDataDemand
        /// replaces the list instance, so any lock taken on it applies only to the current
        /// instance.
        /// </summary>
        private List<MeasurementData> mList;

        /// <summary>
        /// Default response timeout in milliseconds. StartResponseTimer(double) can change the
        /// interval, and later StartResponseTimer() calls keep that changed value.
        /// </summary>
        private const int ResponseTimerInterval = 200;

        #endregion

        #region Protected

        /// <summary>
        /// Идёт ли в данный момент процесс подключения прибора?
        /// </summary>
        protected bool IsConnecting { get; set; }

        /// <summary>
        /// Были ли запрошены измерения прибором?
        /// </summary>
        protected bool MeasurementsRequested { get; set; }

        /// <summary>
        /// Количество измерений в цикле
        /// </summary>
        protected byte DiscreteNumber { get; set; }
        /// <summary>
        /// Задержка между измерениями
        /// </summary>
        protected byte DiscreteDelay { get; set; }

        /// <summary>
        /// Начинает сбор мгновенных данных с прибора.
        /// </summary>
        protected abstract void GetData();

        /// <summary>
        /// Новый адрес прибора
        /// </summary>
        protected byte NewAddress { get; set; }

        /// <summary>
        /// Новая скорость обмена с прибором
        /// </summary>
        protected int NewBaudRate { get; set; }

        /// <summary>
        /// Счётчик неудачных ответов
        /// </summary>
        protected int Failures { get; set; }

        /// <summary>
        /// Байты запроса
        /// </summary>
        protected byte[] Request { get; set; }

        /// <summary>
        /// Отправляет байты, сформированные построителем запроса.
        /// </summary>
        /// <param name="r">Построитель запроса.</param>
        protected virtual void Send(IRequestBuilder r)
        {
            // The builder's bytes take the same path as raw bytes, so an override of Send(byte[])
            // also covers this overload.
            this.Send(r.GetBytes());
        }

        /// <summary>
        /// Отправляет указанные байты по последовательному порту.
        /// </summary>
        /// <param name="data">Байты для отправки.</param>
        protected virtual void Send(byte[] data)
        {
            // The request is stored and only queued here. The group sends it later, and BeforeSend
            // reads it back from this property.
            this.Request = data;
            // Without a parent group the request stays stored but is never queued or sent.
            if (this.Parent != null)
                this.Parent.Enqueue(this);
        }

        /// <summary>
        /// Обработчик данных, определяющий актуальность полученных ответов
        /// </summary>
        protected Ied.Protocols.DataProcessor DataProcessor { get; set; }

        /// <summary>
        /// EventWaitHandle
        /// </summary>
        protected EventWaitHandle WaitHandle { get; private set; }

        /// <summary>
        /// Запускает таймер ответа. Если таймер уже был запущен, он перезапускается с текущим интервалом.
        /// </summary>
        protected void StartResponseTimer()
        {
            // Stop and then Start restarts the countdown from the full interval instead of keeping
            // the time already elapsed.
            this.responseTimer.Stop();
            this.responseTimer.Start();
        }

        /// <summary>
        /// Остановить таймер ответа замера
        /// </summary>
        protected void StopResponseTimer()
        {
            this.responseTimer.Stop();
        }

        /// <summary>
        /// Перезапускает таймер ответа с указанным интервалом.
        /// </summary>
        /// <param name="interval">Интервал таймера в миллисекундах.</param>
        protected void StartResponseTimer(double interval)
        {
            // The timer is stopped before the interval changes, so the new interval counts from
            // this call.
            this.responseTimer.Stop();
            this.responseTimer.Interval = interval;
            this.responseTimer.Start();
        }

        /// <summary>
        /// Метод производит подключение к ЭНИП-2 через Ethernet-соединение,<para/>
        /// который настроен по умолчанию, или хранится в сервисной памяти.
        /// </summary>
        public abstract void Connect();

        /// <summary>
        /// Метод производит быстрое подключение к ЭНИП-2 через Ethernet-соединение,<para/>
        /// который настроен по умолчанию, или хранится в сервисной памяти.
        /// Используется при автоматическом подключении к прибору по всем COM портам.
        /// </summary>
        public abstract void ConnectFast();

        /// <summary>
        /// Устанавливает новый адрес прибора в памяти прибора
        /// </summary>
        /// <param name="newAddress">Новый адрес прибора.</param>
        public abstract void SetAddress(byte newAddress);

        /// <summary>
        /// Устанавливает новую скорость обмена в памяти прибора
        /// </summary>
        /// <param name="newBaudRate">Новая скорость обмена.</param>
        public abstract void SetBaudRate(int newBaudRate);

        /// <summary>
        ///   Меняет измерительный протокол прибора.
        /// </summary>
        public abstract void ToggleProtocol();
        #endregion

        #region Public

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="Enip"/>.
        /// </summary>
        public Enip()
        {
            // Auto-reset event that is never set anywhere. The WaitOne(20) calls that use it
            // therefore act as fixed delays of about 20 ms.
            this.WaitHandle = new AutoResetEvent(false);
            this.Description = new EnipDescription();
            this.mList = new List<MeasurementData>(0);
            this.userDefinedEthernetPorts = 1;
            // USB is the default service connection until the caller sets another type.
            this.ServiceConnectionType = EnipServiceConnectionType.Usb;

            this.responseTimer = new System.Timers.Timer(Enip.ResponseTimerInterval);
            // One-shot mode: every new request must restart the timer explicitly, and a single
            // missed answer raises exactly one timeout.
            this.responseTimer.AutoReset = false;
            this.responseTimer.Elapsed += this.responseTimer_Elapsed;
        }

        /// <summary>
        /// Создаёт прибор, соответствующий протоколу группы.
        /// </summary>
        /// <param name="group">Группа приборов.</param>
        /// <param name="name">Имя прибора.</param>
        /// <param name="baudRate">Скорость обмена.</param>
        /// <param name="address">Адрес прибора.</param>
        /// <returns>Созданный прибор.</returns>
        public static Enip Create(ComGroup group, string name, int baudRate, byte address)
        {
            // The baud rate is checked against the group's protocol before any device object is
            // created, so an invalid combination never produces a partial object.
            if (!group.Protocol.BaudRates.Contains(baudRate))
                throw new ArgumentException("Недопустимое значение", nameof(baudRate));

            if (group.Protocol == Protocol.FT3)
                return new EnipFT3(group, name, baudRate, address);
            if (group.Protocol == Protocol.Modbus)
                return new EnipModbus(group, name, baudRate, address);

            // Reached only for a protocol other than FT3 or Modbus.
            throw new ArgumentException("Недопустимое значение", nameof(Protocol));
        }

        /// <summary>
        /// Устанавливает количество измерений в цикле
        /// и задержку между измерениями
        /// </summary>
        /// <param name="number"></param>
        /// <param name="delay"></param>
        public virtual void SetDiscrete(byte number, byte delay)
        {
            // Only 1, 2, 4 or 5 measurements per cycle are accepted. Any other value falls back to
            // 1 without an error.
            if (number != 1 && number != 2 && number != 4 && number != 5)
                number = 1;
            // A zero delay is raised to 1, so the delay is never zero.
            if (delay < 1)
                delay = 1;

            this.DiscreteNumber = number;
            this.DiscreteDelay = delay;
        }

        /// <summary>
        /// Отпрвка запроса, запуск таймера безответки
        /// </summary>
        /// <param name="capacity"></param>
        public virtual void StartDataDemand(int capacity)
        {
            // SyncRoot comes from Parent. Without a parent it is null and lock throws
            // ArgumentNullException.
            lock (this.SyncRoot)
            {
                // The request is issued before the flag is set. This works because the response is
                // handled asynchronously, after the lock is released.
                this.GetData();
                this.DataDemandInProgress = true;
                // The capacity given here becomes the length of the measurement window. A capacity
                // of 0 or 1 disables trimming, so the list then grows without limit.
                this.mList = new List<MeasurementData>(capacity);
            }
        }

        /// <summary>
        /// Отключает прибор
        /// </summary>
        public virtual void Disconnect()
        {
            lock (this.SyncRoot)
            {
                // Updated is raised only if polling or connecting was actually under way, so a
                // repeated Disconnect does not raise it again.
                bool update = (this.DataDemandInProgress || this.IsConnecting);
                this.DataDemandInProgress = false;
                this.IsConnecting = false;
                // The timer is stopped so that a late timeout cannot act on a device that has
                // already been disconnected.
                this.responseTimer.Stop();

                if (this.Parent != null)
                    this.Parent.NextOrDisconnect(this);

                if (update)
                    this.OnUpdated();
            }
        }
        #endregion

        #region Service protocols
        /// <summary>
        /// Читает коэффициенты из служебного протокола прибора.
        /// </summary>
        public virtual void ReadCoefficients()
        {
            throw new NotImplementedException("Метод " + nameof(this.ReadCoefficients) + "()");
        }

        /// <summary>
        /// Производит обновление данных в служебном протоколе прибора.
        /// </summary>
        /// <param name="currentCoefficient">Первый коэффициент.</param>
        /// <param name="voltageCoefficient">Второй коэффициент.</param>
        public virtual void WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)
        {
            throw new NotImplementedException("Метод WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)");
        }

        #region FT-3

        /// <summary>
        /// Получает дополнительную информацию о диалоге FT3 с прибором, не касаясь <see cref="Enip.FT3SpecialsReceived"/>.
        /// </summary>
        public virtual void ReadFT3Specials()
        {
            throw new NotImplementedException("Метод " + nameof(this.ReadFT3Specials) + "()");
        }

        /// <summary>
        /// Записывает дополнительную информацию о диалоге FT3 с прибором.
        /// </summary>
        /// <param name="ft3Specials">Информация для записи в прибор.</param>
        public virtual void WriteFT3Specials(FT3Specials ft3Specials)
        {
            throw new NotImplementedException("Метод " + nameof(this.WriteFT3Specials) + "()");
        }

        #endregion

        #region XM

        /// <summary>
        /// Получает из прибора информацию о конфигурации второго порта.
        /// </summary>
        public virtual void ReadPort2Protocol()
        {
            throw new NotImplementedException("Метод " + nameof(this.ReadPort2Protocol) + "()");
        }

        /// <summary>
        /// Записывает в прибор информацию о конфигурации второго порта.
        /// </summary>
        /// <param name="protocol">Новая конфигурация порта прибора.</param>
        public virtual void WritePort2Protocol(Port2Protocol protocol)
        {
            throw new NotImplementedException("Метод " + nameof(this.WritePort2Protocol) + "()");
        }

        #endregion

        #region APR and XM

        /// <summary>
        /// Обменяться информацией о часах реального времени.
        /// </summary>
        public virtual void ReadDateTime()
        {
            throw new NotImplementedException("Метод " + nameof(this.ReadDateTime) + "()");
        }

        /// <summary>
        /// Устанавливает в приборе текущую дату и время.
        /// </summary>
        /// <param name="dateTime"></param>
        public virtual void SetDateTime(DateTime dateTime)
        {
            throw new NotImplementedException("Метод SetDateTime(DateTime dateTime)");
        }

        /// <summary>
        /// Синхронизирует время в приборе со временем компьютера.
        /// </summary>
        public virtual void SyncDateTime()
        {
            throw new NotImplementedException("Метод " + nameof(this.SyncDateTime) + "()");
        }

        #endregion

        #region APR

        /// <summary>
        /// Обнуляет счётчики энергии прибора.
        /// </summary>
        public virtual void ResetEnergyCounters()
        {
            throw new NotImplementedException("Метод " + nameof(this.ResetEnergyCounters) + "()");
        }

        #endregion

        #region MODBUS service registers

        /// <summary>
        /// Читает конфигурацию Modbus-адресации из памяти прибора
        /// </summary>
        public virtual void ReadModbusAddressConfiguration()
        {
            throw new NotImplementedException("Метод " + nameof(this.ReadModbusAddressConfiguration) + "()");
        }

        /// <summary>
        /// Записывает конфигурацию Modbus-адресации в память прибора
        /// </summary>
        public virtual void WriteModbusAddressConfiguration(ModbusAddressConfiguration configuration)
        {
            throw new NotImplementedException("Метод WriteModbusAddressConfiguration(ModbusAddressConfiguration configuration)");
        }

        /// <summary>
        /// Запрашивает параметры циклического запроса на чтение регистров
        /// </summary>
        public virtual void ReadPeriodicalModbusSettings()
        {
            throw new NotImplementedException("Метод " + nameof(this.ReadPeriodicalModbusSettings) + "()");
        }

        /// <summary>
        /// Записывает параметры циклического запроса на чтение регистров
        /// </summary>
        public virtual void WritePeriodicalModbusSettings(PeriodicalModbusSettings settings)
        {
            throw new NotImplementedException("Метод WritePeriodicalModbusSettings(PeriodicalModbusSettings settings)");
        }
        #endregion
        #endregion

        #region Обмен данными

        /// <summary>
        /// Возвращает текстовое представление прибора
        /// </summary>
        /// <returns>Текствое представление прибора</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Передаёт отправляемый запрос обработчику данных
        /// </summary>
        /// <returns>Отправляемый запрос</returns>
        internal virtual byte[] BeforeSend()
        {
            this.DataProcessor.OnRequest(Request);
            return this.Request;
        }

        /// <summary>
        /// Starts the response timeout after the group has sent the request, but only if the caller
        /// expects an answer.
        /// </summary>
        internal virtual void AfterSend(bool startTimer)
        {
            if (startTimer)
            {
                this.StartResponseTimer();
            }
        }

        /// <summary>
        /// Обрабатывает полученный от прибора ответ
        /// </summary>
        /// <param name="data">Полученый ответ</param>
        internal virtual void Process(byte[] data)
        {
            // The timer is stopped first, so a timeout cannot fire while this response is being
            // processed. Every branch below either restarts the timer or ends the exchange.
            this.StopResponseTimer();
            var dpr = DataProcessor.Process(data);
            switch (dpr)
            {
                case DataProcessResult.Fail:
                    // A failed parse is handled the same way as a timeout.
                    this.OnResponseTimerElapsed();
                    break;

                case DataProcessResult.Full:
                    if (DataProcessor.CrcCheck)
                        this.Analyze(DataProcessor.Data);
                    else
                    {
                        // Post-increment: the check uses the old value, so disconnection happens
                        // on the seventh consecutive CRC failure (old values 0 through 6). The
                        // counter is reset in that case.
                        if (Failures++ > 5)
                        {
                            Failures = 0;
                            this.Disconnect();
                            break;
                        }

                        // Marks line noise on the group after a frame fails its CRC check.
                        if (this.Parent != null)
                            this.Parent.Noise = true;

                        this.StartResponseTimer();
                    }
                    break;

                case DataProcessResult.None:
                default:
                    // A partial frame restarts the timeout so the rest of the response has time to
                    // arrive.
                    this.StartResponseTimer();
                    break;
            }
        }

        /// <summary>
        /// Анализирует полученные данные и вызывает нужные методы
        /// </summary>
        /// <param name="data">Данные, пришедшие от прибора</param>
        protected abstract void Analyze(byte[] data);

        private void responseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.OnResponseTimerElapsed();
        }
        #endregion

        /// <summary>
        /// Вызывается при попытке когда нет ответа от замера
        /// </summary>
        protected abstract void OnResponseTimerElapsed();

        /// <summary>
        /// Вызывается после успешного подключения к прибору.
        /// </summary>
        protected virtual void OnConnected()
        {
            EventHandler handler = this.Connected;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после неудачного подключения к прибору.
        /// </summary>
        protected virtual void OnConnectionFailed()
        {
            EventHandler handler = this.ConnectionFailed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после отключения от прибора.
        /// </summary>
        protected virtual void OnUpdated()
        {
            EventHandler handler = this.Updated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnMeasurementDataReceived()
        {
            EventHandler handler = this.MeasurementDataReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после получения информации о мгновенных замерах с прибора.
        /// </summary>
        /// <param name="m">Замеры, полученные из прибора.</param>
        /// <param name="scaled">Определяет, применять ли масштабирующие коэффициенты к показаниям напряжения и мощности.</param>
        protected virtual void OnMeasurementDataReceived(MeasurementData m, bool scaled)
        {
            float frequencyMultiplier = Normalization.Frequency.Multiplier;
            float currentMultiplier = Normalization.Current.Multiplier;
            float voltageMultiplier = Normalization.Voltage.Multiplier;
            float activePowerMultiplier = Normalization.ActivePower.Multiplier;
            float energyMultiplier = Normalization.Energy.Multiplier;
            float cosineMultiplier = Normalization.Cosine.Multiplier;
            float tempMultiplier = Normalization.Temperature.Multiplier;

            // A user-chosen resolution overrides the device's own resolution.
            EnipResolution resolution = this.UserDefinedResolution ?? this.Description.Resolution;
            // Power and energy are scaled by both the current and the voltage normalization. For
            // example, with current 1.0 and voltage 4.0, power is multiplied by 4.0.
            voltageMultiplier *= resolution.Voltage.Normalization;
            currentMultiplier *= resolution.Current.Normalization;
            activePowerMultiplier *= resolution.Current.Normalization;
            activePowerMultiplier *= resolution.Voltage.Normalization;
            energyMultiplier *= resolution.Current.Normalization;
            energyMultiplier *= resolution.Voltage.Normalization;

            // Values that are already scaled keep a multiplier of 1. Energy still gets its full
            // multiplier in both cases.
            if (!scaled)
            {
                m.NormalizeValues(frequencyMultiplier, currentMultiplier, voltageMultiplier,
                    activePowerMultiplier, energyMultiplier, cosineMultiplier, tempMultiplier);
            }
            else m.NormalizeValues(1, 1, 1, 1, energyMultiplier, 1, 1);

            m.RoundValues(4);

            lock (this.mList)
            {
                count++;

                //Удаляет измерения, выходящие за указанное значением mList.Capacity количество элементов
                if (this.mList.Capacity > 1)
                    if (this.mList.Count == mList.Capacity)
                        this.mList.RemoveAt(0);
                // Drops the oldest item when the window is full, so the list keeps the latest
                // Capacity measurements.
                this.mList.Add(m);

                // Clamps the counter after the list was replaced, cleared or trimmed, so it never
                // counts more items than the list holds.
                if (this.count > this.mList.Count)
                    this.count = this.mList.Count;
            }

            // The wire count is updated from every measurement, so a change to three-wire takes
            // effect at once.
            this.Description.SetWireCount(m.IsThreeWire() ? 3 : 4);

            // The average is computed over the last 10 items. This needs at least 10 items in the
            // list, so the capacity given to StartDataDemand should be 10 or more.
            if (this.count >= 10)
            {
                MeasurementData[] mDataTemps = this.mList.ToArray();
                this.AveragedData = new MeasurementData();
                for (int j = mDataTemps.Length - 10; j < mDataTemps.Length; j++)
                {
                    for (int i = 0; i < this.AveragedData.Count; i++)
                    {
                        // Adds float values. A null, or a value that is not a float, overwrites
                        // the slot instead, so non-float fields end up holding the value of the
                        // last sample.
                        if (mDataTemps[j][i].Value != null && AveragedData[i].Value != null && AveragedData[i].ValueType == typeof(float))
                            AveragedData[i].Value = (float)AveragedData[i].Value + (float)mDataTemps[j][i].Value;
                        else
                            AveragedData[i].Value = mDataTemps[j][i].Value;
                    }
                }

                // Multiplying by 0.1 turns the sum of 10 samples into their mean. For example, a
                // sum of 2305.0 gives 230.5.
                this.AveragedData.NormalizeValues(0.1f);
                this.AveragedData.RoundValues(5);
            }
            if (this.count >= 10)
            {
                // Resets the counter so the next average uses 10 new measurements.
                this.count = 0;
                this.OnAveragedDataCalculated();
            }
            this.OnMeasurementDataReceived();

            // While polling is active, each processed measurement requests the next one.
            if (this.DataDemandInProgress)
                this.GetData();
        }

        /// <summary>
        /// Вызывается после запроса очередного интегрального замера.
        /// </summary>
        protected virtual void OnAveragedDataCalculated()
        {
            EventHandler handler = this.AveragedDataCalculated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после изменения измерительного протокола прибора.
        /// </summary>
        protected virtual void OnProtocolChanged()
        {
            // Waits about 20 ms before raising the event, because WaitHandle is never set.
            this.WaitHandle.WaitOne(20, false);
            EventHandler handler = this.ProtocolChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после успешного обмена командами
        /// </summary>
        protected virtual void OnCoefficientsWritten()
        {
            EventHandler handler = this.CoefficientsWritten;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после получения коэффициентов из прибора
        /// </summary>
        protected virtual void OnCoefficientsReceived()
        {
            EventHandler handler = this.CoefficientsReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #region FT3 service protocol

        /// <summary>
        /// Вызывается после получения от прибора дополнительной информации о диалоге FT3.
        /// </summary>
        protected virtual void OnFT3SpecialsReceived()
        {
            EventHandler handler = this.FT3SpecialsReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызывается после записи в прибор дополнительной информации о диалоге FT3.
        /// </summary>
        protected virtual void OnFT3SpecialsWritten()
        {
            EventHandler handler = this.FT3SpecialsWritten;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion

        #region XM
        /// <summary>
        /// Событие, вызываемое после получения информации о втором порте.
        /// </summary>
        protected virtual void OnPort2ProtocolReceived()
        {
            EventHandler handler = this.Port2ProtocolReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Событие, вызываемое после внесения изменений в конфигурацию порта.
        /// </summary>
        protected virtual void OnPort2ProtocolWritten()
        {
            EventHandler handler = this.Port2ProtocolWritten;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion
        #region APR and XM service protocol

        /// <summary>
        /// Событие, вызываемое после получения информации о служебном времени.
        /// </summary>
        protected virtual void OnDateTimeReceived()
        {
            EventHandler handler = this.DateTimeReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Событие, вызываемое после успешной записи служебного времени в прибор.
        /// </summary>
        protected virtual void OnDateTimeWritten()
        {
            EventHandler handler = this.DateTimeWritten;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion

        #region MODBUS service registers
        protected virtual void OnModbusAddressConfigurationReceived()
        {
            @ModbusAddressConfigurationReceived?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnModbusSingleRegisterWritten()
        {
            @ModbusSingleRegisterWritten?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnModbusAddressConfigurationWritten()
        {
            if (ModbusAddressConfigurationWritten != null)
            {
                // Same delay of about 20 ms, applied only when there are subscribers.
                WaitHandle.WaitOne(20, false);
                @ModbusAddressConfigurationWritten.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPeriodicalModbusSettingsReceived()
        {
            PeriodicalModbusSettingsReceived?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPeriodicalModbusSettingsReadError()
        {
            PeriodicalModbusSettingsReadError?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPeriodicalModbusSettingsWritten()
        {
            PeriodicalModbusSettingsWritten?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPeriodicalModbusSettingsWriteError()
        {
            PeriodicalModbusSettingsWriteError?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Events

        #region Base events
        public event EventHandler Connected;
        public event EventHandler ConnectionFailed;
        public event EventHandler Updated;
        public event EventHandler MeasurementDataReceived;
        public event EventHandler AveragedDataCalculated;
        #endregion

        #region CommandProtocol events
        public event EventHandler ProtocolChanged;
        public event EventHandler CoefficientsReceived;

        /// <summary>
        /// Вызывается после успешного обмена командами
        /// </summary>
        public event EventHandler CoefficientsWritten;
        #endregion

        #region FT3 events
        public event EventHandler FT3SpecialsReceived;
        public event EventHandler FT3SpecialsWritten;
        #endregion

        #region XM
        public event EventHandler Port2ProtocolReceived;
        public event EventHandler Port2ProtocolWritten;
        #endregion

        #region APR and XM events

        public event EventHandler DateTimeReceived;
        public event EventHandler DateTimeWritten;
        #endregion

        #region MODBUS service registers

        public event EventHandler ModbusAddressConfigurationReceived;

        public event EventHandler ModbusSingleRegisterWritten;

        public event EventHandler ModbusAddressConfigurationWritten;

        public event EventHandler PeriodicalModbusSettingsReceived;

        public event EventHandler PeriodicalModbusSettingsReadError;

        public event EventHandler PeriodicalModbusSettingsWritten;

        public event EventHandler PeriodicalModbusSettingsWriteError;
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Возвращает, подключён ли прибор в данный момент.
        /// </summary>
        public bool IsConnected { get; protected set; }

        /// <summary>
        /// Идёт ли в данный момент опрашивание?
        /// </summary>
        public bool DataDemandInProgress { get; protected set; }

        /// <summary>
        /// Возвращает описание прибора.
        /// </summary>
        public EnipDescription Description { get; protected set; }

        /// <summary>
        /// Получает или устанавливает дополнительную информацию о диалоге по FT3.
        /// </summary>
        public FT3Specials FT3Specials { get; protected set; }

        /// <summary>
        /// Возвращает статистические (интегральные) мгновенные замеры прибора.
        /// </summary>
        public MeasurementData AveragedData { get; protected set; }

        /// <summary>
        /// Конфигурация второго порта прибора ЭНИП-2.
        /// </summary>
        public Port2Protocol Port2Protocol { get; protected set; }

        public ComGroup Parent { get; internal set; }

        /// <summary>
        /// Возвращает порядковый номер прибора в группе.
        /// </summary>
        public int Index
        {
            get
            {
                if (this.Parent == null)
                    return -1;
                return this.Parent.IndexOf(this);
            }
        }

        public string ModelName
        {
            get
            {
                if (this.Description == null)
                    return string.Empty;
                return this.Description.Name;
            }
        }

        public string PortName
        {
            get
            {
                if (this.Parent == null)
                    return null;
                return this.Parent.PortName;
            }
            // The setter ignores the value. The port name always comes from the parent group.
            set { }
        }

        /// <summary>
        /// Возвращает объект, используемый для синхронизации.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                // Null when there is no parent. Any lock on it then throws.
                if (this.Parent == null)
                    return null;
                return this.Parent.SyncRoot;
            }
        }

        public virtual IPAddress IPAddress
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Возвращает загруженные из служебного протокола прибора текущие измерения.
        /// </summary>
        public MeasurementData MeasurementData
        {
            get
            {
                // Locks on the current list instance. Replacing the list in StartDataDemand
                // changes which object this lock uses.
                lock (this.mList)
                {
                    if (this.mList == null)
                        return null;
                    if (this.mList.Count < 1)
                        return null;
                    return this.mList[this.mList.Count - 1];
                }
            }
        }

        /// <summary>
        /// Возвращает массив всех загруженных из служебного протокола прибора текущих измерений.
        /// </summary>
        public MeasurementData[] MeasurementDataArray
        {
            // Locks on the current list instance, as MeasurementData does.
            get { lock (this.mList) return this.mList.ToArray(); }
        }

        /// <summary>
        /// Получает или устанавливает значение, определяющее, должны ли использоваться вещественные значения всех измерений.
        /// </summary>
        public virtual bool FloatValues { get; set; }

        /// <summary>
        /// Получает или устанавливает значение, определяющее, загружается ли дополнительная информация о сервисных портах.
        /// </summary>
        public bool ExtraSettingsEnabled { get; set; }
        #endregion

        #region Общие настройки прибора ЭНИП-2
        /// <summary>
        /// Адрес прибора
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// Скорость обмена с прибором
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Имя прибора
        /// </summary>
        public string Name { get; set; }

        public int UserDefinedEthernetPorts
        {
            get
            {
                return this.userDefinedEthernetPorts;
            }
            set
            {
                // Only 0, 1 or 2 Ethernet ports are allowed. Other values throw instead of being
                // corrected.
                if (value != 0 && value != 1 && value != 2)
                    throw new ArgumentException("Недопустимое значение", nameof(UserDefinedEthernetPorts));
                this.userDefinedEthernetPorts = value;
            }
        }
        public EnipResolution UserDefinedResolution
        {
            get
            {
                return this.userDefinedResolution;
            }
            set
            {
                // The window and the counter are cleared because measurements scaled with the old
                // resolution must not be averaged with new ones.
                lock (this.mList)
                {
                    this.count = 0;
                    this.mList.Clear();
                }
                this.userDefinedResolution = value;
            }
        }
        public Ied.ExtraSettings.ExtraSettings ExtraSettings { get; set; }
        public ModbusAddressConfiguration ModbusAddressConfiguration { get; set; }
        public EnipServiceConnectionType ServiceConnectionType { get; set; }
        public string ServicePortName { get; set; }
        public int ServiceBaudRate { get; set; }
        public IPAddress ServiceIPAddress { get; set; }
        public byte ServiceAsduAddress { get; set; }
        #endregion
    }

    public class PeriodicalModbusSettings
    {
        public bool Enabled { get; set; }
        public ushort StartingAddress { get; set; }
        public ushort EndingAddress
        {
            get
            {
                // For example, start 100 and count 10 give 109. A count of 0 gives start minus 1,
                // wrapped around within ushort.
                return (ushort)(this.StartingAddress + this.Count - 1);
            }
            set
            {
                // Setting EndingAddress changes Count, so StartingAddress must be set first.
                this.Count = (ushort)(value - this.StartingAddress + 1);
            }
        }
        public ushort Count { get; set; }
        public ushort Interval { get; set; }

        /// <summary>
        /// Word order is count, start address, interval. The interval word is left at 0 when the
        /// setting is disabled.
        /// </summary>
        public ushort[] GetConfigurationDataArray()
        {
            ushort[] array = new ushort[3];
            array[0] = this.Count;
            array[1] = this.StartingAddress;
            if (this.Enabled)
                array[2] = this.Interval;
            return array;
        }

        internal void RestoreFromBinaryData(Byte[] data, int index)
        {
            UInt16 count = ModbusBitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            StartingAddress = ModbusBitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            UInt16 interval = ModbusBitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            // Zero values do not overwrite the stored count and interval. They only make Enabled
            // false.
            if (count > 0)
                Count = count;

            if (interval > 0)
                Interval = interval;

            Enabled = count > 0 && interval > 0;
        }
    }
}
