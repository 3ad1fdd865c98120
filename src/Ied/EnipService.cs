using System;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Threading;
using Ied.Protocols.Iec101;
using Ied.Protocols.Modbus;
using UsbHid;

namespace Ied
{
	/// <summary>
	/// Предоставляет сервис связи с контроллером ЭНИП-2,
	/// посредством протокола служебного порта.
	/// Дополнительно имеет возможность с помощью интерфейсов Ethernet или USB
	/// работать с контроллером через протокол служебного порта.
	/// </summary>
	public class EnipService : IDevice
	{
		/// <summary>
		/// Set only by the Ethernet constructor; the serial and USB constructors leave it false.
		/// </summary>
		private bool remote;
		private string[] _hexLines;
		private byte _stationAddress = 1;
		private string _portName;
		/// <summary>
		/// uint.MaxValue means no serial number has been read yet; OnSerialNumberRead resets to it
		/// before parsing the reply.
		/// </summary>
		private uint serial = uint.MaxValue;
		/// <summary>
		/// Index of the next hex line to store or send; -1 until a hex read or write starts.
		/// </summary>
		private int hexPosition = -1;

		private IEnipServiceTransport transport;
		/// <summary>
		/// Single in-flight request state. Every public request except WritePortConfiguration and
		/// WriteCoefficients returns early unless this is None (CancelReading also goes during a hex
		/// read), and AnalyzeData routes each answer by it.
		/// </summary>
		private SentPacketType sentPacketType;

		private EnipTopBoardVersion enipVersion;
		private EnipMacAddress macAddress;
		private EnipServiceConfiguration serviceConfiguration;

		private DateTime start;

		/// <summary>
		/// Created unsignalled and never set in this class, so each WaitOne on it acts as a fixed
		/// delay of its timeout.
		/// </summary>
		private EventWaitHandle waitHandle;


		#region Свойства

		/// <summary>
		/// Получает шестнадцатеричные данные контроллера ЭНИП-2.
		/// </summary>
		public string[] HexLines
		{
			get { return _hexLines; }
		}

		/// <summary>
		/// Получает значение, указывающее, установлена ли связь с контроллером.
		/// </summary>
		public bool IsConnected
		{
			// Connection is judged by a recognised board version, not by the transport; Connect
			// clears it and OnSerialNumberRead sets it.
			get { return enipVersion != null; }
		}
		
		/// <summary>
		/// Получает версию контроллера.
		/// </summary>
		public EnipTopBoardVersion EnipVersion
		{
			get { return enipVersion; }
		}
		
		public EnipServiceConfiguration Configuration
		{
			get { return serviceConfiguration; }
		}

		/// <summary>
		/// Получает серийный номер контроллера.
		/// </summary>
		public uint Serial
		{
			get { return serial; }
		}

    /// <summary>
    /// Gets or sets name of COM port.
    /// </summary>
    public string PortName
    {
      get { return _portName; }
      // Setter ignores the value; the port is fixed by the constructor.
      set { }
    }

    public int BaudRate
    {
      get { return transport.BitRate; }
      set { }
    }

    public byte Address
    {
      // Always 0 here; the station address used in requests is kept separately in _stationAddress.
      get { return 0; }
      set { }
    }

    public IPAddress IPAddress
    {
      get { return null; }
      set { }
    }

    public string ModelName
    {
      get { return "Cлужебный порт ЭНИП-2"; }
    }

    public bool Remote
    {
      get { return remote; }
    }
		#endregion Свойства

		#region События

		/// <summary>
		/// Возникает в случае успешного установления связи с контроллером.
		/// </summary>
		public event EventHandler Connected;

		/// <summary>
		/// Возникает при безуспешной попытке установить связь с контроллером.
		/// </summary>
		public event EventHandler ConnectionFailed;

		/// <summary>
		/// Возникает при обнаружении неизвестной версии контроллера
		/// в процессе установления связи.
		/// </summary>
		public event EventHandler UnknownVersionEncountered;

		/// <summary>
		/// Возникает при получении очередной строки шестнадцатеричных данных контроллера.
		/// </summary>
		public event EventHandler HexLineReceived;

		/// <summary>
		/// Возникает при приеме всех строк шестнадцатеричных данных контроллера.
		/// </summary>
		public event EventHandler HexDataReceived;

		/// <summary>
		/// Возникает в случае успешной записи коэффициентов тока и напряжения контроллера.
		/// </summary>
		public event EventHandler CoefficientsWritten;

		/// <summary>
		/// Возникает при возникновении ошибки в процессе записи коэффициентов тока и напряжения контроллера.
		/// </summary>
		public event EventHandler CoefficientsWriteError;

		/// <summary>
		/// Возникает в случае успешной записи конфигурации порта контроллера.
		/// </summary>
		public event EventHandler PortConfigurationWritten;

		/// <summary>
		/// Возникает при возникновении ошибки в процессе записи конфигурации порта контроллера.
		/// </summary>
		public event EventHandler PortConfigurationWriteError;

		/// <summary>
		/// Возникает после очистки памяти контроллера.
		/// </summary>
		public event EventHandler MemoryCleared;

		/// <summary>
		/// Возникает в случае успешной записи строки шестнадцатеричных данных
		/// в память контроллера.
		/// </summary>
		public event EventHandler HexLineWritten;
		
		/// <summary>
		/// Возникает после перезагрузки контроллера.
		/// </summary>
		public event EventHandler ControllerReset;

		/// <summary>
		/// Возникает в случае успешной записи нового контроллера.
    /// </summary>
		public event EventHandler HexDataWritten;
		
    /// <summary>
    /// Occurs when an error occurs while writing hex data.
    /// </summary>
    public event EventHandler HexDataWriteErrorOccurred;

		/// <summary>
		/// Возникает при получении информации о порче данных, переданных контроллеру.
		/// </summary>
		public event EventHandler CorruptDataReported;

		#endregion События
		
		/// <summary>
		/// Создает новый экземпляр класса. Использует интерфейс USB.
		/// </summary>
		/// <param name="enipUsb">Объект класса EnipUsb, связанный с контроллером ЭНИП-2.</param>
		public EnipService(EnipUsb enipUsb)
		{
			// The wait handle must exist before the transport can raise events that wait on it.
			Initialize();
			transport = new EnipService101(enipUsb);
			InitializeEventHandlers();
		}
		
		/// <summary>
		/// Создает новый экземпляр класса. Использует интерфейс RS-232.
		/// </summary>
		/// <param name="portName">Имя последовательного порта.</param>
		/// <param name="baudRate">Скорость обмена.</param>
		/// <param name="parity">Паритет.</param>
		public EnipService(string portName, int baudRate, Parity parity)
		{
			Initialize();
			transport = new EnipService101(portName, baudRate, parity);
			InitializeEventHandlers();
			_portName = portName;
		}
		
		/// <summary>
		/// Создает новый экземпляр класса. Использует интерфейс Ethernet.
		/// </summary>
		/// <param name="ipAddress">IP-адрес контроллера.</param>
    /// <param name="stationAddress">Сетевой адрес контроллера.</param>
		public EnipService(IPAddress ipAddress, byte stationAddress)
		{
			Initialize();
			// Ethernet transport is the only path that sets a station address other than 1.
			transport = new EnipService104(ipAddress);
			InitializeEventHandlers();
			remote = true;
			_stationAddress = stationAddress;
		}

    private void Initialize()
    {
      waitHandle = new AutoResetEvent(false);
    }

    private void InitializeEventHandlers()
    {
			transport.AnswerReceived += AnalyzeData;
			transport.BadConfirmationReceived += transport_BadConfirmationReceived;
			transport.ConfirmationReceived += transport_ConfirmationReceived;
			transport.Connected += transport_Connected;
			transport.ConnectionFailed += transport_ConnectionFailed;
			transport.ResponseTimedOut += transport_ResponseTimedOut;
    }

		/// <summary>
		/// Устанавливает связь с контроллером.
		/// </summary>
		public void Connect()
		{
			// Ignored while another request is outstanding, so a second Connect does not disturb a
			// running exchange.
			if (sentPacketType != SentPacketType.None)
				return;

			// Clearing the version makes IsConnected false until a recognised version is read
			// back.
			enipVersion = null;
			sentPacketType = SentPacketType.SerialNumberReadRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.ReadSerialNumber));
		}

		/// <summary>
		/// Программно разрывает установленную связь с контроллером.
		/// </summary>
		public void Disconnect()
		{
			transport.Disconnect();
		}
		
		private void ReadInfo()
		{
			sentPacketType = SentPacketType.InfoReadRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.ReadInfo));
		}

		/// <summary>
		/// Запускает процедуру чтения шестнадцатеричных данных контроллера ЭНИП-2.
		/// </summary>
		public void ReadHex()
		{
			// Timestamp is taken even when the call is refused because a request is pending.
			start = DateTime.Now;
			if (sentPacketType != SentPacketType.None)
				return;

			// The exact type is compared, so a subclass of EnipService104 would not be switched to
			// hex receive mode.
			if (transport.GetType() == typeof(EnipService104))
				((EnipService104)transport).SetReceiveMode(8);

			hexPosition = 0;
			sentPacketType = SentPacketType.HexDataReadRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.ReadConfiguration));
		}
		
		/// <summary>
		/// Отменяет запущенную процедуру чтения шестнадцатеричных данных контроллера ЭНИП-2.
		/// </summary>
		public void CancelReading()
		{
			// Sends when nothing is pending or while a hex read is still running.
			if (sentPacketType != SentPacketType.None && sentPacketType != SentPacketType.HexDataReadRequest)
				return;

			sentPacketType = SentPacketType.CancelReadingRequest;
			Send(new Asdu(_stationAddress, COT.Deactivation, SubFunction.ReadConfiguration));
		}

		/// <summary>
		/// Запускает процедуру записи конфигурации порта контроллера ЭНИП-2.
		/// </summary>
		/// <param name="portNumber">Номер порта.</param>
		/// <param name="configuration">Конфигурация порта.</param>
		public void WritePortConfiguration(int portNumber, EnipPortConfiguration configuration)
		{
			// Only ports 1 and 2 exist; anything else throws before a request is sent.
			if (portNumber != 1 && portNumber != 2)
				throw new ArgumentException("Недопустимый номер порта");
			
      // Port 1 gives record type 3 and config at byte 17; port 2 gives type 4 and config at byte
      // 21, each port taking a 4-byte slot in the 25-byte block.
      var offset = portNumber - 1;
      var data = new byte[25];
			data[0] = (byte)(3 + offset);
			configuration.GetBytes().CopyTo(data, 17 + offset * 4);
      
			sentPacketType = SentPacketType.PortConfigurationWriteRequest;
			Send(new Asdu(_stationAddress, COT.Activation, SubFunction.WriteInfo, data));
		}

		/// <summary>
		/// Запускает процедуру записи коэффициентов для расчета тока и напряжения
		/// в контроллере ЭНИП-2.
		/// </summary>
		/// <param name="currentCoefficient">Коэффициент для расчета тока.</param>
		/// <param name="voltageCoefficient">Коэффициент для расчета напряжения.</param>
		public void WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)
		{
			// Short fixed pause before sending; there is no pending-request check here, so this
			// may overwrite a request in progress.
			waitHandle.WaitOne(5, false);
			var data = new byte[25];
			// Record type 1 carries both coefficients, little-endian ushorts at bytes 1 and 3.
			data[0] = 1;
			BitConverter.GetBytes(currentCoefficient).CopyTo(data, 1);
			BitConverter.GetBytes(voltageCoefficient).CopyTo(data, 3);

			sentPacketType = SentPacketType.CoefficientsWriteRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.WriteInfo, data));
		}

		/// <summary>
		/// Запускает процедуру записи шестнадцатеричных данных в память контроллера
		/// ЭНИП-2.
		/// </summary>
		/// <param name="hexLines">Данные, подлежащие записи.</param>
		public void WriteHex(string[] hexLines)
		{
			if (sentPacketType != SentPacketType.None)
				return;
      
      // Only the send direction is switched to hex mode for writing, as ReadHex switches the
      // receive direction.
      if (transport.GetType() == typeof(EnipService104))
				((EnipService104)transport).SetSendMode(8);
      
			_hexLines = hexLines;
			hexPosition = 0;
			// Writing starts by clearing memory; the first hex line is sent only after the clear
			// is terminated in OnHexDataWritten.
			sentPacketType = SentPacketType.MemoryClearRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.ClearMemory));
		}
		
		/// <summary>
		/// Запускает процедуру перезагрузки контроллера ЭНИП-2.
		/// </summary>
		public void ResetController()
		{
			if (sentPacketType != SentPacketType.None)
				return;
			
			sentPacketType = SentPacketType.ResetControllerRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.ResetController));
		}      
		
		private void RequestErrorCode()
		{
			if (sentPacketType != SentPacketType.None)
				return;

			sentPacketType = SentPacketType.ErrorCodeRequest;
      Send(new Asdu(_stationAddress, COT.Activation, SubFunction.RequestErrorCode));
		}

		private void Send(Asdu asdu)
		{
			transport.Send(asdu);
		}

		private void transport_ResponseTimedOut(object sender, EnipServiceTransportEventArgs e)
		{
			// A clear can take longer than the transport timeout, so a timeout during it is not
			// treated as a lost connection.
			if (sentPacketType == SentPacketType.MemoryClearRequest)
				return;

			sentPacketType = SentPacketType.None;
			transport.Disconnect();

			if (ConnectionFailed != null)
				ConnectionFailed(this, EventArgs.Empty);
    }

		private void transport_ConnectionFailed(object sender, EnipServiceTransportEventArgs e)
		{
			sentPacketType = SentPacketType.None;
			transport.Disconnect();

			if (ConnectionFailed != null)
				ConnectionFailed(this, EventArgs.Empty);
		}

		private void transport_Connected(object sender, EnipServiceTransportEventArgs e)
		{
		}

		private void transport_ConfirmationReceived(object sender, EnipServiceTransportEventArgs e)
		{
			if (sentPacketType == SentPacketType.HexDataWriteRequest &&
				HexLineWritten != null)
			{
        HexLineWritten(this, EventArgs.Empty);
			}
			
			if (sentPacketType == SentPacketType.ResetControllerRequest &&
				ControllerReset != null)
			{
				ControllerReset(this, EventArgs.Empty);
			}
      
      // After a clear, wait up to 3 s before reporting and confirming so the controller has time
      // to finish erasing.
      if (sentPacketType == SentPacketType.MemoryClearRequest)
      {
        waitHandle.WaitOne(3000, false);
        if (MemoryCleared != null)
          MemoryCleared(this, EventArgs.Empty);
      }
        
			// Every confirmation is acknowledged after a 15 ms pause, whatever request was
			// pending.
			waitHandle.WaitOne(15, false);
			transport.SendConfirmation();
      
		}

		private void transport_BadConfirmationReceived(object sender, EnipServiceTransportEventArgs e)
		{
			sentPacketType = SentPacketType.None;
			if (CorruptDataReported != null)
				CorruptDataReported(this, EventArgs.Empty);
		}
		
		private void AnalyzeData(object sender, EnipServiceTransportEventArgs e)
		{
			// A deactivation reply ends any exchange and is reported as a failed connection; the
			// pending request is cleared, so later requests can be sent.
			if (e.Asdu.COT == COT.Deactivation)
			{
				sentPacketType = SentPacketType.None;
				if (ConnectionFailed != null)
					ConnectionFailed(this, EventArgs.Empty);
				return;
			}
			
			switch (sentPacketType)
			{
				case SentPacketType.SerialNumberReadRequest:
					OnSerialNumberRead(e.Asdu);
					break;
				case SentPacketType.CancelReadingRequest:
					// Once a cancelled read is acknowledged, the connection is re-established from
					// the start.
					sentPacketType = SentPacketType.None;
					Connect();
					break;
				case SentPacketType.MacAddressReadRequest:
					OnMacAddressRead(e.Asdu);
					break;
				case SentPacketType.InfoReadRequest:
					OnInfoRead(e.Asdu);
					break;
				case SentPacketType.HexDataReadRequest:
					OnHexDataRead(e.Asdu);
					break;
				case SentPacketType.MemoryClearRequest:
				// Memory clear and line writes share one handler because each step's termination
				// triggers the next line.
				case SentPacketType.HexDataWriteRequest:
					OnHexDataWritten(e.Asdu);
					break;
				case SentPacketType.ResetControllerRequest:
					OnControllerReset(e.Asdu);
					break;
				case SentPacketType.ErrorCodeRequest:
					OnErrorCodeReceived(e.Asdu);
					break;
        case SentPacketType.PortConfigurationWriteRequest:
          OnPortConfigurationWritten(e.Asdu);
          break;
        case SentPacketType.CoefficientsWriteRequest:
        case SentPacketType.SerialNumberWriteRequest:
        case SentPacketType.MacAddressWriteRequest:
          OnCoefficientsWritten(e.Asdu);
          break;
			}
		} // AnalyzeData
		
		private void OnSerialNumberRead(Asdu asdu)
		{
			// Если первый Asdu соответсвует запрошенному серийному номеру
      if (asdu.COT == COT.RequestOrAnswer && asdu.SubFunction == SubFunction.ReadSerialNumber)
      {
        sentPacketType = SentPacketType.None;
        serial = uint.MaxValue;
        // -1 stays when the reply has fewer than 8 data bytes, so the version conversion yields
        // null and UnknownVersionEncountered is raised.
        var version = -1;
        
        if (asdu.Data != null && asdu.Data.Length >= 4)
          serial = BitConverter.ToUInt32(asdu.Data, 0);
        if (asdu.Data != null && asdu.Data.Length >= 8)
          version = BitConverter.ToInt32(asdu.Data, 4);
        
        enipVersion = (EnipTopBoardVersion)version;

        if (enipVersion == null)
        {
          if (UnknownVersionEncountered != null)
            UnknownVersionEncountered(this, EventArgs.Empty);
          return;
        }

        // Buffer length is fixed by the board version and later bounds both hex reading and
        // writing.
        _hexLines = new string[enipVersion.HexFileLineCount];

        // Later boards also need the service configuration block before the connection is
        // reported.
        if (enipVersion > EnipTopBoardVersion.Second)
        {
          ReadInfo();
          return;
        }
        
        if (Connected != null)
          Connected(this, EventArgs.Empty);
        return;
      }

      // The controller is still streaming a hex read from an earlier session; cancel it, and the
      // cancel reply reconnects.
      if (asdu.SubFunction == SubFunction.ReadConfiguration)
      {
        sentPacketType = SentPacketType.None;
        CancelReading();
        return;
      }

      // Any other reply is not the one awaited, so the last request is repeated.
      transport.SendLastAsdu();			
		} // OnSerialNumberRead
		
		private void OnMacAddressRead(Asdu asdu)
		{
			// Если первый Asdu соответсвует запрошенному серийному номеру
      if (asdu.COT == COT.RequestOrAnswer && asdu.SubFunction == SubFunction.ReadSerialNumber)
      {
        if (asdu.Data != null && asdu.Data.Length >= 4)
        {
          macAddress = new EnipMacAddress();
          macAddress.RestoreFromBinaryData(asdu.Data, 0);
        }
        
        if (enipVersion > EnipTopBoardVersion.Second)
        {
          ReadInfo();
          return;
        }
        
        if (Connected != null)
          Connected(this, EventArgs.Empty);
        return;
      }

      transport.SendLastAsdu();			
		} // OnMacAddressRead
    
    private void OnInfoRead(Asdu asdu)
    {
      sentPacketType = SentPacketType.None;
      if (asdu.COT == COT.RequestOrAnswer)
      {
        // Only a 24-byte configuration block is accepted; another length repeats the request. Data
        // must not be null here.
        if (asdu.Data.Length != 24)
        {
          transport.SendLastAsdu();
          return;
        }

        serviceConfiguration = new EnipServiceConfiguration();
        serviceConfiguration.RestoreFromBinaryData(asdu.Data, 0);
        
        if (Connected != null)
          Connected(this, EventArgs.Empty);
        return;
      }
      
      if (ConnectionFailed != null)
        ConnectionFailed(this, EventArgs.Empty);
    }

		private void OnHexDataRead(Asdu asdu)
		{
			if (asdu.COT == COT.RequestOrAnswer)
			{
				// Byte 0 of each line's data is skipped; the rest is the ASCII hex line. A reply
				// beyond the buffer length throws IndexOutOfRangeException.
				_hexLines[hexPosition++] = Encoding.ASCII.GetString(asdu.Data, 1,
					asdu.Data.Length - 1);
				
				if (HexLineReceived != null)
					HexLineReceived(this, EventArgs.Empty);
			}
			
			// The last line is confirmed too, since hexPosition equals the length after it is
			// stored.
			if (hexPosition <= _hexLines.Length)
				transport.SendConfirmation();
			
			if (hexPosition == _hexLines.Length)
			{
				sentPacketType = SentPacketType.None;

				if (HexDataReceived != null)
					HexDataReceived(this, EventArgs.Empty);
			}
		}

		private void OnHexDataWritten(Asdu asdu)
		{
			if (asdu.COT == COT.ActivationTerminate)
			{
				// Each termination sends the next line as a length byte followed by its ASCII
				// text; a line over 255 bytes would have its length byte truncated.
				if (hexPosition < _hexLines.Length)
				{
					var hexLine = Encoding.ASCII.GetBytes(_hexLines[hexPosition++]);
          var data = new byte[hexLine.Length + 1];
					data[0] = (byte)hexLine.Length;
					hexLine.CopyTo(data, 1);
					
					sentPacketType = SentPacketType.HexDataWriteRequest;
					Send(new Asdu(_stationAddress, COT.Activation, SubFunction.WriteConfiguration, data));
					return;
				}

        sentPacketType = SentPacketType.None;

				// After the last line the controller is restarted; the error code read after
				// restart decides success.
				ResetController();
				return;
			}
			
			if (asdu.COT == COT.Error)
			{
				if (HexDataWriteErrorOccurred != null)
					HexDataWriteErrorOccurred(this, EventArgs.Empty);
				return;
			}

      transport.SendLastAsdu();			
		}
		
		private void OnControllerReset(Asdu asdu)
		{
			if (asdu.COT == COT.ActivationConfirm)
			{
				sentPacketType = SentPacketType.None;
				RequestErrorCode();
				return;
			}

			// Any reply other than an activation confirm repeats the reset request.
			transport.Resend();
		}

		private void OnErrorCodeReceived(Asdu asdu)
		{
			sentPacketType = SentPacketType.None;
			
      // Data byte 1 equal to 0 means the write succeeded; a shorter Data array throws here.
      if (asdu.Data != null && asdu.Data[1] == 0)
      {
        if (HexDataWritten != null)
        {
          HexDataWritten(this, EventArgs.Empty);
        }
        return;
      }
			
			if (HexDataWriteErrorOccurred != null)
				HexDataWriteErrorOccurred(this, EventArgs.Empty);
		}
    
    private void OnPortConfigurationWritten(Asdu asdu)
    {
      sentPacketType = SentPacketType.None;
      if (asdu.COT == COT.ActivationTerminate)
      {
				// 100 ms pause before reporting, giving the controller time to apply the new port
				// settings.
				waitHandle.WaitOne(100, false);
        if (PortConfigurationWritten != null)
          PortConfigurationWritten(this, EventArgs.Empty);
        return;
      }

      if (asdu.COT == COT.Error)
      {
        if (PortConfigurationWriteError != null)
          PortConfigurationWriteError(this, EventArgs.Empty);
        return;
      }
    }
    
    private void OnCoefficientsWritten(Asdu asdu)
    {
      sentPacketType = SentPacketType.None;
      if (asdu.COT == COT.ActivationTerminate)
      {
        if (CoefficientsWritten != null)
          CoefficientsWritten(this, EventArgs.Empty);
        return;
      }

      if (asdu.COT == COT.Error)
      {
        if (CoefficientsWriteError != null)
          CoefficientsWriteError(this, EventArgs.Empty);
        return;
      }
    }
		
		/// <summary>
		/// Values 14 and the serial and MAC write states have no sender in this class; AnalyzeData
		/// routes the write states with coefficient replies.
		/// </summary>
		private enum SentPacketType : int
		{
			None = 0,
			SerialNumberReadRequest = 1,
      SerialNumberWriteRequest = 2,
			CancelReadingRequest = 3,
      MacAddressReadRequest = 4,
      MacAddressWriteRequest = 5,
      InfoReadRequest = 6,
      HexDataReadRequest = 7,
      MemoryClearRequest = 8,
      HexDataWriteRequest = 9,
      ResetControllerRequest = 10,
      ErrorCodeRequest = 11,
			CoefficientsWriteRequest = 12,
			PortConfigurationWriteRequest = 13,
			ResolutionWriteRequest = 14
		}
	} // EnipService
}
