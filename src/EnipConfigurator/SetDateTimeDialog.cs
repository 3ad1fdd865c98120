using System;
using System.Windows.Forms;
using SolvoZa;
using Ied;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог чтения и установки даты и времени прибора.
	/// </summary>
	public partial class SetDateTimeDialog : Form
	{
		private Enip enip;

		/// <summary>
		/// Действия с часами прибора.
		/// </summary>
		private enum Action
		{
			Read,   // чтение
			Write,  // установка заданного времени
			Sync    // синхронизация со временем компьютера
		}

		/// <summary>
		/// Инициализирует диалог и читает время прибора.
		/// </summary>
		/// <param name="device">Устройство.</param>
		public SetDateTimeDialog(Enip device)
		{
			InitializeComponent();

			this.dtpDateTime.Value = DateTime.Now;
			this.enip = device;
			// Both subscriptions are removed in FormClosing.
			this.enip.DateTimeReceived += new EventHandler(enip_DateTimeReceived);
			this.enip.DateTimeWritten += new EventHandler(enip_DateTimeWritten);

			PerformAction(Action.Read);
		}

		private void SetButtonsState(bool enabled)
		{
			this.btnRead.Enabled = enabled;
			this.btnWrite.Enabled = enabled;
			this.btnSync.Enabled = enabled;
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
						this.enip.ReadDateTime();
						break;
					case Action.Write:
						this.enip.SetDateTime(this.dtpDateTime.Value);
						break;
					case Action.Sync:
						this.enip.SyncDateTime();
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
			PerformAction(Action.Write);
		}

		private void btnSync_Click(object sender, EventArgs e)
		{
			PerformAction(Action.Sync);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void enip_DateTimeReceived(object sender, EventArgs e)
		{
			// The event can arrive off the UI thread: the connection is closed there and the
			// handler is re-posted to the form.
			if (this.InvokeRequired)
			{
				this.enip.Disconnect();
				this.BeginInvoke(new EventHandler(this.enip_DateTimeReceived), sender, e);
				return;
			}
			this.SetButtonsState(true);
			this.lDeviceDateTime.Text = this.enip.MeasurementData.TimeStamp.DisplayValue;
		}

		private void enip_DateTimeWritten(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.enip.Disconnect();
				this.BeginInvoke(new EventHandler(this.enip_DateTimeWritten), sender, e);
				return;
			}
			this.SetButtonsState(true);
		}

		private void SetDateTimeDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.enip.DateTimeReceived -= new EventHandler(enip_DateTimeReceived);
			this.enip.DateTimeWritten -= new EventHandler(enip_DateTimeWritten);
		}
	}
}
