using System.Drawing;
using System.Windows.Forms;

namespace SolvoZa
{
	/// <summary>
	/// A button with an arrow part on its right. A left click on the arrow opens SplitMenuStrip
	/// under the button instead of raising Click; the rest of the button clicks as usual. With no
	/// SplitMenuStrip the arrow is not drawn and the whole button clicks.
	/// </summary>
	public class SplitButton : Button
	{
		private const int SplitWidth = 18;

		public SplitButton()
		{
			// Keeps the text, and the width AutoSize computes, clear of the arrow part.
			Padding = new Padding(0, 0, SplitWidth, 0);
		}

		public ContextMenuStrip SplitMenuStrip { get; set; }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (SplitMenuStrip != null && e.Button == MouseButtons.Left && e.X >= Width - SplitWidth)
			{
				// base is skipped, so the button is not pressed and no Click follows.
				SplitMenuStrip.Show(this, 0, Height);
			}
			else
			{
				base.OnMouseDown(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (SplitMenuStrip == null)
			{
				return;
			}
			int left = Width - SplitWidth;
			int middle = Height / 2;
			e.Graphics.DrawLine(SystemPens.ControlDark, left, 4, left, Height - 5);
			e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, new[] {
				new Point(left + 5, middle - 1), new Point(left + 12, middle - 1), new Point(left + 8, middle + 3) });
		}
	}
}
