/*
 * A TabControl subclass with no added members, so it behaves the same as TabControl.
 */
using System.Windows.Forms;

namespace SolvoZa
{
	public class EsTabControl : TabControl
	{
	}
}
