using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог свойств группы устройств: имя, порт и протокол.
	/// </summary>
	public partial class GroupPropertiesDialog : Form
	{
		/// <summary>
		/// Инициализирует диалог для новой группы.
		/// </summary>
		/// <param name="name">Имя группы по умолчанию.</param>
		/// <param name="unusedPorts">Свободные порты; первый выбран по умолчанию.</param>
		public GroupPropertiesDialog(string name, List<string> unusedPorts)
			: this(name, unusedPorts, unusedPorts[0], Protocol.FT3)
		{
		}

		/// <summary>
		/// Инициализирует диалог для существующей группы.
		/// </summary>
		/// <param name="group">Группа устройств.</param>
		/// <param name="unusedPorts">Свободные порты, включая порт группы.</param>
		public GroupPropertiesDialog(ComGroup group, List<string> unusedPorts)
			: this(group.Name, unusedPorts, group.PortName, group.Protocol)
		{
			// The devices of a group are created for its protocol, so the protocol can only be
			// changed while the group is empty.
			this.cmbProtocol.Enabled = group.Devices.Count == 0;
		}

		private GroupPropertiesDialog(string name, List<string> unusedPorts, string portName, Protocol protocol)
		{
			InitializeComponent();

			this.tbName.Text = name;
			foreach (string port in unusedPorts)
			{
				this.cmbPort.Items.Add(port);
			}
			this.cmbPort.SelectedItem = portName;
			foreach (Protocol p in Protocol.Protocols)
			{
				this.cmbProtocol.Items.Add(p);
			}
			this.cmbProtocol.SelectedItem = protocol;
			this.UpdateOkButton();
		}

		/// <summary>
		/// Возвращает имя группы.
		/// </summary>
		public string GroupName
		{
			get { return this.tbName.Text; }
		}

		/// <summary>
		/// Возвращает имя порта группы.
		/// </summary>
		public string PortName
		{
			get { return (string)this.cmbPort.SelectedItem; }
		}

		/// <summary>
		/// Возвращает протокол группы.
		/// </summary>
		public Protocol Protocol
		{
			get { return (Protocol)this.cmbProtocol.SelectedItem; }
		}

		private void UpdateOkButton()
		{
			this.btnOK.Enabled = this.tbName.Text.Trim().Length > 0 && this.cmbPort.SelectedItem != null;
		}

		private void control_Changed(object sender, EventArgs e)
		{
			this.UpdateOkButton();
		}
	}
}
