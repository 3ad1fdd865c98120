namespace EnipConfigurator
{
	using System.Windows.Forms;
	partial class SetDiscreteDialog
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
			this.cmbDiscrete = new System.Windows.Forms.ComboBox();
			this.nudDelay = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 15);
			label1.Name = "label1";
			label1.Text = "Сигнал:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 42);
			label2.Name = "label2";
			label2.Text = "Задержка:";
			// 
			// cmbDiscrete
			// 
			this.cmbDiscrete.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDiscrete.Location = new System.Drawing.Point(90, 12);
			this.cmbDiscrete.Name = "cmbDiscrete";
			this.cmbDiscrete.Size = new System.Drawing.Size(170, 21);
			this.cmbDiscrete.TabIndex = 0;
			// 
			// nudDelay
			// 
			this.nudDelay.Location = new System.Drawing.Point(90, 40);
			this.nudDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudDelay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudDelay.Name = "nudDelay";
			this.nudDelay.Size = new System.Drawing.Size(170, 20);
			this.nudDelay.TabIndex = 1;
			this.nudDelay.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(82, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(86, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Выполнить";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(174, 76);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(86, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SetDiscreteDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(272, 112);
			this.Controls.Add(label1);
			this.Controls.Add(label2);
			this.Controls.Add(this.cmbDiscrete);
			this.Controls.Add(this.nudDelay);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetDiscreteDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Телеуправление";
			((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private ComboBox cmbDiscrete;
		private NumericUpDown nudDelay;
		private Button btnOK;
		private Button btnCancel;
	}
}
