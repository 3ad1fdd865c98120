namespace EnipConfigurator
{
	using System.Windows.Forms;
	partial class SetValueDialog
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
			this.lSelectedCount = new System.Windows.Forms.Label();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.lHint = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lSelectedCount
			// 
			this.lSelectedCount.AutoSize = true;
			this.lSelectedCount.Location = new System.Drawing.Point(12, 12);
			this.lSelectedCount.Name = "lSelectedCount";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 39);
			label1.Name = "label1";
			label1.Text = "Значение:";
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(90, 36);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(170, 20);
			this.tbValue.TabIndex = 0;
			this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
			// 
			// lHint
			// 
			this.lHint.Location = new System.Drawing.Point(12, 62);
			this.lHint.Name = "lHint";
			this.lHint.Size = new System.Drawing.Size(248, 28);
			this.lHint.Text = "Ячейкам присваиваются значения по возрастанию, начиная с введенного.";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(82, 98);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(86, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "ОК";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(174, 98);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(86, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SetValueDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(272, 134);
			this.Controls.Add(this.lSelectedCount);
			this.Controls.Add(label1);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.lHint);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetValueDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Установить значение";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private Label lSelectedCount;
		private TextBox tbValue;
		private Label lHint;
		private Button btnOK;
		private Button btnCancel;
	}
}
