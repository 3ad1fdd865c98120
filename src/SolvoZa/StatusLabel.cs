using System;
using System.Windows.Forms;

namespace SolvoZa
{
	/// <summary>
	/// Notify shows a message for five seconds. Text set directly lasts as long, unless Permanent
	/// is set: a permanent label keeps its text, and shows it again when a message expires, while
	/// any other label is cleared.
	/// </summary>
	public class StatusLabel : ToolStripStatusLabel
	{
		private readonly Timer timer = new Timer();
		private string text = string.Empty;

		public StatusLabel()
		{
			timer.Interval = 5000;
			timer.Tick += timer_Tick;
		}

		public bool Permanent { get; set; }

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				text = value;
				base.Text = value;
				timer.Stop();
				if (!Permanent && !string.IsNullOrEmpty(value))
				{
					timer.Start();
				}
			}
		}

		public void Notify(string message)
		{
			base.Text = message;
			timer.Stop();
			timer.Start();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			timer.Stop();
			if (!Permanent)
			{
				text = string.Empty;
			}
			base.Text = text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
