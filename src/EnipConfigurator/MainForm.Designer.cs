namespace EnipConfigurator
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ContextMenuStrip cmsTreeView;
		private System.Windows.Forms.ToolStripMenuItem cmiRename;
		private System.Windows.Forms.ToolStripMenuItem cmiAddObject;
		private System.Windows.Forms.ToolStripMenuItem cmiAddGroup;
		private System.Windows.Forms.ToolStripMenuItem cmiAddDevice;
		private System.Windows.Forms.ToolStripMenuItem cmiRemoveNode;
		private System.Windows.Forms.ToolStripMenuItem cmiProperties;
		private System.Windows.Forms.ToolStripMenuItem cmiCheckConnection;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem miFile;
		private System.Windows.Forms.ToolStripMenuItem miExit;
		private System.Windows.Forms.ToolStripContentPanel ContentPanel;
		private System.Windows.Forms.ToolStripContainer toolStripContainer;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton btnAddObject;
		private System.Windows.Forms.ToolStripButton btnAddGroup;
		private System.Windows.Forms.ToolStripButton btnAddDevice;
		private System.Windows.Forms.ToolStripButton btnRemoveNode;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ToolStripButton btnOpenFile;
		private System.Windows.Forms.ToolStripButton btnSaveToFile;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.ToolStripMenuItem miOpenFile;
		private System.Windows.Forms.ToolStripMenuItem miSaveToFile;
		private System.Windows.Forms.ToolStripMenuItem miHelp;
		private System.Windows.Forms.ToolStripMenuItem miAbout;
		private System.Windows.Forms.ToolStripMenuItem cmiDeviceSearch;
		private System.Windows.Forms.ToolStripMenuItem cmiGetData;
		private System.Windows.Forms.ToolStripMenuItem cmiFloatValues;
		private System.Windows.Forms.ToolStripMenuItem cmiSetDateTime;
		private System.Windows.Forms.ToolStripMenuItem miNew;
		private System.Windows.Forms.ToolStripButton btnNew;
		private System.Windows.Forms.ToolStripMenuItem cmiWatchValuesChange;
		private System.Windows.Forms.ToolStripMenuItem cmiWriteCoefficients;
		private System.Windows.Forms.ContextMenuStrip cmsDataGridView;
		private System.Windows.Forms.ToolStripMenuItem cmiDiscreteControl;
		private SolvoZa.EsTabControl tabControl;
		private System.Windows.Forms.TabPage tpConfiguration;
		private System.Windows.Forms.Label lName;
		private System.Windows.Forms.TabPage tpMeasurementData;
		private SolvoZa.EsDataGridView dgvMeasurements;
		private System.Windows.Forms.Panel pAveragedData;
		private System.Windows.Forms.CheckBox chbAveragedData;
		private System.Windows.Forms.TabPage tpFirstHarmonicData;
		private SolvoZa.EsDataGridView dgvFirstHarmonics;
		private System.Windows.Forms.TabPage tpDiscretes;
		private SolvoZa.EsDataGridView dgvDiscretes;
		private System.Windows.Forms.Panel pTitle;
		private System.Windows.Forms.GroupBox gbBaudRate;
		private System.Windows.Forms.Button btnApplyBaudRateToGroup;
		private System.Windows.Forms.Button btnApplyBaudRateToDevice;
		private System.Windows.Forms.ComboBox cmbBaudRate;
		private System.Windows.Forms.Label lBaudRateValue;
		private System.Windows.Forms.GroupBox gbAdditional;
		private System.Windows.Forms.Button btnConfigureModbus;
		private System.Windows.Forms.Button btnToggleProtocol;
		private System.Windows.Forms.GroupBox gbAddress;
		private System.Windows.Forms.NumericUpDown nudAddress;
		private System.Windows.Forms.Button btnApplyAddress;
		private System.Windows.Forms.Label lAddressValue;
		private System.Windows.Forms.Button btnFT3Specials;
		private System.Windows.Forms.ToolStripStatusLabel lModelName;
		private System.Windows.Forms.ToolStripStatusLabel lSerialNumber;
		private System.Windows.Forms.ToolStripMenuItem cmiStopPeriodicalModbus;
		private ExtraSettingsPanel pExtra;
		private System.Windows.Forms.TabPage tpGraphs;
		private System.Windows.Forms.TableLayoutPanel tlpGraph;
		private GraphPanel gpCurrent;
		private GraphPanel gpReactivePower;
		private GraphPanel gpActivePower;
		private GraphPanel gpVoltage;
		private System.Windows.Forms.TabPage tpDiagram;
		private DiagramPanel pDiagram;
		private SolvoZa.StatusLabel lStatus;
		private System.Windows.Forms.ToolStripStatusLabel lFirmwareVersion;
		private System.Windows.Forms.Panel pConfiguration;
		private System.Windows.Forms.ToolStripMenuItem cmiResetEnergyCounters;
		private System.Windows.Forms.Button btnPort2Protocol;
		private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator;
			System.Windows.Forms.ToolStripSeparator miSeparator1;
			System.Windows.Forms.Label lBaudRate;
			System.Windows.Forms.Label lBaudRateNewValue;
			System.Windows.Forms.Label lAddress;
			System.Windows.Forms.Label lAddressNewValue;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.cmsTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmiAddObject = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiAddGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiAddDevice = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiDeviceSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiGetData = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiWatchValuesChange = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiSetDateTime = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiDiscreteControl = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiResetEnergyCounters = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiFloatValues = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiWriteCoefficients = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiRename = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiRemoveNode = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiCheckConnection = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.miFile = new System.Windows.Forms.ToolStripMenuItem();
			this.miNew = new System.Windows.Forms.ToolStripMenuItem();
			this.miOpenFile = new System.Windows.Forms.ToolStripMenuItem();
			this.miSaveToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.miExit = new System.Windows.Forms.ToolStripMenuItem();
			this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.btnNew = new System.Windows.Forms.ToolStripButton();
			this.btnOpenFile = new System.Windows.Forms.ToolStripButton();
			this.btnSaveToFile = new System.Windows.Forms.ToolStripButton();
			this.btnAddObject = new System.Windows.Forms.ToolStripButton();
			this.btnAddGroup = new System.Windows.Forms.ToolStripButton();
			this.btnAddDevice = new System.Windows.Forms.ToolStripButton();
			this.btnRemoveNode = new System.Windows.Forms.ToolStripButton();
			this.cmsDataGridView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmiStopPeriodicalModbus = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.lStatus = new SolvoZa.StatusLabel();
			this.lModelName = new System.Windows.Forms.ToolStripStatusLabel();
			this.lFirmwareVersion = new System.Windows.Forms.ToolStripStatusLabel();
			this.lSerialNumber = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.treeView = new System.Windows.Forms.TreeView();
			this.tabControl = new SolvoZa.EsTabControl();
			this.tpConfiguration = new System.Windows.Forms.TabPage();
			this.pExtra = new ExtraSettingsPanel();
			this.pConfiguration = new System.Windows.Forms.Panel();
			this.gbBaudRate = new System.Windows.Forms.GroupBox();
			this.btnApplyBaudRateToGroup = new System.Windows.Forms.Button();
			this.btnApplyBaudRateToDevice = new System.Windows.Forms.Button();
			this.cmbBaudRate = new System.Windows.Forms.ComboBox();
			this.lBaudRateValue = new System.Windows.Forms.Label();
			this.gbAdditional = new System.Windows.Forms.GroupBox();
			this.btnFT3Specials = new System.Windows.Forms.Button();
			this.btnConfigureModbus = new System.Windows.Forms.Button();
			this.btnPort2Protocol = new System.Windows.Forms.Button();
			this.btnToggleProtocol = new System.Windows.Forms.Button();
			this.gbAddress = new System.Windows.Forms.GroupBox();
			this.nudAddress = new System.Windows.Forms.NumericUpDown();
			this.btnApplyAddress = new System.Windows.Forms.Button();
			this.lAddressValue = new System.Windows.Forms.Label();
			this.pTitle = new System.Windows.Forms.Panel();
			this.lName = new System.Windows.Forms.Label();
			this.tpMeasurementData = new System.Windows.Forms.TabPage();
			this.dgvMeasurements = new SolvoZa.EsDataGridView();
			this.pAveragedData = new System.Windows.Forms.Panel();
			this.chbAveragedData = new System.Windows.Forms.CheckBox();
			this.tpFirstHarmonicData = new System.Windows.Forms.TabPage();
			this.dgvFirstHarmonics = new SolvoZa.EsDataGridView();
			this.tpDiscretes = new System.Windows.Forms.TabPage();
			this.dgvDiscretes = new SolvoZa.EsDataGridView();
			this.tpGraphs = new System.Windows.Forms.TabPage();
			this.tlpGraph = new System.Windows.Forms.TableLayoutPanel();
			this.gpReactivePower = new GraphPanel();
			this.gpActivePower = new GraphPanel();
			this.gpVoltage = new GraphPanel();
			this.gpCurrent = new GraphPanel();
			this.tpDiagram = new System.Windows.Forms.TabPage();
			this.pDiagram = new DiagramPanel();
			toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			miSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			lBaudRate = new System.Windows.Forms.Label();
			lBaudRateNewValue = new System.Windows.Forms.Label();
			lAddress = new System.Windows.Forms.Label();
			lAddressNewValue = new System.Windows.Forms.Label();
			this.cmsTreeView.SuspendLayout();
			this.menuStrip.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tpConfiguration.SuspendLayout();
			this.pConfiguration.SuspendLayout();
			this.gbBaudRate.SuspendLayout();
			this.gbAdditional.SuspendLayout();
			this.gbAddress.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
			this.pTitle.SuspendLayout();
			this.tpMeasurementData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvMeasurements)).BeginInit();
			this.pAveragedData.SuspendLayout();
			this.tpFirstHarmonicData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvFirstHarmonics)).BeginInit();
			this.tpDiscretes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDiscretes)).BeginInit();
			this.tpGraphs.SuspendLayout();
			this.tlpGraph.SuspendLayout();
			this.tpDiagram.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripSeparator
			// 
			toolStripSeparator.Name = "toolStripSeparator";
			toolStripSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// miSeparator1
			// 
			miSeparator1.Name = "miSeparator1";
			miSeparator1.Size = new System.Drawing.Size(159, 6);
			// 
			// lBaudRate
			// 
			lBaudRate.AutoSize = true;
			lBaudRate.Location = new System.Drawing.Point(19, 26);
			lBaudRate.Name = "lBaudRate";
			lBaudRate.Size = new System.Drawing.Size(102, 13);
			lBaudRate.TabIndex = 0;
			lBaudRate.Text = "Текущее значение";
			// 
			// lBaudRateNewValue
			// 
			lBaudRateNewValue.AutoSize = true;
			lBaudRateNewValue.Location = new System.Drawing.Point(19, 53);
			lBaudRateNewValue.Name = "lBaudRateNewValue";
			lBaudRateNewValue.Size = new System.Drawing.Size(89, 13);
			lBaudRateNewValue.TabIndex = 2;
			lBaudRateNewValue.Text = "Новое значение";
			// 
			// lAddress
			// 
			lAddress.AutoSize = true;
			lAddress.Location = new System.Drawing.Point(19, 26);
			lAddress.Name = "lAddress";
			lAddress.Size = new System.Drawing.Size(102, 13);
			lAddress.TabIndex = 0;
			lAddress.Text = "Текущее значение";
			// 
			// lAddressNewValue
			// 
			lAddressNewValue.AutoSize = true;
			lAddressNewValue.Location = new System.Drawing.Point(19, 53);
			lAddressNewValue.Name = "lAddressNewValue";
			lAddressNewValue.Size = new System.Drawing.Size(89, 13);
			lAddressNewValue.TabIndex = 2;
			lAddressNewValue.Text = "Новое значение";
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "server.png");
			this.imageList.Images.SetKeyName(1, "chart_organisation.png");
			this.imageList.Images.SetKeyName(2, "bullet_green.png");
			this.imageList.Images.SetKeyName(3, "bullet_orange.png");
			this.imageList.Images.SetKeyName(4, "bullet_error.png");
			this.imageList.Images.SetKeyName(5, "bullet_play.png");
			// 
			// cmsTreeView
			// 
			this.cmsTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.cmiAddObject,
				this.cmiAddGroup,
				this.cmiAddDevice,
				this.cmiDeviceSearch,
				this.cmiGetData,
				this.cmiWatchValuesChange,
				this.cmiSetDateTime,
				this.cmiDiscreteControl,
				this.cmiResetEnergyCounters,
				this.cmiFloatValues,
				this.cmiWriteCoefficients,
				this.cmiRename,
				this.cmiRemoveNode,
				this.cmiProperties});
			this.cmsTreeView.Name = "contextMenuStrip";
			this.cmsTreeView.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.cmsTreeView.Size = new System.Drawing.Size(355, 312);
			this.cmsTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// cmiAddObject
			// 
			this.cmiAddObject.Image = Properties.Resources.ServerAdd;
			this.cmiAddObject.Name = "cmiAddObject";
			this.cmiAddObject.Size = new System.Drawing.Size(354, 22);
			this.cmiAddObject.Text = "Добавить объект...";
			this.cmiAddObject.Click += new System.EventHandler(this.btnAddObject_Click);
			// 
			// cmiAddGroup
			// 
			this.cmiAddGroup.Image = Properties.Resources.ChartOrganisationAdd;
			this.cmiAddGroup.Name = "cmiAddGroup";
			this.cmiAddGroup.Size = new System.Drawing.Size(354, 22);
			this.cmiAddGroup.Text = "Добавить группу...";
			this.cmiAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
			// 
			// cmiAddDevice
			// 
			this.cmiAddDevice.Image = Properties.Resources.BulletAdd;
			this.cmiAddDevice.Name = "cmiAddDevice";
			this.cmiAddDevice.Size = new System.Drawing.Size(354, 22);
			this.cmiAddDevice.Text = "Добавить устройство...";
			this.cmiAddDevice.Click += new System.EventHandler(this.btnAddDevice_Click);
			// 
			// cmiDeviceSearch
			// 
			this.cmiDeviceSearch.Name = "cmiDeviceSearch";
			this.cmiDeviceSearch.Size = new System.Drawing.Size(354, 22);
			this.cmiDeviceSearch.Text = "Поиск устройств...";
			this.cmiDeviceSearch.Click += new System.EventHandler(this.cmiDeviceSearch_Click);
			// 
			// cmiGetData
			// 
			this.cmiGetData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.cmiGetData.Name = "cmiGetData";
			this.cmiGetData.Size = new System.Drawing.Size(354, 22);
			this.cmiGetData.Text = "Начать опрос";
			this.cmiGetData.Click += new System.EventHandler(this.cmiDemandData_Click);
			// 
			// cmiWatchValuesChange
			// 
			this.cmiWatchValuesChange.Name = "cmiWatchValuesChange";
			this.cmiWatchValuesChange.Size = new System.Drawing.Size(354, 22);
			this.cmiWatchValuesChange.Text = "Следить за изменением значений...";
			this.cmiWatchValuesChange.Click += new System.EventHandler(this.cmiWatchValuesChange_Click);
			// 
			// cmiSetDateTime
			// 
			this.cmiSetDateTime.Name = "cmiSetDateTime";
			this.cmiSetDateTime.Size = new System.Drawing.Size(354, 22);
			this.cmiSetDateTime.Text = "Установить дату и время...";
			this.cmiSetDateTime.Click += new System.EventHandler(this.cmiSetDateTime_Click);
			// 
			// cmiDiscreteControl
			// 
			this.cmiDiscreteControl.Name = "cmiDiscreteControl";
			this.cmiDiscreteControl.Size = new System.Drawing.Size(354, 22);
			this.cmiDiscreteControl.Text = "Телеуправление...";
			this.cmiDiscreteControl.Click += new System.EventHandler(this.cmiDiscreteControl_Click);
			// 
			// cmiResetEnergyCounters
			// 
			this.cmiResetEnergyCounters.Name = "cmiResetEnergyCounters";
			this.cmiResetEnergyCounters.Size = new System.Drawing.Size(354, 22);
			this.cmiResetEnergyCounters.Text = "Сбросить показатели энергии";
			this.cmiResetEnergyCounters.Click += new System.EventHandler(this.cmiResetEnergyCounters_Click);
			// 
			// cmiFloatValues
			// 
			this.cmiFloatValues.Name = "cmiFloatValues";
			this.cmiFloatValues.Size = new System.Drawing.Size(354, 22);
			this.cmiFloatValues.Text = "Значения с плавающей запятой (float)";
			this.cmiFloatValues.Click += new System.EventHandler(this.cmiFloatValues_Click);
			// 
			// cmiWriteCoefficients
			// 
			this.cmiWriteCoefficients.Name = "cmiWriteCoefficients";
			this.cmiWriteCoefficients.Size = new System.Drawing.Size(354, 22);
			this.cmiWriteCoefficients.Text = "Изменить коэффициенты по току и напряжению...";
			this.cmiWriteCoefficients.Click += new System.EventHandler(this.cmiWriteCoefficients_Click);
			// 
			// cmiRename
			// 
			this.cmiRename.Name = "cmiRename";
			this.cmiRename.Size = new System.Drawing.Size(354, 22);
			this.cmiRename.Text = "Переименовать";
			this.cmiRename.Click += new System.EventHandler(this.cmiRename_Click);
			// 
			// cmiRemoveNode
			// 
			this.cmiRemoveNode.Name = "cmiRemoveNode";
			this.cmiRemoveNode.Size = new System.Drawing.Size(354, 22);
			this.cmiRemoveNode.Text = "Удалить";
			this.cmiRemoveNode.Click += new System.EventHandler(this.btnRemoveNode_Click);
			// 
			// cmiProperties
			// 
			this.cmiProperties.Name = "cmiProperties";
			this.cmiProperties.Size = new System.Drawing.Size(354, 22);
			this.cmiProperties.Text = "Свойства";
			this.cmiProperties.Click += new System.EventHandler(this.cmiProperties_Click);
			// 
			// cmiCheckConnection
			// 
			this.cmiCheckConnection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.cmiCheckConnection.Name = "cmiCheckConnection";
			this.cmiCheckConnection.Size = new System.Drawing.Size(267, 22);
			this.cmiCheckConnection.Text = "Проверить подключение";
			this.cmiCheckConnection.Click += new System.EventHandler(this.cmiCheckConnection_Click);
			// 
			// menuStrip
			// 
			this.menuStrip.BackColor = System.Drawing.Color.Transparent;
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miFile,
				this.miHelp});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.menuStrip.Size = new System.Drawing.Size(893, 24);
			this.menuStrip.TabIndex = 0;
			this.menuStrip.Text = "menuStrip1";
			// 
			// miFile
			// 
			this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miNew,
				this.miOpenFile,
				this.miSaveToFile,
				miSeparator1,
				this.miExit});
			this.miFile.Name = "miFile";
			this.miFile.Size = new System.Drawing.Size(48, 20);
			this.miFile.Text = "Файл";
			// 
			// miNew
			// 
			this.miNew.Image = Properties.Resources.PageWhite;
			this.miNew.Name = "miNew";
			this.miNew.Size = new System.Drawing.Size(162, 22);
			this.miNew.Text = "Создать";
			this.miNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// miOpenFile
			// 
			this.miOpenFile.Image = Properties.Resources.FolderTable;
			this.miOpenFile.Name = "miOpenFile";
			this.miOpenFile.Size = new System.Drawing.Size(162, 22);
			this.miOpenFile.Text = "Открыть...";
			this.miOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
			// 
			// miSaveToFile
			// 
			this.miSaveToFile.Image = Properties.Resources.Disk;
			this.miSaveToFile.Name = "miSaveToFile";
			this.miSaveToFile.Size = new System.Drawing.Size(162, 22);
			this.miSaveToFile.Text = "Сохранить как...";
			this.miSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
			// 
			// miExit
			// 
			this.miExit.Name = "miExit";
			this.miExit.Size = new System.Drawing.Size(162, 22);
			this.miExit.Text = "Выход";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miHelp
			// 
			this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miAbout});
			this.miHelp.Name = "miHelp";
			this.miHelp.Size = new System.Drawing.Size(65, 20);
			this.miHelp.Text = "Справка";
			// 
			// miAbout
			// 
			this.miAbout.Name = "miAbout";
			this.miAbout.Size = new System.Drawing.Size(158, 22);
			this.miAbout.Text = "О программе...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// ContentPanel
			// 
			this.ContentPanel.Size = new System.Drawing.Size(200, 100);
			// 
			// toolStripContainer
			// 
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(150, 150);
			this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer.Name = "toolStripContainer";
			this.toolStripContainer.Size = new System.Drawing.Size(150, 175);
			this.toolStripContainer.TabIndex = 0;
			// 
			// toolStrip
			// 
			this.toolStrip.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.btnNew,
				this.btnOpenFile,
				this.btnSaveToFile,
				toolStripSeparator,
				this.btnAddObject,
				this.btnAddGroup,
				this.btnAddDevice,
				this.btnRemoveNode});
			this.toolStrip.Location = new System.Drawing.Point(0, 24);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Padding = new System.Windows.Forms.Padding(12, 0, 1, 0);
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStrip.Size = new System.Drawing.Size(893, 25);
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = "toolStrip1";
			// 
			// btnNew
			// 
			this.btnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnNew.Image = Properties.Resources.PageWhite;
			this.btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(23, 22);
			this.btnNew.Text = "Создать";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnOpenFile
			// 
			this.btnOpenFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnOpenFile.Image = Properties.Resources.FolderTable;
			this.btnOpenFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Size = new System.Drawing.Size(23, 22);
			this.btnOpenFile.Text = "Открыть...";
			this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
			// 
			// btnSaveToFile
			// 
			this.btnSaveToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveToFile.Image = Properties.Resources.Disk;
			this.btnSaveToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveToFile.Name = "btnSaveToFile";
			this.btnSaveToFile.Size = new System.Drawing.Size(23, 22);
			this.btnSaveToFile.Text = "Сохранить как...";
			this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
			// 
			// btnAddObject
			// 
			this.btnAddObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAddObject.Image = Properties.Resources.ServerAdd;
			this.btnAddObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAddObject.Name = "btnAddObject";
			this.btnAddObject.Size = new System.Drawing.Size(23, 22);
			this.btnAddObject.Text = "Добавить объект...";
			this.btnAddObject.Click += new System.EventHandler(this.btnAddObject_Click);
			// 
			// btnAddGroup
			// 
			this.btnAddGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAddGroup.Image = Properties.Resources.ChartOrganisationAdd;
			this.btnAddGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAddGroup.Name = "btnAddGroup";
			this.btnAddGroup.Size = new System.Drawing.Size(23, 22);
			this.btnAddGroup.Text = "Добавить группу...";
			this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
			// 
			// btnAddDevice
			// 
			this.btnAddDevice.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAddDevice.Image = Properties.Resources.BulletAdd;
			this.btnAddDevice.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAddDevice.Name = "btnAddDevice";
			this.btnAddDevice.Size = new System.Drawing.Size(23, 22);
			this.btnAddDevice.Text = "Добавить устройство...";
			this.btnAddDevice.Click += new System.EventHandler(this.btnAddDevice_Click);
			// 
			// btnRemoveNode
			// 
			this.btnRemoveNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRemoveNode.Image = Properties.Resources.Cross;
			this.btnRemoveNode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRemoveNode.Name = "btnRemoveNode";
			this.btnRemoveNode.Size = new System.Drawing.Size(23, 22);
			this.btnRemoveNode.Text = "Удалить";
			this.btnRemoveNode.Click += new System.EventHandler(this.btnRemoveNode_Click);
			// 
			// cmsDataGridView
			// 
			this.cmsDataGridView.Name = "contextMenuStrip";
			this.cmsDataGridView.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.cmsDataGridView.Size = new System.Drawing.Size(61, 4);
			this.cmsDataGridView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// cmiStopPeriodicalModbus
			// 
			this.cmiStopPeriodicalModbus.Name = "cmiStopPeriodicalModbus";
			this.cmiStopPeriodicalModbus.Size = new System.Drawing.Size(270, 22);
			this.cmiStopPeriodicalModbus.Text = "Остановить циклическую передачу";
			this.cmiStopPeriodicalModbus.Click += new System.EventHandler(this.cmiStopPeriodicalModbus_Click);
			// 
			// statusStrip
			// 
			this.statusStrip.BackColor = System.Drawing.Color.Transparent;
			this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.statusLabel,
				this.lStatus,
				this.lModelName,
				this.lFirmwareVersion,
				this.lSerialNumber});
			this.statusStrip.Location = new System.Drawing.Point(0, 774);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.statusStrip.Size = new System.Drawing.Size(893, 22);
			this.statusStrip.TabIndex = 3;
			this.statusStrip.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// lStatus
			// 
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(752, 21);
			// 
			// lModelName
			// 
			this.lModelName.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.lModelName.Name = "lModelName";
			this.lModelName.Size = new System.Drawing.Size(52, 21);
			this.lModelName.Text = "ЭНИП-2";
			// 
			// lFirmwareVersion
			// 
			this.lFirmwareVersion.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.lFirmwareVersion.Name = "lFirmwareVersion";
			this.lFirmwareVersion.Size = new System.Drawing.Size(33, 21);
			this.lFirmwareVersion.Text = "(v. 1)";
			// 
			// lSerialNumber
			// 
			this.lSerialNumber.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.lSerialNumber.Name = "lSerialNumber";
			this.lSerialNumber.Size = new System.Drawing.Size(41, 21);
			this.lSerialNumber.Text = "№ 185";
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(0, 49);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.treeView);
			this.splitContainer.Panel1MinSize = 225;
			this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.splitContainer.Panel2.Controls.Add(this.tabControl);
			this.splitContainer.Size = new System.Drawing.Size(893, 725);
			this.splitContainer.SplitterDistance = 225;
			this.splitContainer.TabIndex = 7;
			// 
			// treeView
			// 
			this.treeView.AllowDrop = true;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.HideSelection = false;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.LabelEdit = true;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(225, 725);
			this.treeView.TabIndex = 0;
			this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
			this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
			this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
			this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
			this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
			this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tpConfiguration);
			this.tabControl.Controls.Add(this.tpMeasurementData);
			this.tabControl.Controls.Add(this.tpFirstHarmonicData);
			this.tabControl.Controls.Add(this.tpDiscretes);
			this.tabControl.Controls.Add(this.tpGraphs);
			this.tabControl.Controls.Add(this.tpDiagram);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.Padding = new System.Drawing.Point(6, 4);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(664, 725);
			this.tabControl.TabIndex = 0;
			// 
			// tpConfiguration
			// 
			this.tpConfiguration.AutoScroll = true;
			this.tpConfiguration.AutoScrollMargin = new System.Drawing.Size(15, 15);
			this.tpConfiguration.AutoScrollMinSize = new System.Drawing.Size(600, 660);
			this.tpConfiguration.Controls.Add(this.pExtra);
			this.tpConfiguration.Controls.Add(this.pConfiguration);
			this.tpConfiguration.Controls.Add(this.pTitle);
			this.tpConfiguration.Location = new System.Drawing.Point(4, 24);
			this.tpConfiguration.Name = "tpConfiguration";
			this.tpConfiguration.Padding = new System.Windows.Forms.Padding(3);
			this.tpConfiguration.Size = new System.Drawing.Size(656, 697);
			this.tpConfiguration.TabIndex = 0;
			this.tpConfiguration.Text = "Конфигурирование";
			this.tpConfiguration.UseVisualStyleBackColor = true;
			// 
			// pExtra
			// 
			this.pExtra.Dock = System.Windows.Forms.DockStyle.Left;
			this.pExtra.Location = new System.Drawing.Point(322, 48);
			this.pExtra.MaximumSize = new System.Drawing.Size(313, 640);
			this.pExtra.MinimumSize = new System.Drawing.Size(313, 640);
			this.pExtra.Name = "pExtra";
			this.pExtra.Size = new System.Drawing.Size(313, 640);
			this.pExtra.TabIndex = 2;
			// 
			// pConfiguration
			// 
			this.pConfiguration.Controls.Add(this.gbBaudRate);
			this.pConfiguration.Controls.Add(this.gbAdditional);
			this.pConfiguration.Controls.Add(this.gbAddress);
			this.pConfiguration.Dock = System.Windows.Forms.DockStyle.Left;
			this.pConfiguration.Location = new System.Drawing.Point(3, 48);
			this.pConfiguration.Name = "pConfiguration";
			this.pConfiguration.Size = new System.Drawing.Size(319, 646);
			this.pConfiguration.TabIndex = 0;
			// 
			// gbBaudRate
			// 
			this.gbBaudRate.Controls.Add(this.btnApplyBaudRateToGroup);
			this.gbBaudRate.Controls.Add(this.btnApplyBaudRateToDevice);
			this.gbBaudRate.Controls.Add(lBaudRate);
			this.gbBaudRate.Controls.Add(lBaudRateNewValue);
			this.gbBaudRate.Controls.Add(this.cmbBaudRate);
			this.gbBaudRate.Controls.Add(this.lBaudRateValue);
			this.gbBaudRate.Location = new System.Drawing.Point(10, 6);
			this.gbBaudRate.Name = "gbBaudRate";
			this.gbBaudRate.Size = new System.Drawing.Size(295, 118);
			this.gbBaudRate.TabIndex = 0;
			this.gbBaudRate.TabStop = false;
			this.gbBaudRate.Text = "Скорость";
			// 
			// btnApplyBaudRateToGroup
			// 
			this.btnApplyBaudRateToGroup.Location = new System.Drawing.Point(24, 77);
			this.btnApplyBaudRateToGroup.Name = "btnApplyBaudRateToGroup";
			this.btnApplyBaudRateToGroup.Size = new System.Drawing.Size(119, 24);
			this.btnApplyBaudRateToGroup.TabIndex = 5;
			this.btnApplyBaudRateToGroup.Text = "Применить к группе";
			this.btnApplyBaudRateToGroup.UseVisualStyleBackColor = true;
			this.btnApplyBaudRateToGroup.Click += new System.EventHandler(this.btnApplyBaudRateToGroup_Click);
			// 
			// btnApplyBaudRateToDevice
			// 
			this.btnApplyBaudRateToDevice.Location = new System.Drawing.Point(152, 77);
			this.btnApplyBaudRateToDevice.Name = "btnApplyBaudRateToDevice";
			this.btnApplyBaudRateToDevice.Size = new System.Drawing.Size(119, 24);
			this.btnApplyBaudRateToDevice.TabIndex = 4;
			this.btnApplyBaudRateToDevice.Text = "Применить";
			this.btnApplyBaudRateToDevice.UseVisualStyleBackColor = true;
			this.btnApplyBaudRateToDevice.Click += new System.EventHandler(this.btnApplyBaudRateToDevice_Click);
			// 
			// cmbBaudRate
			// 
			this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBaudRate.FormattingEnabled = true;
			this.cmbBaudRate.Location = new System.Drawing.Point(152, 50);
			this.cmbBaudRate.Name = "cmbBaudRate";
			this.cmbBaudRate.Size = new System.Drawing.Size(123, 21);
			this.cmbBaudRate.TabIndex = 3;
			// 
			// lBaudRateValue
			// 
			this.lBaudRateValue.AutoSize = true;
			this.lBaudRateValue.Location = new System.Drawing.Point(152, 26);
			this.lBaudRateValue.Name = "lBaudRateValue";
			this.lBaudRateValue.Size = new System.Drawing.Size(37, 13);
			this.lBaudRateValue.TabIndex = 1;
			this.lBaudRateValue.Text = "19200";
			// 
			// gbAdditional
			// 
			this.gbAdditional.Controls.Add(this.btnFT3Specials);
			this.gbAdditional.Controls.Add(this.btnConfigureModbus);
			this.gbAdditional.Controls.Add(this.btnPort2Protocol);
			this.gbAdditional.Controls.Add(this.btnToggleProtocol);
			this.gbAdditional.Location = new System.Drawing.Point(10, 254);
			this.gbAdditional.Name = "gbAdditional";
			this.gbAdditional.Size = new System.Drawing.Size(295, 103);
			this.gbAdditional.TabIndex = 2;
			this.gbAdditional.TabStop = false;
			this.gbAdditional.Text = "Дополнительно";
			// 
			// btnFT3Specials
			// 
			this.btnFT3Specials.Location = new System.Drawing.Point(152, 29);
			this.btnFT3Specials.Name = "btnFT3Specials";
			this.btnFT3Specials.Size = new System.Drawing.Size(119, 24);
			this.btnFT3Specials.TabIndex = 1;
			this.btnFT3Specials.Text = "Особые функции...";
			this.btnFT3Specials.UseVisualStyleBackColor = true;
			this.btnFT3Specials.Visible = false;
			this.btnFT3Specials.Click += new System.EventHandler(this.btnFT3Specials_Click);
			// 
			// btnConfigureModbus
			// 
			this.btnConfigureModbus.Location = new System.Drawing.Point(152, 29);
			this.btnConfigureModbus.Name = "btnConfigureModbus";
			this.btnConfigureModbus.Size = new System.Drawing.Size(119, 24);
			this.btnConfigureModbus.TabIndex = 1;
			this.btnConfigureModbus.Text = "Адресация...";
			this.btnConfigureModbus.UseVisualStyleBackColor = true;
			this.btnConfigureModbus.Click += new System.EventHandler(this.btnConfigureModbus_Click);
			// 
			// btnPort2Protocol
			// 
			this.btnPort2Protocol.Location = new System.Drawing.Point(24, 59);
			this.btnPort2Protocol.Name = "btnPort2Protocol";
			this.btnPort2Protocol.Size = new System.Drawing.Size(119, 24);
			this.btnPort2Protocol.TabIndex = 2;
			this.btnPort2Protocol.Text = "Протокол порта 2...";
			this.btnPort2Protocol.UseVisualStyleBackColor = true;
			this.btnPort2Protocol.Click += new System.EventHandler(this.btnPort2Protocol_Click);
			// 
			// btnToggleProtocol
			// 
			this.btnToggleProtocol.Location = new System.Drawing.Point(24, 29);
			this.btnToggleProtocol.Name = "btnToggleProtocol";
			this.btnToggleProtocol.Size = new System.Drawing.Size(119, 24);
			this.btnToggleProtocol.TabIndex = 0;
			this.btnToggleProtocol.Text = "Сменить протокол";
			this.btnToggleProtocol.UseVisualStyleBackColor = true;
			this.btnToggleProtocol.Click += new System.EventHandler(this.btnToggleProtocol_Click);
			// 
			// gbAddress
			// 
			this.gbAddress.Controls.Add(this.nudAddress);
			this.gbAddress.Controls.Add(this.btnApplyAddress);
			this.gbAddress.Controls.Add(lAddress);
			this.gbAddress.Controls.Add(lAddressNewValue);
			this.gbAddress.Controls.Add(this.lAddressValue);
			this.gbAddress.Location = new System.Drawing.Point(10, 130);
			this.gbAddress.Name = "gbAddress";
			this.gbAddress.Size = new System.Drawing.Size(295, 118);
			this.gbAddress.TabIndex = 1;
			this.gbAddress.TabStop = false;
			this.gbAddress.Text = "Адрес";
			// 
			// nudAddress
			// 
			this.nudAddress.Location = new System.Drawing.Point(152, 51);
			this.nudAddress.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
			this.nudAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudAddress.Name = "nudAddress";
			this.nudAddress.Size = new System.Drawing.Size(123, 20);
			this.nudAddress.TabIndex = 0;
			this.nudAddress.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// btnApplyAddress
			// 
			this.btnApplyAddress.Location = new System.Drawing.Point(152, 77);
			this.btnApplyAddress.Name = "btnApplyAddress";
			this.btnApplyAddress.Size = new System.Drawing.Size(119, 24);
			this.btnApplyAddress.TabIndex = 4;
			this.btnApplyAddress.Text = "Применить";
			this.btnApplyAddress.UseVisualStyleBackColor = true;
			this.btnApplyAddress.Click += new System.EventHandler(this.btnApplyAddress_Click);
			// 
			// lAddressValue
			// 
			this.lAddressValue.AutoSize = true;
			this.lAddressValue.Location = new System.Drawing.Point(152, 26);
			this.lAddressValue.Name = "lAddressValue";
			this.lAddressValue.Size = new System.Drawing.Size(13, 13);
			this.lAddressValue.TabIndex = 1;
			this.lAddressValue.Text = "1";
			// 
			// pTitle
			// 
			this.pTitle.Controls.Add(this.lName);
			this.pTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pTitle.Location = new System.Drawing.Point(3, 3);
			this.pTitle.Name = "pTitle";
			this.pTitle.Size = new System.Drawing.Size(650, 45);
			this.pTitle.TabIndex = 0;
			// 
			// lName
			// 
			this.lName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lName.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lName.Location = new System.Drawing.Point(0, 0);
			this.lName.Name = "lName";
			this.lName.Padding = new System.Windows.Forms.Padding(11, 0, 0, 0);
			this.lName.Size = new System.Drawing.Size(650, 45);
			this.lName.TabIndex = 0;
			this.lName.Text = "Устройство 1";
			this.lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tpMeasurementData
			// 
			this.tpMeasurementData.Controls.Add(this.dgvMeasurements);
			this.tpMeasurementData.Controls.Add(this.pAveragedData);
			this.tpMeasurementData.Location = new System.Drawing.Point(4, 24);
			this.tpMeasurementData.Name = "tpMeasurementData";
			this.tpMeasurementData.Padding = new System.Windows.Forms.Padding(3, 5, 5, 3);
			this.tpMeasurementData.Size = new System.Drawing.Size(656, 697);
			this.tpMeasurementData.TabIndex = 1;
			this.tpMeasurementData.Text = "ТИ (действ.)";
			this.tpMeasurementData.UseVisualStyleBackColor = true;
			// 
			// dgvMeasurements
			// 
			this.dgvMeasurements.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvMeasurements.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.NullValue = "—";
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMeasurements.DefaultCellStyle = dataGridViewCellStyle1;
			this.dgvMeasurements.Dock = System.Windows.Forms.DockStyle.Fill;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ControlLight;
			this.dgvMeasurements.InactiveCellStyle = dataGridViewCellStyle2;
			this.dgvMeasurements.Location = new System.Drawing.Point(3, 5);
			this.dgvMeasurements.Name = "dgvMeasurements";
			this.dgvMeasurements.ReadOnly = true;
			this.dgvMeasurements.RowTemplate.Height = 24;
			this.dgvMeasurements.Size = new System.Drawing.Size(648, 658);
			this.dgvMeasurements.TabIndex = 0;
			this.dgvMeasurements.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEnter);
			this.dgvMeasurements.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
			this.dgvMeasurements.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnDisplayIndexChanged);
			this.dgvMeasurements.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
			this.dgvMeasurements.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseDoubleClick);
			this.dgvMeasurements.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
			// 
			// pAveragedData
			// 
			this.pAveragedData.Controls.Add(this.chbAveragedData);
			this.pAveragedData.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pAveragedData.Location = new System.Drawing.Point(3, 663);
			this.pAveragedData.Name = "pAveragedData";
			this.pAveragedData.Size = new System.Drawing.Size(648, 31);
			this.pAveragedData.TabIndex = 1;
			// 
			// chbAveragedData
			// 
			this.chbAveragedData.AutoSize = true;
			this.chbAveragedData.Location = new System.Drawing.Point(19, 10);
			this.chbAveragedData.Name = "chbAveragedData";
			this.chbAveragedData.Size = new System.Drawing.Size(285, 17);
			this.chbAveragedData.TabIndex = 0;
			this.chbAveragedData.Text = "Отображать усредненные значения за 10 замеров";
			this.chbAveragedData.UseVisualStyleBackColor = true;
			// 
			// tpFirstHarmonicData
			// 
			this.tpFirstHarmonicData.Controls.Add(this.dgvFirstHarmonics);
			this.tpFirstHarmonicData.Location = new System.Drawing.Point(4, 24);
			this.tpFirstHarmonicData.Name = "tpFirstHarmonicData";
			this.tpFirstHarmonicData.Padding = new System.Windows.Forms.Padding(3, 5, 5, 4);
			this.tpFirstHarmonicData.Size = new System.Drawing.Size(656, 697);
			this.tpFirstHarmonicData.TabIndex = 4;
			this.tpFirstHarmonicData.Text = "ТИ (осн. гармоника)";
			this.tpFirstHarmonicData.UseVisualStyleBackColor = true;
			// 
			// dgvFirstHarmonics
			// 
			this.dgvFirstHarmonics.BackgroundColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.NullValue = "—";
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvFirstHarmonics.DefaultCellStyle = dataGridViewCellStyle3;
			this.dgvFirstHarmonics.Dock = System.Windows.Forms.DockStyle.Fill;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.ControlLight;
			this.dgvFirstHarmonics.InactiveCellStyle = dataGridViewCellStyle4;
			this.dgvFirstHarmonics.Location = new System.Drawing.Point(3, 5);
			this.dgvFirstHarmonics.Name = "dgvFirstHarmonics";
			this.dgvFirstHarmonics.ReadOnly = true;
			this.dgvFirstHarmonics.RowTemplate.Height = 24;
			this.dgvFirstHarmonics.Size = new System.Drawing.Size(648, 688);
			this.dgvFirstHarmonics.TabIndex = 0;
			this.dgvFirstHarmonics.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEnter);
			this.dgvFirstHarmonics.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
			this.dgvFirstHarmonics.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnDisplayIndexChanged);
			this.dgvFirstHarmonics.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
			this.dgvFirstHarmonics.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseDoubleClick);
			this.dgvFirstHarmonics.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
			// 
			// tpDiscretes
			// 
			this.tpDiscretes.Controls.Add(this.dgvDiscretes);
			this.tpDiscretes.Location = new System.Drawing.Point(4, 24);
			this.tpDiscretes.Name = "tpDiscretes";
			this.tpDiscretes.Padding = new System.Windows.Forms.Padding(3, 5, 5, 4);
			this.tpDiscretes.Size = new System.Drawing.Size(656, 697);
			this.tpDiscretes.TabIndex = 2;
			this.tpDiscretes.Text = "Дискретные сигналы";
			this.tpDiscretes.UseVisualStyleBackColor = true;
			// 
			// dgvDiscretes
			// 
			this.dgvDiscretes.BackgroundColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle5.NullValue = "—";
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvDiscretes.DefaultCellStyle = dataGridViewCellStyle5;
			this.dgvDiscretes.Dock = System.Windows.Forms.DockStyle.Fill;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.ControlLight;
			this.dgvDiscretes.InactiveCellStyle = dataGridViewCellStyle6;
			this.dgvDiscretes.Location = new System.Drawing.Point(3, 5);
			this.dgvDiscretes.Name = "dgvDiscretes";
			this.dgvDiscretes.ReadOnly = true;
			this.dgvDiscretes.RowTemplate.Height = 24;
			this.dgvDiscretes.Size = new System.Drawing.Size(648, 688);
			this.dgvDiscretes.TabIndex = 0;
			this.dgvDiscretes.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEnter);
			this.dgvDiscretes.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
			this.dgvDiscretes.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnDisplayIndexChanged);
			this.dgvDiscretes.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
			this.dgvDiscretes.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseDoubleClick);
			this.dgvDiscretes.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
			// 
			// tpGraphs
			// 
			this.tpGraphs.AutoScroll = true;
			this.tpGraphs.AutoScrollMargin = new System.Drawing.Size(15, 15);
			this.tpGraphs.AutoScrollMinSize = new System.Drawing.Size(600, 500);
			this.tpGraphs.Controls.Add(this.tlpGraph);
			this.tpGraphs.Location = new System.Drawing.Point(4, 24);
			this.tpGraphs.Name = "tpGraphs";
			this.tpGraphs.Padding = new System.Windows.Forms.Padding(3, 5, 5, 4);
			this.tpGraphs.Size = new System.Drawing.Size(656, 697);
			this.tpGraphs.TabIndex = 7;
			this.tpGraphs.Text = "Графики";
			this.tpGraphs.UseVisualStyleBackColor = true;
			// 
			// tlpGraph
			// 
			this.tlpGraph.ColumnCount = 1;
			this.tlpGraph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpGraph.Controls.Add(this.gpReactivePower, 0, 6);
			this.tlpGraph.Controls.Add(this.gpActivePower, 0, 4);
			this.tlpGraph.Controls.Add(this.gpVoltage, 0, 2);
			this.tlpGraph.Controls.Add(this.gpCurrent, 0, 0);
			this.tlpGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpGraph.Location = new System.Drawing.Point(3, 5);
			this.tlpGraph.Margin = new System.Windows.Forms.Padding(0);
			this.tlpGraph.Name = "tlpGraph";
			this.tlpGraph.RowCount = 7;
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
			this.tlpGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tlpGraph.Size = new System.Drawing.Size(648, 688);
			this.tlpGraph.TabIndex = 0;
			// 
			// gpReactivePower
			// 
			this.gpReactivePower.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gpReactivePower.Location = new System.Drawing.Point(0, 519);
			this.gpReactivePower.Margin = new System.Windows.Forms.Padding(0);
			this.gpReactivePower.MinimumSize = new System.Drawing.Size(600, 125);
			this.gpReactivePower.Name = "gpReactivePower";
			this.gpReactivePower.Size = new System.Drawing.Size(648, 169);
			this.gpReactivePower.TabIndex = 3;
			// 
			// gpActivePower
			// 
			this.gpActivePower.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gpActivePower.Location = new System.Drawing.Point(0, 346);
			this.gpActivePower.Margin = new System.Windows.Forms.Padding(0);
			this.gpActivePower.MinimumSize = new System.Drawing.Size(600, 125);
			this.gpActivePower.Name = "gpActivePower";
			this.gpActivePower.Size = new System.Drawing.Size(648, 167);
			this.gpActivePower.TabIndex = 2;
			// 
			// gpVoltage
			// 
			this.gpVoltage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gpVoltage.Location = new System.Drawing.Point(0, 173);
			this.gpVoltage.Margin = new System.Windows.Forms.Padding(0);
			this.gpVoltage.MinimumSize = new System.Drawing.Size(600, 125);
			this.gpVoltage.Name = "gpVoltage";
			this.gpVoltage.Size = new System.Drawing.Size(648, 167);
			this.gpVoltage.TabIndex = 1;
			// 
			// gpCurrent
			// 
			this.gpCurrent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gpCurrent.Location = new System.Drawing.Point(0, 0);
			this.gpCurrent.Margin = new System.Windows.Forms.Padding(0);
			this.gpCurrent.MinimumSize = new System.Drawing.Size(600, 125);
			this.gpCurrent.Name = "gpCurrent";
			this.gpCurrent.Size = new System.Drawing.Size(648, 167);
			this.gpCurrent.TabIndex = 0;
			// 
			// tpDiagram
			// 
			this.tpDiagram.AutoScroll = true;
			this.tpDiagram.AutoScrollMargin = new System.Drawing.Size(15, 15);
			this.tpDiagram.AutoScrollMinSize = new System.Drawing.Size(600, 500);
			this.tpDiagram.Controls.Add(this.pDiagram);
			this.tpDiagram.Location = new System.Drawing.Point(4, 24);
			this.tpDiagram.Name = "tpDiagram";
			this.tpDiagram.Padding = new System.Windows.Forms.Padding(3, 5, 5, 4);
			this.tpDiagram.Size = new System.Drawing.Size(656, 697);
			this.tpDiagram.TabIndex = 8;
			this.tpDiagram.Text = "Векторная диаграмма";
			this.tpDiagram.UseVisualStyleBackColor = true;
			// 
			// pDiagram
			// 
			this.pDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pDiagram.Location = new System.Drawing.Point(3, 5);
			this.pDiagram.MinimumSize = new System.Drawing.Size(600, 125);
			this.pDiagram.Name = "pDiagram";
			this.pDiagram.Size = new System.Drawing.Size(648, 688);
			this.pDiagram.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(893, 796);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.menuStrip);
			this.Controls.Add(this.statusStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "MainForm";
			this.Text = "ЭНИП Конфигуратор";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.cmsTreeView.ResumeLayout(false);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tpConfiguration.ResumeLayout(false);
			this.pConfiguration.ResumeLayout(false);
			this.gbBaudRate.ResumeLayout(false);
			this.gbBaudRate.PerformLayout();
			this.gbAdditional.ResumeLayout(false);
			this.gbAddress.ResumeLayout(false);
			this.gbAddress.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
			this.pTitle.ResumeLayout(false);
			this.tpMeasurementData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvMeasurements)).EndInit();
			this.pAveragedData.ResumeLayout(false);
			this.pAveragedData.PerformLayout();
			this.tpFirstHarmonicData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvFirstHarmonics)).EndInit();
			this.tpDiscretes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvDiscretes)).EndInit();
			this.tpGraphs.ResumeLayout(false);
			this.tlpGraph.ResumeLayout(false);
			this.tpDiagram.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
