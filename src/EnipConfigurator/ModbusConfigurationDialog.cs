/*
 * A Windows Forms dialog for editing a Modbus register address table held in a
 * ModbusAddressConfiguration. The table has a measurement list, where each address advances by the
 * previous entry's RegisterCount, and a discrete list with one address per entry. It also holds a
 * periodical-transmission address range, which is highlighted in the measurement list. The working
 * copy in `configuration` can come from the device object `enip`, an XML file (opened or dropped),
 * or a built-in default, and UpdateGUI rebuilds both lists from it. Every edit changes
 * `configuration` first, mirrors the change on the ListView items, and then refreshes the address
 * column from the first affected row. Device reads and writes only start work on `enip`; its
 * events, which may arrive on another thread, drive each next step, and the `writing` flag tells
 * the re-read after a write apart from a user's read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using SolvoZa;
using EnipConfigurator.Properties;
using Ied;

namespace EnipConfigurator
{
	public class ModbusConfigurationDialog : Form
	{
		/// <summary>
		/// `updating` is true while UpdateGUI fills the controls, so the periodical up-down
		/// handlers skip validation. `writing` is set once a table write starts, so the
		/// configuration-received event that follows it writes the periodical settings instead of
		/// reading them.
		/// </summary>
		private bool updating, writing;
		Enip enip;
		/// <summary>
		/// Working copy that every handler edits; on closing it is stored back into
		/// enip.ModbusAddressConfiguration.
		/// </summary>
		private ModbusAddressConfiguration configuration;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		/// <summary>
		/// Accepts drags of .xml files; its FileName is read when the drop happens.
		/// </summary>
		private FileDrop fileDrop;
		private System.ComponentModel.IContainer components;
		private Panel panel1;
		private Button btnMoveDown;
		private Button btnMoveUp;
		private Button btnRead;
		private SplitButton btnDefault;
		private Button btnSave;
		private Button btnOpen;
		private Button btnWrite;
		private Button btnDuplicate;
		private Button btnClose;
		private Panel pControlButtons;
		private Button btnDelete;
		private Panel panel3;
		private NumericUpDown nudMeasurementDataStartingAddress;
		private Label label1;
		private Panel panel2;
		private EsListView lvMeasurementRegisters;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader4;
		private EsTabControl tabControl;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private Panel panel4;
		private EsListView lvDiscreteRegisters;
		private ColumnHeader columnHeader5;
		private ColumnHeader columnHeader6;
		private ColumnHeader columnHeader8;
		private Panel panel5;
		private NumericUpDown nudDiscreteDataStartingAddress;
		private Label label2;
		private Button btnAdd;
		private Panel panel6;
		private ContextMenuStrip SplitMenuStrip;
		private ToolStripMenuItem miDefaultPort1;
		private ToolStripMenuItem miDefaultPort3;
		private ToolStripMenuItem miDefaultPort1Old;
		private Panel panel8;
		private CheckBox chbPeriodicalModbus;
		private NumericUpDown nudPeriodicalModbusStartingAddress;
		private Label label8;
		private Label label6;
		private NumericUpDown nudPeriodicalModbusInterval;
		private Label label10;
		private NumericUpDown nudPeriodicalModbusEndingAddress;
		private StatusStrip statusStrip;
		private ToolStripProgressBar progressBar;
		private ToolStripStatusLabel lPercent;
		private StatusLabel lStatus;
		private ToolStripMenuItem miDefaultIndicatorCompatible;

		public ModbusConfigurationDialog(Enip device)
		{
			InitializeComponent();

			enip = device;
			openFileDialog = new OpenFileDialog();
			saveFileDialog = new SaveFileDialog();
			// Each subscription here is removed again in ModbusConfigurationDialog_FormClosing; a
			// new one needs a matching removal there.
			enip.Updated += new EventHandler(enip_ReadWriteFailed);
			enip.ConnectionFailed += new EventHandler(enip_ReadWriteFailed);
			enip.ModbusAddressConfigurationReceived += new EventHandler(enip_ModbusAddressConfigurationReceived);
			enip.ModbusSingleRegisterWritten += new EventHandler(enip_ModbusSingleRegisterWritten);
			enip.ModbusAddressConfigurationWritten += new EventHandler(enip_ModbusAddressConfigurationWritten);
			enip.PeriodicalModbusSettingsReceived += new EventHandler(enip_PeriodicalModbusSettingsReceived);
			enip.PeriodicalModbusSettingsReadError += new EventHandler(enip_PeriodicalModbusSettingsReadError);
			enip.PeriodicalModbusSettingsWritten += new EventHandler(enip_PeriodicalModbusSettingsWritten);
			enip.PeriodicalModbusSettingsWriteError += new EventHandler(enip_PeriodicalModbusSettingsWriteError);

			openFileDialog.Filter = "Документ XML (*.xml)|*.xml";
			saveFileDialog.Filter = "Документ XML (*.xml)|*.xml";
			openFileDialog.FileOk += new CancelEventHandler(openFileDialog_FileOk);
			saveFileDialog.FileOk += new CancelEventHandler(saveFileDialog_FileOk);
			// Drag-and-drop reordering is wired only when visual themes are present; the buttons
			// and the Delete key work either way.
			if (OSFeature.Feature.IsPresent(OSFeature.Themes))
			{
				lvMeasurementRegisters.ItemDrag += new ItemDragEventHandler(lvAddressConfiguration_ItemDrag);
				lvMeasurementRegisters.DragEnter += new DragEventHandler(lvAddressConfiguration_DragEnter);
				lvMeasurementRegisters.DragOver += new DragEventHandler(lvAddressConfiguration_DragOver);
				lvMeasurementRegisters.DragDrop += new DragEventHandler(lvAddressConfiguration_DragDrop);
				lvDiscreteRegisters.ItemDrag += new ItemDragEventHandler(lvAddressConfiguration_ItemDrag);
				lvDiscreteRegisters.DragEnter += new DragEventHandler(lvAddressConfiguration_DragEnter);
				lvDiscreteRegisters.DragOver += new DragEventHandler(lvAddressConfiguration_DragOver);
				lvDiscreteRegisters.DragDrop += new DragEventHandler(lvAddressConfiguration_DragDrop);
			}
			fileDrop = new FileDrop(new string[] { ".xml" });
			// enip_ModbusSingleRegisterWritten adds one per event and stops at this ceiling.
			progressBar.Maximum = 252;
			// Paired with Notifier.Reset in FormClosing.
			Notifier.Set(lStatus);
		}

		/// <summary>
		/// Device events may call this off the UI thread; the call is then queued with BeginInvoke
		/// and returns before the text changes.
		/// </summary>
		private void SetStatusMessage(string message)
		{
			if (!this.InvokeRequired)
			{
				lStatus.Text = message;
			}
			else
				this.BeginInvoke(new StringCallback(SetStatusMessage), message);
		}

		/// <summary>
		/// Starts an asynchronous read and locks the button panel until ReadDone or
		/// enip_ReadWriteFailed unlocks it. If starting the read throws, the error is shown and the
		/// cached or default table is loaded instead, so editing can go on.
		/// </summary>
		private void GetDeviceConfiguration()
		{
			bool status = false;
			try
			{
				enip.ReadModbusAddressConfiguration();
				status = true;
			}
			catch (UnauthorizedAccessException)
			{
				ConnectionErrorOccured(string.Format(Resources.PortUnauthorizedAccess, enip.PortName));
			}
			catch
			{
				ConnectionErrorOccured(Resources.PortException);
			}
			if (status)
			{
				SetControlsState(false);
			}
			else
			{
				SetDefaultConfiguration();
			}
		}

		private void ConnectionErrorOccured(string message)
		{
			SetStatusMessage(string.Empty);
			Notifier.Show(message);
		}

		/// <summary>
		/// Disables Read and Write, loads the cached or default table and reports that the table
		/// could not be read; marshals itself to the UI thread when needed.
		/// </summary>
		private void EnableOfflineEditing()
		{
			if (!this.InvokeRequired)
			{
				btnRead.Enabled = btnWrite.Enabled = false;
				SetDefaultConfiguration();
				Notifier.Show("Невозможно прочитать таблицу адресации");
			}
			else
				this.BeginInvoke((MethodInvoker)EnableOfflineEditing);
		}

		private void SetDefaultConfiguration()
		{
			if (enip.ModbusAddressConfiguration == null)
			{
				// A clone is taken so that edits go to a separate object, not to the
				// BaseModelDefault instance.
				configuration = ModbusAddressConfiguration.BaseModelDefault.Clone();
			}
			else
			{
				configuration = enip.ModbusAddressConfiguration;
			}
			UpdateGUI();
		}

		/// <summary>
		/// Rebuilds both lists from `configuration`. Close is disabled for the duration, and
		/// `updating` makes the periodical up-down handlers skip validation while values are
		/// assigned.
		/// </summary>
		private void UpdateGUI()
		{
			if (!this.InvokeRequired)
			{
				updating = true;
				btnClose.Enabled = false;
				lvMeasurementRegisters.BeginUpdate();
				lvMeasurementRegisters.Items.Clear();
				for (int i = 0; i < configuration.Measurements.Count; ++i)
				{
					lvMeasurementRegisters.Items.Add(MakeMeasurementRegisterListViewItem(i));
				}
				lvMeasurementRegisters.EndUpdate();
				lvDiscreteRegisters.BeginUpdate();
				lvDiscreteRegisters.Items.Clear();
				for (int i = 0; i < configuration.Discretes.Count; ++i)
				{
					lvDiscreteRegisters.Items.Add(MakeDiscreteRegisterListViewItem(i));
				}
				lvDiscreteRegisters.EndUpdate();
				// Assigning this fires nudMeasurementDataStartingAddress_ValueChanged. Because
				// configuration already holds this value, delta is 0 there, and only the
				// periodical bounds are reset to value..value+236.
				nudMeasurementDataStartingAddress.Value = configuration.MeasurementsStartingAddress;
				nudDiscreteDataStartingAddress.Value = configuration.DiscretesStartingAddress;
				// The periodical controls are loaded before ValidatePeriodicalRegisters snaps them
				// to register boundaries and writes them back into configuration.
				UpdatePeriodicalModbusControls();
				ValidatePeriodicalRegisters();
				btnClose.Enabled = true;
				updating = false;
			}
			else
				this.BeginInvoke((MethodInvoker)UpdateGUI);
		}

		/// <summary>
		/// Values outside a control's current Minimum..Maximum are skipped, leaving that control's
		/// previous value, because assigning NumericUpDown.Value out of range throws.
		/// </summary>
		private void UpdatePeriodicalModbusControls()
		{
			PeriodicalModbusSettings periodical = configuration.Periodical;
			chbPeriodicalModbus.Checked = periodical.Enabled;
			if (periodical.StartingAddress >= nudPeriodicalModbusStartingAddress.Minimum &&
				periodical.StartingAddress <= nudPeriodicalModbusStartingAddress.Maximum)
			{
				nudPeriodicalModbusStartingAddress.Value = periodical.StartingAddress;
			}
			if (periodical.EndingAddress >= nudPeriodicalModbusEndingAddress.Minimum &&
				periodical.EndingAddress <= nudPeriodicalModbusEndingAddress.Maximum)
			{
				nudPeriodicalModbusEndingAddress.Value = periodical.EndingAddress;
			}
			// Stored in tenths, and the control shows one decimal place: Interval 15 becomes 1.5.
			// The write path at enip_ModbusAddressConfigurationReceived multiplies by 10 again.
			decimal interval = (decimal)(0.1 * periodical.Interval);
			if (interval >= nudPeriodicalModbusInterval.Minimum &&
				interval <= nudPeriodicalModbusInterval.Maximum)
			{
				nudPeriodicalModbusInterval.Value = interval;
			}
		}

		/// <summary>
		/// Moves the periodical start and end onto the first address of a measurement register and
		/// stores them in configuration.Periodical. A control value exactly one below the stored
		/// value counts as stepping down, which makes CorrectAddress snap backwards.
		/// </summary>
		private void ValidatePeriodicalRegisters()
		{
			int start = (int)nudPeriodicalModbusStartingAddress.Value;
			int end = (int)nudPeriodicalModbusEndingAddress.Value;

			start = CorrectAddress(start, start == configuration.Periodical.StartingAddress - 1);
			end = CorrectAddress(end, end == configuration.Periodical.EndingAddress - 1);

			configuration.Periodical.StartingAddress = (ushort)start;
			configuration.Periodical.EndingAddress = (ushort)end;

			// ValueChanged is detached while the corrected value is written back, so this method
			// does not re-enter itself through the handlers.
			nudPeriodicalModbusStartingAddress.ValueChanged -= nudPeriodicalModbusStartingAddress_ValueChanged;
			nudPeriodicalModbusStartingAddress.Value = (ushort)start;
			nudPeriodicalModbusStartingAddress.ValueChanged += nudPeriodicalModbusStartingAddress_ValueChanged;

			nudPeriodicalModbusEndingAddress.ValueChanged -= nudPeriodicalModbusEndingAddress_ValueChanged;
			nudPeriodicalModbusEndingAddress.Value = (ushort)end;
			nudPeriodicalModbusEndingAddress.ValueChanged += nudPeriodicalModbusEndingAddress_ValueChanged;

			HighlightPeriodicalRegisters();
		}

		/// <summary>
		/// Walks register start addresses from the measurement start, adding each RegisterCount. It
		/// returns `address` if a register starts there; otherwise it returns the next register
		/// start above it. When decreasing and the register just passed spans more than one
		/// address, it returns that register's start instead. Example: start 304, counts 2,2,1 give
		/// starts 304, 306, 308. Address 305 going up yields 306; going down yields 304. An address
		/// past every register yields 309, the address just after the last one.
		/// </summary>
		private int CorrectAddress(int address, bool decreasing)
		{
			// Reads the control's value, which matches configuration.MeasurementsStartingAddress
			// once nudMeasurementDataStartingAddress_ValueChanged has stored it.
			int addr = (int)nudMeasurementDataStartingAddress.Value;
			int i = 0;
			int lastRegCount = 0;
			for (; i < configuration.Measurements.Count; i++)
			{
				if (addr == address) break;
				if (addr > address)
				{
					if (decreasing && lastRegCount > 1 /* begining of a pair */)
					{
						addr -= lastRegCount;
					}
					break;
				}
				lastRegCount = configuration.Measurements[i].RegisterCount;
				addr += lastRegCount;
			}
			return addr;
		}

		/// <summary>
		/// Colours each measurement row whose start address lies in the inclusive periodical range:
		/// light yellow when periodical transmission is checked, ivory when not. Other rows are
		/// transparent.
		/// </summary>
		private void HighlightPeriodicalRegisters()
		{
			int start = (int)nudPeriodicalModbusStartingAddress.Value;
			int end = (int)nudPeriodicalModbusEndingAddress.Value;
			lvMeasurementRegisters.BeginUpdate();
			int i = 0;
			int addr = configuration.MeasurementsStartingAddress;
			// Bounded by both the list and the configuration counts, so the indexing stays in
			// range if they differ in length.
			for (; i < lvMeasurementRegisters.Items.Count && i < configuration.Measurements.Count; i++)
			{
				Color bkColor = Color.Transparent;
				if (addr >= start && addr <= end)
				{
					bkColor = chbPeriodicalModbus.Checked ? Color.LightYellow : Color.Ivory;
				}
				lvMeasurementRegisters.Items[i].BackColor = bkColor;
				addr += configuration.Measurements[i].RegisterCount;
			}
			lvMeasurementRegisters.EndUpdate();
		}

		private void OpenFile(string fileName)
		{
			// A null result is treated as a failed load, and the current configuration is kept.
			ModbusAddressConfiguration newConfiguration = Serializer.Deserialize<ModbusAddressConfiguration>(fileName);
			if (newConfiguration == null)
			{
				Notifier.Show(Resources.FileOpenFailed);
				return;
			}
			configuration = newConfiguration;
			UpdateGUI();
			SetStatusMessage(Resources.FileOpened);
		}

		/// <summary>
		/// The address is the measurement start plus the RegisterCount of every earlier entry. With
		/// start 304 and counts 2,1, index 2 gets 307.
		/// </summary>
		private ListViewItem MakeMeasurementRegisterListViewItem(int index)
		{
			var register = configuration.Measurements[index];
			int address = configuration.MeasurementsStartingAddress;
			for (int i = 0; i < index; ++i)
			{
				address += configuration.Measurements[i].RegisterCount;
			}
			// The measurement column joins the short name with a suffix picked from HarmonicNames
			// by the harmonic's enum value.
			string measurement = register.Definition.ShortName + ModbusMeasurementRegister.HarmonicNames[(int)register.Definition.Harmonic];
			string type = ModbusMeasurementRegister.MeasurementTypeNames[(int)register.MeasurementType];
			return new ListViewItem(new[] { address.ToString(), measurement, type, configuration.Measurements[index].Id.ToString() });
		}

		private ListViewItem MakeDiscreteRegisterListViewItem(int index)
		{
			var register = configuration.Discretes[index];
			// Discrete entries take one address each, so the address is just start + index.
			int address = configuration.DiscretesStartingAddress + index;
			return new ListViewItem(new[] { address.ToString(), register.ToString(), register.Id.ToString() });
		}

		/// <summary>
		/// Rewrites the address text of the list on the selected tab, from startIndex onward.
		/// Measurement addresses are rebuilt from the running RegisterCount sum. Discrete ones
		/// restart one row before startIndex (when it is above 0), counting up by one.
		/// </summary>
		private void UpdateAddresses(int startIndex)
		{
			if (tabControl.SelectedIndex != 1)
			{
				int address = configuration.MeasurementsStartingAddress;
				for (int i = 0; i < startIndex; ++i)
				{
					address += configuration.Measurements[i].RegisterCount;
				}
				lvMeasurementRegisters.BeginUpdate();
				for (int i = startIndex; i < lvMeasurementRegisters.Items.Count; ++i)
				{
					lvMeasurementRegisters.Items[i].Text = address.ToString();
					address += configuration.Measurements[i].RegisterCount;
				}
				lvMeasurementRegisters.EndUpdate();
			}
			else
			{
				int first = startIndex > 0 ? startIndex - 1 : startIndex;
				int address = configuration.DiscretesStartingAddress + first;
				lvDiscreteRegisters.BeginUpdate();
				for (int i = first; i < lvDiscreteRegisters.Items.Count; ++i)
				{
					lvDiscreteRegisters.Items[i].Text = address.ToString();
					address++;
				}
				lvDiscreteRegisters.EndUpdate();
			}
		}

		/// <summary>
		/// Toggles the whole button panel; Close is in a different panel and stays usable.
		/// </summary>
		private void SetControlsState(bool enabled)
		{
			if (!this.InvokeRequired)
			{
				pControlButtons.Enabled = enabled;
			}
			else
				this.BeginInvoke(new BoolCallback(SetControlsState), enabled);
		}

		private void SetProgressBar(bool visible)
		{
			if (!this.InvokeRequired)
			{
				progressBar.Visible = visible;
				lPercent.Visible = visible;
			}
			else
				this.BeginInvoke(new BoolCallback(SetProgressBar), visible);
		}

		/// <summary>
		/// Applies the change to configuration first, then mirrors it on the list. Move removes the
		/// source row and inserts a clone at toIndex, counted after the removal. Copy deselects the
		/// source and inserts the clone at toIndex, or appends it when toIndex is at or past the
		/// end. The clone keeps the old address text until UpdateAddresses runs.
		/// </summary>
		private ListViewItem MoveOrCopyItem(ListViewItemAction action, int fromIndex, int toIndex)
		{
			bool discrete = (tabControl.SelectedIndex == 1);
			var lv = discrete ? lvDiscreteRegisters : lvMeasurementRegisters;
			if (discrete)
			{
				if (action == ListViewItemAction.Copy)
				{
					configuration.CopyDiscreteRegister(fromIndex, toIndex);
				}
				else
				{
					configuration.MoveDiscreteRegister(fromIndex, toIndex);
				}
			}
			else
			{
				if (action == ListViewItemAction.Copy)
				{
					configuration.CopyMeasurementRegister(fromIndex, toIndex);
				}
				else
				{
					configuration.MoveMeasurementRegister(fromIndex, toIndex);
				}
			}
			ListViewItem movingItem = (ListViewItem)lv.Items[fromIndex].Clone();
			if (action == ListViewItemAction.Move)
			{
				lv.Items.RemoveAt(fromIndex);
			}
			else
			{
				lv.Items[fromIndex].Selected = false;
			}
			if (toIndex >= lv.Items.Count && action == ListViewItemAction.Copy)
			{
				lv.Items.Add(movingItem);
			}
			else
			{
				lv.Items.Insert(toIndex, movingItem);
			}
			movingItem.Focused = true;
			return movingItem;
		}

		/// <summary>
		/// Rejects a negative target and a Move past the end. A Move onto a selected row does
		/// nothing, while a Copy onto one goes after the last selected row. A Copy is refused when
		/// the measurements' total RegisterCount would exceed 236, or the discrete count would
		/// exceed 16.
		/// </summary>
		private void MoveOrCopySelectedItems(ListViewItemAction action, int targetIndex)
		{
			bool discrete = (tabControl.SelectedIndex == 1);
			var lv = discrete ? lvDiscreteRegisters : lvMeasurementRegisters;
			// Read before the guards, so callers must ensure a selection exists; OnItemsDrop and
			// btnDuplicate_Click check this.
			int firstSelectedItemIndex = lv.SelectedIndices[0];
			if (targetIndex < 0 || (action == ListViewItemAction.Move && targetIndex >= lv.Items.Count))
			{
				return;
			}
			if (targetIndex < lv.Items.Count)
			{
				if (lv.SelectedIndices.Contains(targetIndex))
				{
					if (action == ListViewItemAction.Move)
					{
						return;
					}
					else
					{
						targetIndex = lv.SelectedIndices[lv.SelectedIndices.Count - 1] + 1;
					}
				}
			}
			if (action == ListViewItemAction.Copy)
			{
				bool exceeded = false;
				if (!discrete)
				{
					int regCount = 0;
					foreach (var reg in configuration.Measurements)
					{
						regCount += reg.RegisterCount;
					}
					foreach (ListViewItem item in lv.SelectedItems)
					{
						regCount += configuration.Measurements[item.Index].RegisterCount;
					}
					exceeded = (regCount > 236);
				}
				else
				{
					exceeded = (configuration.Discretes.Count + lv.SelectedItems.Count > 16);
				}
				if (exceeded)
				{
					SetStatusMessage("Невозможно создать дубликат, так как будет превышено максимальное число параметров");
					return;
				}
			}
			this.Cursor = Cursors.WaitCursor;
			lv.BeginUpdate();
			// The selection is copied up front because moves remove rows and copies deselect them
			// while the loop runs.
			ListViewItem[] items = new ListViewItem[lv.SelectedItems.Count];
			ListViewItem[] movedItems = new ListViewItem[lv.SelectedItems.Count];
			for (int i = 0; i <= lv.SelectedItems.Count - 1; i++)
			{
				items[i] = lv.SelectedItems[i];
			}
			for (int i = 0; i < items.Length; ++i)
			{
				var item = items[i];
				int target = targetIndex;
				if (action == ListViewItemAction.Move && target == item.Index)
				{
					return;/* dragged and dropped into itself - nothing is to be done */
				}
				// Copies land at targetIndex+i, which keeps their order. For a Move downward, the
				// same target works because each removal shifts the next item: with a..g, moving
				// b,c to 5 gives a,c,d,e,f,b,g and then a,d,e,f,b,c,g. For a Move upward, later
				// items go to targetIndex+i.
				if (action == ListViewItemAction.Copy || (target < item.Index && i > 0))
				{
					target = targetIndex + i;
				}
				movedItems[i] = MoveOrCopyItem(action, item.Index, target);
			}

			for (int i = 0; i < movedItems.Length; ++i)
			{
				movedItems[i].Selected = true;
			}
			// Addresses are refreshed from the lower of the old and new first-selected rows, so
			// rows shifted by the move are covered.
			if (firstSelectedItemIndex > lv.SelectedIndices[0])
			{
				firstSelectedItemIndex = lv.SelectedIndices[0];
			}
			if (!discrete)
			{
				ValidatePeriodicalRegisters();
			}
			UpdateAddresses(firstSelectedItemIndex);
			lv.EndUpdate();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Moves only the neighbouring row across the selection. Up: the row above the first
		/// selected goes to the last selected's index, so a block at 3..5 ends at 2..4. Down: the
		/// row below the last selected goes to the first selected's index, so 3..5 ends at 4..6.
		/// </summary>
		private void MoveSelectedItemsUpOrDown(ListViewItemMoveDirection direction)
		{
			bool discrete = (tabControl.SelectedIndex == 1);
			var lv = discrete ? lvDiscreteRegisters : lvMeasurementRegisters;
			int firstSelectedItemIndex = lv.SelectedIndices[0];
			if (direction == ListViewItemMoveDirection.Up && lv.SelectedIndices[0] == 0)
			{
				return;
			}
			if (direction == ListViewItemMoveDirection.Down && lv.SelectedIndices[lv.SelectedIndices.Count - 1] == lv.Items.Count - 1)
			{
				return;
			}
			ListViewItem[] items = new ListViewItem[lv.SelectedItems.Count];
			for (int i = 0; i <= lv.SelectedItems.Count - 1; i++)
			{
				items[i] = lv.SelectedItems[i];
			}
			lv.BeginUpdate();
			if (direction == ListViewItemMoveDirection.Up)
			{
				MoveOrCopyItem(ListViewItemAction.Move, items[0].Index - 1, items[items.Length - 1].Index);
			}
			else
			{
				MoveOrCopyItem(ListViewItemAction.Move, items[items.Length - 1].Index + 1, items[0].Index);
			}
			for (int i = 0; i < items.Length; ++i)
			{
				items[i].Selected = true;
			}
			if (!discrete)
			{
				ValidatePeriodicalRegisters();
			}
			UpdateAddresses(firstSelectedItemIndex);
			lv.EndUpdate();
		}

		/// <summary>
		/// Each removal uses the item's current Index, which already reflects earlier removals, so
		/// the configuration and the list stay aligned entry by entry.
		/// </summary>
		private void DeleteSelectedItems()
		{
			ListView lv = (tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters);
			if (lv.SelectedIndices.Count == 0) return;
			bool discrete = (lv == lvDiscreteRegisters);
			int firstSelectedItemIndex = lv.SelectedIndices[0];
			this.Cursor = Cursors.WaitCursor;
			lv.BeginUpdate();
			ListViewItem[] items = new ListViewItem[lv.SelectedItems.Count];
			for (int i = 0; i <= lv.SelectedItems.Count - 1; i++)
			{
				items[i] = lv.SelectedItems[i];
			}
			for (int i = 0; i < items.Length; ++i)
			{
				if (discrete)
				{
					configuration.RemoveDiscreteRegister(items[i].Index);
				}
				else
				{
					configuration.RemoveMeasurementRegister(items[i].Index);
				}
				lv.Items.Remove(items[i]);
			}
			if (!discrete)
			{
				ValidatePeriodicalRegisters();
			}
			UpdateAddresses(firstSelectedItemIndex);
			lv.EndUpdate();
			this.Cursor = Cursors.Default;
		}

		private bool RestoreDefaultConfirmed()
		{
			return (DialogResult.Yes == MessageBox.Show("Вы уверены, что хотите восстановить параметры по умолчанию?",
						Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusConfigurationDialog));
			this.panel1 = new System.Windows.Forms.Panel();
			this.pControlButtons = new System.Windows.Forms.Panel();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDuplicate = new System.Windows.Forms.Button();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnDefault = new SolvoZa.SplitButton();
			this.SplitMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miDefaultPort1 = new System.Windows.Forms.ToolStripMenuItem();
			this.miDefaultIndicatorCompatible = new System.Windows.Forms.ToolStripMenuItem();
			this.miDefaultPort3 = new System.Windows.Forms.ToolStripMenuItem();
			this.miDefaultPort1Old = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.nudMeasurementDataStartingAddress = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lvMeasurementRegisters = new SolvoZa.EsListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.panel8 = new System.Windows.Forms.Panel();
			this.chbPeriodicalModbus = new System.Windows.Forms.CheckBox();
			this.nudPeriodicalModbusStartingAddress = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.nudPeriodicalModbusInterval = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.nudPeriodicalModbusEndingAddress = new System.Windows.Forms.NumericUpDown();
			this.tabControl = new SolvoZa.EsTabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.panel4 = new System.Windows.Forms.Panel();
			this.lvDiscreteRegisters = new SolvoZa.EsListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.panel5 = new System.Windows.Forms.Panel();
			this.nudDiscreteDataStartingAddress = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.panel6 = new System.Windows.Forms.Panel();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.lPercent = new System.Windows.Forms.ToolStripStatusLabel();
			this.lStatus = new SolvoZa.StatusLabel();
			this.panel1.SuspendLayout();
			this.pControlButtons.SuspendLayout();
			this.SplitMenuStrip.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMeasurementDataStartingAddress)).BeginInit();
			this.panel2.SuspendLayout();
			this.panel8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusStartingAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusEndingAddress)).BeginInit();
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDiscreteDataStartingAddress)).BeginInit();
			this.panel6.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.pControlButtons);
			this.panel1.Controls.Add(this.btnClose);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(580, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(139, 608);
			this.panel1.TabIndex = 1;
			// 
			// pControlButtons
			// 
			this.pControlButtons.Controls.Add(this.btnMoveUp);
			this.pControlButtons.Controls.Add(this.btnMoveDown);
			this.pControlButtons.Controls.Add(this.btnWrite);
			this.pControlButtons.Controls.Add(this.btnDelete);
			this.pControlButtons.Controls.Add(this.btnAdd);
			this.pControlButtons.Controls.Add(this.btnDuplicate);
			this.pControlButtons.Controls.Add(this.btnRead);
			this.pControlButtons.Controls.Add(this.btnOpen);
			this.pControlButtons.Controls.Add(this.btnDefault);
			this.pControlButtons.Controls.Add(this.btnSave);
			this.pControlButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pControlButtons.Location = new System.Drawing.Point(0, 0);
			this.pControlButtons.Name = "pControlButtons";
			this.pControlButtons.Size = new System.Drawing.Size(139, 372);
			this.pControlButtons.TabIndex = 0;
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnMoveUp.Location = new System.Drawing.Point(10, 12);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(119, 24);
			this.btnMoveUp.TabIndex = 0;
			this.btnMoveUp.Text = "Вверх";
			this.btnMoveUp.UseVisualStyleBackColor = true;
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnMoveDown.Location = new System.Drawing.Point(10, 42);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(119, 24);
			this.btnMoveDown.TabIndex = 1;
			this.btnMoveDown.Text = "Вниз";
			this.btnMoveDown.UseVisualStyleBackColor = true;
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnWrite.Location = new System.Drawing.Point(10, 342);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(119, 24);
			this.btnWrite.TabIndex = 9;
			this.btnWrite.Text = "Записать";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnDelete.Location = new System.Drawing.Point(10, 162);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(119, 24);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "Удалить";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnAdd.Location = new System.Drawing.Point(10, 102);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(119, 24);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Добавить...";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDuplicate
			// 
			this.btnDuplicate.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnDuplicate.Location = new System.Drawing.Point(10, 132);
			this.btnDuplicate.Name = "btnDuplicate";
			this.btnDuplicate.Size = new System.Drawing.Size(119, 24);
			this.btnDuplicate.TabIndex = 3;
			this.btnDuplicate.Text = "Создать дубликат";
			this.btnDuplicate.UseVisualStyleBackColor = true;
			this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
			// 
			// btnRead
			// 
			this.btnRead.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnRead.Location = new System.Drawing.Point(10, 312);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(119, 24);
			this.btnRead.TabIndex = 8;
			this.btnRead.Text = "Прочитать";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnOpen.Location = new System.Drawing.Point(10, 222);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(119, 24);
			this.btnOpen.TabIndex = 5;
			this.btnOpen.Text = "Открыть...";
			this.btnOpen.UseVisualStyleBackColor = true;
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnDefault
			// 
			this.btnDefault.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnDefault.AutoSize = true;
			this.btnDefault.ContextMenuStrip = this.SplitMenuStrip;
			this.btnDefault.Location = new System.Drawing.Point(10, 282);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(119, 25);
			this.btnDefault.SplitMenuStrip = this.SplitMenuStrip;
			this.btnDefault.TabIndex = 7;
			this.btnDefault.Text = "По умолчанию";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// SplitMenuStrip
			// 
			this.SplitMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDefaultPort1,
            this.miDefaultIndicatorCompatible,
            this.miDefaultPort3,
            this.miDefaultPort1Old});
			this.SplitMenuStrip.Name = "SplitMenuStrip";
			this.SplitMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.SplitMenuStrip.Size = new System.Drawing.Size(297, 92);
			// 
			// miDefaultPort1
			// 
			this.miDefaultPort1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.miDefaultPort1.Name = "miDefaultPort1";
			this.miDefaultPort1.Size = new System.Drawing.Size(296, 22);
			this.miDefaultPort1.Text = "Настройка портов 1 и 2";
			this.miDefaultPort1.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// miDefaultIndicatorCompatible
			// 
			this.miDefaultIndicatorCompatible.Name = "miDefaultIndicatorCompatible";
			this.miDefaultIndicatorCompatible.Size = new System.Drawing.Size(296, 22);
			this.miDefaultIndicatorCompatible.Text = "Совместимая с индикаторами";
			this.miDefaultIndicatorCompatible.Click += new System.EventHandler(this.miDefaultIndicatorCompatible_Click);
			// 
			// miDefaultPort3
			// 
			this.miDefaultPort3.Name = "miDefaultPort3";
			this.miDefaultPort3.Size = new System.Drawing.Size(296, 22);
			this.miDefaultPort3.Text = "Настройка порта 3";
			this.miDefaultPort3.Click += new System.EventHandler(this.miDefaultPort3_Click);
			// 
			// miDefaultPort1Old
			// 
			this.miDefaultPort1Old.Name = "miDefaultPort1Old";
			this.miDefaultPort1Old.Size = new System.Drawing.Size(296, 22);
			this.miDefaultPort1Old.Text = "Настройка портов 1 и 2 (ранние версии)";
			this.miDefaultPort1Old.Click += new System.EventHandler(this.miDefaultPort1Old_Click);
			// 
			// btnSave
			// 
			this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnSave.Location = new System.Drawing.Point(10, 252);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(119, 24);
			this.btnSave.TabIndex = 6;
			this.btnSave.Text = "Сохранить...";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnClose.Location = new System.Drawing.Point(10, 573);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(119, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Закрыть";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.nudMeasurementDataStartingAddress);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(2, 2);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(560, 45);
			this.panel3.TabIndex = 1;
			// 
			// nudMeasurementDataStartingAddress
			// 
			this.nudMeasurementDataStartingAddress.Location = new System.Drawing.Point(117, 12);
			this.nudMeasurementDataStartingAddress.Maximum = new decimal(new int[] {
            59764,
            0,
            0,
            0});
			this.nudMeasurementDataStartingAddress.Name = "nudMeasurementDataStartingAddress";
			this.nudMeasurementDataStartingAddress.Size = new System.Drawing.Size(94, 20);
			this.nudMeasurementDataStartingAddress.TabIndex = 0;
			this.nudMeasurementDataStartingAddress.Value = new decimal(new int[] {
            304,
            0,
            0,
            0});
			this.nudMeasurementDataStartingAddress.ValueChanged += new System.EventHandler(this.nudMeasurementDataStartingAddress_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(97, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Начальный адрес";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.lvMeasurementRegisters);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.panel8);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(3, 3);
			this.panel2.Name = "panel2";
			this.panel2.Padding = new System.Windows.Forms.Padding(2);
			this.panel2.Size = new System.Drawing.Size(564, 572);
			this.panel2.TabIndex = 0;
			// 
			// lvMeasurementRegisters
			// 
			this.lvMeasurementRegisters.AllowColumnReorder = true;
			this.lvMeasurementRegisters.AllowDrop = true;
			this.lvMeasurementRegisters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
			this.lvMeasurementRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvMeasurementRegisters.FullRowSelect = true;
			this.lvMeasurementRegisters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvMeasurementRegisters.HideSelection = false;
			this.lvMeasurementRegisters.Location = new System.Drawing.Point(2, 47);
			this.lvMeasurementRegisters.Name = "lvMeasurementRegisters";
			this.lvMeasurementRegisters.ShowGroups = false;
			this.lvMeasurementRegisters.Size = new System.Drawing.Size(560, 478);
			this.lvMeasurementRegisters.TabIndex = 0;
			this.lvMeasurementRegisters.UseCompatibleStateImageBehavior = false;
			this.lvMeasurementRegisters.View = System.Windows.Forms.View.Details;
			this.lvMeasurementRegisters.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAddressConfiguration_KeyDown);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Адрес";
			this.columnHeader1.Width = 100;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Физическая величина";
			this.columnHeader2.Width = 150;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Тип значения";
			this.columnHeader3.Width = 100;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Идентификатор";
			this.columnHeader4.Width = 100;
			// 
			// panel8
			// 
			this.panel8.Controls.Add(this.chbPeriodicalModbus);
			this.panel8.Controls.Add(this.nudPeriodicalModbusStartingAddress);
			this.panel8.Controls.Add(this.label8);
			this.panel8.Controls.Add(this.label6);
			this.panel8.Controls.Add(this.nudPeriodicalModbusInterval);
			this.panel8.Controls.Add(this.label10);
			this.panel8.Controls.Add(this.nudPeriodicalModbusEndingAddress);
			this.panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel8.Location = new System.Drawing.Point(2, 525);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(560, 45);
			this.panel8.TabIndex = 3;
			// 
			// chbPeriodicalModbus
			// 
			this.chbPeriodicalModbus.AutoSize = true;
			this.chbPeriodicalModbus.Location = new System.Drawing.Point(7, 13);
			this.chbPeriodicalModbus.Name = "chbPeriodicalModbus";
			this.chbPeriodicalModbus.Size = new System.Drawing.Size(254, 17);
			this.chbPeriodicalModbus.TabIndex = 0;
			this.chbPeriodicalModbus.Text = "Передавать циклически значения регистров";
			this.chbPeriodicalModbus.UseVisualStyleBackColor = true;
			this.chbPeriodicalModbus.CheckedChanged += new System.EventHandler(this.chbPeriodicalModbus_CheckedChanged);
			// 
			// nudPeriodicalModbusStartingAddress
			// 
			this.nudPeriodicalModbusStartingAddress.Location = new System.Drawing.Point(263, 12);
			this.nudPeriodicalModbusStartingAddress.Maximum = new decimal(new int[] {
            539,
            0,
            0,
            0});
			this.nudPeriodicalModbusStartingAddress.Minimum = new decimal(new int[] {
            304,
            0,
            0,
            0});
			this.nudPeriodicalModbusStartingAddress.Name = "nudPeriodicalModbusStartingAddress";
			this.nudPeriodicalModbusStartingAddress.Size = new System.Drawing.Size(60, 20);
			this.nudPeriodicalModbusStartingAddress.TabIndex = 1;
			this.nudPeriodicalModbusStartingAddress.Value = new decimal(new int[] {
            304,
            0,
            0,
            0});
			this.nudPeriodicalModbusStartingAddress.ValueChanged += new System.EventHandler(this.nudPeriodicalModbusStartingAddress_ValueChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(325, 14);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(13, 13);
			this.label8.TabIndex = 0;
			this.label8.Text = "—";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(402, 14);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(66, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "с периодом";
			// 
			// nudPeriodicalModbusInterval
			// 
			this.nudPeriodicalModbusInterval.DecimalPlaces = 1;
			this.nudPeriodicalModbusInterval.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.nudPeriodicalModbusInterval.Location = new System.Drawing.Point(470, 12);
			this.nudPeriodicalModbusInterval.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.nudPeriodicalModbusInterval.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
			this.nudPeriodicalModbusInterval.Name = "nudPeriodicalModbusInterval";
			this.nudPeriodicalModbusInterval.Size = new System.Drawing.Size(60, 20);
			this.nudPeriodicalModbusInterval.TabIndex = 3;
			this.nudPeriodicalModbusInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(532, 14);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(13, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "c";
			// 
			// nudPeriodicalModbusEndingAddress
			// 
			this.nudPeriodicalModbusEndingAddress.Location = new System.Drawing.Point(340, 12);
			this.nudPeriodicalModbusEndingAddress.Maximum = new decimal(new int[] {
            427,
            0,
            0,
            0});
			this.nudPeriodicalModbusEndingAddress.Minimum = new decimal(new int[] {
            304,
            0,
            0,
            0});
			this.nudPeriodicalModbusEndingAddress.Name = "nudPeriodicalModbusEndingAddress";
			this.nudPeriodicalModbusEndingAddress.Size = new System.Drawing.Size(60, 20);
			this.nudPeriodicalModbusEndingAddress.TabIndex = 2;
			this.nudPeriodicalModbusEndingAddress.Value = new decimal(new int[] {
            353,
            0,
            0,
            0});
			this.nudPeriodicalModbusEndingAddress.ValueChanged += new System.EventHandler(this.nudPeriodicalModbusEndingAddress_ValueChanged);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(2, 2);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(578, 604);
			this.tabControl.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.panel2);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(570, 578);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Телеизмерения";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.panel4);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(570, 578);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Дискретные сигналы";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.lvDiscreteRegisters);
			this.panel4.Controls.Add(this.panel5);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(3, 3);
			this.panel4.Name = "panel4";
			this.panel4.Padding = new System.Windows.Forms.Padding(2);
			this.panel4.Size = new System.Drawing.Size(564, 572);
			this.panel4.TabIndex = 1;
			// 
			// lvDiscreteRegisters
			// 
			this.lvDiscreteRegisters.AllowColumnReorder = true;
			this.lvDiscreteRegisters.AllowDrop = true;
			this.lvDiscreteRegisters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader8});
			this.lvDiscreteRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvDiscreteRegisters.FullRowSelect = true;
			this.lvDiscreteRegisters.HideSelection = false;
			this.lvDiscreteRegisters.Location = new System.Drawing.Point(2, 47);
			this.lvDiscreteRegisters.Name = "lvDiscreteRegisters";
			this.lvDiscreteRegisters.ShowGroups = false;
			this.lvDiscreteRegisters.Size = new System.Drawing.Size(560, 523);
			this.lvDiscreteRegisters.TabIndex = 0;
			this.lvDiscreteRegisters.UseCompatibleStateImageBehavior = false;
			this.lvDiscreteRegisters.View = System.Windows.Forms.View.Details;
			this.lvDiscreteRegisters.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAddressConfiguration_KeyDown);
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Адрес";
			this.columnHeader5.Width = 100;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Дискретный сигнал";
			this.columnHeader6.Width = 150;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Идентификатор";
			this.columnHeader8.Width = 100;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.nudDiscreteDataStartingAddress);
			this.panel5.Controls.Add(this.label2);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel5.Location = new System.Drawing.Point(2, 2);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(560, 45);
			this.panel5.TabIndex = 1;
			// 
			// nudDiscreteDataStartingAddress
			// 
			this.nudDiscreteDataStartingAddress.Location = new System.Drawing.Point(117, 12);
			this.nudDiscreteDataStartingAddress.Maximum = new decimal(new int[] {
            53383,
            0,
            0,
            0});
			this.nudDiscreteDataStartingAddress.Name = "nudDiscreteDataStartingAddress";
			this.nudDiscreteDataStartingAddress.Size = new System.Drawing.Size(94, 20);
			this.nudDiscreteDataStartingAddress.TabIndex = 0;
			this.nudDiscreteDataStartingAddress.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
			this.nudDiscreteDataStartingAddress.ValueChanged += new System.EventHandler(this.nudDiscreteDataStartingAddress_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(11, 14);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(97, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Начальный адрес";
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.tabControl);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel6.Location = new System.Drawing.Point(0, 0);
			this.panel6.Name = "panel6";
			this.panel6.Padding = new System.Windows.Forms.Padding(2, 2, 0, 2);
			this.panel6.Size = new System.Drawing.Size(580, 608);
			this.panel6.TabIndex = 0;
			// 
			// statusStrip
			// 
			this.statusStrip.BackColor = System.Drawing.Color.Transparent;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lPercent,
            this.lStatus});
			this.statusStrip.Location = new System.Drawing.Point(0, 608);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.statusStrip.Size = new System.Drawing.Size(719, 22);
			this.statusStrip.TabIndex = 0;
			this.statusStrip.Text = "statusStrip";
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(100, 16);
			this.progressBar.Visible = false;
			// 
			// lPercent
			// 
			this.lPercent.Margin = new System.Windows.Forms.Padding(0, 3, 8, 2);
			this.lPercent.Name = "lPercent";
			this.lPercent.Size = new System.Drawing.Size(23, 17);
			this.lPercent.Text = "0%";
			this.lPercent.Visible = false;
			// 
			// lStatus
			// 
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(704, 21);
			// 
			// ModbusConfigurationDialog
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(719, 630);
			this.Controls.Add(this.panel6);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(727, 475);
			this.Name = "ModbusConfigurationDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Адресация регистров (Modbus)";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModbusConfigurationDialog_FormClosing);
			this.Load += new System.EventHandler(this.ModbusConfigurationDialog_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ModbusConfigurationDialog_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ModbusConfigurationDialog_DragEnter);
			this.panel1.ResumeLayout(false);
			this.pControlButtons.ResumeLayout(false);
			this.pControlButtons.PerformLayout();
			this.SplitMenuStrip.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMeasurementDataStartingAddress)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.panel8.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusStartingAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusEndingAddress)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDiscreteDataStartingAddress)).EndInit();
			this.panel6.ResumeLayout(false);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region GUI event handlers
		/// <summary>
		/// Shifts the periodical range by the same delta as the measurement start. Example: 304 to
		/// 310 moves start 304 to 310 and end 353 to 359. The bounds are first widened to 0..65535
		/// so the shifted value can be assigned without throwing. They are then tightened: start to
		/// value..value+236, and end to start..min(start+123, start's maximum), e.g. 310..433. The
		/// handlers are detached so validation does not run halfway through.
		/// </summary>
		private void nudMeasurementDataStartingAddress_ValueChanged(object sender, EventArgs e)
		{
			ushort value = (ushort)nudMeasurementDataStartingAddress.Value;
			int delta = value - configuration.MeasurementsStartingAddress;
			configuration.MeasurementsStartingAddress = value;
			nudPeriodicalModbusStartingAddress.ValueChanged -= nudPeriodicalModbusStartingAddress_ValueChanged;
			nudPeriodicalModbusStartingAddress.Minimum = 0;
			nudPeriodicalModbusStartingAddress.Maximum = UInt16.MaxValue;
			nudPeriodicalModbusStartingAddress.Value += delta;
			nudPeriodicalModbusStartingAddress.Minimum = value;
			nudPeriodicalModbusStartingAddress.Maximum = value + 236;
			nudPeriodicalModbusStartingAddress.ValueChanged += nudPeriodicalModbusStartingAddress_ValueChanged;

			nudPeriodicalModbusEndingAddress.ValueChanged -= nudPeriodicalModbusEndingAddress_ValueChanged;
			nudPeriodicalModbusEndingAddress.Minimum = 0;
			nudPeriodicalModbusEndingAddress.Maximum = UInt16.MaxValue;
			nudPeriodicalModbusEndingAddress.Value += delta;
			nudPeriodicalModbusEndingAddress.Minimum = nudPeriodicalModbusStartingAddress.Value;
			nudPeriodicalModbusEndingAddress.Maximum = Math.Min(nudPeriodicalModbusStartingAddress.Value + 123, nudPeriodicalModbusStartingAddress.Maximum);
			nudPeriodicalModbusEndingAddress.ValueChanged += nudPeriodicalModbusEndingAddress_ValueChanged;

			UpdateAddresses(0);
		}

		private void chbPeriodicalModbus_CheckedChanged(object sender, EventArgs e)
		{
			HighlightPeriodicalRegisters();
		}

		/// <summary>
		/// The end bounds follow the start: at least the start and at most 123 above it, capped by
		/// the start's Maximum. Raising Minimum above the current end raises the end as well,
		/// firing its own handler.
		/// </summary>
		private void nudPeriodicalModbusStartingAddress_ValueChanged(object sender, EventArgs e)
		{
			nudPeriodicalModbusEndingAddress.Minimum = nudPeriodicalModbusStartingAddress.Value;
			nudPeriodicalModbusEndingAddress.Maximum = Math.Min(nudPeriodicalModbusStartingAddress.Value + 123, nudPeriodicalModbusStartingAddress.Maximum);

			if (!updating)
			{
				ValidatePeriodicalRegisters();
			}
		}

		private void nudPeriodicalModbusEndingAddress_ValueChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				ValidatePeriodicalRegisters();
			}
		}

		private void nudDiscreteDataStartingAddress_ValueChanged(object sender, EventArgs e)
		{
			configuration.DiscretesStartingAddress = (ushort)nudDiscreteDataStartingAddress.Value;
			UpdateAddresses(0);
		}

		// drag'n'drop
		private void lvAddressConfiguration_ItemDrag(object sender, ItemDragEventArgs e)
		{
			(sender as ListView).DoDragDrop((sender as ListView).SelectedItems, DragDropEffects.Copy | DragDropEffects.Move);
		}

		/// <summary>
		/// File drags are passed to fileDrop. An item drag from a list is recognised by its single
		/// data format, the type of ListView.SelectedItems passed to DoDragDrop in ItemDrag.
		/// Anything else leaves Effect unchanged.
		/// </summary>
		private void lvAddressConfiguration_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				fileDrop.OnDragEnter(e);
				return;
			}
			string[] formats = e.Data.GetFormats();
			if (formats.Length == 1 && formats[0] == "System.Windows.Forms.ListView+SelectedListViewItemCollection")
			{
				e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
			}
		}

		private void lvAddressConfiguration_DragOver(object sender, DragEventArgs e)
		{
			if (e.Effect == DragDropEffects.None)
			{
				return;
			}
			// Bit 8 of KeyState is the Ctrl key: Ctrl gives Copy, otherwise Move. OnItemsDrop
			// makes the same test.
			if ((e.KeyState & 8) == 8)
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		private void lvAddressConfiguration_DragDrop(object sender, DragEventArgs e)
		{
			ListView lv = sender as ListView;
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				OnFileDrop(e);
			}
			else
			{
				OnItemsDrop(lv, e);
			}
		}

		private void OnFileDrop(DragEventArgs e)
		{
			if (!string.IsNullOrEmpty(fileDrop.FileName))
			{
				OpenFile(fileDrop.FileName);
			}
		}

		/// <summary>
		/// The target comes from the list's insertion mark, where -1 means no mark. A mark after a
		/// row means inserting past it, for a Copy or when the selection extends below the mark.
		/// For a Move of rows lying above a mark placed before a row, the target drops by one.
		/// Example: dropping b,c before f in a..g gives target 4, which yields a,d,e,b,c,f,g.
		/// </summary>
		private void OnItemsDrop(object sender, DragEventArgs e)
		{
			ListView lv = sender as ListView;
			ListViewItemAction action = (e.KeyState & 8) == 8 ? ListViewItemAction.Copy : ListViewItemAction.Move;
			{
				int targetIndex = lv.InsertionMark.Index;
				if (targetIndex == -1 || lv.SelectedIndices.Count < 1)
				{
					return;
				}
				if (lv.InsertionMark.AppearsAfterItem)
				{
					if (action == ListViewItemAction.Copy || lv.SelectedIndices[lv.SelectedIndices.Count - 1] > targetIndex)
					{
						targetIndex += 1;
					}
				}
				else if (targetIndex > 0 && lv.SelectedIndices[lv.SelectedIndices.Count - 1] < targetIndex && action == ListViewItemAction.Move)
				{
					targetIndex -= 1;
				}
				MoveOrCopySelectedItems(action, targetIndex);
				lv.EnsureVisible(targetIndex);
			}
		}
		// end drag'n'drop
		private void lvAddressConfiguration_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				DeleteSelectedItems();
			}
		}

		private void btnMoveUp_Click(object sender, EventArgs e)
		{
			ListView lv = (tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters);
			if (lv.SelectedIndices.Count > 0)
			{
				MoveSelectedItemsUpOrDown(ListViewItemMoveDirection.Up);
			}
		}

		private void btnMoveDown_Click(object sender, EventArgs e)
		{
			ListView lv = (tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters);
			if (lv.SelectedIndices.Count > 0)
			{
				MoveSelectedItemsUpOrDown(ListViewItemMoveDirection.Down);
			}
		}

		/// <summary>
		/// Clears the selection, then appends each chosen id while capacity remains: 16 discrete
		/// entries, or a total RegisterCount of 236 for measurements. On reaching the limit it
		/// stops, keeps the entries already added, and shows a message. `index` tracks the last
		/// added row for scrolling and focus.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			bool discrete = (tabControl.SelectedIndex == 1);
			ListView lv = discrete ? lvDiscreteRegisters : lvMeasurementRegisters;
			ModbusRegisterSelectDialog dlg = new ModbusRegisterSelectDialog(discrete);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				int index = 0;
				lv.BeginUpdate();
				foreach (ListViewItem item in lv.Items)
				{
					item.Selected = false;
				}
				if (discrete)
				{
					foreach (ushort id in dlg.SelectedIds)
					{
						if (configuration.Discretes.Count < 16)
						{
							configuration.AddDiscreteRegister(ModbusDiscreteRegister.GetById(id));
							ListViewItem newItem = MakeDiscreteRegisterListViewItem(configuration.Discretes.Count - 1);
							lvDiscreteRegisters.Items.Add(newItem);
							newItem.Selected = true;
							index = newItem.Index;
						}
						else
						{
							SetStatusMessage("Достигнуто максимальное число параметров");
							lv.EndUpdate();
							return;
						}
					}
				}
				else
				{
					int regCount = 0;
					foreach (var reg in configuration.Measurements)
					{
						regCount += reg.RegisterCount;
					}
					foreach (ushort id in dlg.SelectedIds)
					{
						var newReg = ModbusMeasurementRegister.GetById(id);
						regCount += newReg.RegisterCount;
						// The new register's count is included before the test, so one that would
						// overflow is rejected: 235 + 2 = 237 fails.
						if (regCount <= 236)
						{
							configuration.AddMeasurementRegister(newReg);
							ListViewItem newItem = MakeMeasurementRegisterListViewItem(configuration.Measurements.Count - 1);
							lvMeasurementRegisters.Items.Add(newItem);
							newItem.Selected = true;
							index = newItem.Index;
						}
						else
						{
							SetStatusMessage("Достигнуто максимальное число параметров");
							lv.EndUpdate();
							return;
						}
					}
					ValidatePeriodicalRegisters();
				}
				lv.EnsureVisible(index);
				lv.EndUpdate();
				lv.Items[index].Focused = true;
				lv.Focus();
			}
		}

		private void btnDuplicate_Click(object sender, EventArgs e)
		{
			ListView lv = (tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters);
			if (lv.SelectedIndices.Count > 0)
			{
				// The target is the last selected row. Since that row is selected,
				// MoveOrCopySelectedItems moves the target past it, placing the copies right after
				// the selection.
				MoveOrCopySelectedItems(ListViewItemAction.Copy, lv.SelectedIndices[lv.SelectedIndices.Count - 1]);
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			DeleteSelectedItems();
		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			openFileDialog.ShowDialog();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			saveFileDialog.ShowDialog();
		}

		private void btnDefault_Click(object sender, EventArgs e)
		{
			if (RestoreDefaultConfirmed())
			{
				configuration = ModbusAddressConfiguration.BaseModelDefault.Clone();
				UpdateGUI();
				SetStatusMessage("Восстановлены параметры по умолчанию");
			}
		}

		private void miDefaultIndicatorCompatible_Click(object sender, EventArgs e)
		{
			if (RestoreDefaultConfirmed())
			{
				configuration = ModbusAddressConfiguration.IndicatorCompatible.Clone();
				UpdateGUI();
				SetStatusMessage("Восстановлены параметры по умолчанию");
			}
		}

		private void miDefaultPort3_Click(object sender, EventArgs e)
		{
			if (RestoreDefaultConfirmed())
			{
				configuration = ModbusAddressConfiguration.ExtendedModelDefault.Clone();
				UpdateGUI();
				SetStatusMessage("Восстановлены параметры по умолчанию");
			}
		}

		private void miDefaultPort1Old_Click(object sender, EventArgs e)
		{
			if (RestoreDefaultConfirmed())
			{
				configuration = ModbusAddressConfiguration.BaseModelOld.Clone();
				UpdateGUI();
				SetStatusMessage("Восстановлены параметры по умолчанию");
			}
		}

		private void btnRead_Click(object sender, EventArgs e)
		{
			SetStatusMessage("Чтение конфигурации...");
			GetDeviceConfiguration();
		}

		/// <summary>
		/// Write sequence: the table write, then ModbusAddressConfigurationWritten, a re-read,
		/// ModbusAddressConfigurationReceived with `writing` set, the periodical settings write,
		/// and WriteDone. The panel is locked and the progress bar shown only if starting the write
		/// did not throw.
		/// </summary>
		private void btnWrite_Click(object sender, EventArgs e)
		{
			if (!CanWriteLocal()) return;
			SetStatusMessage("Запись конфигурации...");
			try
			{
				progressBar.Value = 0;
				enip.WriteModbusAddressConfiguration(configuration);
				writing = true;
				lStatus.Permanent = true;
				SetControlsState(false);
				SetProgressBar(true);
			}
			catch (UnauthorizedAccessException)
			{
				ConnectionErrorOccured(string.Format(Resources.PortUnauthorizedAccess, enip.PortName));
			}
			catch (System.Exception)
			{
				ConnectionErrorOccured(Resources.PortException);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion
		#region file operations   
		/// <summary>
		/// FileOk is raised only when the user confirms a file name.
		/// </summary>
		private void openFileDialog_FileOk(object sender, CancelEventArgs e)
		{
			OpenFile(openFileDialog.FileName);
		}

		private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
		{
			if (Serializer.Serialize<ModbusAddressConfiguration>(saveFileDialog.FileName, configuration))
			{
				SetStatusMessage(Resources.FileSaved);
			}
			else
			{
				Notifier.Show(Resources.FileSaveFailed);
			}
		}
		#endregion

		#region Form handlers
		/// <summary>
		/// With no cached table, the table is read from the device. An Extended model with a cached
		/// table opens offline, with Read and Write disabled. Any other model edits the cached
		/// table directly.
		/// </summary>
		private void ModbusConfigurationDialog_Load(object sender, EventArgs e)
		{
			if (enip.ModbusAddressConfiguration == null)
			{
				GetDeviceConfiguration();
			}
			else if (enip.Description.Model == EnipModel.Extended)
			{
				EnableOfflineEditing();
			}
			else
			{
				configuration = enip.ModbusAddressConfiguration;
				UpdateGUI();
			}
		}

		private void ModbusConfigurationDialog_DragEnter(object sender, DragEventArgs e)
		{
			fileDrop.OnDragEnter(e);
		}

		private void ModbusConfigurationDialog_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				OnFileDrop(e);
			}
		}

		/// <summary>
		/// Detaches every device handler, disconnects, and stores the working copy in enip, so the
		/// next Load finds it as the cached table.
		/// </summary>
		private void ModbusConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			enip.Updated -= new EventHandler(enip_ReadWriteFailed);
			enip.ConnectionFailed -= new EventHandler(enip_ReadWriteFailed);
			enip.ModbusAddressConfigurationReceived -= new EventHandler(enip_ModbusAddressConfigurationReceived);
			enip.ModbusSingleRegisterWritten -= new EventHandler(enip_ModbusSingleRegisterWritten);
			enip.ModbusAddressConfigurationWritten -= new EventHandler(enip_ModbusAddressConfigurationWritten);
			enip.PeriodicalModbusSettingsReceived -= new EventHandler(enip_PeriodicalModbusSettingsReceived);
			enip.PeriodicalModbusSettingsReadError -= new EventHandler(enip_PeriodicalModbusSettingsReadError);
			enip.PeriodicalModbusSettingsWritten -= new EventHandler(enip_PeriodicalModbusSettingsWritten);
			enip.PeriodicalModbusSettingsWriteError -= new EventHandler(enip_PeriodicalModbusSettingsWriteError);
			enip.Disconnect();
			enip.ModbusAddressConfiguration = configuration;
			Notifier.Reset();
		}
		#endregion

		#region Enip event handlers
		/// <summary>
		/// Clears the write state, unlocks the controls and hides the progress. The Base model gets
		/// a connection-lost message; other models fall back to offline editing.
		/// </summary>
		private void enip_ReadWriteFailed(object sender, EventArgs e)
		{
			writing = false;
			lStatus.Permanent = false;
			enip.Disconnect();
			SetControlsState(true);
			SetProgressBar(false);
			if (enip.Description.Model == EnipModel.Base)
			{
				ConnectionErrorOccured("Соединение разорвано");
			}
			else
			{
				EnableOfflineEditing();
			}
		}

		/// <summary>
		/// The same event serves two phases. After a user read, it chains to reading the periodical
		/// settings, whose result events end in ReadDone. After a write, it writes the periodical
		/// settings taken from the controls. Only the write branch touches controls, so only it
		/// marshals to the UI thread.
		/// </summary>
		private void enip_ModbusAddressConfigurationReceived(object sender, EventArgs e)
		{
			if (!writing)
			{
				enip.ReadPeriodicalModbusSettings();
			}
			else if (!this.InvokeRequired)
			{
				lStatus.Permanent = false;
				writing = false;
				var settings = new PeriodicalModbusSettings();
				settings.Enabled = chbPeriodicalModbus.Checked;
				settings.StartingAddress = (ushort)nudPeriodicalModbusStartingAddress.Value;
				settings.EndingAddress = (ushort)nudPeriodicalModbusEndingAddress.Value;
				// Back to tenths: 1.5 in the control becomes 15.
				settings.Interval = (ushort)(10 * nudPeriodicalModbusInterval.Value);
				enip.WritePeriodicalModbusSettings(settings);
			}
			else
				this.BeginInvoke(new EventHandler(enip_ModbusAddressConfigurationReceived), new[] { sender, e });
		}

		private void enip_PeriodicalModbusSettingsReceived(object sender, EventArgs e)
		{
			ReadDone();
			SetStatusMessage("Таблица адресации и параметры периодической передачи прочитаны.");
		}

		private void enip_PeriodicalModbusSettingsReadError(object sender, EventArgs e)
		{
			ReadDone();
			SetStatusMessage("Таблица адресации прочитана. Периодическая передача не поддерживается.");
		}

		/// <summary>
		/// Integer percentage of the fixed maximum: 126 events out of 252 show 50%.
		/// </summary>
		private void enip_ModbusSingleRegisterWritten(object sender, EventArgs e)
		{
			if (!this.InvokeRequired)
			{
				if (progressBar.Value < progressBar.Maximum)
				{
					++progressBar.Value;
					lPercent.Text = string.Format("{0}%", 100 * progressBar.Value / progressBar.Maximum);
				}
			}
			else
				this.BeginInvoke(new EventHandler(enip_ModbusSingleRegisterWritten), new[] { sender, e });
		}

		private void enip_ModbusAddressConfigurationWritten(object sender, EventArgs e)
		{
			// `writing` is still true here, so this re-read continues the write sequence rather
			// than ending a user read.
			GetDeviceConfiguration();
		}

		private void enip_PeriodicalModbusSettingsWritten(object sender, EventArgs e)
		{
			WriteDone();
			SetStatusMessage("Таблица адресации и параметры периодической передачи записаны.");
		}

		private void enip_PeriodicalModbusSettingsWriteError(object sender, EventArgs e)
		{
			WriteDone();
			SetStatusMessage("Таблица адресации записана. Периодическая передача не поддерживается.");
		}
		#endregion

		/// <summary>
		/// Takes the table that enip now holds, rebuilds both lists and unlocks the controls.
		/// </summary>
		private void ReadDone()
		{
			enip.Disconnect();
			configuration = enip.ModbusAddressConfiguration;
			UpdateGUI();
			SetControlsState(true);
		}

		private void WriteDone()
		{
			writing = false;
			lStatus.Permanent = false;
			enip.Disconnect();
			SetControlsState(true);
			SetProgressBar(false);
		}

		/// <summary>
		/// When local writes are not permitted, an authorization dialog is shown, and an
		/// access-denied message appears if it returns OK without granting permission. The result
		/// is the flag re-read afterwards, so a cancelled dialog returns false silently.
		/// </summary>
		private bool CanWriteLocal()
		{
			if (!Security.CanWriteLocal)
			{
				AuthorizationDialog dialog = new AuthorizationDialog();
				if (dialog.ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
				{
					Notifier.Show(Resources.AccessDeniedLocal);
				}
			}
			return Security.CanWriteLocal;
		}
	}
}
