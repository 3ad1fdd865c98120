/*
 * Scans the serial ports of a configuration object for devices by probing every chosen baud rate
 * and address, and returns the devices that answered. The constructors copy each serial group into
 * a private search object and collect the union of their baud rates. Combo boxes and numeric boxes
 * narrow the search to a range, which is cached in fields. StartSearch runs DoSearch on a worker
 * thread, which creates and fast-connects one probe device per group, rate and address. Each
 * probe's connection events are marshalled to the UI thread, which lists found devices and
 * advances the progress bar; StopSearch then moves the connected probes into SearchResult.
 */
namespace EnipConfigurator
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO.Ports;
	using System.Threading;
	using System.Windows.Forms;
	using SolvoZa;
	using Ied;

	public class DeviceSearchDialog : System.Windows.Forms.Form
	{
		private int baudRateMin;
		private int baudRateMax;

		private byte addressMin;
		private byte addressMax;

		/// <summary>
		/// Union of the baud rates of all copied groups, without duplicates; combo box indexes map
		/// onto positions in this list.
		/// </summary>
		private List<int> BaudRates;

		/// <summary>
		/// Set by StartSearch and cleared by StopSearch, or by the worker when a probe throws;
		/// Progress reads it to ignore events that arrive late.
		/// </summary>
		private bool searchRunning;
		private ComObject searchObject;
		private ComObject searchResult;
		private Thread thread;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbSearch;
		private System.Windows.Forms.NumericUpDown nudAddressMax;
		private System.Windows.Forms.NumericUpDown nudAddressMin;
		private System.Windows.Forms.ComboBox cmbBaudRateMax;
		private System.Windows.Forms.ComboBox cmbBaudRateMin;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private SolvoZa.StatusLabel lStatus;
		private System.Windows.Forms.ImageList imageList;

		/// <summary>
		/// Null until a search has stopped at least once.
		/// </summary>
		public ComObject SearchResult
		{
			get { return this.searchResult; }
		}

		public DeviceSearchDialog(ComObject obj)
		{
			InitializeComponent();

			// Only serial groups are copied, each into a new group with an empty name, so probes
			// are added to these copies and not to the caller's groups.
			this.searchObject = new ComObject(obj.Name);
			this.BaudRates = new List<int>();
			foreach (ComGroup group in obj.Groups)
			{
				if (group.Protocol.ConnectionType == ConnectionType.Serial)
				{
					this.searchObject.Add(new ComGroup(this.searchObject, string.Empty, group.Protocol,
						group.PortName));

					foreach (int baudRate in group.Protocol.BaudRates)
					{
						// Keeps the list duplicate-free when groups share rates, e.g. {9600,19200}
						// and {19200,38400} give three entries.
						if (!this.BaudRates.Contains(baudRate))
						{
							this.BaudRates.Add(baudRate);
						}
					}
				}
			}

			this.Initialize();
		}

		public DeviceSearchDialog(ComGroup group)
		{
			InitializeComponent();

			// With a single group the object name stays empty; the title falls back to the group's
			// port name.
			this.searchObject = new ComObject(string.Empty);
			this.BaudRates = new List<int>();

			this.searchObject.Add(new ComGroup(searchObject, string.Empty, group.Protocol,
				group.PortName));

			foreach (int baudRate in group.Protocol.BaudRates)
			{
				if (!this.BaudRates.Contains(baudRate))
				{
					this.BaudRates.Add(baudRate);
				}
			}

			this.Initialize();
		}

		private void Initialize()
		{
			// The combo handlers treat index 0 as the low end and the last index as the high end,
			// so this order must match that.
			this.BaudRates.Sort(new IntComparer(true));
			foreach (int baudRate in this.BaudRates)
			{
				this.cmbBaudRateMin.Items.Add(baudRate);
				this.cmbBaudRateMax.Items.Add(baudRate);
			}

			// Cached before the selections below, because those fire the combo handlers, which
			// call SetProgressBarMaximum and read these fields.
			this.addressMin = (byte)this.nudAddressMin.Value;
			this.addressMax = (byte)this.nudAddressMax.Value;

			// Requires at least one rate. Setting index 0 runs the min handler, which refills the
			// max box; the next line then selects the top rate through the max handler.
			this.cmbBaudRateMin.SelectedIndex = 0;
			this.cmbBaudRateMax.SelectedIndex = this.BaudRates.Count - 1;

			ColumnHeader chPort = new ColumnHeader();
			ColumnHeader chBaudRate = new ColumnHeader();
			ColumnHeader chAddress = new ColumnHeader();

			chPort.Text = "Порт";
			chPort.Width = 100;
			chBaudRate.Text = "Скорость";
			// The port column appears only for several groups; the rate column then shrinks, so
			// the total width stays 300.
			chBaudRate.Width = this.searchObject.Groups.Count > 1 ? 100 : 200;
			chAddress.Text = "Адрес";
			chAddress.Width = 100;

			if (this.searchObject.Groups.Count > 1)
			{
				this.listView.Columns.Add(chPort);
			}
			this.listView.Columns.AddRange(new ColumnHeader[] {chBaudRate, chAddress});
			
			this.Text = "Поиск устройств - " + ( this.searchObject.Groups.Count > 1 ?
				this.searchObject.Name : this.searchObject.Groups[0].PortName);
			
			Notifier.Set(this.lStatus);
		}

		/// <summary>
		/// Filters in list order, e.g. range 9600..38400 over {4800,9600,19200,38400} gives
		/// {9600,19200,38400}.
		/// </summary>
		private int[] GetBaudRates()
		{
			List<int> baudRates = new List<int>();

			foreach (int baudRate in this.BaudRates)
			{
				if (baudRate >= this.baudRateMin && baudRate <= this.baudRateMax)
				{
					baudRates.Add(baudRate);
				}
			}

			return baudRates.ToArray();
		}

		private void SetProgressBarMaximum()
		{
			// One tick per probe DoSearch will make: addresses 1..10, rates {9600,19200}, group A
			// offering both and B only 9600 give 10×3 = 30.
			int addressCount = this.addressMax - this.addressMin + 1;
			int progressBarMaximum = 0;

			foreach (int baudRate in this.GetBaudRates())
			{
				foreach (ComGroup group in this.searchObject.Groups)
				{
					if (group.Protocol.BaudRates.Contains(baudRate))
					{
						progressBarMaximum += addressCount;
					}
				}
			}
			this.progressBar.Maximum = progressBarMaximum;
		}

		private void ToggleSearch()
		{
			if (this.searchRunning)
			{
				this.StopSearch();
			}
			else
			{
				this.StartSearch();
			}
		}

		private void UpdateControls()
		{
			// During a scan only the search button stays usable, acting as the stop button.
			this.gbSearch.Enabled = !this.searchRunning;
			this.btnOk.Enabled = !this.searchRunning;
			this.btnCancel.Enabled = !this.searchRunning;
			if (!this.searchRunning)
			{
				this.progressBar.Visible = false;
				this.lStatus.Text = string.Empty;
			}
		}

		private void StopSearch()
		{
			// Cleared first so Progress calls already queued through BeginInvoke only hide the
			// bar.
			this.searchRunning = false;

			// The scan thread is waited for, so it adds no probe while the groups are walked and
			// cleared below.
			if (this.thread != null && this.thread.IsAlive)
			{
				// The abort surfaces in DoSearch's catch, which compares ThreadState with
				// AbortRequested so it does not report this as a failure.
				this.thread.Abort();
				this.thread.Join();
			}

			// Detaching the handlers keeps disconnect events of these probes from reaching the
			// form.
			foreach (ComGroup group in this.searchObject.Groups)
			{
				group.Disconnect();
				foreach (Enip device in group.Devices)
				{
					device.Connected -= this.device_Connected;
					device.ConnectionFailed -= this.device_Connected;
				}
			}

			// StopSearch can run more than once, e.g. when the bar fills and then the form closes;
			// the groups are cleared below, so only the first pass has devices to collect.
			if (this.searchResult == null)
			{
				this.searchResult = new ComObject(this.searchObject.Name);
				foreach (ComGroup group in this.searchObject.Groups)
				{
					bool isConnectedGroup = false;
					foreach (Enip device in group.Devices)
					{
						isConnectedGroup |= device.IsConnected;
					}
					if (isConnectedGroup)
					{
						ComGroup resultGroup = new ComGroup(this.searchResult, group.Name,
							group.Protocol, group.PortName);
						this.searchResult.Add(resultGroup);
						foreach (Enip device in group.Devices)
						{
							if (device.IsConnected)
							{
								// Connected probes are re-parented to a new group under the result
								// object.
								device.Parent = resultGroup;
								resultGroup.Add(device);
							}
						}
					}
					// Emptied so the next search starts without the previous probes.
					group.Clear();
				}
			}

			this.UpdateControls();
			this.btnSearch.Text = "Поиск";
		}

		private void StartSearch()
		{
			this.searchRunning = true;
			// Reset so the following StopSearch builds a fresh result.
			this.searchResult = null;

			this.UpdateControls();
			this.listView.Items.Clear();

			this.progressBar.Value = 0;

			this.btnSearch.Text = "Остановить";
			this.lStatus.Text = "Поиск...";

			this.thread = new Thread(new ThreadStart(this.DoSearch));
			this.thread.Start();
		}

		/// <summary>
		/// Runs on the worker thread. The order is group, then rate, then address; replies arrive
		/// later through the device events. The first exception ends the whole scan.
		/// </summary>
		private void DoSearch()
		{
			foreach (ComGroup group in this.searchObject.Groups)
			{
				foreach (int baudRate in this.GetBaudRates())
				{
					if (group.Protocol.BaudRates.Contains(baudRate))
					{
						// Both numeric boxes cap the range at 254; at 255 the byte counter would
						// wrap to 0 and the loop would not end.
						for (byte address = this.addressMin; address <= this.addressMax; address++)
						{
							Enip device = Enip.Create(group, string.Empty, baudRate, address);
							// Subscribed before connecting, so the outcome is never missed;
							// success and failure share one handler, which uses IsConnected to
							// tell them apart.
							device.Connected += this.device_Connected;
							device.ConnectionFailed += this.device_Connected;
							group.Add(device);
							try
							{
								device.ConnectFast();
							}
							catch (Exception exception)
							{
								this.searchRunning = false;
								if (this.thread.ThreadState != ThreadState.AbortRequested)
								{
									this.OnSearchFailed(device, new System.IO.ErrorEventArgs(exception));
								}
								return;
							}
						}
					}
				}
			}
		}

		private void OnSearchFailed(object sender, System.IO.ErrorEventArgs e)
		{
			// Reached from the worker thread; re-posts itself so StopSearch and the message run on
			// the UI thread.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new System.IO.ErrorEventHandler(this.OnSearchFailed), new object[] { sender, e });
				return;
			}
			this.StopSearch();
			
			IDevice device = sender as IDevice;
			Exception exception = e.GetException();

			string msg = "Поиск прерван. ";
			// Access denied gets a message naming the port; any other exception gets the generic
			// port message.
			if (exception is UnauthorizedAccessException && device != null)
			{
				msg += string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName);
			}
			else
			{
				msg += Properties.Resources.PortException;
			}

			Notifier.Show(msg);
		}

		private void SetStatusMessage(string message)
		{
			if (this.searchRunning)
				return;

			if (this.InvokeRequired)
			{
				this.BeginInvoke(new StringCallback(this.SetStatusMessage), new object[] { message });
				return;
			}

			this.lStatus.Text = message;
		}

		private void cmbBaudRateMin_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The max box offers only rates from the chosen minimum upward, e.g. min index 1 of
			// {4800,9600,19200} leaves {9600,19200}. Its handler is detached meanwhile so it does
			// not rebuild the min box in turn.
			this.cmbBaudRateMax.Items.Clear();
			for (int i = this.cmbBaudRateMin.SelectedIndex; i < this.BaudRates.Count; i++)
			{
				this.cmbBaudRateMax.Items.Add(this.BaudRates[i]);
			}
			this.cmbBaudRateMax.SelectedIndexChanged -= this.cmbBaudRateMax_SelectedIndexChanged;
			// The previous maximum is kept if still offered; otherwise the first entry is
			// selected, which equals the minimum.
			if (this.cmbBaudRateMax.Items.Contains(this.baudRateMax))
			{
				this.cmbBaudRateMax.SelectedItem = this.baudRateMax;
			}
			else
			{
				this.cmbBaudRateMax.SelectedIndex = 0;
			}
			this.cmbBaudRateMax.SelectedIndexChanged += this.cmbBaudRateMax_SelectedIndexChanged;
			// With the top rate as minimum only one choice remains, so the box is disabled.
			this.cmbBaudRateMax.Enabled = (int)this.cmbBaudRateMin.SelectedItem != this.BaudRates[this.BaudRates.Count - 1];

			this.baudRateMin = (int)this.cmbBaudRateMin.SelectedItem;
			this.baudRateMax = (int)this.cmbBaudRateMax.SelectedItem;

			this.SetProgressBarMaximum();
		}

		private void cmbBaudRateMax_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Mirror of the min handler: offers rates up to and including the selected maximum.
			this.cmbBaudRateMin.Items.Clear();
			for (int i = 0; i <= this.BaudRates.Count; i++)
			{
				this.cmbBaudRateMin.Items.Add(this.BaudRates[i]);
				if (this.BaudRates[i] == (int)this.cmbBaudRateMax.SelectedItem)
				{
					break;
				}
			}
			this.cmbBaudRateMin.SelectedIndexChanged -= this.cmbBaudRateMin_SelectedIndexChanged;
			if (this.cmbBaudRateMin.Items.Contains(this.baudRateMin))
			{
				this.cmbBaudRateMin.SelectedItem = this.baudRateMin;
			}
			else
			{
				this.cmbBaudRateMin.SelectedIndex = 0;
			}
			this.cmbBaudRateMin.SelectedIndexChanged += this.cmbBaudRateMin_SelectedIndexChanged;
			this.cmbBaudRateMin.Enabled = (int)this.cmbBaudRateMax.SelectedItem != this.BaudRates[0];
			
			this.baudRateMin = (int)this.cmbBaudRateMin.SelectedItem;
			this.baudRateMax = (int)this.cmbBaudRateMax.SelectedItem;

			this.SetProgressBarMaximum();
		}

		private void nudAddressMin_ValueChanged(object sender, EventArgs e)
		{
			// NumericUpDown raises Value when its Minimum passes it, which fires the max handler
			// and keeps max ≥ min.
			this.nudAddressMax.Minimum = this.nudAddressMin.Value;
			this.nudAddressMax.Enabled = this.nudAddressMax.Value != this.nudAddressMin.Minimum;
			this.addressMin = (byte)this.nudAddressMin.Value;
			this.SetProgressBarMaximum();
		}

		private void nudAddressMax_ValueChanged(object sender, EventArgs e)
		{
			// Lowering the min box's Maximum keeps min ≤ max in the same way.
			this.nudAddressMin.Maximum = this.nudAddressMax.Value;
			this.nudAddressMin.Enabled = this.nudAddressMax.Value != this.nudAddressMin.Minimum;
			this.addressMax = (byte)this.nudAddressMax.Value;
			this.SetProgressBarMaximum();
		}

		private void btnSearch_Click(object sender, EventArgs e)
		{
			this.ToggleSearch();
		}

		/// <summary>
		/// First call comes from a device thread: the probe is disconnected and unsubscribed there.
		/// A connected probe is re-posted here to be listed; a failed one only advances progress.
		/// </summary>
		private void device_Connected(object sender, EventArgs e)
		{
			Enip device = sender as Enip;
			if (device == null) { return; }

			if (this.InvokeRequired)
			{
				device.Disconnect();
				device.Connected -= this.device_Connected;
				device.ConnectionFailed -= this.device_Connected;
				if (device.IsConnected)
				{
					this.BeginInvoke(new EventHandler(this.device_Connected), new object[] { sender, e });
				}
				else
				{
					this.BeginInvoke(new EventHandler(this.Progress), new object[] { sender, e });
				}
				return;
			}

			string[] items;
			int index = 0;
			// Column layout must match Initialize: a port column only for several groups.
			if (this.searchObject.Groups.Count > 1)
			{
				items = new string[3];
				items[index++] = device.PortName;
			}
			else
			{
				items = new string[2];
			}
			items[index++] = device.BaudRate.ToString();
			items[index++] = device.Address.ToString();
			this.listView.Items.Add(new System.Windows.Forms.ListViewItem(items));

			// A listed device also counts as one finished probe.
			this.Progress(device, e);
		}

		private void Progress(object sender, EventArgs e)
		{
			IDevice device = sender as IDevice;
			// Events arriving after a stop only hide the bar.
			this.progressBar.Visible = this.searchRunning;
			if (this.searchRunning)
			{
				this.progressBar.Value++;
				// Integer percentage, e.g. 15 of 30 probes gives 50%.
				this.lStatus.Text = string.Format("{0}% {1}@{2} : {3}",
					100 * this.progressBar.Value / this.progressBar.Maximum, device.PortName, device.BaudRate, device.Address);
				// The last probe ends the search and builds SearchResult without a button press.
				if (this.progressBar.Value == this.progressBar.Maximum)
				{
					this.StopSearch();
				}
			}
		}

		private void DeviceSearchDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stopping here ends the worker and builds SearchResult before the caller reads it.
			this.StopSearch();
			Notifier.Reset();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The search button is the AcceptButton, so Enter starts or stops a scan; Escape maps to
		/// Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label3;
			System.Windows.Forms.Label label4;
			System.Windows.Forms.Label label5;
			System.Windows.Forms.Label label6;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSearchDialog));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbSearch = new System.Windows.Forms.GroupBox();
			this.nudAddressMax = new System.Windows.Forms.NumericUpDown();
			this.nudAddressMin = new System.Windows.Forms.NumericUpDown();
			this.cmbBaudRateMax = new System.Windows.Forms.ComboBox();
			this.cmbBaudRateMin = new System.Windows.Forms.ComboBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.listView = new System.Windows.Forms.ListView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.lStatus = new SolvoZa.StatusLabel();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			this.gbSearch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressMin)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(26, 30);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(58, 13);
			label1.TabIndex = 0;
			label1.Text = "Скорость:";
			// 
			// label2
			// 
			label2.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(217, 30);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(19, 13);
			label2.TabIndex = 0;
			label2.Text = "до";
			// 
			// label3
			// 
			label3.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(26, 56);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(41, 13);
			label3.TabIndex = 0;
			label3.Text = "Адрес:";
			// 
			// label4
			// 
			label4.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(217, 56);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(19, 13);
			label4.TabIndex = 0;
			label4.Text = "до";
			// 
			// label5
			// 
			label5.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(90, 30);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(18, 13);
			label5.TabIndex = 0;
			label5.Text = "от";
			// 
			// label6
			// 
			label6.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(90, 56);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(18, 13);
			label6.TabIndex = 0;
			label6.Text = "от";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(376, 138);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(87, 24);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "ОК";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// gbSearch
			// 
			this.gbSearch.Controls.Add(this.nudAddressMax);
			this.gbSearch.Controls.Add(this.nudAddressMin);
			this.gbSearch.Controls.Add(label6);
			this.gbSearch.Controls.Add(label4);
			this.gbSearch.Controls.Add(label5);
			this.gbSearch.Controls.Add(label2);
			this.gbSearch.Controls.Add(label3);
			this.gbSearch.Controls.Add(label1);
			this.gbSearch.Controls.Add(this.cmbBaudRateMax);
			this.gbSearch.Controls.Add(this.cmbBaudRateMin);
			this.gbSearch.Location = new System.Drawing.Point(12, 12);
			this.gbSearch.Name = "gbSearch";
			this.gbSearch.Size = new System.Drawing.Size(360, 90);
			this.gbSearch.TabIndex = 0;
			this.gbSearch.TabStop = false;
			this.gbSearch.Text = "Параметры поиска";
			// 
			// nudAddressMax
			// 
			this.nudAddressMax.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.nudAddressMax.Location = new System.Drawing.Point(242, 54);
			this.nudAddressMax.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
			this.nudAddressMax.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudAddressMax.Name = "nudAddressMax";
			this.nudAddressMax.Size = new System.Drawing.Size(93, 20);
			this.nudAddressMax.TabIndex = 3;
			this.nudAddressMax.Value = new decimal(new int[] { 254, 0, 0, 0 });
			this.nudAddressMax.ValueChanged += new System.EventHandler(this.nudAddressMax_ValueChanged);
			// 
			// nudAddressMin
			// 
			this.nudAddressMin.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.nudAddressMin.Location = new System.Drawing.Point(115, 54);
			this.nudAddressMin.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
			this.nudAddressMin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudAddressMin.Name = "nudAddressMin";
			this.nudAddressMin.Size = new System.Drawing.Size(93, 20);
			this.nudAddressMin.TabIndex = 2;
			this.nudAddressMin.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudAddressMin.ValueChanged += new System.EventHandler(this.nudAddressMin_ValueChanged);
			// 
			// cmbBaudRateMax
			// 
			this.cmbBaudRateMax.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.cmbBaudRateMax.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBaudRateMax.FormattingEnabled = true;
			this.cmbBaudRateMax.Location = new System.Drawing.Point(242, 27);
			this.cmbBaudRateMax.Name = "cmbBaudRateMax";
			this.cmbBaudRateMax.Size = new System.Drawing.Size(93, 21);
			this.cmbBaudRateMax.TabIndex = 1;
			this.cmbBaudRateMax.SelectedIndexChanged += new System.EventHandler(this.cmbBaudRateMax_SelectedIndexChanged);
			// 
			// cmbBaudRateMin
			// 
			this.cmbBaudRateMin.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.cmbBaudRateMin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBaudRateMin.FormattingEnabled = true;
			this.cmbBaudRateMin.Location = new System.Drawing.Point(115, 27);
			this.cmbBaudRateMin.Name = "cmbBaudRateMin";
			this.cmbBaudRateMin.Size = new System.Drawing.Size(93, 21);
			this.cmbBaudRateMin.TabIndex = 0;
			this.cmbBaudRateMin.SelectedIndexChanged += new System.EventHandler(this.cmbBaudRateMin_SelectedIndexChanged);
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSearch.Location = new System.Drawing.Point(376, 108);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(87, 24);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.Text = "Поиск";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listView.Location = new System.Drawing.Point(12, 108);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(358, 267);
			this.listView.SmallImageList = this.imageList;
			this.listView.TabIndex = 1;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "device1");
			// 
			// statusStrip1
			// 
			this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.progressBar,
				this.lStatus});
			this.statusStrip1.Location = new System.Drawing.Point(0, 378);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.statusStrip1.Size = new System.Drawing.Size(475, 22);
			this.statusStrip1.TabIndex = 0;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(100, 16);
			this.progressBar.Visible = false;
			// 
			// lStatus
			// 
			this.lStatus.BackColor = System.Drawing.Color.Transparent;
			this.lStatus.Name = "lStatus";
			this.lStatus.Padding = new System.Windows.Forms.Padding(0);
			this.lStatus.Size = new System.Drawing.Size(460, 21);
			// 
			// DeviceSearchDialog
			// 
			this.AcceptButton = this.btnSearch;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(475, 400);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.gbSearch);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.btnOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 350);
			this.Name = "DeviceSearchDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Поиск устройств";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DeviceSearchDialog_FormClosing);
			this.gbSearch.ResumeLayout(false);
			this.gbSearch.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressMin)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
