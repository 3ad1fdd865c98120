namespace EnipConfigurator
{
	partial class ClientSettingsDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientSettingsDialog));
			this.gbGlobalSettings = new System.Windows.Forms.GroupBox();
			this.rbUseLocalTimeSynchronization = new System.Windows.Forms.RadioButton();
			this.rbUseStandardTimeSynchronization = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbUseLocalTime = new System.Windows.Forms.RadioButton();
			this.rbUseStandardTime = new System.Windows.Forms.RadioButton();
			this.gbSettingsByClient = new System.Windows.Forms.GroupBox();
			this.lBroadcastIpAddress = new System.Windows.Forms.Label();
			this.cmbProtocol = new System.Windows.Forms.ComboBox();
			this.nudAsduAddress = new System.Windows.Forms.NumericUpDown();
			this.lProtocol = new System.Windows.Forms.Label();
			this.lAsduAddress = new System.Windows.Forms.Label();
			this.lIpAddress = new System.Windows.Forms.Label();
			this.tbIPAddress = new SolvoZa.IPAddressTextBox();
			this.chbAllowRemoteControl = new System.Windows.Forms.CheckBox();
			this.chbAllowSynchronization = new System.Windows.Forms.CheckBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lbClientIP = new System.Windows.Forms.ListBox();
			this.chbEnableEthernetPortReservation = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.nudT3 = new System.Windows.Forms.NumericUpDown();
			this.lT3 = new System.Windows.Forms.Label();
			this.nudT2 = new System.Windows.Forms.NumericUpDown();
			this.lT2 = new System.Windows.Forms.Label();
			this.nudT1 = new System.Windows.Forms.NumericUpDown();
			this.lT1 = new System.Windows.Forms.Label();
			this.nudK = new System.Windows.Forms.NumericUpDown();
			this.nudW = new System.Windows.Forms.NumericUpDown();
			this.lK = new System.Windows.Forms.Label();
			this.lW = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.nudTcpMtu = new System.Windows.Forms.NumericUpDown();
			this.lTcpMtu = new System.Windows.Forms.Label();
			this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.gbGlobalSettings.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbSettingsByClient.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAsduAddress)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudT3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudT2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudT1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudW)).BeginInit();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTcpMtu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// gbGlobalSettings
			// 
			this.gbGlobalSettings.Controls.Add(this.rbUseLocalTimeSynchronization);
			this.gbGlobalSettings.Controls.Add(this.rbUseStandardTimeSynchronization);
			this.gbGlobalSettings.Location = new System.Drawing.Point(8, 9);
			this.gbGlobalSettings.Name = "gbGlobalSettings";
			this.gbGlobalSettings.Size = new System.Drawing.Size(361, 101);
			this.gbGlobalSettings.TabIndex = 0;
			this.gbGlobalSettings.TabStop = false;
			this.gbGlobalSettings.Text = "Бит летнего времени";
			// 
			// rbUseLocalTimeSynchronization
			// 
			this.rbUseLocalTimeSynchronization.Location = new System.Drawing.Point(23, 58);
			this.rbUseLocalTimeSynchronization.Name = "rbUseLocalTimeSynchronization";
			this.rbUseLocalTimeSynchronization.Size = new System.Drawing.Size(307, 32);
			this.rbUseLocalTimeSynchronization.TabIndex = 1;
			this.rbUseLocalTimeSynchronization.Text = "Синхронизация локальным временем\r\n(бит летнего времени SU не используется)";
			this.rbUseLocalTimeSynchronization.UseVisualStyleBackColor = true;
			// 
			// rbUseStandardTimeSynchronization
			// 
			this.rbUseStandardTimeSynchronization.Checked = true;
			this.rbUseStandardTimeSynchronization.Location = new System.Drawing.Point(23, 20);
			this.rbUseStandardTimeSynchronization.Name = "rbUseStandardTimeSynchronization";
			this.rbUseStandardTimeSynchronization.Size = new System.Drawing.Size(307, 32);
			this.rbUseStandardTimeSynchronization.TabIndex = 0;
			this.rbUseStandardTimeSynchronization.TabStop = true;
			this.rbUseStandardTimeSynchronization.Text = "Синхронизация согласно МЭК 104\r\n(используется бит летнего времени SU)\r\n";
			this.rbUseStandardTimeSynchronization.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbUseLocalTime);
			this.groupBox1.Controls.Add(this.rbUseStandardTime);
			this.groupBox1.Location = new System.Drawing.Point(8, 116);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(361, 77);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Формат метки времени";
			// 
			// rbUseLocalTime
			// 
			this.rbUseLocalTime.AutoSize = true;
			this.rbUseLocalTime.Checked = true;
			this.rbUseLocalTime.Location = new System.Drawing.Point(23, 24);
			this.rbUseLocalTime.Name = "rbUseLocalTime";
			this.rbUseLocalTime.Size = new System.Drawing.Size(307, 17);
			this.rbUseLocalTime.TabIndex = 0;
			this.rbUseLocalTime.TabStop = true;
			this.rbUseLocalTime.Text = "Локальное время (с учетом перехода на летнее время)";
			this.rbUseLocalTime.UseVisualStyleBackColor = true;
			// 
			// rbUseStandardTime
			// 
			this.rbUseStandardTime.AutoSize = true;
			this.rbUseStandardTime.Location = new System.Drawing.Point(23, 47);
			this.rbUseStandardTime.Name = "rbUseStandardTime";
			this.rbUseStandardTime.Size = new System.Drawing.Size(99, 17);
			this.rbUseStandardTime.TabIndex = 1;
			this.rbUseStandardTime.Text = "Зимнее время";
			this.rbUseStandardTime.UseVisualStyleBackColor = true;
			// 
			// gbSettingsByClient
			// 
			this.gbSettingsByClient.Controls.Add(this.lBroadcastIpAddress);
			this.gbSettingsByClient.Controls.Add(this.cmbProtocol);
			this.gbSettingsByClient.Controls.Add(this.nudAsduAddress);
			this.gbSettingsByClient.Controls.Add(this.lProtocol);
			this.gbSettingsByClient.Controls.Add(this.lAsduAddress);
			this.gbSettingsByClient.Controls.Add(this.lIpAddress);
			this.gbSettingsByClient.Controls.Add(this.tbIPAddress);
			this.gbSettingsByClient.Controls.Add(this.chbAllowRemoteControl);
			this.gbSettingsByClient.Controls.Add(this.chbAllowSynchronization);
			this.gbSettingsByClient.Location = new System.Drawing.Point(132, 3);
			this.gbSettingsByClient.Name = "gbSettingsByClient";
			this.gbSettingsByClient.Size = new System.Drawing.Size(235, 201);
			this.gbSettingsByClient.TabIndex = 1;
			this.gbSettingsByClient.TabStop = false;
			this.gbSettingsByClient.Text = "Параметры клиента";
			// 
			// lBroadcastIpAddress
			// 
			this.lBroadcastIpAddress.Location = new System.Drawing.Point(26, 47);
			this.lBroadcastIpAddress.Name = "lBroadcastIpAddress";
			this.lBroadcastIpAddress.Size = new System.Drawing.Size(195, 38);
			this.lBroadcastIpAddress.TabIndex = 0;
			this.lBroadcastIpAddress.Text = "Для подключения с произвольного IP-адреса введите 255.255.255.255";
			// 
			// cmbProtocol
			// 
			this.cmbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbProtocol.FormattingEnabled = true;
			this.cmbProtocol.Location = new System.Drawing.Point(90, 115);
			this.cmbProtocol.Name = "cmbProtocol";
			this.cmbProtocol.Size = new System.Drawing.Size(131, 21);
			this.cmbProtocol.TabIndex = 2;
			this.cmbProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbProtocol_SelectedIndexChanged);
			// 
			// nudAsduAddress
			// 
			this.nudAsduAddress.Location = new System.Drawing.Point(90, 88);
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
			this.nudAsduAddress.Size = new System.Drawing.Size(131, 20);
			this.nudAsduAddress.TabIndex = 1;
			this.nudAsduAddress.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lProtocol
			// 
			this.lProtocol.AutoSize = true;
			this.lProtocol.Location = new System.Drawing.Point(13, 118);
			this.lProtocol.Name = "lProtocol";
			this.lProtocol.Size = new System.Drawing.Size(56, 13);
			this.lProtocol.TabIndex = 0;
			this.lProtocol.Text = "Протокол";
			// 
			// lAsduAddress
			// 
			this.lAsduAddress.AutoSize = true;
			this.lAsduAddress.Location = new System.Drawing.Point(13, 90);
			this.lAsduAddress.Name = "lAsduAddress";
			this.lAsduAddress.Size = new System.Drawing.Size(71, 13);
			this.lAsduAddress.TabIndex = 0;
			this.lAsduAddress.Text = "Адрес ASDU";
			// 
			// lIpAddress
			// 
			this.lIpAddress.AutoSize = true;
			this.lIpAddress.Location = new System.Drawing.Point(13, 27);
			this.lIpAddress.Name = "lIpAddress";
			this.lIpAddress.Size = new System.Drawing.Size(50, 13);
			this.lIpAddress.TabIndex = 0;
			this.lIpAddress.Text = "IP-адрес";
			// 
			// tbIPAddress
			// 
			this.tbIPAddress.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbIPAddress.IPAddress")));
			this.tbIPAddress.Location = new System.Drawing.Point(90, 24);
			this.tbIPAddress.Name = "tbIPAddress";
			this.tbIPAddress.Size = new System.Drawing.Size(131, 20);
			this.tbIPAddress.TabIndex = 0;
			this.tbIPAddress.Text = "172.17.0.1";
			// 
			// chbAllowRemoteControl
			// 
			this.chbAllowRemoteControl.AutoSize = true;
			this.chbAllowRemoteControl.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chbAllowRemoteControl.Location = new System.Drawing.Point(16, 169);
			this.chbAllowRemoteControl.Name = "chbAllowRemoteControl";
			this.chbAllowRemoteControl.Size = new System.Drawing.Size(167, 17);
			this.chbAllowRemoteControl.TabIndex = 4;
			this.chbAllowRemoteControl.Text = "Разрешить телеуправление";
			this.chbAllowRemoteControl.UseVisualStyleBackColor = true;
			this.chbAllowRemoteControl.CheckedChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// chbAllowSynchronization
			// 
			this.chbAllowSynchronization.AutoSize = true;
			this.chbAllowSynchronization.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chbAllowSynchronization.Location = new System.Drawing.Point(16, 146);
			this.chbAllowSynchronization.Name = "chbAllowSynchronization";
			this.chbAllowSynchronization.Size = new System.Drawing.Size(164, 17);
			this.chbAllowSynchronization.TabIndex = 3;
			this.chbAllowSynchronization.Text = "Разрешить синхронизацию";
			this.chbAllowSynchronization.UseVisualStyleBackColor = true;
			this.chbAllowSynchronization.CheckedChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(191, 258);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(88, 24);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "ОК";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(284, 258);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// lbClientIP
			// 
			this.lbClientIP.FormattingEnabled = true;
			this.lbClientIP.IntegralHeight = false;
			this.lbClientIP.Location = new System.Drawing.Point(6, 6);
			this.lbClientIP.Name = "lbClientIP";
			this.lbClientIP.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbClientIP.Size = new System.Drawing.Size(120, 198);
			this.lbClientIP.TabIndex = 0;
			this.lbClientIP.SelectedIndexChanged += new System.EventHandler(this.lbClientIP_SelectedIndexChanged);
			// 
			// chbEnableEthernetPortReservation
			// 
			this.chbEnableEthernetPortReservation.AutoSize = true;
			this.chbEnableEthernetPortReservation.Location = new System.Drawing.Point(13, 67);
			this.chbEnableEthernetPortReservation.Name = "chbEnableEthernetPortReservation";
			this.chbEnableEthernetPortReservation.Size = new System.Drawing.Size(124, 17);
			this.chbEnableEthernetPortReservation.TabIndex = 1;
			this.chbEnableEthernetPortReservation.Text = "Резервирование IP";
			this.chbEnableEthernetPortReservation.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(384, 252);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.gbSettingsByClient);
			this.tabPage1.Controls.Add(this.lbClientIP);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(376, 226);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Клиенты";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.nudT3);
			this.tabPage2.Controls.Add(this.lT3);
			this.tabPage2.Controls.Add(this.nudT2);
			this.tabPage2.Controls.Add(this.lT2);
			this.tabPage2.Controls.Add(this.nudT1);
			this.tabPage2.Controls.Add(this.lT1);
			this.tabPage2.Controls.Add(this.nudK);
			this.tabPage2.Controls.Add(this.nudW);
			this.tabPage2.Controls.Add(this.lK);
			this.tabPage2.Controls.Add(this.lW);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(376, 226);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "МЭК 104";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// nudT3
			// 
			this.nudT3.Location = new System.Drawing.Point(85, 122);
			this.nudT3.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudT3.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudT3.Name = "nudT3";
			this.nudT3.Size = new System.Drawing.Size(120, 20);
			this.nudT3.TabIndex = 4;
			this.nudT3.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lT3
			// 
			this.lT3.AutoSize = true;
			this.lT3.Location = new System.Drawing.Point(11, 124);
			this.lT3.Name = "lT3";
			this.lT3.Size = new System.Drawing.Size(28, 13);
			this.lT3.TabIndex = 0;
			this.lT3.Text = "t3, с";
			// 
			// nudT2
			// 
			this.nudT2.Location = new System.Drawing.Point(85, 96);
			this.nudT2.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudT2.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudT2.Name = "nudT2";
			this.nudT2.Size = new System.Drawing.Size(120, 20);
			this.nudT2.TabIndex = 3;
			this.nudT2.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lT2
			// 
			this.lT2.AutoSize = true;
			this.lT2.Location = new System.Drawing.Point(11, 98);
			this.lT2.Name = "lT2";
			this.lT2.Size = new System.Drawing.Size(28, 13);
			this.lT2.TabIndex = 0;
			this.lT2.Text = "t2, с";
			// 
			// nudT1
			// 
			this.nudT1.Location = new System.Drawing.Point(85, 70);
			this.nudT1.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudT1.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudT1.Name = "nudT1";
			this.nudT1.Size = new System.Drawing.Size(120, 20);
			this.nudT1.TabIndex = 2;
			this.nudT1.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lT1
			// 
			this.lT1.AutoSize = true;
			this.lT1.Location = new System.Drawing.Point(11, 72);
			this.lT1.Name = "lT1";
			this.lT1.Size = new System.Drawing.Size(28, 13);
			this.lT1.TabIndex = 0;
			this.lT1.Text = "t1, с";
			// 
			// nudK
			// 
			this.nudK.Location = new System.Drawing.Point(85, 39);
			this.nudK.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudK.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudK.Name = "nudK";
			this.nudK.Size = new System.Drawing.Size(120, 20);
			this.nudK.TabIndex = 1;
			this.nudK.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// nudW
			// 
			this.nudW.Location = new System.Drawing.Point(85, 13);
			this.nudW.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudW.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudW.Name = "nudW";
			this.nudW.Size = new System.Drawing.Size(120, 20);
			this.nudW.TabIndex = 0;
			this.nudW.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lK
			// 
			this.lK.AutoSize = true;
			this.lK.Location = new System.Drawing.Point(11, 41);
			this.lK.Name = "lK";
			this.lK.Size = new System.Drawing.Size(13, 13);
			this.lK.TabIndex = 0;
			this.lK.Text = "k";
			// 
			// lW
			// 
			this.lW.AutoSize = true;
			this.lW.Location = new System.Drawing.Point(11, 15);
			this.lW.Name = "lW";
			this.lW.Size = new System.Drawing.Size(15, 13);
			this.lW.TabIndex = 0;
			this.lW.Text = "w";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.gbGlobalSettings);
			this.tabPage3.Controls.Add(this.groupBox1);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(376, 226);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Синхронизация";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.nudTcpMtu);
			this.tabPage4.Controls.Add(this.lTcpMtu);
			this.tabPage4.Controls.Add(this.chbEnableEthernetPortReservation);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(376, 226);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Прочее";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// nudTcpMtu
			// 
			this.nudTcpMtu.Location = new System.Drawing.Point(85, 13);
			this.nudTcpMtu.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.nudTcpMtu.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudTcpMtu.Name = "nudTcpMtu";
			this.nudTcpMtu.Size = new System.Drawing.Size(120, 20);
			this.nudTcpMtu.TabIndex = 0;
			this.nudTcpMtu.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lTcpMtu
			// 
			this.lTcpMtu.AutoSize = true;
			this.lTcpMtu.Location = new System.Drawing.Point(10, 15);
			this.lTcpMtu.Name = "lTcpMtu";
			this.lTcpMtu.Size = new System.Drawing.Size(55, 13);
			this.lTcpMtu.TabIndex = 0;
			this.lTcpMtu.Text = "TCP MTU";
			// 
			// numericUpDown3
			// 
			this.numericUpDown3.Location = new System.Drawing.Point(0, 0);
			this.numericUpDown3.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericUpDown3.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new System.Drawing.Size(120, 20);
			this.numericUpDown3.TabIndex = 0;
			this.numericUpDown3.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 79);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(14, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "K";
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Location = new System.Drawing.Point(0, 0);
			this.numericUpDown2.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericUpDown2.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(120, 20);
			this.numericUpDown2.TabIndex = 0;
			this.numericUpDown2.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(13, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(14, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "K";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(0, 0);
			this.numericUpDown1.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericUpDown1.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(120, 20);
			this.numericUpDown1.TabIndex = 0;
			this.numericUpDown1.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(14, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "K";
			// 
			// ClientSettingsDialog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 294);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ClientSettingsDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Настройка Ethernet";
			this.gbGlobalSettings.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.gbSettingsByClient.ResumeLayout(false);
			this.gbSettingsByClient.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAsduAddress)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudT3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudT2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudT1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudW)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTcpMtu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.GroupBox gbGlobalSettings;
		private System.Windows.Forms.GroupBox gbSettingsByClient;
		private System.Windows.Forms.CheckBox chbAllowRemoteControl;
		private System.Windows.Forms.CheckBox chbAllowSynchronization;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RadioButton rbUseStandardTimeSynchronization;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbUseLocalTime;
		private System.Windows.Forms.RadioButton rbUseStandardTime;
		private System.Windows.Forms.ListBox lbClientIP;
		private System.Windows.Forms.RadioButton rbUseLocalTimeSynchronization;
		private System.Windows.Forms.NumericUpDown nudAsduAddress;
		private System.Windows.Forms.Label lIpAddress;
		private SolvoZa.IPAddressTextBox tbIPAddress;
		private System.Windows.Forms.Label lAsduAddress;
		private System.Windows.Forms.ComboBox cmbProtocol;
		private System.Windows.Forms.Label lProtocol;
		private System.Windows.Forms.CheckBox chbEnableEthernetPortReservation;
		private System.Windows.Forms.Label lBroadcastIpAddress;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.NumericUpDown nudT3;
		private System.Windows.Forms.Label lT3;
		private System.Windows.Forms.NumericUpDown nudT2;
		private System.Windows.Forms.Label lT2;
		private System.Windows.Forms.NumericUpDown nudT1;
		private System.Windows.Forms.Label lT1;
		private System.Windows.Forms.NumericUpDown nudK;
		private System.Windows.Forms.NumericUpDown nudW;
		private System.Windows.Forms.Label lK;
		private System.Windows.Forms.Label lW;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.NumericUpDown nudTcpMtu;
		private System.Windows.Forms.Label lTcpMtu;
		private System.Windows.Forms.NumericUpDown numericUpDown3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label1;

		#endregion
	}
}
