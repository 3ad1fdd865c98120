namespace EnipConfigurator
{
	using System.Windows.Forms;
	partial class DevicePropertiesDialog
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
			this.tbName = new System.Windows.Forms.TextBox();
			this.cmbBaudRate = new System.Windows.Forms.ComboBox();
			this.nudAddress = new System.Windows.Forms.NumericUpDown();
			this.cmbResolution = new System.Windows.Forms.ComboBox();
			this.nudEthernetPorts = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudEthernetPorts)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 15);
			label1.Name = "label1";
			label1.Text = "Имя:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 42);
			label2.Name = "label2";
			label2.Text = "Скорость:";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(12, 69);
			label3.Name = "label3";
			label3.Text = "Адрес:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(12, 96);
			label4.Name = "label4";
			label4.Text = "Разрешение:";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(12, 123);
			label5.Name = "label5";
			label5.Text = "Порты Ethernet:";
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(110, 12);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(170, 20);
			this.tbName.TabIndex = 0;
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// cmbBaudRate
			// 
			this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBaudRate.Location = new System.Drawing.Point(110, 39);
			this.cmbBaudRate.Name = "cmbBaudRate";
			this.cmbBaudRate.Size = new System.Drawing.Size(170, 21);
			this.cmbBaudRate.TabIndex = 1;
			// 
			// nudAddress
			// 
			this.nudAddress.Location = new System.Drawing.Point(110, 67);
			this.nudAddress.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
			this.nudAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudAddress.Name = "nudAddress";
			this.nudAddress.Size = new System.Drawing.Size(170, 20);
			this.nudAddress.TabIndex = 2;
			this.nudAddress.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// cmbResolution
			// 
			this.cmbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbResolution.Location = new System.Drawing.Point(110, 93);
			this.cmbResolution.Name = "cmbResolution";
			this.cmbResolution.Size = new System.Drawing.Size(170, 21);
			this.cmbResolution.TabIndex = 3;
			// 
			// nudEthernetPorts
			// 
			this.nudEthernetPorts.Location = new System.Drawing.Point(110, 121);
			this.nudEthernetPorts.Maximum = new decimal(new int[] { 2, 0, 0, 0 });
			this.nudEthernetPorts.Name = "nudEthernetPorts";
			this.nudEthernetPorts.Size = new System.Drawing.Size(170, 20);
			this.nudEthernetPorts.TabIndex = 4;
			this.nudEthernetPorts.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(102, 157);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(86, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "ОК";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(194, 157);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(86, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// DevicePropertiesDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 193);
			this.Controls.Add(label1);
			this.Controls.Add(label2);
			this.Controls.Add(label3);
			this.Controls.Add(label4);
			this.Controls.Add(label5);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.cmbBaudRate);
			this.Controls.Add(this.nudAddress);
			this.Controls.Add(this.cmbResolution);
			this.Controls.Add(this.nudEthernetPorts);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DevicePropertiesDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Свойства устройства";
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudEthernetPorts)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private TextBox tbName;
		private ComboBox cmbBaudRate;
		private NumericUpDown nudAddress;
		private ComboBox cmbResolution;
		private NumericUpDown nudEthernetPorts;
		private Button btnOK;
		private Button btnCancel;
	}
}
