/*
 * Builds and shows a modal About box from code, made of a label with the product name and version
 * and an OK button stacked in an auto-sized panel.
 */
using System.Windows.Forms;

namespace SolvoZa
{
	public static class EsApplication
	{
		/// <summary>
		/// Shows the program's name and version in a modal "О программе" box.
		/// </summary>
		public static void ShowAboutBox()
		{
			// The using block disposes the dialog, because a form shown with ShowDialog is not
			// disposed when it closes.
			using (Form form = new Form())
			{
				Label label = new Label();
				label.AutoSize = true;
				label.Text = Application.ProductName + "\r\nВерсия " + Application.ProductVersion;
				// The larger bottom margin leaves a gap between the text and the button.
				label.Margin = new Padding(3, 3, 3, 12);
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				FlowLayoutPanel panel = new FlowLayoutPanel();
				panel.FlowDirection = FlowDirection.TopDown;
				panel.AutoSize = true;
				panel.Padding = new Padding(12);
				panel.Controls.Add(label);
				panel.Controls.Add(ok);
				form.Controls.Add(panel);
				form.Text = "О программе";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MaximizeBox = false;
				form.MinimizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterParent;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				// With OK as both the accept and cancel button, Enter and Esc each close the box
				// with DialogResult.OK.
				form.AcceptButton = ok;
				form.CancelButton = ok;
				form.ShowDialog();
			}
		}
	}
}
