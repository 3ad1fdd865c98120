namespace EnipConfigurator
{
	using System.Windows.Forms;
	partial class SetDateTimeDialog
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
			this.lDeviceDateTime = new System.Windows.Forms.Label();
			this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.btnSync = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 15);
			label1.Name = "label1";
			label1.Text = "Время прибора:";
			// 
			// lDeviceDateTime
			// 
			this.lDeviceDateTime.AutoSize = true;
			this.lDeviceDateTime.Location = new System.Drawing.Point(130, 15);
			this.lDeviceDateTime.Name = "lDeviceDateTime";
			this.lDeviceDateTime.Text = "?";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 45);
			label2.Name = "label2";
			label2.Text = "Новое время:";
			// 
			// dtpDateTime
			// 
			this.dtpDateTime.CustomFormat = "dd.MM.yyyy HH:mm:ss";
			this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDateTime.Location = new System.Drawing.Point(130, 41);
			this.dtpDateTime.Name = "dtpDateTime";
			this.dtpDateTime.Size = new System.Drawing.Size(150, 20);
			this.dtpDateTime.TabIndex = 0;
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(12, 80);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(130, 24);
			this.btnRead.TabIndex = 1;
			this.btnRead.Text = "Прочитать";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point(150, 80);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(130, 24);
			this.btnWrite.TabIndex = 2;
			this.btnWrite.Text = "Установить";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnSync
			// 
			this.btnSync.Location = new System.Drawing.Point(12, 110);
			this.btnSync.Name = "btnSync";
			this.btnSync.Size = new System.Drawing.Size(268, 24);
			this.btnSync.TabIndex = 3;
			this.btnSync.Text = "Синхронизировать с компьютером";
			this.btnSync.UseVisualStyleBackColor = true;
			this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(183, 150);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(97, 24);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Закрыть";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// SetDateTimeDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(292, 186);
			this.Controls.Add(label1);
			this.Controls.Add(this.lDeviceDateTime);
			this.Controls.Add(label2);
			this.Controls.Add(this.dtpDateTime);
			this.Controls.Add(this.btnRead);
			this.Controls.Add(this.btnWrite);
			this.Controls.Add(this.btnSync);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetDateTimeDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Дата и время";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetDateTimeDialog_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private Label lDeviceDateTime;
		private DateTimePicker dtpDateTime;
		private Button btnRead;
		private Button btnWrite;
		private Button btnSync;
		private Button btnClose;
	}
}
