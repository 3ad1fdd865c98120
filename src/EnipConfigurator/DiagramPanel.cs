/*
 * Draws a phasor diagram of the first-harmonic voltages and currents of phases A, B and C, beside
 * a one-row grid of angle quantities. SetMeasurementData stores the data, derives AngleData from
 * it, fills the grid in degrees and calls UpdateValues. UpdateValues refreshes each
 * PhaseVectorPair and the voltage and current maxima, then calls Draw. Draw builds the dial, the
 * scaled vectors, non-overlapping labels and an optional arc for the selected grid column on an
 * off-screen bitmap, then copies it onto pGraph. Toggling a phase in the context menu or changing
 * the grid selection triggers UpdateValues or Draw again, and every paint of pGraph redraws the
 * whole frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace EnipConfigurator
{
    public class DiagramPanel : UserControl
    {
        /// <summary>
        /// Set by the first SelectionChanged event. That first event only clears the selection, and
        /// every later one redraws.
        /// </summary>
        private bool doneThat;
        /// <summary>
        /// Null until data is supplied. While it is null, Draw shows only a message and vectors
        /// take zero values.
        /// </summary>
        private Ied.MeasurementData MeasurementData;
        /// <summary>
        /// Always non-null after SetMeasurementData. It is computed from MeasurementData, or left
        /// uncalculated when there is no data. Grid columns and UpdatePoints both index into it.
        /// </summary>
        private Ied.AngleData AngleData;
        /// <summary>
        /// Created in phase order A, B, C. Draw paints the vectors in reverse order and the labels
        /// in forward order.
        /// </summary>
        private PhaseVectorPair[] VectorPairs;

        /// <summary>
        /// Largest raw voltage and current over all three phases, hidden or not. UpdateValues
        /// recomputes them before every scaled draw.
        /// </summary>
        private float maxVoltage;
        private float maxCurrent;

        private IContainer components;
        private Panel pTitle;
        private Panel pBorder;
        private Panel pGraph;
        private ContextMenuStrip cmiVisibleValues;
        private Label lTitle;
        private Panel panel1;
        private SolvoZa.EsDataGridView dgvAngles;

        public DiagramPanel()
        {
            InitializeComponent();

            // One column per entry of an empty AngleData. Column i therefore matches AngleData[i]
            // in SetMeasurementData and in the arc selection in Draw.
            foreach (var angle in new Ied.AngleData())
            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = angle.Definition.ShortName +
                                    (String.IsNullOrEmpty(angle.Definition.Unit) ? String.Empty : ", " + angle.Definition.Unit);
                dgvAngles.Columns.Add(column);
            }

            // The grid holds exactly one row. SetMeasurementData overwrites it, and the header
            // click handler selects cells in row 0.
            dgvAngles.Rows.Add();
            dgvAngles.Rows[0].Height = 30;

            foreach (DataGridViewColumn column in dgvAngles.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Clears any selection the grid made on its own, so no angle arc is drawn at startup.
            foreach (DataGridViewCell cell in dgvAngles.Rows[0].Cells)
            {
                cell.Selected = false;
            }

            VectorPairs = new[]
                {
                    new PhaseVectorPair(this, Ied.Phase.A),
                    new PhaseVectorPair(this, Ied.Phase.B),
                    new PhaseVectorPair(this, Ied.Phase.C)
                };

            foreach (var pair in VectorPairs)
            {
                // Each menu item toggles one pair's visibility, which redraws the diagram through
                // the Visible setter.
                cmiVisibleValues.Items.Add(new ContextMenuItem(pair));
            }
        }

        public void SetMeasurementData(Ied.MeasurementData measurementData)
        {
            MeasurementData = measurementData;

            // Entries left null show the grid's NullValue, a dash, for angles with no computed
            // value.
            var angles = new object[dgvAngles.ColumnCount];

            if (MeasurementData == null) 
            {
                AngleData = new Ied.AngleData();
            }
            else
            {
                AngleData = Ied.AngleData.Calculate(MeasurementData);
            }

            // Angles are stored in radians and shown in degrees rounded to two places; other
            // quantities are shown as floats. For example, 2.0944 rad becomes 180/π × 2.0944 ≈
            // 120.00.
            for (int i = 0; i < angles.Length; i++)
            {
                var angle = AngleData[i];

                if (angle.Value != null)
                {
                    if (angle.Definition.PhysicalMeaning == Ied.PhysicalMeaning.Angle)
                    {
                        angles[i] = Math.Round(180.0f / (float)Math.PI * (float)angle.Value, 2);
                    }
                    else
                    {
                        angles[i] = (float)angle.Value;
                    }
                }
            }

            dgvAngles.Rows[0].SetValues(angles);

            UpdateValues();
        }

        /// <summary>
        /// Every pair refreshes its values even when hidden, so the scale does not change when a
        /// phase is toggled. The maxima start at zero, so a phase with no values never raises them.
        /// </summary>
        private void UpdateValues() 
        {
            maxVoltage = 0.0f;
            maxCurrent = 0.0f;

            foreach (var pair in VectorPairs)
            {
                pair.Update();

                maxVoltage = Math.Max(pair.Voltage.Value, maxVoltage);
                maxCurrent = Math.Max(pair.Current.Value, maxCurrent);
            }

            Draw();
        }

        private void Draw()
        {
            // The guard messages below are drawn straight onto the panel. The null check must come
            // first because IsThreeWire is called on MeasurementData.
            var graphics = pGraph.CreateGraphics();

            if (MeasurementData == null)
            {
                DrawHelper.DrawMessage(graphics, "Нет данных");
                graphics.Dispose();

                return;
            }

            if (!AngleData.IsCalculated)
            {
                DrawHelper.DrawMessage(graphics, "Недостаточно данных для построения диаграммы");
                graphics.Dispose();

                return;
            }

            if (MeasurementData.IsThreeWire())
            {
                DrawHelper.DrawMessage(graphics, "Недостаточно данных для построения диаграммы трехпроводной сети");
                graphics.Dispose();

                return;
            }

            // The frame is composed on a bitmap the size of pGraph and copied in a single
            // DrawImage call, so the panel never shows a partly drawn frame.
            var image = new Bitmap(pGraph.Width, pGraph.Height);
            var buffer = Graphics.FromImage(image);

            // Shrinking by one pixel keeps lines drawn on the right and bottom edges inside the
            // bitmap.
            var clipRectangle = new RectangleF(buffer.VisibleClipBounds.Location,
                                            new SizeF(buffer.VisibleClipBounds.Width - 1.0f,
                                                      buffer.VisibleClipBounds.Height - 1.0f));

            // The plot area is inset by 10% of the height at top and bottom, and the radius is
            // half the remaining height. For a 598×566 panel the clip is 597×565, so height = 452,
            // radius = 226 and the center is at (298.5, 282.5).
            var leftBoundPoint = new PointF(clipRectangle.Left, clipRectangle.Bottom - clipRectangle.Height * 0.100f);
            var rightBoundPoint = new PointF(clipRectangle.Right, clipRectangle.Top + clipRectangle.Height * 0.100f);

            var width = rightBoundPoint.X - leftBoundPoint.X;
            var height = leftBoundPoint.Y - rightBoundPoint.Y;

            var radius = 0.500f * height;
            var fontSize = 0.066f * height >= 7 ? 0.066f * height : 7;
            var halfFontSize = 0.500f * fontSize;

            var angleStep = Math.PI / 6.0;
            var center = new PointF(leftBoundPoint.X + 0.500f * width, rightBoundPoint.Y + 0.500f * height);

            buffer.SmoothingMode = SmoothingMode.AntiAlias;
            buffer.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            buffer.PixelOffsetMode = PixelOffsetMode.Half;
            buffer.CompositingQuality = CompositingQuality.HighSpeed;
            buffer.InterpolationMode = InterpolationMode.Low;

            buffer.FillRectangle(Brushes.Black, clipRectangle);

            // The outer ring, with radius r, is the full scale for voltages. The concentric inner
            // ring, with radius 0.75 r, is the full scale for currents.
            buffer.DrawEllipse(DrawHelper.DarkGrayPen, new RectangleF(center.X - radius, rightBoundPoint.Y, height, height));
            buffer.DrawEllipse(DrawHelper.DarkGrayPen, new RectangleF(center.X - 0.75f * radius, rightBoundPoint.Y + 0.25f * radius, 0.75f * height, 0.75f * height));

            // Twelve spokes at 30° steps, measured clockwise from straight up: x = sin, y = −cos.
            // For example, i = 3 gives 90°, pointing right. Labels use sign 4, which puts them 20
            // px beyond the spoke end.
            for (int i = 0; i < 12; i++)
            {
                var angle = angleStep * i;

                var s = (float)Math.Sin(angle);
                var c = (float)Math.Cos(angle);

                var vert = new PointF(center.X + radius * s, center.Y - radius * c);

                string label = (i * 30).ToString();

                buffer.DrawString(label + "°", DrawHelper.SmallFont, DrawHelper.DarkGrayBrush,
                                  GetLabelLocation(center, vert, buffer.MeasureString(label, DrawHelper.SmallFont), 4.0f));

                buffer.DrawLine(DrawHelper.DarkGrayPen, center, vert);
            }

            if (MeasurementData != null)
            {
                // If every visible-or-not current or voltage is zero, its coefficient is zero and
                // those vectors collapse into the center. Currents are scaled to the inner ring
                // (0.75 of the radius) and voltages to the outer ring.
                var currentCoefficient = maxCurrent > 0 ? 0.75f * radius / maxCurrent : 0.0f;
                var voltageCoefficient = maxVoltage > 0 ? radius / maxVoltage : 0.0f;

                var rectangles = new List<RectangleF>();

                // Points must be rebuilt after scaling, because UpdatePoints uses ScaledValue.
                foreach (var vectorPair in VectorPairs)
                {
                    vectorPair.Scale(currentCoefficient, voltageCoefficient);
                    vectorPair.UpdatePoints(center);
                }

                // Drawing in reverse puts phase A on top of B and C where the lines overlap.
                for (int i = VectorPairs.Length -1; i >= 0; i--)
                {
                    VectorPairs[i].Draw(buffer);
                }

                // All labels share one rectangle list, so a label that would overlap an earlier
                // one, for example one from phase A, is skipped.
                foreach (var vectorPair in VectorPairs)
                {
                    vectorPair.DrawLabels(buffer, rectangles);
                }

                // The arc marks the selected grid column's angle around the center. The last
                // AngleData entry never gets an arc.
                if (dgvAngles.SelectedCells.Count > 0 && dgvAngles.SelectedCells[0].ColumnIndex < AngleData.Count - 1)
                {
                    // DrawArc measures degrees clockwise from the positive x axis. Phase A voltage
                    // points up, which is −90°, and phase B voltage lies at the AB angle minus 90.
                    // For example, AB = 120° gives vAVA = 30°, pointing lower right.
                    var vAVA = AngleData.ABVoltageAngle.Value != null ? (float)AngleData.ABVoltageAngle.Value * 180 / (float)Math.PI - 90.0f : 0.0f;

                    var angles = new float[AngleData.Count - 1];

                    for (int i = 0; i < angles.Length; i++)
                    {
                        angles[i] = AngleData[i].Value != null ? (float)AngleData[i].Value * 180.0f / (float)Math.PI : 0.0f;
                    }

                    // Entry j is the start direction for column j: the A voltage at −90°, the B
                    // voltage at vAVA, or vAVA plus angles[2]. The sweep is angles[j] degrees,
                    // drawn on a 30 px circle.
                    var startAngles = new float[] {  
                        -90.0f,                 vAVA + angles[2], 
                        vAVA,                   -90.0f, 
                        vAVA,                   vAVA + angles[2] };

                    int j = dgvAngles.SelectedCells[0].ColumnIndex;

                    var pen1 = new Pen(Brushes.White, 0.1f);

                    buffer.DrawArc(pen1, new RectangleF(center.X - 15, center.Y - 15, 30.0f, 30.0f), 
                        startAngles[j], angles[j]);
                    pen1.Dispose();
                }
            }

            // The small black dot covers the point where all vectors and spokes meet.
            buffer.FillEllipse(Brushes.Black, center.X - 2.0f, center.Y - 2.0f, 4.0f, 4.0f);

            // A failed copy replaces the diagram with an error message. The finally block releases
            // the bitmap, its Graphics and the panel Graphics whether or not the copy succeeds.
            try
            {
                graphics.DrawImage(image, 0, 0);
            } 
            catch 
            {
                DrawHelper.DrawMessage(graphics, "Ошибка при отрисовке");
            }
            finally
            {
                buffer.Dispose();
                image.Dispose();
                graphics.Dispose();
            }
        }

        private PointF GetLabelLocation(PointF center, PointF vector, SizeF size)
        {
            return GetLabelLocation(center, vector, size, 1.0f);
        }

        /// <summary>
        /// Places a text box of the given size just outside a point, relative to the center, on
        /// each axis separately. Left or above the center, the box ends 5×sign px before the point;
        /// right or below, it starts 5×sign px past it; exactly on the center line, it is centered
        /// on the point. Vector labels use sign 1, a 5 px gap, and dial labels use sign 4, a 20 px
        /// gap.
        /// </summary>
        private PointF GetLabelLocation(PointF center, PointF vector, SizeF size, float sign)
        {
            var x = vector.X;

            if (x < center.X)
            {
                x -= size.Width + 5.0f * sign;
            }
            else if (x == center.X)
            {
                x -= 0.500f * size.Width;
            }
            else
            {
                x += 5.0f * sign;
            }

            var y = vector.Y;

            if (y < center.Y)
            {
                y -= size.Height + 5.0f * sign;
            }
            else if (y == center.Y)
            {
                y -= 0.500f * size.Height;
            }
            else
            {
                y += 5.0f * sign;
            }

            return new PointF(x, y);
        }

        /// <summary>
        /// The handler ignores e and its clip rectangle and repaints the entire diagram through
        /// Draw.
        /// </summary>
        private void pGraph_Paint(object sender, PaintEventArgs e)
        {
            Draw();
        }

        /// <summary>
        /// The first selection change is undone instead of drawn. After that, each change redraws
        /// so that the arc follows the selected column.
        /// </summary>
        private void dgvAngles_SelectionChanged(object sender, EventArgs e)
        {
            if (doneThat)
            {
                Draw();
            }
            else
            {
                foreach (DataGridViewCell cell in dgvAngles.SelectedCells)
                {
                    cell.Selected = false;
                }

                doneThat = true;
            }
        }

        /// <summary>
        /// Selecting the header's only cell raises SelectionChanged, which redraws with that
        /// column's arc.
        /// </summary>
        private void dgvAngles_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            dgvAngles[e.ColumnIndex, 0].Selected = true;
        }

        /// <summary>
        /// Clearing the selection when focus leaves the grid raises SelectionChanged, so the arc is
        /// removed.
        /// </summary>
        private void dgvAngles_Leave(object sender, EventArgs e)
        {
            foreach (DataGridViewCell cell in dgvAngles.SelectedCells)
            {
                cell.Selected = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout from top to bottom: title bar, the graph panel inside a 1 px dark border from
        /// pBorder's padding, then the angle grid. The context menu is attached to the graph panel,
        /// and empty grid cells show a dash.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.pTitle = new System.Windows.Forms.Panel();
            this.lTitle = new System.Windows.Forms.Label();
            this.pBorder = new System.Windows.Forms.Panel();
            this.pGraph = new System.Windows.Forms.Panel();
            this.cmiVisibleValues = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvAngles = new SolvoZa.EsDataGridView();
            this.pTitle.SuspendLayout();
            this.pBorder.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAngles)).BeginInit();
            this.SuspendLayout();
            // 
            // pTitle
            // 
            this.pTitle.Controls.Add(this.lTitle);
            this.pTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTitle.Location = new System.Drawing.Point(0, 0);
            this.pTitle.Name = "pTitle";
            this.pTitle.Size = new System.Drawing.Size(600, 28);
            this.pTitle.TabIndex = 0;
            // 
            // lTitle
            // 
            this.lTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lTitle.Location = new System.Drawing.Point(0, 0);
            this.lTitle.Name = "lTitle";
            this.lTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lTitle.Size = new System.Drawing.Size(600, 28);
            this.lTitle.TabIndex = 3;
            this.lTitle.Text = "Векторная диаграмма";
            this.lTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pBorder
            // 
            this.pBorder.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pBorder.Controls.Add(this.pGraph);
            this.pBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBorder.Location = new System.Drawing.Point(0, 28);
            this.pBorder.Name = "pBorder";
            this.pBorder.Padding = new System.Windows.Forms.Padding(1);
            this.pBorder.Size = new System.Drawing.Size(600, 568);
            this.pBorder.TabIndex = 1;
            // 
            // pGraph
            // 
            this.pGraph.BackColor = System.Drawing.Color.Black;
            this.pGraph.ContextMenuStrip = this.cmiVisibleValues;
            this.pGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pGraph.Location = new System.Drawing.Point(1, 1);
            this.pGraph.Name = "pGraph";
            this.pGraph.Size = new System.Drawing.Size(598, 566);
            this.pGraph.TabIndex = 0;
            this.pGraph.TabStop = true;
            this.pGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pGraph_Paint);
            // 
            // cmiVisibleValues
            // 
            this.cmiVisibleValues.Name = "cmiVisibleValues";
            this.cmiVisibleValues.Size = new System.Drawing.Size(61, 4);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvAngles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 596);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.panel1.Size = new System.Drawing.Size(600, 56);
            this.panel1.TabIndex = 9;
            // 
            // dgvAngles
            // 
            this.dgvAngles.AllowUserToResizeColumns = false;
            this.dgvAngles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAngles.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAngles.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAngles.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAngles.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle3.NullValue = "—";
            this.dgvAngles.InactiveCellStyle = dataGridViewCellStyle3;
            this.dgvAngles.Location = new System.Drawing.Point(0, 5);
            this.dgvAngles.MultiSelect = false;
            this.dgvAngles.Name = "dgvAngles";
            this.dgvAngles.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAngles.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvAngles.RowTemplate.DefaultCellStyle.NullValue = "—";
            this.dgvAngles.RowTemplate.Height = 24;
            this.dgvAngles.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvAngles.Size = new System.Drawing.Size(600, 51);
            this.dgvAngles.TabIndex = 9;
            this.dgvAngles.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAngles_ColumnHeaderMouseClick);
            this.dgvAngles.SelectionChanged += new System.EventHandler(this.dgvAngles_SelectionChanged);
            this.dgvAngles.Leave += new System.EventHandler(this.dgvAngles_Leave);
            // 
            // DiagramPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pBorder);
            this.Controls.Add(this.pTitle);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(600, 125);
            this.Name = "DiagramPanel";
            this.Size = new System.Drawing.Size(600, 652);
            this.pTitle.ResumeLayout(false);
            this.pBorder.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAngles)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds the voltage and current Vector of one phase, along with that phase's arrow pen and
        /// label brush.
        /// </summary>
        private class PhaseVectorPair
        {
            private bool visible;
            private DiagramPanel Parent;
            private Brush brush;
            private Pen pen; 

            internal bool Visible 
            {
                get
                {
                    return visible;
                }
                // Only a real change triggers UpdateValues, which recomputes the maxima and
                // redraws the whole diagram.
                set
                {
                    if (value != visible)
                    {
                        visible = value;
                        Parent.UpdateValues();
                    }
                }
            }

            internal Ied.Phase Phase { get; private set; }

            internal Vector Current { get; private set; }

            internal Vector Voltage { get; private set; }

            internal PhaseVectorPair(DiagramPanel parent, Ied.Phase phase)
            {
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }

                if (phase != Ied.Phase.A && phase != Ied.Phase.B && phase != Ied.Phase.C)
                {
                    throw new ArgumentException("Недопустимый параметр", "phase");
                }

                Parent = parent;
                Phase = phase;
                visible = true;

                // Pen is used for vector lines and brush for label text.
                switch (phase)
                {
                    case Ied.Phase.A:
                        brush = DrawHelper.PhaseABrush;
                        pen = DrawHelper.PhaseAArrowPen;
                        break;
                    case Ied.Phase.B:
                        brush = DrawHelper.PhaseBBrush;
                        pen = DrawHelper.PhaseBArrowPen;
                        break;
                    case Ied.Phase.C:
                        brush = DrawHelper.PhaseCBrush;
                        pen = DrawHelper.PhaseCArrowPen;
                        break;
                }

                // Takes first-harmonic float quantities of this phase from the definition list,
                // one current and one voltage. The scan stops once both are set.
                foreach (var definition in Ied.QuantityDefinition.Definitions)
                {
                    if (definition.Phase == phase && 
                        definition.Harmonic == Ied.Harmonic.First && 
                        definition.ValueType == typeof(float))
                    {
                        if (definition.PhysicalMeaning == Ied.PhysicalMeaning.Current)
                        {
                            Current = new Vector(Parent, definition);
                        }
                        else if (definition.PhysicalMeaning == Ied.PhysicalMeaning.Voltage)
                        {
                            Voltage = new Vector(Parent, definition);
                        }
                    }
                    
                    if (Current != null && Voltage != null)
                    {
                        break;
                    }
                }
            }

            internal void Update()
            {
                Current.SetValue(Parent.MeasurementData);
                Voltage.SetValue(Parent.MeasurementData);
            }

            internal void Scale(float currentCoefficient, float voltageCoefficient)
            {
                Current.Scale(currentCoefficient);
                Voltage.Scale(voltageCoefficient);
            }

            /// <summary>
            /// Angles are in radians, counterclockwise from the positive x axis, with the A voltage
            /// fixed at π/2, pointing up. B voltage is π/2 − AB and C voltage is π/2 + AC. Each
            /// current is its voltage angle minus that phase's voltage-current angle. For example,
            /// AB = 2π/3 puts B at −π/6, the 120° spoke of the dial.
            /// </summary>
            internal void UpdatePoints(PointF center)
            {
                double vAV = 0.5 * Math.PI;
                double vA = 0;

                if (this.Phase == Ied.Phase.A)
                {
                    vA = vAV - (float)Parent.AngleData.AVoltageCurrentAngle.Value;
                }
                else if (this.Phase == Ied.Phase.B)
                {
                    vAV -= (float)Parent.AngleData.ABVoltageAngle.Value;
                    vA = vAV - (float)Parent.AngleData.BVoltageCurrentAngle.Value;
                }
                else if (this.Phase == Ied.Phase.C)
                {
                    vAV += (float)Parent.AngleData.ACVoltageAngle.Value;
                    vA = vAV - (float)Parent.AngleData.CVoltageCurrentAngle.Value;
                }

                Current.UpdatePoints(center, vA);
                Voltage.UpdatePoints(center, vAV);
            }

            internal void Draw(Graphics graphics)
            {
                if (Visible)
                {
                    Voltage.Draw(graphics, pen);
                    Current.Draw(graphics, pen);
                }
            }

            internal void DrawLabels(Graphics graphics, List<RectangleF> rectangles)
            {
                if (Visible)
                {
                    Voltage.DrawLabel(graphics, brush, rectangles);
                    Current.DrawLabel(graphics, brush, rectangles);
                }
            }
        }

        /// <summary>
        /// One vector with its raw value, its scaled length in pixels and its end points. The
        /// parent supplies label placement.
        /// </summary>
        internal class Vector 
        {
            private int index;
            private PointF point;
            private PointF _center;

            private DiagramPanel Parent;

            internal float Value { get; private set; }
            
            internal float ScaledValue { get; private set; }

            internal Ied.QuantityDefinition Definition { get; private set; }
            
            internal Vector(DiagramPanel parent, Ied.QuantityDefinition definition)
            {
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }

                if (definition == null)
                {
                    throw new ArgumentNullException("definition");
                }

                if (definition.ValueType != typeof(float))
                {
                    throw new ArgumentException("Недопустимое значение", "definition");
                }

                Definition = definition;
                Parent = parent;

                // Finds the position of Definition in a fresh MeasurementData, so SetValue can
                // read the value by index. index stays −1 if there is no match.
                var test = new Ied.MeasurementData();
                index = -1;

                for (int i = 0; i < test.Count; i++)
                {
                    if (test[i].Definition == Definition)
                    {
                        index = i;
                        break;
                    }
                }
            }

            /// <summary>
            /// Missing data or a null value gives zero, and a zero-length vector gets no label.
            /// ScaledValue is reset to the raw value until Scale is called.
            /// </summary>
            internal void SetValue(Ied.MeasurementData measurementData)
            {
                if (measurementData != null)
                {
                    Value = 0.0f;

                    if (measurementData[index].Value != null)
                    {
                        Value = (float)measurementData[index].Value;
                    }
                }
                else
                {
                    Value = 0.0f;
                }

                ScaledValue = Value;
            }

            internal void Scale(float coefficient)
            {
                ScaledValue = Value * coefficient;
            }

            /// <summary>
            /// The screen y axis points down, so sin is subtracted to make positive angles turn
            /// counterclockwise. The center is kept for Draw and DrawLabel.
            /// </summary>
            internal void UpdatePoints(PointF center, double angle)
            {
                _center = center;

                point = new PointF(center.X + ScaledValue * (float)Math.Cos(angle), 
                                  center.Y - ScaledValue * (float)Math.Sin(angle));
            }

            internal void Draw(Graphics graphics, Pen pen)
            {
                graphics.DrawLine(pen, _center, point);
            }

            internal void DrawLabel(Graphics graphics, Brush brush, List<RectangleF> rectangles)
            {
                if (ScaledValue == 0.0f)
                {
                    return;
                }

                var size = graphics.MeasureString(Definition.ShortName, DrawHelper.SmallFont);
                var location = Parent.GetLabelLocation(_center, point, size);
                var rectangle = DrawHelper.GetStringRectangle(graphics, Definition.ShortName, location);

                // A label is drawn only if its box clears every label drawn so far in this frame.
                // Its box is then added to the list.
                if (!DrawHelper.Intersects(rectangle, rectangles))
                {
                    graphics.DrawString(Definition.ShortName, DrawHelper.SmallFont, brush, location);

                    rectangles.Add(rectangle);
                }
            }
        }

        /// <summary>
        /// Menu entry for one phase. Its check mark mirrors the pair's visibility.
        /// </summary>
        private class ContextMenuItem : ToolStripMenuItem
        {
            private PhaseVectorPair _vectorPair;

            public ContextMenuItem(PhaseVectorPair vectorPair)
            {
                if (vectorPair == null)
                {
                    throw new ArgumentNullException("vectorPair");
                }

                _vectorPair = vectorPair;

                this.Text = "Фаза " + vectorPair.Phase.ToString();
                this.Checked = _vectorPair.Visible;
            }

            protected override void OnClick(EventArgs e)
            {
                // Toggling Visible triggers the redraw. base.OnClick still runs afterwards, so
                // Click handlers fire.
                _vectorPair.Visible = !_vectorPair.Visible;
                this.Checked = _vectorPair.Visible;

                base.OnClick(e);
            }
        }
    }
}
