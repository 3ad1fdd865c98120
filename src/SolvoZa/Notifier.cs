/*
 * Routes status messages to one StatusLabel, remembering a single previous label so Reset can
 * restore it. Only one level is kept, so two Sets followed by two Resets leave no label. Show does
 * nothing when no label is set or the label has no parent.
 */
using System.Windows.Forms;

namespace SolvoZa
{
	public static class Notifier
	{
		private static StatusLabel _previousStatusLabel;
		private static StatusLabel _statusLabel;

		public static void Set(StatusLabel statusLabel)
		{
			_previousStatusLabel = _statusLabel;
			_statusLabel = statusLabel;
		}

		public static void Reset()
		{
			_statusLabel = _previousStatusLabel;
			_previousStatusLabel = null;
		}

		public static void Show(string message)
		{
			if (_statusLabel != null)
			{
				ToolStrip parent = _statusLabel.GetCurrentParent();
				if (parent != null)
				{
					if (parent.InvokeRequired)
					{
						// Re-enters Show on the UI thread, where the current label is read again,
						// so a Set made in between changes the target.
						parent.BeginInvoke(new StringCallback(Notifier.Show), message);
					}
					else
					{
						_statusLabel.Notify(message);
					}
				}
			}
		}
	}
}
