using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ied;
using Xunit;
using static EnipConfigurator.Tests.DeviceJobsTests;
using static EnipConfigurator.Tests.ProgramTests;

namespace EnipConfigurator.Tests {
	/// <summary>
	/// The jobs of the device dialogs and the vector diagram, with the devices answered as in DeviceJobsTests.
	/// The dialogs set the program's Notifier, so these tests run with the MainForm ones.
	/// </summary>
	[Collection("MainForm")]
	public class DialogJobsTests {
		[Fact]
		public void DeviceSearchEndsWithTheDeviceThatAnswered() {
			var dialog = new DeviceSearchDialog(new ComGroup(null, "Группа", Protocol.FT3, "COM1"));
			dialog.Show();
			((ComboBox)Find(dialog, "cmbBaudRateMin")).SelectedItem = 19200;
			((ComboBox)Find(dialog, "cmbBaudRateMax")).SelectedItem = 19200;
			((NumericUpDown)Find(dialog, "nudAddressMax")).Value = 2;
			// The dialog probes through its own copy of the group, on a port this machine lacks. While that
			// group is disconnecting it sends nothing, and the test takes each probe's request instead.
			var search = (ComObject)typeof(DeviceSearchDialog).GetField("searchObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
			ComGroup group = search.Groups[0];
			typeof(ComGroup).GetField("disconnecting", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(group, true);
			try {
				((Button)Find(dialog, "btnSearch")).PerformClick();
				WaitFor(() => group.Devices.Count == 2);
				// Address 2 is silent: its description is asked for twice. Address 1 answers on the port's thread.
				Exchange(group.Devices[1], null);
				Thread.Sleep(400);
				Exchange(group.Devices[1], null);
				var port = new Thread(() => Exchange(group.Devices[0], Ft3Description(0, 3)));
				port.Start();
				port.Join();
				WaitFor(() => dialog.SearchResult != null);

				Enip found = dialog.SearchResult.Groups.Single().Devices.Single();
				Assert.Equal(new[] { 19200, 1 }, new[] { found.BaudRate, found.Address });
				Assert.Equal(new[] { "19200", "1" }, ((ListView)Find(dialog, "listView")).Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text));
			} finally {
				dialog.Close();
			}
		}

		[Theory]
		[InlineData("ru-RU")]
		[InlineData("en-US")]
		public void WatchingShowsAndLogsTheChangeOfATickedValue(string name) {
			// The log file is named after the time in the user's format, Russian or with slashes in the date.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
			string logs = Path.Combine(Application.StartupPath, "Logs");
			Enip ft3 = Device(Protocol.FT3);
			var dialog = new WatchValuesChangeDialog(ft3);
			try {
				dialog.Show();
				QuantityDefinition current = new MeasurementData().PhaseACurrent.Definition;
				DataGridViewRow row = ((DataGridView)Find(dialog, "dataGridView")).Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value == current);
				row.Cells[1].Value = true;
				((CheckBox)Find(dialog, "chbLog")).Checked = true;
				((Button)Find(dialog, "btnDemandData")).PerformClick();

				Exchange(ft3, Ft3Description(0));
				Exchange(ft3, Ft3Resolution);
				Exchange(ft3, Ft3(0, 0, 0));
				Exchange(ft3, Ft3Sample());
				Exchange(ft3, Ft3Sample(2500));

				Assert.Equal(new object[] { 5f, 2.5f }, new[] { row.Cells[3].Value, row.Cells[4].Value });
				string line = File.ReadAllLines(Directory.GetFiles(logs, "*.log").Single()).Single();
				Assert.EndsWith("\t" + row.Cells[2].Value + "\t5\t" + 2.5f, line);
			} finally {
				dialog.Close();
				Thread.CurrentThread.CurrentCulture = culture;
				if (Directory.Exists(logs)) {
					Directory.Delete(logs, true);
				}
			}
		}

		[Fact]
		public void DiscreteAddressesFollowTheirStartingAddress() {
			Enip modbus = Device(Protocol.Modbus);
			modbus.ModbusAddressConfiguration = ModbusAddressConfiguration.BaseModelDefault.Clone();
			var dialog = new ModbusConfigurationDialog(modbus);
			try {
				dialog.Show();
				((TabControl)Find(dialog, "tabControl")).SelectedIndex = 1;
				((NumericUpDown)Find(dialog, "nudDiscreteDataStartingAddress")).Value = 100;
				var list = (ListView)Find(dialog, "lvDiscreteRegisters");
				Assert.Equal(Enumerable.Range(100, list.Items.Count).Select(a => a.ToString()), list.Items.Cast<ListViewItem>().Select(i => i.Text));
			} finally {
				dialog.Close();
			}
		}

		[Fact]
		public void DiagramDrawsVoltagesOfADeviceWithoutLoad() {
			var m = new MeasurementData();
			foreach (Quantity q in m) {
				if (q.ValueType == typeof(float)) {
					q.Value = 0f;
				}
			}
			m.FirstHarmonicPhaseAVoltage.Value = m.FirstHarmonicPhaseBVoltage.Value = m.FirstHarmonicPhaseCVoltage.Value = 57.7f;
			m.LineVoltageAC.Value = m.LineVoltageBC.Value = 100f;
			using (var form = new Form { ClientSize = new Size(600, 660) }) {
				var diagram = new DiagramPanel();
				form.Controls.Add(diagram);
				form.Show();
				// Every current is 0: the current vectors collapse into the center, the voltages are drawn.
				diagram.SetMeasurementData(m);
			}
		}

		static void WaitFor(Func<bool> done) {
			var watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < 10000) {
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(done());
		}
	}
}
