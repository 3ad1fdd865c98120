using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ied;


namespace EnipConfigurator
{
	public partial class GraphPanel : UserControl
	{
		/// <summary>
		/// Views are added in order and selected by index, and only the first one added becomes
		/// current on its own.
		/// </summary>
		private List<View> Views;
		private View CurrentView = null;

		private float maxValue;
		private float minValue;

		#region Внутренние классы

		/// <summary>
		/// Класс, описывающий вид графика в графической панели.
		/// </summary>
		private class View
		{
			#region Внутренние свойства

			/// <summary>
			/// Физическая величина.
			/// </summary>
			internal PhysicalMeaning PhysicalMeaning { get; private set; }

			/// <summary>
			/// Перечень графиков, отображающихся на графической панели данного вида.
			/// </summary>
			internal List<Graph> Graphs { get; private set; }

			/// <summary>
			/// Данные измерений, используемые для рисования графиков.
			/// </summary>
			internal MeasurementData[] MeasurementDataArray { set; get; }

			#endregion

			#region Конструкторы

			/// <summary>
			/// Инициализирует новый экземпляр класса
			/// </summary>
			/// <param name="parent">Панель, в которой будут рисоваться графики.</param>
			/// <param name="definitions">Описания вычисляемых величин, по которым будут формироваться графики.</param>
			internal View(GraphPanel parent, params QuantityDefinition[] definitions)
			{
				if (parent == null) { throw new ArgumentNullException("parent"); }
				if (definitions == null) { throw new ArgumentNullException("definitions"); }
				if (definitions.Length < 1) { throw new ArgumentException("Пустой массив", "definitions"); }

				// Phases that belong to the same group as the first definition; a definition
				// outside this group gets no graph in this view.
				List<Phase> phaces = new List<Phase>();
				List<QuantityDefinition> consumedDefinitions = new List<QuantityDefinition>();

				// The first definition sets the physical quantity for the whole view; later
				// definitions with any other quantity are skipped.
				PhysicalMeaning = definitions[0].PhysicalMeaning;
				Graphs = new List<Graph>();

				switch (definitions[0].Phase)
				{
					case Phase.A:
					case Phase.B:
					case Phase.C:
						phaces.AddRange(new Phase[] { Phase.A, Phase.B, Phase.C });
						break;

					case Phase.AB:
					case Phase.BC:
					case Phase.AC:
						phaces.AddRange(new Phase[] { Phase.AB, Phase.BC, Phase.AC });
						break;

					default:
						// A one-element array of default Phase values, so only definitions
						// carrying that default phase are accepted.
						phaces.AddRange(new Phase[1]);
						break;
				}

				foreach(QuantityDefinition definition in definitions)
				{
					// Only float quantities of the same meaning and phase group, each taken once,
					// become graphs; the view may end up with no graphs.
					if ((definition.ValueType == typeof(float)) &&
						(definition.PhysicalMeaning == PhysicalMeaning) &&
						(phaces.Contains(definition.Phase)) &&
						(!consumedDefinitions.Contains(definition)))
					{
						consumedDefinitions.Add(definition);
						Graphs.Add(new Graph(parent, definition));
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Класс, описывающий график на графической панели.
		/// </summary>
		private class Graph
		{
			#region Закрытые поля

			/// <summary>
			/// Значение, показывающее, видимый ли график.
			/// </summary>
			private bool visible;

			/// <summary>
			/// Индекс величины в данных измерений.
			/// </summary>
			private int index;

			/// <summary>
			/// Значения графика.
			/// </summary>
			private float[] values;

			/// <summary>
			/// Точки графика.
			/// </summary>
			private PointF[] points;

			/// <summary>
			/// Точки, по которым рисуется график.
			/// </summary>
			private PointF[] drawPoints;

			/// <summary>
			/// Место вывода последнего значения.
			/// </summary>
			private PointF mark;

			/// <summary>
			/// Кисть для вывода текста.
			/// </summary>
			private Brush brush;

			/// <summary>
			/// Перо для рисования графика.
			/// </summary>
			private Pen pen;

			/// <summary>
			/// Панель, в которой рисуется график.
			/// </summary>
			private GraphPanel Parent;

			#endregion

			#region Открытые свойства

			/// <summary>
			/// Значение, показывающее, видимый ли график.
			/// </summary>
			internal bool Visible
			{
				// The panel recomputes values and redraws only on a real change, so setting the
				// same value again costs nothing.
				set
				{
					if (value != visible)
					{
						visible = value;
						Parent.UpdateVisibleGraphs();
					}
				}

				get { return visible; }
			}

			/// <summary>
			/// Описание вычисляемой величины.
			/// </summary>
			internal QuantityDefinition Definition { get; private set; }

			/// <summary>
			/// Максимальное значение, коорое отображается на графике.
			/// </summary>
			internal float MaxValue { get; private set; }

			/// <summary>
			/// Минимальное значение, коорое отображается на графике.
			/// </summary>
			internal float MinValue { get; private set; }

			#endregion

			#region Конструкторы

			/// <summary>
			/// Инициализирует новый экземпляр класса.
			/// </summary>
			/// <param name="parent">Панель, в которой будут рисоваться графики.</param>
			/// <param name="definition">Описание вычисляемой величины, по которой будет формироваться графики.</param>
			internal Graph(GraphPanel parent, QuantityDefinition definition)
			{
				if (parent == null) { throw new ArgumentNullException("parent"); }
				if (definition == null) { throw new ArgumentNullException("definition"); }

				visible = true;
				Parent = parent;
				Definition = definition;

				// A fresh MeasurementData is used only to find where this definition sits among
				// its items; index stays -1 if it is not there.
				MeasurementData data = new MeasurementData();
				index = -1;

				for (int i = 0; i < data.Count; i++)
				{
					if (data[i].Definition == Definition)
					{
						index = i;
						break;
					}
				}

				switch (Definition.Phase)
				{
					case Phase.A:
					case Phase.AB:
						brush = DrawHelper.PhaseABrush;
						pen = DrawHelper.PhaseAPen;
						break;
					case Phase.B:
					case Phase.BC:
						brush = DrawHelper.PhaseBBrush;
						pen = DrawHelper.PhaseBPen;
						break;
					case Phase.C:
					case Phase.AC:
						brush = DrawHelper.PhaseCBrush;
						pen = DrawHelper.PhaseCPen;
						break;
					case Phase.None:
					default:
						brush = DrawHelper.DefaultBrush;
						pen = DrawHelper.DefaultPen;
						break;
				}
			}

			#endregion

			#region Методы

			/// <summary>
			/// Обновляет значение графика.
			/// </summary>
			internal void UpdateValues()
			{
				// Does nothing until a view is current and has data, so the arrays below keep
				// their old contents until then.
				if (Parent.CurrentView == null) { return; }

				if (Parent.CurrentView.MeasurementDataArray == null) { return; }

				int count = Parent.CurrentView.MeasurementDataArray.Length;
				values = new float[count];
				points = new PointF[count];
				// Two points per sample make a step graph: the value is held flat until the next
				// sample's X.
				drawPoints = new PointF[count * 2];

				// MaxValue starts below MinValue so that a hidden or unmatched graph adds nothing
				// to the panel's range, which is built with Max and Min.
				MaxValue = float.MinValue;
				MinValue = float.MaxValue;

				// A hidden graph keeps arrays of zeros and the reversed range, so it takes no part
				// in scaling.
				if ((index == -1) || (!Visible)) { return; }

				for (int i = 0; i < count; i++)
				{
					if (Parent.CurrentView.MeasurementDataArray[i][index].Value != null)
					{
						values[i] = (float)Parent.CurrentView.MeasurementDataArray[i][index].Value;
						MaxValue = Math.Max(MaxValue, values[i]);
						MinValue = Math.Min(MinValue, values[i]);
					}
					else
					{
						// A missing value becomes NaN; Draw then skips the whole graph instead of
						// drawing a broken line.
						values[i] = float.NaN;
					}
				}
			}

			/// <summary>
			/// Обновляет координаты точек графика.
			/// </summary>
			/// <param name="bottom">Нижняя граница относительно экрана.</param>
			/// <param name="coefficient">Коэффициент масштабирования.</param>
			/// <param name="xStep">Расстояние между величинами по оси X.</param>
			internal void UpdatePoints(float bottom, float coefficient, float xStep)
			{
				int j = 0;
				for (int i = 0; i < values.Length; i++)
				{
					// Y grows downward on screen, so a larger value is drawn higher above the
					// bottom line.
					points[i] = new PointF(xStep * i, bottom - values[i] * coefficient);
					drawPoints[j] = new PointF(points[i].X, points[i].Y);
					// Example: with xStep 5 and i 2, the step runs from X 10 to X 15 at this
					// sample's height.
					drawPoints[j + 1] = new PointF(xStep * (i + 1), points[i].Y);
					j += 2;
				}

				// The label sits 5 pixels right of the last sample and is centred on its height by
				// the half font height.
				mark = new PointF(values.Length * xStep + 5.0f, points[points.Length - 1].Y - DrawHelper.HalfFontHeight);
			}

			/// <summary>
			/// Рисует график.
			/// </summary>
			/// <param name="graphics">Контекст рисования.</param>
			internal void Draw(Graphics graphics)
			{
				if (Visible)
				{
					bool visible = true;

					foreach (PointF pointf in drawPoints)
					{
						visible &= !float.IsNaN(pointf.X);
						visible &= !float.IsInfinity(pointf.X);
						visible &= !float.IsNaN(pointf.Y);
						visible &= !float.IsInfinity(pointf.Y);
					}

					if (visible)
					{
						graphics.DrawLines(pen, drawPoints);
					}
				}
			}

			/// <summary>
			/// Рисует последнее значение.
			/// </summary>
			/// <param name="graphics">Контекст рисования.</param>
			/// <param name="rectangles">Список занятых при рисовании областей.</param>
			internal void DrawLastValue(Graphics graphics, List<RectangleF> rectangles)
			{
				// Labels are placed first come, first served: a label overlapping any earlier one
				// is not drawn.
				RectangleF rect = GetLastValueRectangle(graphics);
				if (Visible && (!DrawHelper.Intersects(rect, rectangles)))
				{
					graphics.DrawString(values[values.Length - 1].ToString(), DrawHelper.SmallFont, brush, mark);
					rectangles.Add(rect);
				}
			}

			/// <summary>
			/// Возвращает область контрола, занятую при отрисовке последнего значения графика.
			/// </summary>
			/// <param name="graphics">Контекст рисования.</param>
			/// <returns>Область контрола, занятая при отрисовке последнего значения графика.</returns>
			private RectangleF GetLastValueRectangle(Graphics graphics)
			{
				if (Visible)
				{
					return DrawHelper.GetStringRectangle(graphics, values[values.Length - 1].ToString(), mark);
				}
				else
				{
					return RectangleF.Empty;
				}
			}

			#endregion
		}

		/// <summary>
		/// Класс, описывающий элемент контекстного меню, отображающего список графиков.
		/// </summary>
		private class ContextMenuItem : ToolStripMenuItem
		{
			#region Закрытые поля

			/// <summary>
			/// График.
			/// </summary>
			private Graph Graph;

			#endregion

			#region Конструкторы

			/// <summary>
			/// Инициализирует новый экземпляр класса.
			/// </summary>
			/// <param name="graph">График.</param>
			public ContextMenuItem(Graph graph)
			{
				if (graph == null) { throw new ArgumentNullException("graph"); }

				this.Graph = graph;

				Text = graph.Definition.ShortName;
				Checked = graph.Visible;
			}

			#endregion

			#region Открытые методы

			/// <summary>
			/// Вызывает событие Click.
			/// </summary>
			/// <param name="e">Объект EventArgs, содержащий данные о событии.</param>
			protected override void OnClick(EventArgs e)
			{
				// Setting Visible makes the panel recompute values and redraw before the check
				// mark is updated.
				Graph.Visible = !Graph.Visible;
				Checked = Graph.Visible;
				base.OnClick(e);
			}

			#endregion
		}

		#endregion

		#region Конструкторы

		/// <summary>
		/// Инициализирует новый экземпляр класса.
		/// </summary>
		public GraphPanel()
		{
			InitializeComponent();
			Views = new List<View>(2);
		}

		#endregion

		#region Открытые методы

		/// <summary>
		/// Добавляет вид с графиком, отображающим указанные вычисленные величины.
		/// </summary>
		/// <param name="definitions">Описания вычисленных величин.</param>
		public void AddView(params QuantityDefinition[] definitions)
		{
			Views.Add(new View(this, definitions));

			if (Views.Count == 1)
			{
				// Only the first added view is shown on its own; later ones need SetView.
				SetView(0);
			}
		}

		/// <summary>
		/// Устанавливает текущий вид.
		/// </summary>
		/// <param name="index">Индекс вида.</param>
		public void SetView(int index)
		{
			// Reselecting the current view is ignored, so the menu is not rebuilt and visibility
			// changes made from it are kept.
			if (CurrentView == Views[index]) { return; }
			CurrentView = Views[index];

			foreach (PhysicalMeaningDefinition PhysicalMeaningDefinition in QuantityDefinition.PhysicalMeaningDefinitions)
			{
				if (PhysicalMeaningDefinition.PhysicalMeaning == CurrentView.PhysicalMeaning)
				{
					lTitle.Text = PhysicalMeaningDefinition.Name;
					if (!string.IsNullOrEmpty(PhysicalMeaningDefinition.Unit))
					{
						lTitle.Text += ", " + PhysicalMeaningDefinition.Unit;
					}
				}
			}

			// The menu always lists the graphs of the current view only.
			cmiVisibleValues.Items.Clear();

			foreach (Graph Graph in CurrentView.Graphs)
			{
				cmiVisibleValues.Items.Add(new ContextMenuItem(Graph));
			}

			UpdateVisibleGraphs();
		}

		/// <summary>
		/// Устанавливает данные измерений.
		/// </summary>
		/// <param name="measurementDataArray">Данные измерений.</param>
		public void SetMeasurementDataArray(MeasurementData[] measurementDataArray)
		{
			// Data sent before any view exists is dropped, not kept for later.
			if (CurrentView == null) { return; }

			CurrentView.MeasurementDataArray = measurementDataArray;

			UpdateValues();
		}

		#endregion

		#region Закрытые методы

		/// <summary>
		/// Обновляет список видимых графиков.
		/// </summary>
		private void UpdateVisibleGraphs()
		{
			if (CurrentView == null) { return; }

			string visible = string.Empty;

			for (int i = 0; i < CurrentView.Graphs.Count; i++)
			{
				if (CurrentView.Graphs[i].Visible)
				{
					if (!string.IsNullOrEmpty(visible)) { visible += ", "; }
					visible += CurrentView.Graphs[i].Definition.ShortName;
				}
			}

			if (string.IsNullOrEmpty(visible))
			{
				lVisibleGraphs.Text = "(Нет данных для отображения)";
			}
			else
			{
				lVisibleGraphs.Text = visible;
			}

			UpdateValues();
		}

		/// <summary>
		/// Обновляет значения графиков.
		/// </summary>
		private void UpdateValues()
		{
			if (CurrentView == null) { return; }

			// Reversed start values; if no graph holds a value they stay as they are, and Draw
			// reads that as having no range marks.
			maxValue = float.MinValue;
			minValue = float.MaxValue;

			foreach (Graph Graph in CurrentView.Graphs)
			{
				Graph.UpdateValues();
				maxValue = Math.Max(maxValue, Graph.MaxValue);
				minValue = Math.Min(minValue, Graph.MinValue);
			}

			Draw();
		}

		/// <summary>
		/// Рисует графики и оси координат на панели.
		/// </summary>
		private void Draw()
		{
			// Drawing goes straight onto the panel outside Paint, so any state change shows at
			// once.
			Graphics graphics = pGraph.CreateGraphics();

			if ((CurrentView == null) || (CurrentView.MeasurementDataArray == null) || (CurrentView.MeasurementDataArray.Length == 0))
			{
				DrawHelper.DrawMessage(graphics, "Нет данных");
				graphics.Dispose();
				return;
			}

			// The picture is built off screen and copied in one step, which avoids flicker.
			Bitmap bitmap = new Bitmap(pGraph.Width, pGraph.Height);
			Graphics bitmapGraphics = Graphics.FromImage(bitmap);

			RectangleF visible = new RectangleF(bitmapGraphics.VisibleClipBounds.Location, new SizeF(bitmapGraphics.VisibleClipBounds.Width - 1.0f, bitmapGraphics.VisibleClipBounds.Height - 1.0f));
			// 10% of the height is left free above and below, and 40 pixels on the right hold the
			// value labels.
			PointF bottomLeft = new PointF(visible.Left, visible.Bottom - visible.Height * 0.1f);
			PointF topRight = new PointF(visible.Right - 40.0f, visible.Top + visible.Height * 0.1f);

			float width = topRight.X - bottomLeft.X;
			float height = bottomLeft.Y - topRight.Y;
			// The X axis always holds 100 steps; with fewer samples the graph ends short of the
			// right edge.
			float xStep = width / 100.0f;
			float yCoedfficient;
			bool hasUpperMark = (maxValue != float.MinValue);
			bool hasLowerMark = (minValue != float.MaxValue);
			List<RectangleF> rectangles = new List<RectangleF>(CurrentView.Graphs.Count);

			bitmapGraphics.SmoothingMode = SmoothingMode.HighSpeed;
			bitmapGraphics.FillRectangle(Brushes.Black, visible);

			// With equal bounds the range is zero and cannot divide the height, so a scale of 1 is
			// used.
			if (minValue == maxValue)
			{
				yCoedfficient = 1;
				bottomLeft = new PointF(bottomLeft.X, bottomLeft.Y - 0.5f * bottomLeft.Y + minValue * yCoedfficient);
			}
			else
			{
				// Example: height 80 over a range of 10 to 50 gives 2 pixels per unit.
				yCoedfficient = height / (float)Math.Abs(maxValue - minValue);
				// The baseline moves down by minValue times the scale, so the minimum lands on the
				// lower margin.
				bottomLeft = new PointF(bottomLeft.X, bottomLeft.Y + minValue * yCoedfficient);
			}

			// Graphs are drawn in reverse so the first one in the list ends up on top.
			for (int i = CurrentView.Graphs.Count - 1; i >= 0; i--)
			{
				CurrentView.Graphs[i].UpdatePoints(bottomLeft.Y, yCoedfficient, xStep);
				CurrentView.Graphs[i].Draw(bitmapGraphics);
			}

			// Last values go before the min and max marks, so they win when labels overlap.
			foreach (Graph Graph in CurrentView.Graphs)
			{
				Graph.DrawLastValue(bitmapGraphics, rectangles);
			}

			float x = CurrentView.MeasurementDataArray.Length * xStep + 5.0f;

			if (hasLowerMark)
			{
				string str = minValue.ToString();
				PointF location = new PointF(x, bottomLeft.Y - minValue * yCoedfficient - DrawHelper.HalfFontHeight);
				RectangleF rect = DrawHelper.GetStringRectangle(bitmapGraphics, str, location);
				if (!DrawHelper.Intersects(rect, rectangles))
				{
					rectangles.Add(rect);
					bitmapGraphics.DrawString(str, DrawHelper.SmallFont, DrawHelper.DarkGrayBrush, location);
				}
			}

			if (hasUpperMark)
			{
				string str = maxValue.ToString();
				PointF location = new PointF(x, bottomLeft.Y - maxValue * yCoedfficient - DrawHelper.HalfFontHeight);
				RectangleF rect = DrawHelper.GetStringRectangle(bitmapGraphics, str, location);
				if (!DrawHelper.Intersects(rect, rectangles))
				{
					rectangles.Add(rect);
					bitmapGraphics.DrawString(str, DrawHelper.SmallFont, DrawHelper.DarkGrayBrush, location);
				}
			}

			try
			{
				graphics.DrawImage(bitmap, 0, 0);
			}
			catch
			{
				DrawHelper.DrawMessage(graphics, "Ошибка при отрисовке");
			}
			finally
			{
				bitmapGraphics.Dispose();
				bitmap.Dispose();
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Перерисовывает панель графиков.
		/// </summary>
		/// <param name="sender">"Отправитель" события.</param>
		/// <param name="e">Данные о событии.</param>
		private void pGraph_Paint(object sender, PaintEventArgs e)
		{
			Draw();
		}

		#endregion
	}
}
