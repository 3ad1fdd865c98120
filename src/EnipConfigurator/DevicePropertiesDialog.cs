using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог свойств устройства: имя, скорость, адрес, разрешение и число портов Ethernet.
	/// </summary>
	public partial class DevicePropertiesDialog : Form
	{
		/// <summary>
		/// Разрешения в порядке строк списка; null - разрешение, прочитанное из прибора.
		/// </summary>
		private List<EnipResolution> resolutions;

		/// <summary>
		/// Инициализирует диалог для нового устройства.
		/// </summary>
		/// <param name="name">Имя устройства по умолчанию.</param>
		/// <param name="protocol">Протокол группы, задающий допустимые скорости.</param>
		public DevicePropertiesDialog(string name, Protocol protocol)
			: this(name, protocol, 19200, 1, null, 1)
		{
		}

		/// <summary>
		/// Инициализирует диалог для существующего устройства.
		/// </summary>
		/// <param name="device">Устройство.</param>
		public DevicePropertiesDialog(Enip device)
			: this(device.Name, device.Parent.Protocol, device.BaudRate, device.Address, device.UserDefinedResolution, device.UserDefinedEthernetPorts)
		{
		}

		private DevicePropertiesDialog(string name, Protocol protocol, int baudRate, byte address, EnipResolution resolution, int ethernetPorts)
		{
			InitializeComponent();

			this.tbName.Text = name;
			foreach (int rate in protocol.BaudRates)
			{
				this.cmbBaudRate.Items.Add(rate);
			}
			this.cmbBaudRate.SelectedItem = baudRate;
			this.nudAddress.Value = address;

			this.resolutions = new List<EnipResolution> { null };
			this.cmbResolution.Items.Add("Из прибора");
			foreach (EnipResolution r in EnipResolution.Resolutions)
			{
				this.resolutions.Add(r);
				this.cmbResolution.Items.Add(r.Name);
			}
			// Row 0 is "from the device"; a resolution is found by its values.
			this.cmbResolution.SelectedIndex = resolution == null ? 0 : EnipResolution.IndexOf(resolution) + 1;

			this.nudEthernetPorts.Value = ethernetPorts;
			this.UpdateOkButton();
		}

		/// <summary>
		/// Возвращает имя устройства.
		/// </summary>
		public string DeviceName
		{
			get { return this.tbName.Text; }
		}

		/// <summary>
		/// Возвращает скорость обмена.
		/// </summary>
		public int BaudRate
		{
			get { return (int)this.cmbBaudRate.SelectedItem; }
		}

		/// <summary>
		/// Возвращает адрес устройства.
		/// </summary>
		public byte Address
		{
			get { return (byte)this.nudAddress.Value; }
		}

		/// <summary>
		/// Возвращает разрешение, заданное пользователем, или null, если разрешение читается из прибора.
		/// </summary>
		public EnipResolution EnipResolution
		{
			get { return this.resolutions[this.cmbResolution.SelectedIndex]; }
		}

		/// <summary>
		/// Возвращает число портов Ethernet (0, 1 или 2).
		/// </summary>
		public int EthernetPorts
		{
			get { return (int)this.nudEthernetPorts.Value; }
		}

		private void UpdateOkButton()
		{
			this.btnOK.Enabled = this.tbName.Text.Trim().Length > 0;
		}

		private void tbName_TextChanged(object sender, EventArgs e)
		{
			this.UpdateOkButton();
		}
	}
}
