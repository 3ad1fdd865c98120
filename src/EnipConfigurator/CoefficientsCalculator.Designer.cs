namespace EnipConfigurator
{
    using System.Windows.Forms;
    partial class CoefficientsCalculator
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
            this.components = new System.ComponentModel.Container();
            this.lCurrentCoefficient = new System.Windows.Forms.Label();
            this.lVoltageCoefficient = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.nudPrimaryCircuitCurrent = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.cmbRatedCurrent = new System.Windows.Forms.ComboBox();
            this.nudPrimaryCircuitVoltage = new System.Windows.Forms.NumericUpDown();
            this.cmbRatedVoltage = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.Label lPrimaryCircuit = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lRatedValues = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lCurrent = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lVoltage = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lCoefficients = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryCircuitCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryCircuitVoltage)).BeginInit();
            this.SuspendLayout();
            // 
            // lPrimaryCircuit
            // 
            lPrimaryCircuit.AutoSize = true;
            lPrimaryCircuit.Location = new System.Drawing.Point(22, 80);
            lPrimaryCircuit.Name = "lPrimaryCircuit";
            lPrimaryCircuit.Size = new System.Drawing.Size(117, 13);
            lPrimaryCircuit.TabIndex = 0;
            lPrimaryCircuit.Text = "Измерительные цепи";
            // 
            // lRatedValues
            // 
            lRatedValues.AutoSize = true;
            lRatedValues.Location = new System.Drawing.Point(22, 54);
            lRatedValues.Name = "lRatedValues";
            lRatedValues.Size = new System.Drawing.Size(79, 13);
            lRatedValues.TabIndex = 0;
            lRatedValues.Text = "Силовые цепи";
            this.toolTip.SetToolTip(lRatedValues, "Значение в силовых цепях, соответствующее номинальному значению прибора");
            // 
            // lCurrent
            // 
            lCurrent.AutoSize = true;
            lCurrent.Location = new System.Drawing.Point(155, 35);
            lCurrent.Name = "lCurrent";
            lCurrent.Size = new System.Drawing.Size(39, 13);
            lCurrent.TabIndex = 0;
            lCurrent.Text = "Ток, А";
            // 
            // lVoltage
            // 
            lVoltage.AutoSize = true;
            lVoltage.Location = new System.Drawing.Point(258, 22);
            lVoltage.Name = "lVoltage";
            lVoltage.Size = new System.Drawing.Size(82, 26);
            lVoltage.TabIndex = 0;
            lVoltage.Text = "Линейное\r\nнапряжение, В";
            // 
            // lCoefficients
            // 
            lCoefficients.AutoSize = true;
            lCoefficients.Location = new System.Drawing.Point(14, 118);
            lCoefficients.Name = "lCoefficients";
            lCoefficients.Size = new System.Drawing.Size(106, 13);
            lCoefficients.TabIndex = 0;
            lCoefficients.Text = "Расчетные данные:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(132, 13);
            label2.TabIndex = 0;
            label2.Text = "Номинальные значения:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(22, 144);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(117, 13);
            label3.TabIndex = 0;
            label3.Text = "Коэффициент по току";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(22, 170);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(127, 13);
            label4.TabIndex = 0;
            label4.Text = "Коэфф. по напряжению";
            // 
            // lCurrentCoefficient
            // 
            this.lCurrentCoefficient.AutoSize = true;
            this.lCurrentCoefficient.Location = new System.Drawing.Point(155, 144);
            this.lCurrentCoefficient.Name = "lCurrentCoefficient";
            this.lCurrentCoefficient.Size = new System.Drawing.Size(13, 13);
            this.lCurrentCoefficient.TabIndex = 0;
            this.lCurrentCoefficient.Text = "1";
            // 
            // lVoltageCoefficient
            // 
            this.lVoltageCoefficient.AutoSize = true;
            this.lVoltageCoefficient.Location = new System.Drawing.Point(155, 170);
            this.lVoltageCoefficient.Name = "lVoltageCoefficient";
            this.lVoltageCoefficient.Size = new System.Drawing.Size(13, 13);
            this.lVoltageCoefficient.TabIndex = 0;
            this.lVoltageCoefficient.Text = "1";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(261, 198);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // nudPrimaryCircuitCurrent
            // 
            this.nudPrimaryCircuitCurrent.Location = new System.Drawing.Point(158, 52);
            this.nudPrimaryCircuitCurrent.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPrimaryCircuitCurrent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPrimaryCircuitCurrent.Name = "nudPrimaryCircuitCurrent";
            this.nudPrimaryCircuitCurrent.Size = new System.Drawing.Size(87, 20);
            this.nudPrimaryCircuitCurrent.TabIndex = 0;
            this.nudPrimaryCircuitCurrent.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(168, 198);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 24);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "ОК";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // cmbRatedCurrent
            // 
            this.cmbRatedCurrent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRatedCurrent.FormattingEnabled = true;
            this.cmbRatedCurrent.Location = new System.Drawing.Point(158, 77);
            this.cmbRatedCurrent.Name = "cmbRatedCurrent";
            this.cmbRatedCurrent.Size = new System.Drawing.Size(87, 21);
            this.cmbRatedCurrent.TabIndex = 2;
            // 
            // nudPrimaryCircuitVoltage
            // 
            this.nudPrimaryCircuitVoltage.Location = new System.Drawing.Point(261, 52);
            this.nudPrimaryCircuitVoltage.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPrimaryCircuitVoltage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPrimaryCircuitVoltage.Name = "nudPrimaryCircuitVoltage";
            this.nudPrimaryCircuitVoltage.Size = new System.Drawing.Size(87, 20);
            this.nudPrimaryCircuitVoltage.TabIndex = 1;
            this.nudPrimaryCircuitVoltage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbRatedVoltage
            // 
            this.cmbRatedVoltage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRatedVoltage.FormattingEnabled = true;
            this.cmbRatedVoltage.Location = new System.Drawing.Point(261, 77);
            this.cmbRatedVoltage.Name = "cmbRatedVoltage";
            this.cmbRatedVoltage.Size = new System.Drawing.Size(87, 21);
            this.cmbRatedVoltage.TabIndex = 3;
            // 
            // CoefficientsCalculator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(355, 225);
            this.Controls.Add(this.cmbRatedVoltage);
            this.Controls.Add(this.cmbRatedCurrent);
            this.Controls.Add(this.nudPrimaryCircuitVoltage);
            this.Controls.Add(this.nudPrimaryCircuitCurrent);
            this.Controls.Add(label4);
            this.Controls.Add(label3);
            this.Controls.Add(lCoefficients);
            this.Controls.Add(label2);
            this.Controls.Add(lRatedValues);
            this.Controls.Add(lPrimaryCircuit);
            this.Controls.Add(lVoltage);
            this.Controls.Add(lCurrent);
            this.Controls.Add(this.lVoltageCoefficient);
            this.Controls.Add(this.lCurrentCoefficient);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CoefficientsCalculator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Расчет коэффициентов";
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryCircuitCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryCircuitVoltage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.NumericUpDown nudPrimaryCircuitCurrent;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cmbRatedCurrent;
        private System.Windows.Forms.NumericUpDown nudPrimaryCircuitVoltage;
        private System.Windows.Forms.ComboBox cmbRatedVoltage;
        private System.Windows.Forms.Label lCurrentCoefficient;
        private System.Windows.Forms.Label lVoltageCoefficient;
        private ToolTip toolTip;
    }
}
