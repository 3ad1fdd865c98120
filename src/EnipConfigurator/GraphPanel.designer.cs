namespace EnipConfigurator
{
	partial class GraphPanel
	{
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pTitle = new System.Windows.Forms.Panel();
			this.tlpTitle = new System.Windows.Forms.TableLayoutPanel();
			this.lTitle = new System.Windows.Forms.Label();
			this.lVisibleGraphs = new System.Windows.Forms.Label();
			this.pBorder = new System.Windows.Forms.Panel();
			this.pGraph = new System.Windows.Forms.Panel();
			this.cmiVisibleValues = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.pTitle.SuspendLayout();
			this.tlpTitle.SuspendLayout();
			this.pBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// pTitle
			// 
			this.pTitle.Controls.Add(this.tlpTitle);
			this.pTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pTitle.Location = new System.Drawing.Point(0, 0);
			this.pTitle.Name = "pTitle";
			this.pTitle.Size = new System.Drawing.Size(600, 28);
			this.pTitle.TabIndex = 0;
			// 
			// tlpTitle
			// 
			this.tlpTitle.ColumnCount = 2;
			this.tlpTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpTitle.Controls.Add(this.lTitle, 0, 0);
			this.tlpTitle.Controls.Add(this.lVisibleGraphs, 1, 0);
			this.tlpTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpTitle.Location = new System.Drawing.Point(0, 0);
			this.tlpTitle.Name = "tlpTitle";
			this.tlpTitle.RowCount = 1;
			this.tlpTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpTitle.Size = new System.Drawing.Size(600, 28);
			this.tlpTitle.TabIndex = 0;
			// 
			// lTitle
			// 
			this.lTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lTitle.Location = new System.Drawing.Point(3, 0);
			this.lTitle.Name = "lTitle";
			this.lTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.lTitle.Size = new System.Drawing.Size(583, 28);
			this.lTitle.TabIndex = 2;
			this.lTitle.Text = "(Нет данных)";
			this.lTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lVisibleGraphs
			// 
			this.lVisibleGraphs.AutoSize = true;
			this.lVisibleGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lVisibleGraphs.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lVisibleGraphs.Location = new System.Drawing.Point(592, 0);
			this.lVisibleGraphs.Name = "lVisibleGraphs";
			this.lVisibleGraphs.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.lVisibleGraphs.Size = new System.Drawing.Size(5, 28);
			this.lVisibleGraphs.TabIndex = 3;
			this.lVisibleGraphs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pBorder
			// 
			this.pBorder.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pBorder.Controls.Add(this.pGraph);
			this.pBorder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pBorder.Location = new System.Drawing.Point(0, 28);
			this.pBorder.Name = "pBorder";
			this.pBorder.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
			this.pBorder.Size = new System.Drawing.Size(600, 97);
			this.pBorder.TabIndex = 1;
			// 
			// pGraph
			// 
			this.pGraph.BackColor = System.Drawing.Color.Black;
			this.pGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pGraph.Location = new System.Drawing.Point(1, 1);
			this.pGraph.Name = "pGraph";
			this.pGraph.Size = new System.Drawing.Size(598, 95);
			this.pGraph.TabIndex = 0;
			this.pGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pGraph_Paint);
			// 
			// cmiVisibleValues
			// 
			this.cmiVisibleValues.Name = "cmiVisibleValues";
			this.cmiVisibleValues.Size = new System.Drawing.Size(61, 4);
			// 
			// GraphPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContextMenuStrip = this.cmiVisibleValues;
			this.Controls.Add(this.pBorder);
			this.Controls.Add(this.pTitle);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(600, 125);
			this.Name = "GraphPanel";
			this.Size = new System.Drawing.Size(600, 125);
			this.pTitle.ResumeLayout(false);
			this.tlpTitle.ResumeLayout(false);
			this.tlpTitle.PerformLayout();
			this.pBorder.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel pTitle;
		private System.Windows.Forms.Panel pBorder;
		private System.Windows.Forms.Panel pGraph;
		private System.Windows.Forms.ContextMenuStrip cmiVisibleValues;
		private System.Windows.Forms.TableLayoutPanel tlpTitle;
		private System.Windows.Forms.Label lTitle;
		private System.Windows.Forms.Label lVisibleGraphs;
	}
}
