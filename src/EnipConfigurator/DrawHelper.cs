using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace EnipConfigurator
{
	/// <summary>
	/// Класс, вспомогательный для отрисовки элемента управления.
	/// </summary>
	public class DrawHelper
	{
		/// <summary>
		/// Кисть по умолчанию.
		/// </summary>
		public static SolidBrush DefaultBrush { get; set; }

		/// <summary>
		/// Кисть для вывода фазы А.
		/// </summary>
		public static SolidBrush PhaseABrush { get; set; }

		/// <summary>
		/// Кисть для вывода фазы В.
		/// </summary>
		public static SolidBrush PhaseBBrush { get; set; }

		/// <summary>
		/// Кисть для вывода фазы С.
		/// </summary>
		public static SolidBrush PhaseCBrush { get; set; }

		/// <summary>
		/// Кисть тёмно-серого цвета.
		/// </summary>
		public static SolidBrush DarkGrayBrush { get; set; }

		/// <summary>
		/// Перо по умолчанию.
		/// </summary>
		public static Pen DefaultPen { get; set; }

		/// <summary>
		/// Перо для вывода фазы А.
		/// </summary>
		public static Pen PhaseAPen { get; set; }

		/// <summary>
		/// Перо для вывода фазы В.
		/// </summary>
		public static Pen PhaseBPen { get; set; }

		/// <summary>
		/// Перо для вывода фазы С.
		/// </summary>
		public static Pen PhaseCPen { get; set; }

		/// <summary>
		/// Перо для вывода стрелки фазы А.
		/// </summary>
		public static Pen PhaseAArrowPen { get; set; }

		/// <summary>
		/// Перо для вывода стрелки фазы В.
		/// </summary>
		public static Pen PhaseBArrowPen { get; set; }

		/// <summary>
		/// Перо для вывода стрелки фазы С.
		/// </summary>
		public static Pen PhaseCArrowPen { get; set; }

		/// <summary>
		/// Перо тёмно-серого цвета.
		/// </summary>
		public static Pen DarkGrayPen { get; set; }

		/// <summary>
		/// Маленький моноширинный шрифт.
		/// </summary>
		public static Font SmallFont { get; set; }

		/// <summary>
		/// Средний моноширинный шрифт.
		/// </summary>
		public static Font MediumFont { get; set; }

		/// <summary>
		/// Высота текста, выводимого малым шрифтом.
		/// </summary>
		public static float FontHeight
		{
			// Follows SmallFont; replacing the font changes every label offset.
			get
			{
				return SmallFont.GetHeight();
			}
		}

		/// <summary>
		/// Половина высоты текста, выводимого малым шрифтом.
		/// </summary>
		public static float HalfFontHeight
		{
			get
			{
				return FontHeight * 0.5f;
			}
		}

		/// <summary>
		/// Инициализирует состояние класса.
		/// </summary>
		static DrawHelper()
		{
			// The pens take their colour from these brushes, so a brush must be set before its
			// pen.
			DefaultBrush = new SolidBrush(Color.White);
			PhaseABrush = new SolidBrush(Color.FromArgb(255, 216, 0));
			PhaseBBrush = new SolidBrush(Color.FromArgb(78, 255, 0));
			PhaseCBrush = new SolidBrush(Color.FromArgb(255, 56, 24));
			DarkGrayBrush = new SolidBrush(Color.FromArgb(64, 64, 64));

			DefaultPen = new Pen(DefaultBrush);
			PhaseAPen = new Pen(PhaseABrush);
			PhaseBPen = new Pen(PhaseBBrush);
			PhaseCPen = new Pen(PhaseCBrush);
			DarkGrayPen = new Pen(DarkGrayBrush);
			DarkGrayPen.DashStyle = DashStyle.Dash;
			DarkGrayPen.DashPattern = new float[] { 10.0f, 5.0f };

			PhaseAArrowPen = new Pen(PhaseABrush);
			PhaseBArrowPen = new Pen(PhaseBBrush);
			PhaseCArrowPen = new Pen(PhaseCBrush);
			PhaseAArrowPen.EndCap = LineCap.Custom;
			PhaseBArrowPen.EndCap = LineCap.Custom;
			PhaseCArrowPen.EndCap = LineCap.Custom;
			// One arrow cap object is shared by all three arrow pens.
			PhaseAArrowPen.CustomEndCap = new AdjustableArrowCap(2.5f, 7.0f);
			PhaseBArrowPen.CustomEndCap = PhaseAArrowPen.CustomEndCap;
			PhaseCArrowPen.CustomEndCap = PhaseAArrowPen.CustomEndCap;
			PhaseAArrowPen.Width = 1.6f;
			PhaseBArrowPen.Width = PhaseAArrowPen.Width;
			PhaseCArrowPen.Width = PhaseAArrowPen.Width;

			SmallFont = new Font("Tahoma", 7);
			MediumFont = new Font("Tahoma", 9);
		}

		/// <summary>
		/// Вызывает отрисовку сообщения.
		/// </summary>
		/// <param name="graphics">Контекст рисования.</param>
		/// <param name="message">Cообщение, которое необходимо вывести.</param>
		public static void DrawMessage(Graphics graphics, string message)
		{
			RectangleF visible = new RectangleF(graphics.VisibleClipBounds.Location, new SizeF(graphics.VisibleClipBounds.Width - 1.0f, graphics.VisibleClipBounds.Height - 1.0f));

			float width = visible.Right - visible.Left;
			// The lowest 10% is left out, so the message sits a little above the centre.
			float height = visible.Bottom - visible.Top - 0.1f * visible.Height;

			SizeF messageSize = graphics.MeasureString(message, MediumFont);

			graphics.FillRectangle(Brushes.Black, visible);
			// Centred across the width; the text starts at the middle of the height rather than
			// being centred on it.
			graphics.DrawString(message, MediumFont, Brushes.Gray, new PointF(0.5f * (width - messageSize.Width), 0.5f * height));
		}

		/// <summary>
		/// Возвращает область экрана, занятую строкой, выводимой малым шрифтом.
		/// </summary>
		/// <param name="graphics">Контекст рисования.</param>
		/// <param name="s">Выводимая строка.</param>
		/// <param name="location">Левый верхний угол строки.</param>
		/// <returns>Область экрана, занятая строкой.</returns>
		public static RectangleF GetStringRectangle(Graphics graphics, string s, PointF location)
		{
			SizeF SizeF = graphics.MeasureString(s, SmallFont);
			RectangleF rect = new RectangleF(location, SizeF);
			// Inflate grows the rectangle on both sides, so the height gains a full half font
			// height and nearby labels count as overlapping.
			rect.Inflate(0, 0.5f * HalfFontHeight);

			return rect;
		}

		/// <summary>
		/// Определяет, пересекается ли прямоугольник хотя бы с одним из указанных прямоугольников.
		/// </summary>
		/// <param name="rectangle">Прямоугольник, который необходимо проверить.</param>
		/// <param name="rectangles">Набор прямоугольников, с которым необходимо произвести проверку.</param>
		/// <returns>True, если прямоугольник пересекается с хотя бы одним прямоугольников из набора, иначе - false.</returns>
		public static bool Intersects(RectangleF rectangle, IEnumerable<RectangleF> rectangles)
		{
			bool intersects = false;

			// Every rectangle is checked even after a hit; an empty set gives false.
			foreach (RectangleF rect in rectangles)
			{
				intersects |= rect.IntersectsWith(rectangle);
			}

			return intersects;
		}
	}
}
