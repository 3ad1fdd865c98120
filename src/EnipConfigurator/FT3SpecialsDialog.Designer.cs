namespace EnipConfigurator
{
	using System.Windows.Forms;
	partial class FT3SpecialsDialog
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
			this.cmbMaskOrder = new System.Windows.Forms.ComboBox();
			this.nudFixationPeriod = new System.Windows.Forms.NumericUpDown();
			this.cmbSynchronizationPort = new System.Windows.Forms.ComboBox();
			this.cmbDiscreteInput2 = new System.Windows.Forms.ComboBox();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudFixationPeriod)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 15);
			label1.Name = "label1";
			label1.Text = "Маска в запросе данных:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 42);
			label2.Name = "label2";
			label2.Text = "Период фиксации:";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(12, 69);
			label3.Name = "label3";
			label3.Text = "Порт синхронизации:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(12, 96);
			label4.Name = "label4";
			label4.Text = "Дискретный вход 2:";
			// 
			// cmbMaskOrder
			// 
			this.cmbMaskOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMaskOrder.Items.AddRange(new object[] {
				"В конце",
				"В начале"});
			this.cmbMaskOrder.Location = new System.Drawing.Point(160, 12);
			this.cmbMaskOrder.Name = "cmbMaskOrder";
			this.cmbMaskOrder.Size = new System.Drawing.Size(140, 21);
			this.cmbMaskOrder.TabIndex = 0;
			this.cmbMaskOrder.SelectedIndex = 0;
			// 
			// nudFixationPeriod
			// 
			this.nudFixationPeriod.Location = new System.Drawing.Point(160, 40);
			this.nudFixationPeriod.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudFixationPeriod.Name = "nudFixationPeriod";
			this.nudFixationPeriod.Size = new System.Drawing.Size(140, 20);
			this.nudFixationPeriod.TabIndex = 1;
			// 
			// cmbSynchronizationPort
			// 
			this.cmbSynchronizationPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSynchronizationPort.Items.AddRange(new object[] {
				"Нет",
				"Порт 1",
				"Порт 2"});
			this.cmbSynchronizationPort.Location = new System.Drawing.Point(160, 66);
			this.cmbSynchronizationPort.Name = "cmbSynchronizationPort";
			this.cmbSynchronizationPort.Size = new System.Drawing.Size(140, 21);
			this.cmbSynchronizationPort.TabIndex = 2;
			this.cmbSynchronizationPort.SelectedIndex = 0;
			// 
			// cmbDiscreteInput2
			// 
			this.cmbDiscreteInput2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDiscreteInput2.Items.AddRange(new object[] {
				"Не задействован",
				"Задействован"});
			this.cmbDiscreteInput2.Location = new System.Drawing.Point(160, 93);
			this.cmbDiscreteInput2.Name = "cmbDiscreteInput2";
			this.cmbDiscreteInput2.Size = new System.Drawing.Size(140, 21);
			this.cmbDiscreteInput2.TabIndex = 3;
			this.cmbDiscreteInput2.SelectedIndex = 0;
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(12, 132);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(92, 24);
			this.btnRead.TabIndex = 4;
			this.btnRead.Text = "Прочитать";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point(110, 132);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(92, 24);
			this.btnWrite.TabIndex = 5;
			this.btnWrite.Text = "Записать";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(208, 132);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(92, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Закрыть";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FT3SpecialsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(312, 168);
			this.Controls.Add(label1);
			this.Controls.Add(label2);
			this.Controls.Add(label3);
			this.Controls.Add(label4);
			this.Controls.Add(this.cmbMaskOrder);
			this.Controls.Add(this.nudFixationPeriod);
			this.Controls.Add(this.cmbSynchronizationPort);
			this.Controls.Add(this.cmbDiscreteInput2);
			this.Controls.Add(this.btnRead);
			this.Controls.Add(this.btnWrite);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FT3SpecialsDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Особые функции";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FT3SpecialsDialog_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.nudFixationPeriod)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private ComboBox cmbMaskOrder;
		private NumericUpDown nudFixationPeriod;
		private ComboBox cmbSynchronizationPort;
		private ComboBox cmbDiscreteInput2;
		private Button btnRead;
		private Button btnWrite;
		private Button btnClose;
	}
}
