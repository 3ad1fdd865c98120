namespace EnipConfigurator
{
	partial class ExtraSettingsPanel
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Windows.Forms.Label lAsduAddress = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lAddressHeader = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lBaudRateHeader = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lProtocolHeader = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lPort1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lPort2 = new System.Windows.Forms.Label();
			this.chbEnabled = new System.Windows.Forms.CheckBox();
			this.gbService = new System.Windows.Forms.GroupBox();
			this.rbUsb = new System.Windows.Forms.RadioButton();
			this.cmbUsbDevice = new System.Windows.Forms.ComboBox();
			this.rbSerial = new System.Windows.Forms.RadioButton();
			this.cmbPortName = new System.Windows.Forms.ComboBox();
			this.cmbServiceBaudRate = new System.Windows.Forms.ComboBox();
			this.rbEthernet = new System.Windows.Forms.RadioButton();
			this.tbIPAddress = new SolvoZa.IPAddressTextBox();
			this.nudAsduAddress = new System.Windows.Forms.NumericUpDown();
			this.btnConnect = new System.Windows.Forms.Button();
			this.btnDisconnect = new System.Windows.Forms.Button();
			this.lSerialNumber = new System.Windows.Forms.Label();
			this.lBoardVersion = new System.Windows.Forms.Label();
			this.gbConfiguration = new System.Windows.Forms.GroupBox();
			this.lCoefficients = new System.Windows.Forms.Label();
			this.lResolution = new System.Windows.Forms.Label();
			this.btnCoefficients = new System.Windows.Forms.Button();
			this.nudPort1Address = new System.Windows.Forms.NumericUpDown();
			this.cmbPort1BaudRate = new System.Windows.Forms.ComboBox();
			this.cmbPort1Protocol = new System.Windows.Forms.ComboBox();
			this.btnWritePort1 = new System.Windows.Forms.Button();
			this.nudPort2Address = new System.Windows.Forms.NumericUpDown();
			this.cmbPort2BaudRate = new System.Windows.Forms.ComboBox();
			this.cmbPort2Protocol = new System.Windows.Forms.ComboBox();
			this.btnWritePort2 = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.gbExtraSettings = new System.Windows.Forms.GroupBox();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lExtraSettings = new System.Windows.Forms.Label();
			this.btnClientSettings = new System.Windows.Forms.Button();
			this.btnAlgorithmSettings = new System.Windows.Forms.Button();
			this.lStatus = new System.Windows.Forms.Label();
			this.gbService.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAsduAddress)).BeginInit();
			this.gbConfiguration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPort1Address)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPort2Address)).BeginInit();
			this.gbExtraSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// lAsduAddress
			// 
			lAsduAddress.AutoSize = true;
			lAsduAddress.Location = new System.Drawing.Point(206, 77);
			lAsduAddress.Name = "lAsduAddress";
			lAsduAddress.Size = new System.Drawing.Size(36, 13);
			lAsduAddress.TabIndex = 0;
			lAsduAddress.Text = "ASDU";
			// 
			// lAddressHeader
			// 
			lAddressHeader.AutoSize = true;
			lAddressHeader.Location = new System.Drawing.Point(56, 64);
			lAddressHeader.Name = "lAddressHeader";
			lAddressHeader.Size = new System.Drawing.Size(38, 13);
			lAddressHeader.TabIndex = 0;
			lAddressHeader.Text = "Адрес";
			// 
			// lBaudRateHeader
			// 
			lBaudRateHeader.AutoSize = true;
			lBaudRateHeader.Location = new System.Drawing.Point(108, 64);
			lBaudRateHeader.Name = "lBaudRateHeader";
			lBaudRateHeader.Size = new System.Drawing.Size(55, 13);
			lBaudRateHeader.TabIndex = 0;
			lBaudRateHeader.Text = "Скорость";
			// 
			// lProtocolHeader
			// 
			lProtocolHeader.AutoSize = true;
			lProtocolHeader.Location = new System.Drawing.Point(188, 64);
			lProtocolHeader.Name = "lProtocolHeader";
			lProtocolHeader.Size = new System.Drawing.Size(55, 13);
			lProtocolHeader.TabIndex = 0;
			lProtocolHeader.Text = "Протокол";
			// 
			// lPort1
			// 
			lPort1.AutoSize = true;
			lPort1.Location = new System.Drawing.Point(10, 85);
			lPort1.Name = "lPort1";
			lPort1.Size = new System.Drawing.Size(41, 13);
			lPort1.TabIndex = 0;
			lPort1.Text = "Порт 1";
			// 
			// lPort2
			// 
			lPort2.AutoSize = true;
			lPort2.Location = new System.Drawing.Point(10, 112);
			lPort2.Name = "lPort2";
			lPort2.Size = new System.Drawing.Size(41, 13);
			lPort2.TabIndex = 0;
			lPort2.Text = "Порт 2";
			// 
			// chbEnabled
			// 
			this.chbEnabled.AutoSize = true;
			this.chbEnabled.Location = new System.Drawing.Point(13, 8);
			this.chbEnabled.Name = "chbEnabled";
			this.chbEnabled.Size = new System.Drawing.Size(245, 17);
			this.chbEnabled.TabIndex = 0;
			this.chbEnabled.Text = "Дополнительные настройки прибора";
			this.chbEnabled.UseVisualStyleBackColor = true;
			this.chbEnabled.CheckedChanged += new System.EventHandler(this.chbEnabled_CheckedChanged);
			// 
			// gbService
			// 
			this.gbService.Controls.Add(this.rbUsb);
			this.gbService.Controls.Add(this.cmbUsbDevice);
			this.gbService.Controls.Add(this.rbSerial);
			this.gbService.Controls.Add(this.cmbPortName);
			this.gbService.Controls.Add(this.cmbServiceBaudRate);
			this.gbService.Controls.Add(this.rbEthernet);
			this.gbService.Controls.Add(this.tbIPAddress);
			this.gbService.Controls.Add(lAsduAddress);
			this.gbService.Controls.Add(this.nudAsduAddress);
			this.gbService.Controls.Add(this.btnConnect);
			this.gbService.Controls.Add(this.btnDisconnect);
			this.gbService.Controls.Add(this.lSerialNumber);
			this.gbService.Controls.Add(this.lBoardVersion);
			this.gbService.Location = new System.Drawing.Point(10, 32);
			this.gbService.Name = "gbService";
			this.gbService.Size = new System.Drawing.Size(295, 186);
			this.gbService.TabIndex = 1;
			this.gbService.TabStop = false;
			this.gbService.Text = "Служебный порт";
			// 
			// rbUsb
			// 
			this.rbUsb.AutoSize = true;
			this.rbUsb.Location = new System.Drawing.Point(12, 22);
			this.rbUsb.Name = "rbUsb";
			this.rbUsb.Size = new System.Drawing.Size(47, 17);
			this.rbUsb.TabIndex = 0;
			this.rbUsb.Text = "USB";
			this.rbUsb.UseVisualStyleBackColor = true;
			this.rbUsb.CheckedChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// cmbUsbDevice
			// 
			this.cmbUsbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUsbDevice.FormattingEnabled = true;
			this.cmbUsbDevice.Location = new System.Drawing.Point(100, 20);
			this.cmbUsbDevice.Name = "cmbUsbDevice";
			this.cmbUsbDevice.Size = new System.Drawing.Size(182, 21);
			this.cmbUsbDevice.TabIndex = 1;
			// 
			// rbSerial
			// 
			this.rbSerial.AutoSize = true;
			this.rbSerial.Location = new System.Drawing.Point(12, 49);
			this.rbSerial.Name = "rbSerial";
			this.rbSerial.Size = new System.Drawing.Size(74, 17);
			this.rbSerial.TabIndex = 2;
			this.rbSerial.Text = "COM-порт";
			this.rbSerial.UseVisualStyleBackColor = true;
			this.rbSerial.CheckedChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// cmbPortName
			// 
			this.cmbPortName.FormattingEnabled = true;
			this.cmbPortName.Location = new System.Drawing.Point(100, 47);
			this.cmbPortName.Name = "cmbPortName";
			this.cmbPortName.Size = new System.Drawing.Size(80, 21);
			this.cmbPortName.TabIndex = 3;
			this.cmbPortName.TextChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// cmbServiceBaudRate
			// 
			this.cmbServiceBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbServiceBaudRate.FormattingEnabled = true;
			this.cmbServiceBaudRate.Location = new System.Drawing.Point(186, 47);
			this.cmbServiceBaudRate.Name = "cmbServiceBaudRate";
			this.cmbServiceBaudRate.Size = new System.Drawing.Size(96, 21);
			this.cmbServiceBaudRate.TabIndex = 4;
			this.cmbServiceBaudRate.SelectedIndexChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// rbEthernet
			// 
			this.rbEthernet.AutoSize = true;
			this.rbEthernet.Location = new System.Drawing.Point(12, 76);
			this.rbEthernet.Name = "rbEthernet";
			this.rbEthernet.Size = new System.Drawing.Size(65, 17);
			this.rbEthernet.TabIndex = 5;
			this.rbEthernet.Text = "Ethernet";
			this.rbEthernet.UseVisualStyleBackColor = true;
			this.rbEthernet.CheckedChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// tbIPAddress
			// 
			this.tbIPAddress.Location = new System.Drawing.Point(100, 74);
			this.tbIPAddress.Name = "tbIPAddress";
			this.tbIPAddress.Size = new System.Drawing.Size(100, 20);
			this.tbIPAddress.TabIndex = 6;
			this.tbIPAddress.TextChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// nudAsduAddress
			// 
			this.nudAsduAddress.Location = new System.Drawing.Point(244, 74);
			this.nudAsduAddress.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudAsduAddress.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudAsduAddress.Name = "nudAsduAddress";
			this.nudAsduAddress.Size = new System.Drawing.Size(38, 20);
			this.nudAsduAddress.TabIndex = 7;
			this.nudAsduAddress.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudAsduAddress.ValueChanged += new System.EventHandler(this.OnConnectionChanged);
			// 
			// btnConnect
			// 
			this.btnConnect.Location = new System.Drawing.Point(100, 102);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.Size = new System.Drawing.Size(88, 24);
			this.btnConnect.TabIndex = 8;
			this.btnConnect.Text = "Подключить";
			this.btnConnect.UseVisualStyleBackColor = true;
			this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// btnDisconnect
			// 
			this.btnDisconnect.Location = new System.Drawing.Point(194, 102);
			this.btnDisconnect.Name = "btnDisconnect";
			this.btnDisconnect.Size = new System.Drawing.Size(88, 24);
			this.btnDisconnect.TabIndex = 9;
			this.btnDisconnect.Text = "Отключить";
			this.btnDisconnect.UseVisualStyleBackColor = true;
			this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
			// 
			// lSerialNumber
			// 
			this.lSerialNumber.AutoSize = true;
			this.lSerialNumber.Location = new System.Drawing.Point(10, 138);
			this.lSerialNumber.Name = "lSerialNumber";
			this.lSerialNumber.Size = new System.Drawing.Size(97, 13);
			this.lSerialNumber.TabIndex = 0;
			this.lSerialNumber.Text = "Серийный номер:";
			// 
			// lBoardVersion
			// 
			this.lBoardVersion.AutoSize = true;
			this.lBoardVersion.Location = new System.Drawing.Point(10, 160);
			this.lBoardVersion.Name = "lBoardVersion";
			this.lBoardVersion.Size = new System.Drawing.Size(80, 13);
			this.lBoardVersion.TabIndex = 0;
			this.lBoardVersion.Text = "Версия платы:";
			// 
			// gbConfiguration
			// 
			this.gbConfiguration.Controls.Add(this.lCoefficients);
			this.gbConfiguration.Controls.Add(this.lResolution);
			this.gbConfiguration.Controls.Add(this.btnCoefficients);
			this.gbConfiguration.Controls.Add(lAddressHeader);
			this.gbConfiguration.Controls.Add(lBaudRateHeader);
			this.gbConfiguration.Controls.Add(lProtocolHeader);
			this.gbConfiguration.Controls.Add(lPort1);
			this.gbConfiguration.Controls.Add(this.nudPort1Address);
			this.gbConfiguration.Controls.Add(this.cmbPort1BaudRate);
			this.gbConfiguration.Controls.Add(this.cmbPort1Protocol);
			this.gbConfiguration.Controls.Add(this.btnWritePort1);
			this.gbConfiguration.Controls.Add(lPort2);
			this.gbConfiguration.Controls.Add(this.nudPort2Address);
			this.gbConfiguration.Controls.Add(this.cmbPort2BaudRate);
			this.gbConfiguration.Controls.Add(this.cmbPort2Protocol);
			this.gbConfiguration.Controls.Add(this.btnWritePort2);
			this.gbConfiguration.Controls.Add(this.btnReset);
			this.gbConfiguration.Location = new System.Drawing.Point(10, 224);
			this.gbConfiguration.Name = "gbConfiguration";
			this.gbConfiguration.Size = new System.Drawing.Size(295, 202);
			this.gbConfiguration.TabIndex = 2;
			this.gbConfiguration.TabStop = false;
			this.gbConfiguration.Text = "Конфигурация прибора";
			// 
			// lCoefficients
			// 
			this.lCoefficients.AutoSize = true;
			this.lCoefficients.Location = new System.Drawing.Point(10, 22);
			this.lCoefficients.Name = "lCoefficients";
			this.lCoefficients.Size = new System.Drawing.Size(80, 13);
			this.lCoefficients.TabIndex = 0;
			this.lCoefficients.Text = "Коэффициенты:";
			// 
			// lResolution
			// 
			this.lResolution.AutoSize = true;
			this.lResolution.Location = new System.Drawing.Point(10, 42);
			this.lResolution.Name = "lResolution";
			this.lResolution.Size = new System.Drawing.Size(53, 13);
			this.lResolution.TabIndex = 0;
			this.lResolution.Text = "Номинал:";
			// 
			// btnCoefficients
			// 
			this.btnCoefficients.Location = new System.Drawing.Point(10, 168);
			this.btnCoefficients.Name = "btnCoefficients";
			this.btnCoefficients.Size = new System.Drawing.Size(133, 24);
			this.btnCoefficients.TabIndex = 9;
			this.btnCoefficients.Text = "Коэффициенты...";
			this.btnCoefficients.UseVisualStyleBackColor = true;
			this.btnCoefficients.Click += new System.EventHandler(this.btnCoefficients_Click);
			// 
			// nudPort1Address
			// 
			this.nudPort1Address.Location = new System.Drawing.Point(58, 82);
			this.nudPort1Address.Maximum = new decimal(new int[] {
			253,
			0,
			0,
			0});
			this.nudPort1Address.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudPort1Address.Name = "nudPort1Address";
			this.nudPort1Address.Size = new System.Drawing.Size(46, 20);
			this.nudPort1Address.TabIndex = 1;
			this.nudPort1Address.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// cmbPort1BaudRate
			// 
			this.cmbPort1BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPort1BaudRate.FormattingEnabled = true;
			this.cmbPort1BaudRate.Location = new System.Drawing.Point(110, 82);
			this.cmbPort1BaudRate.Name = "cmbPort1BaudRate";
			this.cmbPort1BaudRate.Size = new System.Drawing.Size(72, 21);
			this.cmbPort1BaudRate.TabIndex = 2;
			// 
			// cmbPort1Protocol
			// 
			this.cmbPort1Protocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPort1Protocol.FormattingEnabled = true;
			this.cmbPort1Protocol.Location = new System.Drawing.Point(190, 82);
			this.cmbPort1Protocol.Name = "cmbPort1Protocol";
			this.cmbPort1Protocol.Size = new System.Drawing.Size(92, 21);
			this.cmbPort1Protocol.TabIndex = 3;
			// 
			// btnWritePort1
			// 
			this.btnWritePort1.Location = new System.Drawing.Point(10, 138);
			this.btnWritePort1.Name = "btnWritePort1";
			this.btnWritePort1.Size = new System.Drawing.Size(133, 24);
			this.btnWritePort1.TabIndex = 7;
			this.btnWritePort1.Text = "Записать порт 1";
			this.btnWritePort1.UseVisualStyleBackColor = true;
			this.btnWritePort1.Click += new System.EventHandler(this.btnWritePort1_Click);
			// 
			// nudPort2Address
			// 
			this.nudPort2Address.Location = new System.Drawing.Point(58, 109);
			this.nudPort2Address.Maximum = new decimal(new int[] {
			253,
			0,
			0,
			0});
			this.nudPort2Address.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudPort2Address.Name = "nudPort2Address";
			this.nudPort2Address.Size = new System.Drawing.Size(46, 20);
			this.nudPort2Address.TabIndex = 4;
			this.nudPort2Address.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// cmbPort2BaudRate
			// 
			this.cmbPort2BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPort2BaudRate.FormattingEnabled = true;
			this.cmbPort2BaudRate.Location = new System.Drawing.Point(110, 109);
			this.cmbPort2BaudRate.Name = "cmbPort2BaudRate";
			this.cmbPort2BaudRate.Size = new System.Drawing.Size(72, 21);
			this.cmbPort2BaudRate.TabIndex = 5;
			// 
			// cmbPort2Protocol
			// 
			this.cmbPort2Protocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPort2Protocol.FormattingEnabled = true;
			this.cmbPort2Protocol.Location = new System.Drawing.Point(190, 109);
			this.cmbPort2Protocol.Name = "cmbPort2Protocol";
			this.cmbPort2Protocol.Size = new System.Drawing.Size(92, 21);
			this.cmbPort2Protocol.TabIndex = 6;
			// 
			// btnWritePort2
			// 
			this.btnWritePort2.Location = new System.Drawing.Point(149, 138);
			this.btnWritePort2.Name = "btnWritePort2";
			this.btnWritePort2.Size = new System.Drawing.Size(133, 24);
			this.btnWritePort2.TabIndex = 8;
			this.btnWritePort2.Text = "Записать порт 2";
			this.btnWritePort2.UseVisualStyleBackColor = true;
			this.btnWritePort2.Click += new System.EventHandler(this.btnWritePort2_Click);
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(149, 168);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(133, 24);
			this.btnReset.TabIndex = 10;
			this.btnReset.Text = "Перезагрузить";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// gbExtraSettings
			// 
			this.gbExtraSettings.Controls.Add(this.btnRead);
			this.gbExtraSettings.Controls.Add(this.btnWrite);
			this.gbExtraSettings.Controls.Add(this.progressBar);
			this.gbExtraSettings.Controls.Add(this.lExtraSettings);
			this.gbExtraSettings.Controls.Add(this.btnClientSettings);
			this.gbExtraSettings.Controls.Add(this.btnAlgorithmSettings);
			this.gbExtraSettings.Location = new System.Drawing.Point(10, 432);
			this.gbExtraSettings.Name = "gbExtraSettings";
			this.gbExtraSettings.Size = new System.Drawing.Size(295, 140);
			this.gbExtraSettings.TabIndex = 3;
			this.gbExtraSettings.TabStop = false;
			this.gbExtraSettings.Text = "Дополнительные настройки";
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(10, 20);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(133, 24);
			this.btnRead.TabIndex = 0;
			this.btnRead.Text = "Прочитать";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point(149, 20);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(133, 24);
			this.btnWrite.TabIndex = 1;
			this.btnWrite.Text = "Записать";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(10, 52);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(272, 16);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 0;
			// 
			// lExtraSettings
			// 
			this.lExtraSettings.AutoSize = true;
			this.lExtraSettings.Location = new System.Drawing.Point(10, 78);
			this.lExtraSettings.Name = "lExtraSettings";
			this.lExtraSettings.Size = new System.Drawing.Size(132, 13);
			this.lExtraSettings.TabIndex = 0;
			this.lExtraSettings.Text = "Настройки не загружены";
			// 
			// btnClientSettings
			// 
			this.btnClientSettings.Location = new System.Drawing.Point(10, 102);
			this.btnClientSettings.Name = "btnClientSettings";
			this.btnClientSettings.Size = new System.Drawing.Size(133, 24);
			this.btnClientSettings.TabIndex = 2;
			this.btnClientSettings.Text = "Настройка Ethernet...";
			this.btnClientSettings.UseVisualStyleBackColor = true;
			this.btnClientSettings.Click += new System.EventHandler(this.btnClientSettings_Click);
			// 
			// btnAlgorithmSettings
			// 
			this.btnAlgorithmSettings.Location = new System.Drawing.Point(149, 102);
			this.btnAlgorithmSettings.Name = "btnAlgorithmSettings";
			this.btnAlgorithmSettings.Size = new System.Drawing.Size(133, 24);
			this.btnAlgorithmSettings.TabIndex = 3;
			this.btnAlgorithmSettings.Text = "Алгоритмы опроса...";
			this.btnAlgorithmSettings.UseVisualStyleBackColor = true;
			this.btnAlgorithmSettings.Click += new System.EventHandler(this.btnAlgorithmSettings_Click);
			// 
			// lStatus
			// 
			this.lStatus.Location = new System.Drawing.Point(13, 580);
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(290, 50);
			this.lStatus.TabIndex = 0;
			// 
			// ExtraSettingsPanel
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.chbEnabled);
			this.Controls.Add(this.gbService);
			this.Controls.Add(this.gbConfiguration);
			this.Controls.Add(this.gbExtraSettings);
			this.Controls.Add(this.lStatus);
			this.Name = "ExtraSettingsPanel";
			this.Size = new System.Drawing.Size(313, 640);
			this.Load += new System.EventHandler(this.ExtraSettingsPanel_Load);
			this.gbService.ResumeLayout(false);
			this.gbService.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAsduAddress)).EndInit();
			this.gbConfiguration.ResumeLayout(false);
			this.gbConfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPort1Address)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPort2Address)).EndInit();
			this.gbExtraSettings.ResumeLayout(false);
			this.gbExtraSettings.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.CheckBox chbEnabled;
		private System.Windows.Forms.GroupBox gbService;
		private System.Windows.Forms.RadioButton rbUsb;
		private System.Windows.Forms.ComboBox cmbUsbDevice;
		private System.Windows.Forms.RadioButton rbSerial;
		private System.Windows.Forms.ComboBox cmbPortName;
		private System.Windows.Forms.ComboBox cmbServiceBaudRate;
		private System.Windows.Forms.RadioButton rbEthernet;
		private SolvoZa.IPAddressTextBox tbIPAddress;
		private System.Windows.Forms.NumericUpDown nudAsduAddress;
		private System.Windows.Forms.Button btnConnect;
		private System.Windows.Forms.Button btnDisconnect;
		private System.Windows.Forms.Label lSerialNumber;
		private System.Windows.Forms.Label lBoardVersion;
		private System.Windows.Forms.GroupBox gbConfiguration;
		private System.Windows.Forms.Label lCoefficients;
		private System.Windows.Forms.Label lResolution;
		private System.Windows.Forms.Button btnCoefficients;
		private System.Windows.Forms.NumericUpDown nudPort1Address;
		private System.Windows.Forms.ComboBox cmbPort1BaudRate;
		private System.Windows.Forms.ComboBox cmbPort1Protocol;
		private System.Windows.Forms.Button btnWritePort1;
		private System.Windows.Forms.NumericUpDown nudPort2Address;
		private System.Windows.Forms.ComboBox cmbPort2BaudRate;
		private System.Windows.Forms.ComboBox cmbPort2Protocol;
		private System.Windows.Forms.Button btnWritePort2;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.GroupBox gbExtraSettings;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label lExtraSettings;
		private System.Windows.Forms.Button btnClientSettings;
		private System.Windows.Forms.Button btnAlgorithmSettings;
		private System.Windows.Forms.Label lStatus;
	}
}
