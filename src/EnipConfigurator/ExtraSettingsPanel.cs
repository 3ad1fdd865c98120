using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EnipConfigurator.Properties;
using Ied;
using Ied.ExtraSettings;
using SolvoZa;
using UsbHid;

namespace EnipConfigurator
{
	/// <summary>
	/// Панель дополнительных настроек (сервисных портов) устройства.
	/// </summary>
	public partial class ExtraSettingsPanel : UserControl
	{
		private static readonly object[] serviceBaudRates = { 115200, 57600, 38400, 19200, 9600 };
		/// <summary>
		/// The rates a port configuration of the device can hold (EnipPortConfiguration).
		/// </summary>
		private static readonly object[] portBaudRates = { 38400, 19200, 9600, 4800, 2400, 1200 };
		private static readonly object[] protocols = { ProtocolType.FT3, ProtocolType.Modbus };

		private Enip device;
		/// <summary>
		/// The open service port and the device it was opened for. When another device is shown, the
		/// service goes on working for its own device until it is closed.
		/// </summary>
		private EnipService service;
		private Enip serviceDevice;
		/// <summary>
		/// true from a request until its result arrives; only one request may be under way.
		/// </summary>
		private bool busy;
		/// <summary>
		/// true while the extra settings are written: the reset and the error code that end the write
		/// come with the same events as those of a plain reset.
		/// </summary>
		private bool writing;
		/// <summary>
		/// Message shown when the connection is established; a write of the configuration connects
		/// again to read the new one and keeps its own message.
		/// </summary>
		private string connectedText;
		/// <summary>
		/// true while SetDevice fills the connection controls, so that they do not write back.
		/// </summary>
		private bool updating;

		/// <summary>
		/// Возникает, когда панели нужен COM-порт; аргумент - имя порта.
		/// </summary>
		public event EventHandler<StringEventArgs> PortNeeded;

		/// <summary>
		/// Инициализирует панель.
		/// </summary>
		public ExtraSettingsPanel()
		{
			InitializeComponent();

			cmbServiceBaudRate.Items.AddRange(serviceBaudRates);
			cmbPort1BaudRate.Items.AddRange(portBaudRates);
			cmbPort2BaudRate.Items.AddRange(portBaudRates);
			cmbPort1Protocol.Items.AddRange(protocols);
			cmbPort2Protocol.Items.AddRange(protocols);

			// MainForm passes the device notifications to Hid; the list of USB devices follows them.
			Hid.DeviceArrived += Hid_DeviceChanged;
			Hid.DeviceRemoveComplete += Hid_DeviceChanged;
			Disposed += delegate
			{
				Hid.DeviceArrived -= Hid_DeviceChanged;
				Hid.DeviceRemoveComplete -= Hid_DeviceChanged;
				CloseService();
			};
			UpdateControls();
		}

		/// <summary>
		/// Задает устройство, настройки которого показывает панель.
		/// </summary>
		/// <param name="device">Устройство.</param>
		public void SetDevice(Enip device)
		{
			// Called on every update of the device. The connection controls are filled only when
			// another device is shown, so that what the user is typing stays.
			if (device != this.device)
			{
				this.device = device;
				updating = true;
				rbUsb.Checked = device.ServiceConnectionType == EnipServiceConnectionType.Usb;
				rbSerial.Checked = device.ServiceConnectionType == EnipServiceConnectionType.Serial;
				rbEthernet.Checked = device.ServiceConnectionType == EnipServiceConnectionType.Ethernet;
				// The serial service port is the device's own line until another one is chosen.
				cmbPortName.Text = string.IsNullOrEmpty(device.ServicePortName) ? device.PortName : device.ServicePortName;
				cmbServiceBaudRate.SelectedItem = device.ServiceBaudRate != 0 ? device.ServiceBaudRate : device.BaudRate;
				tbIPAddress.IPAddress = device.ServiceIPAddress;
				nudAsduAddress.Value = Math.Max(device.ServiceAsduAddress, (byte)1);
				updating = false;
			}
			UpdateControls();
		}

		#region Состояние

		private bool Connected
		{
			get { return service != null && serviceDevice == device && service.IsConnected; }
		}

		/// <summary>
		/// Enables the controls and fills the labels by the device and the state of the service port.
		/// </summary>
		private void UpdateControls()
		{
			bool own = service != null && serviceDevice == device;
			bool connected = Connected;
			bool idle = connected && !busy;
			EnipServiceConfiguration configuration = connected ? service.Configuration : null;
			ExtraSettings settings = device == null ? null : device.ExtraSettings;

			chbEnabled.Enabled = device != null;
			chbEnabled.Checked = device != null && device.ExtraSettingsEnabled;
			gbService.Enabled = gbConfiguration.Enabled = gbExtraSettings.Enabled = chbEnabled.Checked;

			rbUsb.Enabled = rbSerial.Enabled = rbEthernet.Enabled = !own;
			cmbUsbDevice.Enabled = !own && rbUsb.Checked;
			cmbPortName.Enabled = cmbServiceBaudRate.Enabled = !own && rbSerial.Checked;
			tbIPAddress.Enabled = nudAsduAddress.Enabled = !own && rbEthernet.Checked;
			btnConnect.Enabled = !busy && (rbUsb.Checked || rbSerial.Checked || rbEthernet.Checked);
			btnDisconnect.Enabled = own;
			lSerialNumber.Text = "Серийный номер: " + (connected ? service.Serial.ToString() : "—");
			lBoardVersion.Text = "Версия платы: " + (connected ? service.EnipVersion.Number.ToString() : "—");

			lCoefficients.Text = configuration == null ? "Коэффициенты: —" :
				string.Format("Коэффициенты: тока {0}, напряжения {1}", configuration.CurrentCoefficient, configuration.VoltageCoefficient);
			lResolution.Text = configuration == null ? "Номинал: —" :
				string.Format("Номинал: {0} А, {1} В", configuration.Resolution.Current.RatedValue, configuration.Resolution.Voltage.LineRatedValue);
			btnCoefficients.Enabled = btnWritePort1.Enabled = btnWritePort2.Enabled = idle && configuration != null;
			nudPort1Address.Enabled = cmbPort1BaudRate.Enabled = cmbPort1Protocol.Enabled = btnWritePort1.Enabled;
			nudPort2Address.Enabled = cmbPort2BaudRate.Enabled = cmbPort2Protocol.Enabled = btnWritePort1.Enabled;
			btnReset.Enabled = idle;

			btnRead.Enabled = idle;
			btnWrite.Enabled = idle && settings != null;
			btnClientSettings.Enabled = btnAlgorithmSettings.Enabled = !busy;
			lExtraSettings.Text = settings == null ? "Настройки не загружены" :
				string.Format("Настройки для платы версии {0}", settings.EnipVersion.Number);
		}

		/// <summary>
		/// Shows a message on the panel and in the status bar.
		/// </summary>
		private void ShowStatus(string text)
		{
			lStatus.Text = text;
			Notifier.Show(text);
		}

		/// <summary>
		/// Версия платы, для которой составлены настройки: подключенного прибора, если он есть.
		/// </summary>
		private EnipTopBoardVersion BoardVersion(ExtraSettings settings)
		{
			return Connected ? service.EnipVersion : settings.EnipVersion;
		}

		/// <summary>
		/// Число клиентов МЭК 104 платы, как их раскладывает HexIniConverter: два у ЩМ-120, три до
		/// Monster, у остальных - все.
		/// </summary>
		private static int ClientCount(EnipTopBoardVersion version, ExtraSettings settings)
		{
			if (version == EnipTopBoardVersion.SchM120)
				return 2;
			if (version < EnipTopBoardVersion.Monster)
				return 3;
			return settings.ClientAlgorithmSettings.Count;
		}

		#endregion

		#region Подключение

		private void ExtraSettingsPanel_Load(object sender, EventArgs e)
		{
			cmbPortName.Items.AddRange(EsSerialPort.GetPortNames());
			RefreshUsbDevices();
		}

		private void Hid_DeviceChanged(object sender, HidEventArgs e)
		{
			RefreshUsbDevices();
		}

		/// <summary>
		/// Lists the USB devices EnipUsb recognises. Each is opened to be recognised and closed again;
		/// while a USB service port is open its device stays busy, so the list is left as it is.
		/// </summary>
		private void RefreshUsbDevices()
		{
			if (service != null && serviceDevice.ServiceConnectionType == EnipServiceConnectionType.Usb)
				return;

			cmbUsbDevice.Items.Clear();
			foreach (string path in Hid.GetDevicePaths())
			{
				EnipUsb usb = new EnipUsb(path);
				try
				{
					if (usb.Connect())
						cmbUsbDevice.Items.Add(usb);
				}
				catch (Exception)
				{
					// Other HID devices (keyboards, mice) cannot be opened; they are not ours.
				}
				usb.Disconnect();
			}
			if (cmbUsbDevice.Items.Count > 0)
				cmbUsbDevice.SelectedIndex = 0;
		}

		private void OnConnectionChanged(object sender, EventArgs e)
		{
			if (updating || device == null)
				return;

			device.ServiceConnectionType = rbUsb.Checked ? EnipServiceConnectionType.Usb :
				rbSerial.Checked ? EnipServiceConnectionType.Serial :
				rbEthernet.Checked ? EnipServiceConnectionType.Ethernet : EnipServiceConnectionType.None;
			device.ServicePortName = cmbPortName.Text;
			if (cmbServiceBaudRate.SelectedItem != null)
				device.ServiceBaudRate = (int)cmbServiceBaudRate.SelectedItem;
			// An address being typed is kept only once it is whole.
			if (tbIPAddress.IPAddress != null)
				device.ServiceIPAddress = tbIPAddress.IPAddress;
			device.ServiceAsduAddress = (byte)nudAsduAddress.Value;
			UpdateControls();
		}

		private void chbEnabled_CheckedChanged(object sender, EventArgs e)
		{
			if (device != null && device.ExtraSettingsEnabled != chbEnabled.Checked)
			{
				device.ExtraSettingsEnabled = chbEnabled.Checked;
				UpdateControls();
			}
		}

		private void btnConnect_Click(object sender, EventArgs e)
		{
			CloseService();
			// The controls show what is used, also where the device had nothing stored yet.
			OnConnectionChanged(sender, e);

			EnipService newService;
			try
			{
				switch (device.ServiceConnectionType)
				{
					case EnipServiceConnectionType.Usb:
						EnipUsb usb = cmbUsbDevice.SelectedItem as EnipUsb;
						if (usb == null)
						{
							ShowStatus("Прибор на USB не найден");
							return;
						}
						newService = new EnipService(usb);
						break;
					case EnipServiceConnectionType.Serial:
						// The port may be polled by a group; MainForm stops it before the service takes it.
						if (PortNeeded != null)
							PortNeeded(this, new StringEventArgs(device.ServicePortName));
						newService = new EnipService(device.ServicePortName, device.ServiceBaudRate, Parity.None);
						break;
					default:
						if (tbIPAddress.IPAddress == null)
						{
							ShowStatus("Неверный IP-адрес прибора");
							return;
						}
						newService = new EnipService(device.ServiceIPAddress, device.ServiceAsduAddress);
						break;
				}
			}
			catch (Exception)
			{
				ShowStatus(Resources.PortException);
				return;
			}

			Subscribe(newService);
			service = newService;
			serviceDevice = device;
			connectedText = "Связь с прибором установлена";
			Request(service.Connect, "Подключение...");
		}

		private void btnDisconnect_Click(object sender, EventArgs e)
		{
			CloseService();
			ShowStatus("Служебный порт закрыт");
			UpdateControls();
		}

		private void Subscribe(EnipService service)
		{
			service.Connected += OnUiThread(service_Connected);
			service.ConnectionFailed += OnUiThread(service_ConnectionFailed);
			service.UnknownVersionEncountered += OnUiThread(service_UnknownVersionEncountered);
			service.HexLineReceived += OnUiThread(progressBar.PerformStep);
			service.HexDataReceived += OnUiThread(service_HexDataReceived);
			service.MemoryCleared += OnUiThread(service_MemoryCleared);
			service.HexLineWritten += OnUiThread(progressBar.PerformStep);
			service.ControllerReset += OnUiThread(service_ControllerReset);
			service.HexDataWritten += OnUiThread(service_HexDataWritten);
			service.HexDataWriteErrorOccurred += OnUiThread(service_HexDataWriteErrorOccurred);
			service.CorruptDataReported += OnUiThread(service_CorruptDataReported);
			service.CoefficientsWritten += OnUiThread(service_CoefficientsWritten);
			service.CoefficientsWriteError += OnUiThread(service_CoefficientsWriteError);
			service.PortConfigurationWritten += OnUiThread(service_PortConfigurationWritten);
			service.PortConfigurationWriteError += OnUiThread(service_PortConfigurationWriteError);
		}

		/// <summary>
		/// The service raises its events on its transport threads. They are handled on the UI thread,
		/// and only while they come from the service the panel holds, not from one already closed.
		/// </summary>
		private EventHandler OnUiThread(MethodInvoker handler)
		{
			return delegate(object sender, EventArgs e)
			{
				if (IsHandleCreated)
				{
					BeginInvoke(new MethodInvoker(delegate
					{
						if (sender == service)
							handler();
					}));
				}
			};
		}

		/// <summary>
		/// Starts a request of the service. What the request throws closes the service with a port error.
		/// </summary>
		private void Request(MethodInvoker request, string text)
		{
			busy = true;
			ShowStatus(text);
			try
			{
				request();
			}
			catch (UnauthorizedAccessException)
			{
				CloseService();
				ShowStatus(string.Format(Resources.PortUnauthorizedAccess, device.ServicePortName));
			}
			catch (Exception)
			{
				CloseService();
				ShowStatus(Resources.PortException);
			}
			UpdateControls();
		}

		private void CloseService()
		{
			if (service == null)
				return;
			EnipService closing = service;
			service = null;
			serviceDevice = null;
			busy = writing = false;
			closing.Disconnect();
		}

		/// <summary>
		/// Ends a request with a message and the controls of the new state.
		/// </summary>
		private void Done(string text)
		{
			busy = writing = false;
			ShowStatus(text);
			UpdateControls();
		}

		/// <summary>
		/// Проверяет права на запись в прибор; по сети нужны и права на удаленную запись.
		/// </summary>
		private bool CanWrite()
		{
			if (!Security.CanWriteLocal && new AuthorizationDialog().ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
			{
				Notifier.Show(Resources.AccessDeniedLocal);
			}
			if (!Security.CanWriteLocal)
				return false;
			if (service.Remote && !Security.CanWriteRemote)
			{
				ShowStatus(Resources.AccessDeniedRemote);
				return false;
			}
			return true;
		}

		private void service_Connected()
		{
			EnipServiceConfiguration configuration = service.Configuration;
			if (configuration != null)
			{
				ShowPort(configuration.Ports[0], nudPort1Address, cmbPort1BaudRate, cmbPort1Protocol);
				ShowPort(configuration.Ports[1], nudPort2Address, cmbPort2BaudRate, cmbPort2Protocol);
			}
			Done(connectedText);
		}

		private static void ShowPort(EnipPortConfiguration port, NumericUpDown address, ComboBox baudRate, ComboBox protocol)
		{
			address.Value = Math.Min(Math.Max(port.Address, address.Minimum), address.Maximum);
			baudRate.SelectedItem = port.BaudRate;
			protocol.SelectedItem = port.Protocol;
		}

		private void service_ConnectionFailed()
		{
			CloseService();
			Done("Нет связи с прибором по служебному порту");
		}

		private void service_UnknownVersionEncountered()
		{
			CloseService();
			Done("Неизвестная версия платы прибора");
		}

		#endregion

		#region Дополнительные настройки

		private void btnRead_Click(object sender, EventArgs e)
		{
			progressBar.Value = 0;
			progressBar.Maximum = service.EnipVersion.HexFileLineCount;
			Request(service.ReadHex, "Чтение настроек...");
		}

		private void service_HexDataReceived()
		{
			string text = "Настройки прочитаны";
			try
			{
				ExtraSettings settings = new HexIniConverter(service.EnipVersion).ReadHexLines(service.HexLines);
				// The image does not name its layout; the board's is kept for a later write.
				settings.EnipVersion = service.EnipVersion;
				serviceDevice.ExtraSettings = settings;
			}
			catch (UnknownExtraSettingsVersionException exception)
			{
				text = exception.Message;
			}
			catch (InvalidExtraSettingsFileFormatException exception)
			{
				text = exception.Message;
			}
			Done(text);
		}

		private void btnWrite_Click(object sender, EventArgs e)
		{
			if (!CanWrite())
				return;

			// The image is laid out for the connected board.
			device.ExtraSettings.EnipVersion = service.EnipVersion;
			string[] lines = new HexIniConverter(device.ExtraSettings).MakeHexLines();
			progressBar.Value = 0;
			progressBar.Maximum = lines.Length;
			writing = true;
			Request(delegate { service.WriteHex(lines); }, "Очистка памяти прибора...");
		}

		private void service_MemoryCleared()
		{
			ShowStatus("Запись настроек...");
		}

		private void service_ControllerReset()
		{
			ShowStatus("Прибор перезагружен, проверка настроек...");
		}

		private void service_HexDataWritten()
		{
			// The controller has been reset; connecting again reads it anew, and ReadHex needs the
			// line buffer that Connect sizes for the board (WriteHex takes the written lines for it).
			connectedText = writing ? "Настройки записаны" : "Прибор перезагружен";
			writing = false;
			Request(service.Connect, connectedText);
		}

		private void service_HexDataWriteErrorOccurred()
		{
			Done(writing ? "Ошибка записи настроек" : "Прибор перезагружен, настройки в приборе с ошибкой");
		}

		private void service_CorruptDataReported()
		{
			Done("Прибор сообщил о порче переданных данных");
		}

		private void btnClientSettings_Click(object sender, EventArgs e)
		{
			ExtraSettings settings = device.ExtraSettings ?? new ExtraSettings();
			ClientSettingsDialog dialog = new ClientSettingsDialog(settings, ClientCount(BoardVersion(settings), settings));
			if (dialog.ShowDialog() != DialogResult.OK)
				return;

			// The dialog works on copies; they are taken value by value.
			for (int i = 0; i < settings.GlobalBitSettings.Length; i++)
			{
				settings.GlobalBitSettings[i].Value = dialog.GlobalBitSettings[i].Value;
			}
			settings.Iec104Settings.TcpMtu = dialog.Iec104Settings.TcpMtu;
			settings.Iec104Settings.K = dialog.Iec104Settings.K;
			settings.Iec104Settings.W = dialog.Iec104Settings.W;
			settings.Iec104Settings.T1 = dialog.Iec104Settings.T1;
			settings.Iec104Settings.T2 = dialog.Iec104Settings.T2;
			settings.Iec104Settings.T3 = dialog.Iec104Settings.T3;
			for (int i = 0; i < settings.ClientBitSettings.Count; i++)
			{
				for (int j = 0; j < settings.ClientBitSettings[i].Length; j++)
				{
					settings.ClientBitSettings[i][j].Value = dialog.ClientBitSettings[i][j].Value;
				}
				settings.ClientBitSettings[i].Protocol = dialog.ClientBitSettings[i].Protocol;
				settings.ConnectionSettings[i + 2].SetValue(dialog.IPAddresses[i], '.');
			}
			Array.Copy(dialog.AsduAddresses, 0, settings.ClientAsduAddresses.Value, 0, 4);
			Array.Copy(dialog.AsduAddresses, 4, settings.ClientAsduAddressesCont.Value, 0, 4);
			device.ExtraSettings = settings;
			UpdateControls();
		}

		private void btnAlgorithmSettings_Click(object sender, EventArgs e)
		{
			ExtraSettings settings = device.ExtraSettings ?? new ExtraSettings();
			// The dialog changes what it is given, also when it is cancelled; it gets a copy.
			AlgorithmSettingsDialog dialog = new AlgorithmSettingsDialog(Copy(settings), ClientCount(BoardVersion(settings), settings));
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				device.ExtraSettings = dialog.ExtraSettings;
				UpdateControls();
			}
		}

		/// <summary>
		/// Копия настроек через их XML-представление.
		/// </summary>
		private static ExtraSettings Copy(ExtraSettings settings)
		{
			StringBuilder text = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(text))
			{
				writer.WriteStartElement("ExtraSettings");
				settings.WriteXml(writer);
				writer.WriteEndElement();
			}
			ExtraSettings copy = new ExtraSettings();
			using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString()), new XmlReaderSettings { IgnoreWhitespace = true }))
			{
				reader.MoveToContent();
				copy.ReadXml(reader);
			}
			// The XML form has no resolution.
			copy.ModbusSettings.Resolution = settings.ModbusSettings.Resolution;
			return copy;
		}

		#endregion

		#region Конфигурация прибора

		private void btnCoefficients_Click(object sender, EventArgs e)
		{
			EnipServiceConfiguration configuration = service.Configuration;
			CoefficientsCalculator calculator = new CoefficientsCalculator(configuration.CurrentCoefficient, configuration.VoltageCoefficient, configuration.Resolution);
			if (calculator.ShowDialog() == DialogResult.OK && CanWrite())
			{
				Request(delegate { service.WriteCoefficients(calculator.CurrentCoefficient, calculator.VoltageCoefficient); }, "Запись коэффициентов...");
			}
		}

		private void service_CoefficientsWritten()
		{
			// Connecting again reads the configuration with the new coefficients.
			connectedText = "Коэффициенты записаны";
			Request(service.Connect, connectedText);
		}

		private void service_CoefficientsWriteError()
		{
			Done("Ошибка записи коэффициентов");
		}

		private void btnWritePort1_Click(object sender, EventArgs e)
		{
			WritePort(1, nudPort1Address, cmbPort1BaudRate, cmbPort1Protocol);
		}

		private void btnWritePort2_Click(object sender, EventArgs e)
		{
			WritePort(2, nudPort2Address, cmbPort2BaudRate, cmbPort2Protocol);
		}

		private void WritePort(int number, NumericUpDown address, ComboBox baudRate, ComboBox protocol)
		{
			if (!CanWrite())
				return;

			EnipPortConfiguration configuration = new EnipPortConfiguration();
			configuration.Address = (ushort)address.Value;
			configuration.BaudRate = (int)baudRate.SelectedItem;
			configuration.Protocol = (ProtocolType)protocol.SelectedItem;
			Request(delegate { service.WritePortConfiguration(number, configuration); }, string.Format("Запись конфигурации порта {0}...", number));
		}

		private void service_PortConfigurationWritten()
		{
			connectedText = "Конфигурация порта записана";
			Request(service.Connect, connectedText);
		}

		private void service_PortConfigurationWriteError()
		{
			Done("Ошибка записи конфигурации порта");
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			Request(service.ResetController, "Перезагрузка прибора...");
		}

		#endregion
	}
}
