using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ied;
using SolvoZa;
using Xunit;

namespace EnipConfigurator.Tests {
	// MainForm sets the program's Notifier and keeps its autosave next to the test host, so these
	// tests run on their own, after the others.
	[CollectionDefinition("MainForm", DisableParallelization = true)]
	public class MainFormCollection {
	}

	[Collection("MainForm")]
	public class ProgramTests : IDisposable {
		static readonly string Autosave = Path.Combine(Application.StartupPath,
			Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".autosave.xml");

		readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		readonly MainForm form;
		readonly ContextMenuStrip menu;

		public ProgramTests() {
			File.Delete(Autosave);
			form = new MainForm();
			form.Show();
			// The tree's context menu, as the nodes of the default project carry it.
			menu = Tree(form).Nodes[0].ContextMenuStrip;
		}

		public void Dispose() {
			if (!form.IsDisposed) {
				form.Close();
			}
			File.Delete(Autosave);
			File.Delete(file);
		}

		[Fact]
		public void AddsRenamesAndRemovesObjectsGroupsAndDevices() {
			Answer(d => d.DialogResult = DialogResult.Yes);
			Menu(Tree(form).Nodes[0], "cmiRemoveNode");
			Assert.Equal(0, Tree(form).Nodes.Count);
			Tool("btnAddObject").PerformClick();
			TreeNode obj = Tree(form).Nodes[0];
			Assert.Equal("Объект 1", obj.Text);

			string[] ports = EsSerialPort.GetPortNames();
			if (ports.Length == 0) {
				// A group always takes a free serial port.
				Menu(obj, "cmiAddGroup");
				Assert.Equal("Нет свободных портов", Status());
				return;
			}
			Answer(d => { Find(d, "tbName").Text = "Линия"; d.DialogResult = DialogResult.OK; });
			Menu(obj, "cmiAddGroup");
			TreeNode group = obj.Nodes[0];
			Assert.Equal("Линия (" + ports[0] + ", FT3)", group.Text);

			Answer(d => { ((NumericUpDown)Find(d, "nudAddress")).Value = 7; d.DialogResult = DialogResult.OK; });
			Menu(group, "cmiAddDevice");
			TreeNode device = group.Nodes[0];
			Assert.Equal("Устройство 1 (19200, 7)", device.Text);

			Rename(device, "Счётчик");
			Rename(group, "Ввод");
			Assert.Equal("Счётчик (19200, 7)", device.Text);
			Assert.Equal("Ввод (" + ports[0] + ", FT3)", group.Text);

			Answer(d => d.DialogResult = DialogResult.Yes);
			Menu(device, "cmiRemoveNode");
			Assert.Equal(0, group.Nodes.Count);
		}

		[Fact]
		public void SavesOpensAndAutosavesTheProjectOnClose() {
			Tool("btnAddObject").PerformClick();
			FileOk("saveFileDialog");
			Assert.Equal("Файл сохранен", Status());

			Tool("btnNew").PerformClick();
			Assert.Equal(new[] { "Объект 1" }, Names(form));
			FileOk("openFileDialog");
			Assert.Equal("Файл открыт", Status());
			Assert.Equal(new[] { "Объект 1", "Объект 2" }, Names(form));

			Rename(Tree(form).Nodes[1], "Подстанция");
			form.Close();
			using (var next = new MainForm()) {
				next.Show();
				Assert.Equal(new[] { "Объект 1", "Подстанция" }, Names(next));
				next.Close();
			}
		}

		[Fact]
		public void RemovingAGroupSelectsTheNodeThatStays() {
			TreeNode group = Open("FT3");
			TreeNode obj = group.Parent;
			Answer(d => d.DialogResult = DialogResult.Yes);
			Menu(group, "cmiRemoveNode");
			Assert.Same(obj, Tree(form).SelectedNode);
			Assert.Equal("Подстанция", Find(form, "lName").Text);
		}

		[Fact]
		public void PropertiesDialogsApplyToAGroupAndADevice() {
			TreeNode group = Open("FT3");

			Answer(d => { Find(d, "tbName").Text = "Ввод"; d.DialogResult = DialogResult.OK; });
			Menu(group, "cmiProperties");
			Assert.Equal("Ввод (COM1, FT3)", group.Text);

			Answer(d => {
				Find(d, "tbName").Text = "Счётчик 2";
				((ComboBox)Find(d, "cmbBaudRate")).SelectedItem = 9600;
				((NumericUpDown)Find(d, "nudAddress")).Value = 5;
				d.DialogResult = DialogResult.OK;
			});
			Menu(group.Nodes[0], "cmiProperties");
			Assert.Equal("Счётчик 2 (9600, 5)", group.Nodes[0].Text);
			// The new rate and address are checked at once, on a port this machine lacks.
			Assert.Equal("Ошибка работы с портом", Status());
		}

		[Fact]
		public void StoppingPeriodicTransmissionWritesItsSettingsWithNoInterval() {
			TreeNode node = Open("Modbus").Nodes[0];
			var comTree = (ComTree)typeof(MainForm).GetField("comTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			Enip device = comTree.Objects[0].Groups[0].Devices[0];
			// A group outside the project (object index -1) that does not list the device opens no port, and
			// MainForm finds no node for the device's events: the test answers in the group's place.
			device.Parent = new ComGroup(new ComObject("Вне проекта") { Index = -1 }, "Группа", Protocol.Modbus, "COM1");
			DeviceJobsTests.ConnectModbus(device);
			device.ModbusAddressConfiguration = ModbusAddressConfiguration.BaseModelDefault.Clone();
			PeriodicalModbusSettings periodical = device.ModbusAddressConfiguration.Periodical;
			periodical.Enabled = true;
			periodical.StartingAddress = 500;
			periodical.Count = 10;
			periodical.Interval = 5;

			Menu(node, "cmiStopPeriodicalModbus");
			foreach (int[] register in new[] { new[] { 60011, 10 }, new[] { 60012, 500 }, new[] { 60013, 0 } }) {
				Assert.Equal(new[] { 1, 6 }.Concat(register), DeviceJobsTests.Rtu(DeviceJobsTests.Exchange(device, DeviceJobsTests.Echo)));
			}
		}

		// Opens a project of one object, one group on COM1 and one device at 19200, address 1; returns the group.
		TreeNode Open(string protocol) {
			File.WriteAllText(file, "<ComTree Version=\"1\"><ComObject Name=\"Подстанция\"><Groups>"
				+ "<ComGroup Name=\"Линия\" Protocol=\"" + protocol + "\" PortName=\"COM1\"><Devices>"
				+ "<Enip Name=\"Счётчик\" BaudRate=\"19200\" Address=\"1\"></Enip>"
				+ "</Devices></ComGroup></Groups></ComObject></ComTree>");
			FileOk("openFileDialog");
			return Tree(form).Nodes[0].Nodes[0];
		}

		internal static Control Find(Control parent, string name) {
			return parent.Controls.Find(name, true)[0];
		}

		static TreeView Tree(MainForm mainForm) {
			return (TreeView)Find(mainForm, "treeView");
		}

		static string[] Names(MainForm mainForm) {
			return Tree(mainForm).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		ToolStripItem Tool(string name) {
			return ((ToolStrip)Find(form, "toolStrip")).Items[name];
		}

		string Status() {
			return ((StatusStrip)Find(form, "statusStrip")).Items["lStatus"].Text;
		}

		// Opens the tree's context menu on the node, as a right click does, and clicks the item.
		void Menu(TreeNode node, string item) {
			Tree(form).SelectedNode = node;
			menu.Show(form, Point.Empty);
			ToolStripItem menuItem = menu.Items[item];
			menu.Close();
			menuItem.PerformClick();
		}

		// Under Mono the label editor is a text box inside the tree; ending the edit raises
		// AfterLabelEdit with its text.
		void Rename(TreeNode node, string name) {
			Menu(node, "cmiRename");
			Tree(form).Controls.OfType<TextBoxBase>().Single().Text = name;
			node.EndEdit(false);
		}

		// Answers the next modal window (dialog or message box) from inside its own message loop.
		void Answer(Action<Form> answer) {
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) => {
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
				if (dialog != null) {
					timer.Dispose();
					answer(dialog);
				}
			};
			timer.Start();
		}

		// The file dialogs are MainForm's own; the user's choice of a file ends in their FileOk.
		void FileOk(string dialogField) {
			var dialog = (FileDialog)typeof(MainForm).GetField(dialogField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			dialog.FileName = file;
			typeof(FileDialog).GetMethod("OnFileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { new CancelEventArgs() });
		}
	}
}
