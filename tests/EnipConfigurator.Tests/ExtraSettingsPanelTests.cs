using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EnipDevice;
using Ied;
using Ied.ExtraSettings;
using Xunit;

namespace EnipConfigurator.Tests
{
	public class ExtraSettingsPanelTests
	{
		[Fact]
		public void ReadsAndWritesTheExtraSettingsOverEthernet()
		{
			OverEthernet("127.0.0.41", 777, (form, device) =>
			{
				Assert.Equal("Серийный номер: 777", Find(form, "lSerialNumber").Text);

				Click(form, "btnRead");
				// The read finishes in the background; settings that have arrived and btnRead
				// enabled again together mark its end.
				WaitFor(form, () => device.ExtraSettings != null && Find(form, "btnRead").Enabled);
				Assert.Same(EnipTopBoardVersion.Third, device.ExtraSettings.EnipVersion);
				Assert.Equal(new ExtraSettings().IPAddress1.Value, device.ExtraSettings.IPAddress1.Value);

				device.ExtraSettings.IPAddress1.Value = new byte[] { 10, 1, 2, 3 };
				Click(form, "btnWrite");
				WaitFor(form, () => Find(form, "btnRead").Enabled);
				Assert.Equal("Настройки записаны", Find(form, "lStatus").Text);

				device.ExtraSettings = null;
				Click(form, "btnRead");
				WaitFor(form, () => device.ExtraSettings != null && Find(form, "btnRead").Enabled);
				Assert.Equal(new byte[] { 10, 1, 2, 3 }, device.ExtraSettings.IPAddress1.Value);
			});
		}

		[Fact]
		public void WritesTheCoefficientsCalculatedForTheRatedValues()
		{
			OverEthernet("127.0.0.43", 778, (form, device) =>
			{
				// 1 A and 380 V: 100 A primary is coefficient 100 / (5 x 0.2), 10 kV is 10000 / (100 x 4).
				WhenOpen<CoefficientsCalculator>(calculator =>
				{
					((ComboBox)calculator.Controls.Find("cmbRatedCurrent", true)[0]).SelectedIndex = 1;
					((ComboBox)calculator.Controls.Find("cmbRatedVoltage", true)[0]).SelectedIndex = 1;
					((NumericUpDown)calculator.Controls.Find("nudPrimaryCircuitCurrent", true)[0]).Value = 100;
					((NumericUpDown)calculator.Controls.Find("nudPrimaryCircuitVoltage", true)[0]).Value = 10000;
					// Setting DialogResult closes the modal calculator with OK, and the panel then
					// writes the coefficients it calculated.
					calculator.DialogResult = DialogResult.OK;
				});
				Click(form, "btnCoefficients");
				WaitFor(form, () => Find(form, "lStatus").Text == "Коэффициенты записаны" && Find(form, "btnCoefficients").Enabled);
				// 100 / (5 x 0.2) = 100 and 10000 / (100 x 4) = 25, the two coefficients worked
				// out above.
				Assert.Equal("Коэффициенты: тока 100, напряжения 25", Find(form, "lCoefficients").Text);
			});
		}

		[Fact]
		public void SaysSoWhereNothingListens()
		{
			var device = NewDevice();
			device.ServiceConnectionType = EnipServiceConnectionType.Ethernet;
			device.ServiceIPAddress = IPAddress.Parse("127.0.0.42");
			using (var form = Host(device))
			{
				Click(form, "btnConnect");
				// btnConnect enabled again marks the end of the attempt; btnDisconnect stays
				// disabled because no link was made.
				WaitFor(form, () => Find(form, "btnConnect").Enabled);
				Assert.Equal("Нет связи с прибором по служебному порту", Find(form, "lStatus").Text);
				Assert.False(Find(form, "btnDisconnect").Enabled);
			}
		}

		[Fact]
		public void SaysSoWhereTheSerialPortIsMissing()
		{
			var device = NewDevice();
			device.ServiceConnectionType = EnipServiceConnectionType.Serial;
			// A serial port that is absent must give the same status as an Ethernet address where
			// nothing answers.
			device.ServicePortName = "COM99";
			using (var form = Host(device))
			{
				Click(form, "btnConnect");
				WaitFor(form, () => Find(form, "btnConnect").Enabled);
				Assert.Equal("Нет связи с прибором по служебному порту", Find(form, "lStatus").Text);
				Assert.False(Find(form, "btnDisconnect").Enabled);
			}
		}

		[Fact]
		public void TakesTheEthernetSettingsOnOkOnly()
		{
			var device = NewDevice();
			using (var form = Host(device))
			{
				// Set up before the click, because PerformClick only returns after the action has
				// closed the modal dialog.
				WhenOpen<ClientSettingsDialog>(dialog =>
				{
					((NumericUpDown)dialog.Controls.Find("nudK", true)[0]).Value = 5;
					dialog.DialogResult = DialogResult.OK;
				});
				Click(form, "btnClientSettings");
				Assert.Equal(5, device.ExtraSettings.Iec104Settings.K);

				WhenOpen<ClientSettingsDialog>(dialog =>
				{
					((NumericUpDown)dialog.Controls.Find("nudK", true)[0]).Value = 7;
					dialog.DialogResult = DialogResult.Cancel;
				});
				Click(form, "btnClientSettings");
				// Cancel must leave the 5 from the first round, not the 7 typed this time.
				Assert.Equal(5, device.ExtraSettings.Iec104Settings.K);
			}
		}

		[Fact]
		public void ClientsEditedTogetherKeepTheirOwnAsduAddresses()
		{
			using (var dialog = new ClientSettingsDialog(new ExtraSettings(), 3))
			{
				dialog.Show();
				var clients = (ListBox)dialog.Controls.Find("lbClientIP", true)[0];
				var asdu = (NumericUpDown)dialog.Controls.Find("nudAsduAddress", true)[0];
				var synchronization = (CheckBox)dialog.Controls.Find("chbAllowSynchronization", true)[0];
				// The first client is selected as the dialog opens, so 5 goes to client 0.
				asdu.Value = 5;
				clients.ClearSelected();
				// Client 1 alone is selected for 6, then client 0 is added, so the checkbox below
				// acts on two clients at once.
				clients.SetSelected(1, true);
				asdu.Value = 6;
				clients.SetSelected(0, true);
				synchronization.Checked = !synchronization.Checked;

				Assert.Equal(new byte[] { 5, 6 }, dialog.AsduAddresses.Take(2));
				// DenySynchronization is the inverse of the checkbox and must be set on both
				// selected clients.
				Assert.All(dialog.ClientBitSettings.Take(2), c => Assert.Equal(!synchronization.Checked, c.DenySynchronization.Value));
				// The k and w labels stand beside their own fields.
				Func<string, int> top = name => dialog.Controls.Find(name, true)[0].Top;
				// This holds in either vertical order: each label must lie in the same order as
				// its field.
				Assert.Equal(top("nudK") < top("nudW"), top("lK") < top("lW"));
			}
		}

		[Fact]
		public void CalculatorOpensWithAPrimaryCurrentAboveItsFirstLimit()
		{
			// 20000 x 5 A at the 5 A rating is 100000 A, above the field's designer limit of 65535.
			using (var calculator = new CoefficientsCalculator(20000, 100, null))
			{
				// The field holds 100000, so its maximum was raised, and the coefficient read back
				// stays 20000.
				Assert.Equal(100000, ((NumericUpDown)calculator.Controls.Find("nudPrimaryCircuitCurrent", true)[0]).Value);
				Assert.Equal(20000, calculator.CurrentCoefficient);
			}
		}

		[Fact]
		public void PollingGroupsAreSetOnTheSettingsOfTheSelectedCellsOnly()
		{
			var settings = new ExtraSettings();
			using (var dialog = new AlgorithmSettingsDialog(settings, 3))
			{
				dialog.Show();
				// The first client's first harmonics: Ia1 (row 0) is polled fast, Uab1 (row 20) only as an
				// average, so its address cell in the fast block is empty.
				var grid = (DataGridView)dialog.Controls.Find("dgvAlgorithms", true)[0];
				grid.ClearSelection();
				// Column 2 of rows 0 and 20: the empty cell of row 20 must not bring its setting
				// into the change.
				grid[2, 0].Selected = grid[2, 20].Selected = true;
				// Ia1's setting in the fast block, the one behind cell [2, 0].
				AlgorithmSetting ia1 = settings.ClientAlgorithmSettings[0].GetSettingsByGroup(0)[0, 0];
				// Flipping whatever group 1 holds keeps the test independent of its default.
				bool group1 = ia1.BitSettings[1].Value;
				WhenOpen<AlgorithmGroupsDialog>(groups =>
				{
					((CheckBox)groups.Controls.Find("chbC100Group1", true)[0]).Checked = !group1;
					groups.DialogResult = DialogResult.OK;
				});
				((ToolStripItem)typeof(AlgorithmSettingsDialog).GetField("cmiGroups", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue(dialog)).PerformClick();
				Assert.Equal(!group1, ia1.BitSettings[1].Value);
			}
		}

		[Fact]
		public void TakesTheAlgorithmsOnSaveOnly()
		{
			var device = NewDevice();
			device.ExtraSettings = new ExtraSettings();
			using (var form = Host(device))
			{
				// Yes keeps 60001, then No throws 60002 away, so the address must still be 60001.
				foreach (var save in new[] { DialogResult.Yes, DialogResult.No })
				{
					WhenOpen<AlgorithmSettingsDialog>(dialog =>
					{
						// The dialog edits its own ExtraSettings, which reach the device only when
						// the answer is Yes.
						dialog.ExtraSettings.ClientAlgorithmSettings[0][0].Address = (ushort)(save == DialogResult.Yes ? 60001 : 60002);
						// Closing asks whether to keep the changes; Mono's message box names its buttons Yes and No.
						WhenOpen<Form>(box => box.Controls.OfType<Button>().First(b => b.Text == save.ToString()).PerformClick(),
							box => box.GetType().Name.Contains("MessageBox"));
						// Closing raises the question, which the message-box handler set up just
						// above answers.
						dialog.Close();
					});
					Click(form, "btnAlgorithmSettings");
				}
				Assert.Equal(60001, device.ExtraSettings.ClientAlgorithmSettings[0][0].Address);
			}
		}

		/// <summary>
		/// Runs a job on the panel connected over Ethernet to a device stand-in; a loopback address of each
		/// test's own keeps the stand-ins apart.
		/// </summary>
		private static void OverEthernet(string ipAddress, uint serial, Action<Form, Enip> job)
		{
			var address = IPAddress.Parse(ipAddress);
			var stand = new Device(address, serial, EnipTopBoardVersion.Third);
			stand.Start();
			var device = NewDevice();
			device.ServiceConnectionType = EnipServiceConnectionType.Ethernet;
			device.ServiceIPAddress = address;
			device.ServiceAsduAddress = 1;
			using (var form = Host(device))
			{
				try
				{
					Click(form, "btnConnect");
					// The link is ready once both the read and coefficients buttons are enabled.
					WaitFor(form, () => Find(form, "btnRead").Enabled && Find(form, "btnCoefficients").Enabled);
					job(form, device);
				}
				finally
				{
					Click(form, "btnDisconnect");
					stand.Stop();
				}
			}
		}

		private static Enip NewDevice()
		{
			// The serial group only gives the device an owner; each test sets the service
			// connection itself.
			var device = Enip.Create(new ComGroup(null, "Группа", Protocol.FT3, "COM1"), "ЭНИП", 19200, 1);
			device.ExtraSettingsEnabled = true;
			return device;
		}

		private static Form Host(Enip device)
		{
			var form = new Form();
			var panel = new ExtraSettingsPanel();
			form.Controls.Add(panel);
			form.Show();
			// The panel gets its device only after the form is shown.
			panel.SetDevice(device);
			return form;
		}

		private static Control Find(Form form, string name)
		{
			// Searches nested controls too; a missing name throws IndexOutOfRangeException at [0]
			// and fails the test at once.
			return form.Controls.Find(name, true)[0];
		}

		private static void Click(Form form, string name)
		{
			((Button)Find(form, name)).PerformClick();
		}

		private static void WaitFor(Form form, Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			// Polls every 10 ms for up to 30 s, pumping messages so the panel's updates on the UI
			// thread can run.
			while (!done() && watch.ElapsedMilliseconds < 30000)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// On a time-out, the panel's status text becomes the failure message and shows how far
			// the job got.
			Assert.True(done(), Find(form, "lStatus").Text);
		}

		/// <summary>
		/// Acts on a modal form, from within its own message loop, once it is shown.
		/// </summary>
		private static void WhenOpen<T>(Action<T> action, Func<T, bool> which = null) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps firing inside a modal
			// dialog's loop.
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				// Visible skips a form that has been created but not shown yet; which picks one of
				// several open forms of type T.
				var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
				if (form != null)
				{
					// Disposed before acting, so the action runs once even when it blocks in
					// another modal form.
					timer.Dispose();
					action(form);
				}
			};
			timer.Start();
		}
	}
}
