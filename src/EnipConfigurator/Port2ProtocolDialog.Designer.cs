namespace EnipConfigurator
{
    using System.Windows.Forms;
    partial class Port2ProtocolDialog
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
            this.btnRead = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.rbEnmv = new System.Windows.Forms.RadioButton();
            this.rbFT3 = new System.Windows.Forms.RadioButton();
            this.lCurrentProtocol = new System.Windows.Forms.Label();
            this.rbModbus = new System.Windows.Forms.RadioButton();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(13, 170);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(264, 46);
            label4.TabIndex = 0;
            label4.Text = "После перехода в режим опроса ЭНМВ\r\nконфигурирование по порту 2 будет невозможно.\r\n";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 149);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(61, 13);
            label3.TabIndex = 0;
            label3.Text = "Внимание!";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(102, 13);
            label1.TabIndex = 0;
            label1.Text = "Текущее значение";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 49);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(118, 13);
            label2.TabIndex = 0;
            label2.Text = "Значение для записи:";
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(35, 232);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(97, 24);
            this.btnRead.TabIndex = 3;
            this.btnRead.Text = "Прочитать";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(241, 232);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(97, 24);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Закрыть";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(138, 232);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(97, 24);
            this.btnWrite.TabIndex = 4;
            this.btnWrite.Text = "Записать";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // rbEnmv
            // 
            this.rbEnmv.AutoSize = true;
            this.rbEnmv.Location = new System.Drawing.Point(26, 114);
            this.rbEnmv.Name = "rbEnmv";
            this.rbEnmv.Size = new System.Drawing.Size(133, 17);
            this.rbEnmv.TabIndex = 2;
            this.rbEnmv.Text = "Режим опроса ЭНМВ";
            this.rbEnmv.UseVisualStyleBackColor = true;
            // 
            // rbFT3
            // 
            this.rbFT3.AutoSize = true;
            this.rbFT3.Checked = true;
            this.rbFT3.Location = new System.Drawing.Point(26, 68);
            this.rbFT3.Name = "rbFT3";
            this.rbFT3.Size = new System.Drawing.Size(44, 17);
            this.rbFT3.TabIndex = 0;
            this.rbFT3.TabStop = true;
            this.rbFT3.Text = "FT3";
            this.rbFT3.UseVisualStyleBackColor = true;
            // 
            // lCurrentProtocol
            // 
            this.lCurrentProtocol.AutoSize = true;
            this.lCurrentProtocol.Location = new System.Drawing.Point(123, 9);
            this.lCurrentProtocol.Name = "lCurrentProtocol";
            this.lCurrentProtocol.Size = new System.Drawing.Size(13, 13);
            this.lCurrentProtocol.TabIndex = 0;
            this.lCurrentProtocol.Text = "?";
            // 
            // rbModbus
            // 
            this.rbModbus.AutoSize = true;
            this.rbModbus.Location = new System.Drawing.Point(26, 91);
            this.rbModbus.Name = "rbModbus";
            this.rbModbus.Size = new System.Drawing.Size(63, 17);
            this.rbModbus.TabIndex = 1;
            this.rbModbus.Text = "Modbus";
            this.rbModbus.UseVisualStyleBackColor = true;
            // 
            // Port2ProtocolDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(372, 269);
            this.Controls.Add(this.rbModbus);
            this.Controls.Add(this.rbEnmv);
            this.Controls.Add(this.rbFT3);
            this.Controls.Add(label4);
            this.Controls.Add(label3);
            this.Controls.Add(this.lCurrentProtocol);
            this.Controls.Add(label1);
            this.Controls.Add(label2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnRead);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Port2ProtocolDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Протокол порта 2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Port2ProtocolDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private Button btnRead;
        private Button btnClose;
        private Button btnWrite;
        private RadioButton rbEnmv;
        private RadioButton rbFT3;
        private Label lCurrentProtocol;
        private RadioButton rbModbus;
    }
}
