using System;
using System.Windows.Forms;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог ввода логина и пароля для получения прав на запись.
	/// </summary>
	public partial class AuthorizationDialog : Form
	{
		/// <summary>
		/// Инициализирует диалог авторизации.
		/// </summary>
		public AuthorizationDialog()
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The caller reads the rights from Security after the dialog closes.
			Security.Authorize(this.tbLogin.Text, this.tbPassword.Text);
		}
	}
}
