using System;
using System.Windows.Forms;
using SolvoZa;
using Ied;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог чтения и записи особых функций прибора по протоколу FT3.
	/// </summary>
	public partial class FT3SpecialsDialog : Form
	{
		private Enip enip;

		/// <summary>
		/// Действия с особыми функциями.
		/// </summary>
		private enum Action
		{
			Read,   // чтение
			Write   // запись
		}

		/// <summary>
		/// Инициализирует диалог и читает особые функции прибора.
		/// </summary>
		/// <param name="device">Устройство.</param>
		public FT3SpecialsDialog(Enip device)
		{
			InitializeComponent();

			this.enip = device;
			// Both subscriptions are removed in FormClosing.
			this.enip.FT3SpecialsReceived += new EventHandler(enip_FT3SpecialsReceived);
			this.enip.FT3SpecialsWritten += new EventHandler(enip_FT3SpecialsWritten);

			PerformAction(Action.Read);
		}

		private void SetButtonsState(bool enabled)
		{
			this.btnRead.Enabled = enabled;
			this.btnWrite.Enabled = enabled;
		}

		private void PerformAction(Action action)
		{
			// The buttons are enabled again by the Received or Written handler; if the request
			// could not be started no event comes, so they are enabled here.
			bool started = false;
			this.SetButtonsState(false);
			try
			{
				switch (action)
				{
					case Action.Read:
						this.enip.ReadFT3Specials();
						break;
					case Action.Write:
						// The list rows follow the values of each option: 0, 1, 2...
						FT3Specials specials = new FT3Specials();
						specials.MeasurementMaskOrder = (MeasurementMaskOrder)this.cmbMaskOrder.SelectedIndex;
						specials.FixationPeriod = (byte)this.nudFixationPeriod.Value;
						specials.SynchronizationPort = (SynchronizationPort)this.cmbSynchronizationPort.SelectedIndex;
						specials.DiscreteInput2Activation = (DiscreteInput2Activation)this.cmbDiscreteInput2.SelectedIndex;
						this.enip.WriteFT3Specials(specials);
						break;
				}
				started = true;
			}
			catch (UnauthorizedAccessException)
			{
				Notifier.Show(string.Format(Resources.PortUnauthorizedAccess, this.enip.PortName));
			}
			catch (Exception)
			{
				Notifier.Show(Resources.PortException);
			}
			if (!started) this.SetButtonsState(true);
		}

		private void btnRead_Click(object sender, EventArgs e)
		{
			PerformAction(Action.Read);
		}

		private void btnWrite_Click(object sender, EventArgs e)
		{
			if (!CanWriteLocal()) return;
			PerformAction(Action.Write);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void enip_FT3SpecialsReceived(object sender, EventArgs e)
		{
			// The event can arrive off the UI thread: the connection is closed there and the
			// handler is re-posted to the form.
			if (this.InvokeRequired)
			{
				this.enip.Disconnect();
				this.BeginInvoke(new EventHandler(this.enip_FT3SpecialsReceived), sender, e);
				return;
			}
			this.SetButtonsState(true);

			FT3Specials specials = this.enip.FT3Specials;
			this.cmbMaskOrder.SelectedIndex = (int)specials.MeasurementMaskOrder;
			this.nudFixationPeriod.Value = specials.FixationPeriod;
			this.cmbSynchronizationPort.SelectedIndex = (int)specials.SynchronizationPort;
			this.cmbDiscreteInput2.SelectedIndex = (int)specials.DiscreteInput2Activation;
		}

		private void enip_FT3SpecialsWritten(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.enip.Disconnect();
				this.BeginInvoke(new EventHandler(this.enip_FT3SpecialsWritten), sender, e);
				return;
			}
			this.SetButtonsState(true);
		}

		private void FT3SpecialsDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.enip.FT3SpecialsReceived -= new EventHandler(enip_FT3SpecialsReceived);
			this.enip.FT3SpecialsWritten -= new EventHandler(enip_FT3SpecialsWritten);
		}

		/// <summary>
		/// Проверить права доступа на локальную запись и предложить ввести пароль, если прав нет.
		/// </summary>
		/// <returns>true, если права на запись получены.</returns>
		private bool CanWriteLocal()
		{
			if (!Security.CanWriteLocal && new AuthorizationDialog().ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
			{
				Notifier.Show(Resources.AccessDeniedLocal);
			}
			return Security.CanWriteLocal;
		}
	}
}
