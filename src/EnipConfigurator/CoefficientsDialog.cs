/*
 * Reads the current and voltage transformation coefficients from a device and lets the user write
 * new ones. The constructor locks the inputs, subscribes to the device's received and written
 * events and starts a read. When the reply arrives, the device is disconnected and the values are
 * shown and unlocked. Writing checks local permission, sends both values and locks the inputs
 * until the written event closes the dialog with OK. Port errors are reported, and during a write
 * they end the dialog with Abort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolvoZa;
using Ied;
using Microsoft.Win32;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог записи кэффициентов трансформации в ЭНИП.
	/// </summary>
	public class CoefficientsDialog : Form
	{
		#region Fields

		private Enip enip;
		private System.ComponentModel.IContainer components;
		private Button btnCancel;
		private NumericUpDown nudCurrentCoefficient;
		private NumericUpDown nudVoltageCoefficient;
		private Button btnWrite;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="device">ЭНИП, с которым работает диалог.</param>
		public CoefficientsDialog(Enip device)
		{
			InitializeComponent();

			// Inputs stay locked until a read reply fills them, so the default values of 1 cannot
			// be written before the device's values are known.
			SetControlsState(false);
			enip = device;
			// Handlers are attached before the read starts so the reply has a listener.
			enip.CoefficientsReceived += new EventHandler(enip_CoefficientsReceived);
			enip.CoefficientsWritten += new EventHandler(enip_CoefficientsWritten);
			try
			{
				enip.ReadCoefficients();
			}
			catch (UnauthorizedAccessException exception)
			{
				// After a failed read the inputs remain disabled, leaving only Cancel usable.
				Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
			}
			catch (Exception exception)
			{
				Notifier.Show(Properties.Resources.PortException);
			}
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Установка доступности контролов.
		/// </summary>
		/// <param name="enabled">Доступны ли контролы.</param>
		private void SetControlsState(bool enabled)
		{
			nudCurrentCoefficient.Enabled = enabled;
			nudVoltageCoefficient.Enabled = enabled;
			btnWrite.Enabled = enabled;
		}

		/// <summary>
		/// Обновление отображаемых значений коэффициентов.
		/// </summary>
		private void UpdateGUI()
		{
			// NumericUpDown throws for values outside its 1 to 8000 range, so the device value is
			// clamped first: 0 is shown as 1 and 9000 as 8000.
			nudCurrentCoefficient.Value = enip.Description.CurrentCoefficient < 1 ? 1 : enip.Description.CurrentCoefficient > 8000 ? 8000 : enip.Description.CurrentCoefficient;
			nudVoltageCoefficient.Value = enip.Description.VoltageCoefficient < 1 ? 1 : enip.Description.VoltageCoefficient > 8000 ? 8000 : enip.Description.VoltageCoefficient;
			SetControlsState(true);
		}

		/// <summary>
		/// Проверка права записи в локальное устройство.
		/// </summary>
		/// <returns>Разрешена ли запись.</returns>
		private bool CanWriteLocal()
		{
			// The authorization dialog appears only when permission is missing. The message is
			// shown only if the user confirmed that dialog and permission is still absent.
			if (!Security.CanWriteLocal && new AuthorizationDialog().ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
			{
				Notifier.Show(Properties.Resources.AccessDeniedLocal);
			}
			// Permission is read again here, so a successful authorization lets the write go
			// ahead.
			return Security.CanWriteLocal;
		}

		/// <summary>
		/// Освобождение ресурсов.
		/// </summary>
		/// <param name="disposing">Освобождать ли управляемые ресурсы.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Methods

		#region Event Handlers

		/// <summary>
		/// Обработка события "Коэффициенты трансформации получены от ЭНИПа".
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Параметры события.</param>
		private void enip_CoefficientsReceived(object sender, EventArgs e)
		{
			enip.Disconnect();
			// The control update is queued onto the form's UI thread with BeginInvoke, after the
			// device is disconnected.
			BeginInvoke(new MethodInvoker(UpdateGUI));
		}

		/// <summary>
		/// Обработка события "Коэффициенты трансформации записаны в ЭНИП".
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Параметры события.</param>
		private void enip_CoefficientsWritten(object sender, EventArgs e)
		{
			enip.Disconnect();
			// DialogResult is set on the UI thread just before Close, so the caller sees OK once
			// the write is confirmed.
			BeginInvoke(new MethodInvoker(delegate { DialogResult = DialogResult.OK; Close(); }));
		}

		/// <summary>
		/// Обработка нажатия кнопки btnWrite
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Параметры события.</param>
		private void btnWrite_Click(object sender, EventArgs e)
		{
			if (!CanWriteLocal())
			{
				// Setting DialogResult on a modally shown form closes it.
				DialogResult = DialogResult.Abort;
				return;
			}

			try
			{
				// Both values are whole numbers from 1 to 8000, so the ushort casts keep them
				// intact.
				enip.WriteCoefficients((ushort)nudCurrentCoefficient.Value, (ushort)nudVoltageCoefficient.Value);
				// The inputs are locked only once the write call returns without throwing. They
				// stay locked until the written event closes the dialog.
				SetControlsState(false);
			}
			catch (UnauthorizedAccessException exception)
			{
				Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
				DialogResult = DialogResult.Abort;
			}
			catch (Exception exception)
			{
				Notifier.Show(Properties.Resources.PortException);
				DialogResult = DialogResult.Abort;
			}
		}

		/// <summary>
		/// Обработка закрытия формы.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="e">Параметры события.</param>
		private void WriteCoefficientsDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Detaching stops the device's later events from reaching this form after it closes.
			enip.CoefficientsReceived -= new EventHandler(enip_CoefficientsReceived);
			enip.CoefficientsWritten -= enip_CoefficientsWritten;
		}
		#endregion Event Handlers

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.btnCancel = new Button();
			this.nudCurrentCoefficient = new NumericUpDown();
			this.nudVoltageCoefficient = new NumericUpDown();
			this.btnWrite = new Button();
			Label label1 = new Label();
			Label label2 = new Label();
			Label label3 = new Label();
			Label label4 = new Label();
			Label label5 = new Label();
			((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(14, 14);
			label1.Name = "label1";
			label1.Size = new Size(117, 13);
			label1.TabIndex = 0;
			label1.Text = "Коэффициент по току";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(14, 40);
			label2.Name = "label2";
			label2.Size = new Size(127, 13);
			label2.TabIndex = 0;
			label2.Text = "Коэфф. по напряжению";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(14, 95);
			label3.Name = "label3";
			label3.Size = new Size(73, 13);
			label3.TabIndex = 0;
			label3.Text = "Примечания:";
			// 
			// label4
			// 
			label4.Location = new Point(15, 116);
			label4.Name = "label4";
			label4.Size = new Size(264, 41);
			label4.TabIndex = 0;
			label4.Text = "1. Коэффициенты трансформации влияют только на значения, передаваемые в формате float по протоколам Modbus (Порт 3) и МЭК 104 (Ethernet).";
			// 
			// label5
			// 
			label5.Location = new Point(15, 162);
			label5.Name = "label5";
			label5.Size = new Size(264, 41);
			label5.TabIndex = 0;
			label5.Text = "2. ЭНМИ отображают значения с учетом коэффициентов независимо от способа подключения к ЭНИП.";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(150, 61);
			this.btnCancel.Margin = new Padding(3, 6, 3, 10);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(87, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// nudCurrentCoefficient
			// 
			this.nudCurrentCoefficient.Location = new Point(150, 12);
			this.nudCurrentCoefficient.Maximum = new decimal(new int[] { 8000, 0, 0, 0 });
			this.nudCurrentCoefficient.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudCurrentCoefficient.Name = "nudCurrentCoefficient";
			this.nudCurrentCoefficient.Size = new Size(120, 20);
			this.nudCurrentCoefficient.TabIndex = 0;
			this.nudCurrentCoefficient.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// nudVoltageCoefficient
			// 
			this.nudVoltageCoefficient.Location = new Point(150, 38);
			this.nudVoltageCoefficient.Maximum = new decimal(new int[] { 8000, 0, 0, 0 });
			this.nudVoltageCoefficient.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudVoltageCoefficient.Name = "nudVoltageCoefficient";
			this.nudVoltageCoefficient.Size = new Size(120, 20);
			this.nudVoltageCoefficient.TabIndex = 1;
			this.nudVoltageCoefficient.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new Point(57, 61);
			this.btnWrite.Margin = new Padding(3, 6, 3, 10);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new Size(87, 24);
			this.btnWrite.TabIndex = 2;
			this.btnWrite.Text = "Записать";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new EventHandler(this.btnWrite_Click);
			// 
			// CoefficientsDialog
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(284, 218);
			this.Controls.Add(label5);
			this.Controls.Add(label4);
			this.Controls.Add(label3);
			this.Controls.Add(this.nudVoltageCoefficient);
			this.Controls.Add(label2);
			this.Controls.Add(this.nudCurrentCoefficient);
			this.Controls.Add(label1);
			this.Controls.Add(this.btnWrite);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CoefficientsDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Запись коэффициентов";
			this.FormClosing += new FormClosingEventHandler(this.WriteCoefficientsDialog_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Windows Form Designer generated code
	}
}
