/*
 * Raises Click when the native window it is attached to receives WM_LBUTTONDOWN (0x201), after the
 * message has passed through default processing.
 */
using System;
using System.Windows.Forms;

namespace SolvoZa
{
	class MessageTool : NativeWindow
	{
		public event EventHandler Click;
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			if (m.Msg == 0x201)
			{
				OnClick();
			}
		}

		protected virtual void OnClick()
		{
			if (Click != null)
			{
				Click(this, EventArgs.Empty);
			}
		}
	}
}
