using System.Net;
using System.Windows.Forms;

namespace SolvoZa
{
	/// <summary>
	/// IPAddress is read from and written to Text, so the two never differ. Text that is not an
	/// address reads as null, and null writes an empty Text.
	/// </summary>
	public class IPAddressTextBox : TextBox
	{
		public IPAddress IPAddress
		{
			get
			{
				IPAddress address;
				return IPAddress.TryParse(Text, out address) ? address : null;
			}
			set
			{
				Text = value == null ? string.Empty : value.ToString();
			}
		}
	}
}
