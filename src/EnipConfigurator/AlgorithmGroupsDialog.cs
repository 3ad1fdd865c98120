/*
 * Shows one check box for each of the first eight bit settings, merged across several algorithm
 * settings: a box is indeterminate where the settings disagree. It hides the command 100 or
 * command 101 panel when no setting belongs to it. After the dialog closes, the caller reads
 * CheckStateArray, whose order follows the checkBoxes array.
 */
using System.Drawing;
using System.Windows.Forms;
using Ied.ExtraSettings;
namespace EnipConfigurator {
	public class AlgorithmGroupsDialog:Form {
		
		/// <summary>
		/// Indices 0 to 5 belong to the command 100 panel and indices 6 and 7 to the command 101
		/// panel, matching bit indices 0 to 7.
		/// </summary>
		CheckBox[] checkBoxes;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		private System.Windows.Forms.Panel pC100;
		private System.Windows.Forms.CheckBox chbC100Group5;
		private System.Windows.Forms.CheckBox chbC100Group4;
		private System.Windows.Forms.CheckBox chbC100Group3;
		private System.Windows.Forms.CheckBox chbC100Group2;
		private System.Windows.Forms.CheckBox chbC100Group1;
		private System.Windows.Forms.CheckBox chbC100General;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chbC101General;
		private System.Windows.Forms.CheckBox chbC101Group1;
		private System.Windows.Forms.Panel pC101;

		public CheckState[] CheckStateArray {
			get {
				CheckState[] checkStates = new CheckState[this.checkBoxes.Length];
				for (int i = 0; i < this.checkBoxes.Length; i++) {
					checkStates[i] = this.checkBoxes[i].CheckState;
				}
				return checkStates;
			}
		}

		public AlgorithmGroupsDialog(AlgorithmSetting[] settings) {
			InitializeComponent();

			this.checkBoxes = new CheckBox[] { chbC100General, chbC100Group1, chbC100Group2, chbC100Group3, chbC100Group4, chbC100Group5, chbC101General, chbC101Group1 };

			bool[] bitValues = new bool[8];
			bool[] bitValuesEqual = new bool[8];
			// Settings must be non-empty, since the first entry seeds every value. c100 becomes
			// true if any setting is not Energy, and c101 becomes true if any setting is Energy.
			bool c100 = settings[0].AlgorithmGroup != AlgorithmGroup.Energy;
			bool c101 = settings[0].AlgorithmGroup == AlgorithmGroup.Energy;
			for (int i = 0; i < 8; i++) {
				bitValues[i] = settings[0].BitSettings[i].Value;
				bitValuesEqual[i] = true;
			}
			for (int s = 1; s < settings.Length; s++) {
				c100 |= settings[s].AlgorithmGroup != AlgorithmGroup.Energy;
				c101 |= settings[s].AlgorithmGroup == AlgorithmGroup.Energy;
				for (int j = 0; j < 8; j++) {
					// Each later setting is compared with the first one. For example, bit 3 values
					// of true, true and false leave bit 3 marked unequal.
					bitValuesEqual[j] &= bitValues[j] == settings[s].BitSettings[j].Value;
				}
			}
			for (int i = 0; i < 8; i++) {
				// The assignment enables the third state only for bits that differ between
				// settings, so the user can leave those bits mixed.
				if ((checkBoxes[i].ThreeState = !bitValuesEqual[i])) {
					checkBoxes[i].CheckState = CheckState.Indeterminate;
				}
				else {
					checkBoxes[i].Checked = bitValues[i];
				}
			}
			if (!c100) {
				pC100.Visible = false;
				// Both panels dock at the top, so removing a hidden panel's height closes the gap
				// it leaves.
				this.Height -= pC100.Height;
			}
			if (!c101) {
				pC101.Visible = false;
				this.Height -= pC101.Height;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pC100 = new System.Windows.Forms.Panel();
			this.chbC100Group5 = new System.Windows.Forms.CheckBox();
			this.chbC100Group4 = new System.Windows.Forms.CheckBox();
			this.chbC100Group3 = new System.Windows.Forms.CheckBox();
			this.chbC100Group2 = new System.Windows.Forms.CheckBox();
			this.chbC100Group1 = new System.Windows.Forms.CheckBox();
			this.chbC100General = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.chbC101General = new System.Windows.Forms.CheckBox();
			this.chbC101Group1 = new System.Windows.Forms.CheckBox();
			this.pC101 = new System.Windows.Forms.Panel();
			this.pC100.SuspendLayout();
			this.panel3.SuspendLayout();
			this.pC101.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(52, 9);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(87, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "ОК";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(145, 9);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// pC100
			// 
			this.pC100.Controls.Add(this.chbC100Group5);
			this.pC100.Controls.Add(this.chbC100Group4);
			this.pC100.Controls.Add(this.chbC100Group3);
			this.pC100.Controls.Add(this.chbC100Group2);
			this.pC100.Controls.Add(this.chbC100Group1);
			this.pC100.Controls.Add(this.chbC100General);
			this.pC100.Controls.Add(this.label1);
			this.pC100.Dock = System.Windows.Forms.DockStyle.Top;
			this.pC100.Location = new System.Drawing.Point(0, 0);
			this.pC100.Name = "pC100";
			this.pC100.Size = new System.Drawing.Size(284, 166);
			this.pC100.TabIndex = 0;
			// 
			// chbC100Group5
			// 
			this.chbC100Group5.AutoSize = true;
			this.chbC100Group5.Location = new System.Drawing.Point(82, 146);
			this.chbC100Group5.Name = "chbC100Group5";
			this.chbC100Group5.Size = new System.Drawing.Size(70, 17);
			this.chbC100Group5.TabIndex = 5;
			this.chbC100Group5.Text = "Группа 5";
			this.chbC100Group5.UseVisualStyleBackColor = true;
			// 
			// chbC100Group4
			// 
			this.chbC100Group4.AutoSize = true;
			this.chbC100Group4.Location = new System.Drawing.Point(82, 123);
			this.chbC100Group4.Name = "chbC100Group4";
			this.chbC100Group4.Size = new System.Drawing.Size(70, 17);
			this.chbC100Group4.TabIndex = 4;
			this.chbC100Group4.Text = "Группа 4";
			this.chbC100Group4.UseVisualStyleBackColor = true;
			// 
			// chbC100Group3
			// 
			this.chbC100Group3.AutoSize = true;
			this.chbC100Group3.Location = new System.Drawing.Point(82, 100);
			this.chbC100Group3.Name = "chbC100Group3";
			this.chbC100Group3.Size = new System.Drawing.Size(70, 17);
			this.chbC100Group3.TabIndex = 3;
			this.chbC100Group3.Text = "Группа 3";
			this.chbC100Group3.UseVisualStyleBackColor = true;
			// 
			// chbC100Group2
			// 
			this.chbC100Group2.AutoSize = true;
			this.chbC100Group2.Location = new System.Drawing.Point(82, 77);
			this.chbC100Group2.Name = "chbC100Group2";
			this.chbC100Group2.Size = new System.Drawing.Size(70, 17);
			this.chbC100Group2.TabIndex = 2;
			this.chbC100Group2.Text = "Группа 2";
			this.chbC100Group2.UseVisualStyleBackColor = true;
			// 
			// chbC100Group1
			// 
			this.chbC100Group1.AutoSize = true;
			this.chbC100Group1.Location = new System.Drawing.Point(82, 54);
			this.chbC100Group1.Name = "chbC100Group1";
			this.chbC100Group1.Size = new System.Drawing.Size(70, 17);
			this.chbC100Group1.TabIndex = 1;
			this.chbC100Group1.Text = "Группа 1";
			this.chbC100Group1.UseVisualStyleBackColor = true;
			// 
			// chbC100General
			// 
			this.chbC100General.AutoSize = true;
			this.chbC100General.Location = new System.Drawing.Point(82, 31);
			this.chbC100General.Name = "chbC100General";
			this.chbC100General.Size = new System.Drawing.Size(61, 17);
			this.chbC100General.TabIndex = 0;
			this.chbC100General.Text = "Общий";
			this.chbC100General.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(34, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(125, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Опрос по команде 100:";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.btnOk);
			this.panel3.Controls.Add(this.btnCancel);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 241);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(284, 40);
			this.panel3.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(34, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(125, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Опрос по команде 101:";
			// 
			// chbC101General
			// 
			this.chbC101General.AutoSize = true;
			this.chbC101General.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chbC101General.Location = new System.Drawing.Point(82, 31);
			this.chbC101General.Name = "chbC101General";
			this.chbC101General.Size = new System.Drawing.Size(61, 17);
			this.chbC101General.TabIndex = 0;
			this.chbC101General.Text = "Общий";
			this.chbC101General.UseVisualStyleBackColor = true;
			// 
			// chbC101Group1
			// 
			this.chbC101Group1.AutoSize = true;
			this.chbC101Group1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chbC101Group1.Location = new System.Drawing.Point(82, 54);
			this.chbC101Group1.Name = "chbC101Group1";
			this.chbC101Group1.Size = new System.Drawing.Size(70, 17);
			this.chbC101Group1.TabIndex = 1;
			this.chbC101Group1.Text = "Группа 1";
			this.chbC101Group1.UseVisualStyleBackColor = true;
			// 
			// pC101
			// 
			this.pC101.Controls.Add(this.chbC101Group1);
			this.pC101.Controls.Add(this.chbC101General);
			this.pC101.Controls.Add(this.label2);
			this.pC101.Dock = System.Windows.Forms.DockStyle.Top;
			this.pC101.Location = new System.Drawing.Point(0, 166);
			this.pC101.Name = "pC101";
			this.pC101.Size = new System.Drawing.Size(284, 75);
			this.pC101.TabIndex = 1;
			// 
			// AlgorithmGroupsDialog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(284, 281);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.pC101);
			this.Controls.Add(this.pC100);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(257, 39);
			this.Name = "AlgorithmGroupsDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Группы опроса";
			this.pC100.ResumeLayout(false);
			this.pC100.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.pC101.ResumeLayout(false);
			this.pC101.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
