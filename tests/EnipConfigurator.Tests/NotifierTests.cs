/*
 * Checks that Notifier sends messages to the label set last, and that each Reset steps back by
 * just one label.
 */
using System.Windows.Forms;
using SolvoZa;
using Xunit;

namespace EnipConfigurator.Tests {
	public class NotifierTests {
		[Fact]
		public void ShowReachesTheSetLabelAndResetGoesBackOneLabelOnly() {
			using (var strip = new StatusStrip()) {
				var main = new StatusLabel();
				var dialog = new StatusLabel();
				strip.Items.AddRange(new ToolStripItem[] { main, dialog });
				Notifier.Set(main);
				Notifier.Set(dialog);

				Notifier.Show("Невозможно прочитать таблицу адресации");
				// The first Reset goes back from the dialog label to the main label. The second
				// Reset steps back past the main label, so the third message reaches neither
				// label.
				Notifier.Reset();
				Notifier.Show("Нет свободных портов");
				Notifier.Reset();
				Notifier.Show("Файл сохранён");

				Assert.Equal("Невозможно прочитать таблицу адресации", dialog.Text);
				Assert.Equal("Нет свободных портов", main.Text);
			}
		}
	}
}
