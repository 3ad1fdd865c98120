using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SolvoZa
{
	/// <summary>
	/// A balloon tip pointing at a corner of its parent control. It stays until Hide is called.
	/// </summary>
	public class MessageBalloon
	{
		private readonly Control parent;
		private readonly ToolTip toolTip = new ToolTip();
		private bool visible;

		public MessageBalloon(Control parent)
		{
			this.parent = parent;
			toolTip.IsBalloon = true;
		}

		public string Text { get; set; }

		public string Title
		{
			set
			{
				toolTip.ToolTipTitle = value;
			}
		}

		public TooltipIcon TitleIcon
		{
			set
			{
				toolTip.ToolTipIcon = (ToolTipIcon)value;
			}
		}

		public BalloonAlignment Align { get; set; }

		/// <summary>
		/// Widest line of the text in pixels; longer lines are broken between words. 0 leaves the
		/// lines as they are.
		/// </summary>
		public int MaximumWidth { get; set; }

		public bool Visible
		{
			get
			{
				return visible;
			}
		}

		public void Show()
		{
			bool right = Align == BalloonAlignment.TopRight || Align == BalloonAlignment.BottomRight;
			bool bottom = Align == BalloonAlignment.BottomLeft || Align == BalloonAlignment.BottomRight;
			toolTip.Show(Wrap(Text ?? string.Empty), parent, new Point(right ? parent.Width : 0, bottom ? parent.Height : 0));
			visible = true;
		}

		public void Hide()
		{
			toolTip.Hide(parent);
			visible = false;
		}

		private string Wrap(string text)
		{
			if (MaximumWidth <= 0)
			{
				return text;
			}
			StringBuilder result = new StringBuilder();
			foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
			{
				string current = string.Empty;
				foreach (string word in line.Split(' '))
				{
					string longer = current.Length == 0 ? word : current + " " + word;
					// Tooltips are drawn in the status bar font.
					if (current.Length > 0 && TextRenderer.MeasureText(longer, SystemFonts.StatusFont).Width > MaximumWidth)
					{
						result.Append(current).Append("\r\n");
						longer = word;
					}
					current = longer;
				}
				result.Append(current).Append("\r\n");
			}
			return result.ToString(0, result.Length - 2);
		}
	}
}
