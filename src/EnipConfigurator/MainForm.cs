/*
 * Main window of a configurator that lets the user build a tree of objects, groups and Enip
 * devices, connect to the devices, poll their measurements and write settings to them. The
 * TreeView (level 0 object, level 1 group, level 2 device) mirrors comTree position by position,
 * so node indices and collection indices must always stay aligned when either is edited. Each
 * polled device gets one column in each of three grids, kept at the same index in all three.
 * Device events can arrive off the UI thread and are re-posted through BeginInvoke. Writes to a
 * device first stop polling on its group, and the project is autosaved on closing and reloaded at
 * start-up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Ied;
using static Ied.Protocol;
using SolvoZa;
using UsbHid;

namespace EnipConfigurator
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Sits next to the executable and takes its base name, e.g. "EnipConfigurator.exe" gives
		/// "EnipConfigurator.config.xml" in the start-up folder.
		/// </summary>
		private static readonly string SettingsPath =
			string.Format(@"{0}\{1}.config.xml", Application.StartupPath, Path.GetFileNameWithoutExtension(Application.ExecutablePath));

		/// <summary>
		/// Written by MainForm_FormClosing and read first by the constructor, so the last project
		/// comes back on the next start.
		/// </summary>
		private static readonly string AutosavePath =
			string.Format(@"{0}\{1}.autosave.xml", Application.StartupPath, Path.GetFileNameWithoutExtension(Application.ExecutablePath));

		/// <summary>
		/// Read only when AutosavePath cannot be loaded, and deleted on closing once the new
		/// autosave has been written.
		/// </summary>
		private static readonly string ObsoleteAutosavePath =
			Application.StartupPath + @"\default.xml";

		/// <summary>
		/// True blocks label edits that the TreeView would start by itself; only RenameNode clears
		/// it, and treeView_AfterLabelEdit sets it back.
		/// </summary>
		private bool treeNodeLabelEditCancel;
		/// <summary>
		/// Empty while a group check runs without errors; ConnectionErrorOccured stores the failing
		/// port here so that CheckConnection(TreeNode) stops trying the group's remaining devices.
		/// </summary>
		private string failedPort;

		/// <summary>
		/// Model behind the tree; GetObject, GetGroup and GetDevice index into it with
		/// TreeNode.Index values, so its order must match the node order.
		/// </summary>
		private ComTree comTree;
		/// <summary>
		/// Serial port names not yet taken by any serial group; rebuilt from the system list and
		/// shrunk or grown as groups are added, edited or removed.
		/// </summary>
		private List<string> unusedPorts;
		/// <summary>
		/// Ports whose group is being checked; a port leaves the list once its group's DefinedCount
		/// reaches its device count, on an error or when polling is stopped.
		/// </summary>
		private List<string> portsBeingChecked;

		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private FileDrop fileDrop;

		/// <summary>
		/// Same four panels as the designer fields, held in an array so DrawGraph can give them all
		/// the same view and data.
		/// </summary>
		private GraphPanel[] graphPanels;

		public MainForm()
		{
			// The designer controls must exist before anything below touches them.
			this.InitializeComponent();

			// Works together with the WndProc override, which hands every window message to Hid.
			Hid.RegisterDeviceNotification(this);

			// Starts as true so that clicks on the tree, with LabelEdit on, cannot begin an edit
			// until RenameNode allows one.
			treeNodeLabelEditCancel = true;

			comTree = new ComTree();
			portsBeingChecked = new List<string>();

			openFileDialog = new OpenFileDialog();
			saveFileDialog = new SaveFileDialog();
			graphPanels = new GraphPanel[] { gpCurrent, gpVoltage, gpActivePower, gpReactivePower };

			// Loading and saving happen in the FileOk handlers; the toolbar buttons only show the
			// dialogs.
			openFileDialog.FileOk += openFileDialog_FileOk;
			saveFileDialog.FileOk += saveFileDialog_FileOk;

			saveFileDialog.Filter = @"Документ XML (*.xml)|*.xml";
			openFileDialog.Filter = saveFileDialog.Filter;
			saveFileDialog.DefaultExt = "xml";
			openFileDialog.DefaultExt = saveFileDialog.DefaultExt;
			// Filters drag-and-drop on the tree so that treeView_DragDrop gets a file name only
			// for ".xml" files.
			fileDrop = new FileDrop(new[] { ".xml" });

			// View 0 of each panel: one series per phase, chosen by DrawGraph for four-wire data.
			this.gpCurrent.AddView(QuantityDefinition.PhaseACurrent, QuantityDefinition.PhaseBCurrent, QuantityDefinition.PhaseCCurrent);
			this.gpVoltage.AddView(QuantityDefinition.PhaseAVoltage, QuantityDefinition.PhaseBVoltage, QuantityDefinition.PhaseCVoltage);
			this.gpActivePower.AddView(QuantityDefinition.PhaseAActivePower, QuantityDefinition.PhaseBActivePower, QuantityDefinition.PhaseCActivePower);
			this.gpReactivePower.AddView(QuantityDefinition.PhaseAReactivePower, QuantityDefinition.PhaseBReactivePower, QuantityDefinition.PhaseCReactivePower);

			// View 1 of each panel: the set used when DrawGraph finds three-wire data (line
			// voltages, total powers, phases A and C current).
			this.gpCurrent.AddView(QuantityDefinition.PhaseACurrent, QuantityDefinition.PhaseCCurrent);
			this.gpVoltage.AddView(QuantityDefinition.LineVoltageAB, QuantityDefinition.LineVoltageBC, QuantityDefinition.LineVoltageAC);
			this.gpActivePower.AddView(QuantityDefinition.ActivePower);
			this.gpReactivePower.AddView(QuantityDefinition.ReactivePower);

			// The baud list comes from FT3 and also serves Modbus groups and the group-level apply
			// button.
			foreach (int baudRate in Protocol.FT3.BaudRates)
			{
				this.cmbBaudRate.Items.Add(baudRate);
			}

			// Column 0 of each grid holds the row names; device columns are appended after it by
			// DemandData.
			DataGridViewTextBoxColumn measurementColumn = new DataGridViewTextBoxColumn(),
									  firstHarmonicsColumn = new DataGridViewTextBoxColumn(),
									  discretesColumn = new DataGridViewTextBoxColumn();

			// Row 0 of dgvMeasurements is hidden and exists only to store each device column's
			// Enip object, which GetColumnIndex and SelectNode read.
			DataGridViewRow deviceRow = new DataGridViewRow();

			measurementColumn.HeaderText = @"Физическая величина";
			firstHarmonicsColumn.HeaderText = measurementColumn.HeaderText;
			discretesColumn.HeaderText = "Дискретный сигнал";

			measurementColumn.Width = 135;
			firstHarmonicsColumn.Width = measurementColumn.Width;
			discretesColumn.Width = measurementColumn.Width;

			this.dgvMeasurements.Columns.Add(measurementColumn);
			this.dgvFirstHarmonics.Columns.Add(firstHarmonicsColumn);
			this.dgvDiscretes.Columns.Add(discretesColumn);

			deviceRow.Visible = false;
			this.dgvMeasurements.Rows.Add(deviceRow);

			// A default MeasurementData is used only to learn the order of quantities and
			// discretes, which fixes the row order that device_MeasurementDataReceived later
			// fills.
			MeasurementData defaultMeasurementData = new MeasurementData();

			foreach (Quantity qty in defaultMeasurementData)
			{
				// Header is short name, a suffix ("r" for RMS, "1" for first harmonic, none
				// otherwise) and the unit; e.g. short name "X", RMS, unit "V" gives "Xr, V".
				string rowHeader = qty.Definition.ShortName
								 + (qty.Definition.Harmonic == Harmonic.RMS ? "r" : (qty.Definition.Harmonic == Harmonic.First ? "1" : string.Empty))
								 + (string.IsNullOrEmpty(qty.Definition.Unit) ? string.Empty : ", " + qty.Definition.Unit);
				// First-harmonic quantities go to their own grid; every other quantity goes to
				// dgvMeasurements below the hidden device row.
				if (qty.Definition.Harmonic != Harmonic.First)
				{
					this.dgvMeasurements.Rows.Add(new object[] { rowHeader });
				}
				else if (qty.Definition.Harmonic == Harmonic.First)
				{
					this.dgvFirstHarmonics.Rows.Add(new object[] { rowHeader });
				}
			}

			foreach (Discrete discrete in defaultMeasurementData.Discretes)
			{
				this.dgvDiscretes.Rows.Add(new object[] { discrete.Name });
			}

			// Discrete columns are image columns; this centred style is also what UpdateCellsStyle
			// applies to active discrete cells.
			this.dgvDiscretes.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			// Sorting is turned off so rows stay in the fixed order that
			// device_MeasurementDataReceived relies on when it writes by position.
			foreach (DataGridViewColumn dgvColumn in this.dgvMeasurements.Columns)
			{
				dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			}

			foreach (DataGridViewColumn dgvColumn in this.dgvFirstHarmonics.Columns)
			{
				dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			}

			foreach (DataGridViewColumn dgvColumn in this.dgvDiscretes.Columns)
			{
				dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			}

			// Initial items only; contextMenuStrip_Opening clears and rebuilds both menus before
			// each display.
			cmsTreeView.Items.AddRange(new ToolStripItem[] { cmiAddObject, cmiAddGroup, new ToolStripSeparator(), cmiRename, cmiRemoveNode });
			cmsDataGridView.Items.AddRange(new ToolStripItem[] { cmiProperties });

			// lStatus is handed to Notifier here, before the autosave load below can call
			// Notifier.Show.
			Notifier.Set(lStatus);

			// Lets the extra-settings panel ask for a serial port to be released;
			// pExtra_PortNeeded stops polling on the group that holds it.
			this.pExtra.PortNeeded += pExtra_PortNeeded;

			// Try to load the autosaved project
			if (!Deserialize(AutosavePath) && !Deserialize(ObsoleteAutosavePath))
			{
				// If there is none, just initialize new project
				this.InitializeProject();
			}
		}

		/// <summary>
		/// Builds a default project of one object, one group and one device. Each Add call selects
		/// the node it creates, and the next call works from that selection. If AddGroup finds no
		/// free port, the object stays selected and AddDevice returns without adding.
		/// </summary>
		private void InitializeProject()
		{
			// Must run before AddGroup, which reads unusedPorts for its default port.
			this.ResetUnusedPorts();
			this.AddObject();
			this.AddGroup();
			this.AddDevice();
		}

		/// <summary>
		/// Names the object by position, e.g. with two objects already present the new one is
		/// "Объект 3", and adds the node and model entry at the same index.
		/// </summary>
		private void AddObject()
		{
			string name = string.Format("Объект {0}", this.treeView.Nodes.Count + 1);
			TreeNode objectNode = this.treeView.Nodes.Add(string.Empty, name, 0, 0);
			objectNode.ContextMenuStrip = this.cmsTreeView;
			comTree.Add(new ComObject(name));
			
			this.treeView.SelectedNode = objectNode;
			this.ToggleToolStripButtons();
		}

		private void AddGroup()
		{
			this.AddGroup(false);
		}

		/// <summary>
		/// Adds a group to the object above the current selection. Without a dialog the group is
		/// added at once with the first free port and FT3; with a dialog it is added only on OK.
		/// </summary>
		private void AddGroup(bool showDialog)
		{
			// Recomputes the free ports from the system and the current tree, so ports that
			// appeared or vanished since start-up are taken into account.
			this.UpdateUnusedPorts();

			if (unusedPorts.Count < 1)
			{
				Notifier.Show(@"Нет свободных портов");
				return;
			}

			TreeNode objectNode = this.treeView.SelectedNode;

			// Climbs from a group or device node to its object, so the command works whatever
			// level is selected.
			while (objectNode.Level != 0)
			{
				objectNode = objectNode.Parent;
			}

			bool added = !showDialog;
			string name = "Группа " + (objectNode.Nodes.Count + 1);
			string port = unusedPorts[0];
			Protocol protocol = Protocol.FT3;

			if (showDialog)
			{
				GroupPropertiesDialog dialog = new GroupPropertiesDialog(name, unusedPorts);
		
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					added = true;
					name = dialog.GroupName;
					port = dialog.PortName;
					protocol = dialog.Protocol;
				}
			}

			if (added)
			{
				objectNode.Expand();
				ComObject comObject = this.GetObject(objectNode);

				ComGroup comGroup = new ComGroup(comObject, name, protocol, port);
				comObject.Add(comGroup);

				// Only serial groups own a port; other connection types leave the port in the free
				// list.
				if (comGroup.Protocol.ConnectionType == ConnectionType.Serial)
				{
					unusedPorts.Remove(port);
				}

				// Node appended last, matching comObject.Add, so that node.Index equals the
				// group's index in comObject.Groups.
				objectNode = objectNode.Nodes.Add(string.Empty, MakeNodeName(comGroup), 1, 1);
				objectNode.ContextMenuStrip = this.cmsTreeView;

				this.treeView.SelectedNode = objectNode;
				this.ToggleToolStripButtons();
			}
		}

		private void AddDevice()
		{
			this.AddDevice(false);
		}

		/// <summary>
		/// Adds a device to the selected group, or to the parent group when a device is selected;
		/// does nothing when an object is selected. Defaults are 19200 baud and address 1 unless
		/// the dialog supplies others.
		/// </summary>
		private void AddDevice(bool showDialog)
		{
			TreeNode groupNode = this.treeView.SelectedNode;

			if (groupNode.Level == 0)
			{
				return;
			}
			else if (groupNode.Level == 2)
			{
				groupNode = groupNode.Parent;
			}

			bool added = !showDialog;
			ComGroup comGroup = this.GetGroup(groupNode);
			string name = "Устройство " + (groupNode.Nodes.Count + 1);
			Connection connection = new Connection(comGroup.Protocol, 19200, 1, null, 2404);
			
			EnipResolution userDefinedResolution = null;
			int userDefinedEthernetPorts = 1;

			if (showDialog)
			{
				DevicePropertiesDialog dialog = new DevicePropertiesDialog(name, comGroup.Protocol);
		
				// Assignment inside the condition: added becomes true only when the dialog returns
				// OK.
				if (added = dialog.ShowDialog() == DialogResult.OK)
				{
					name = dialog.DeviceName;
					connection.BaudRate = dialog.BaudRate;
					connection.Address = dialog.Address;
					userDefinedResolution = dialog.EnipResolution;
					userDefinedEthernetPorts = dialog.EthernetPorts;
				}
			}

			if (added)
			{
				// Stays -1 for non-serial groups, so duplicates are checked only on serial lines,
				// where baud rate plus address identify a device.
				int index = -1;

				if (comGroup.Protocol.ConnectionType == ConnectionType.Serial)
				{
					index = comGroup.IndexOf(connection);
				}

				if (index == -1)
				{
					// Events are subscribed before the device is added and connected, so the first
					// connection result already reaches device_Updated.
					Enip device = Enip.Create(comGroup, name, connection.BaudRate, connection.Address);
					device.UserDefinedResolution = userDefinedResolution;
					device.UserDefinedEthernetPorts = userDefinedEthernetPorts;
					this.SubscribeToEvents(device);

					comGroup.Add(device);
					groupNode.Expand();
					groupNode = groupNode.Nodes.Add(string.Empty, MakeNodeName(device), 3, 3);
					groupNode.ContextMenuStrip = this.cmsTreeView;

					this.treeView.SelectedNode = groupNode;
					// The node exists and is selected before the connection attempt, because
					// CheckConnection changes that node's image.
					this.CheckConnection(device);
				}
				else
				{
					// An equal baud/address pair already exists in the group, so that device is
					// selected instead of adding a twin.
					Notifier.Show(Properties.Resources.DeviceAlreadyExists);
					this.treeView.SelectedNode = groupNode.Nodes[index];
				}
			}
		}

		/// <summary>
		/// Connected and ConnectionFailed share device_Updated, which redraws from the device's
		/// current state whatever the event. Measurement data is subscribed separately, only while
		/// DemandData polls.
		/// </summary>
		private void SubscribeToEvents(Enip device)
		{
			device.Updated += device_Updated;
			device.Connected += device_Updated;
			device.ConnectionFailed += device_Updated;
			device.ProtocolChanged += device_ProtocolChanged;
		}

		/// <summary>
		/// Serial groups show port and protocol, e.g. "Группа 1 (COM3, FT3)"; other groups show
		/// only the protocol.
		/// </summary>
		private string MakeNodeName(ComGroup group)
		{
			return group.Protocol.ConnectionType == ConnectionType.Serial ? string.Format("{0} ({1}, {2})", group.Name, group.PortName, group.Protocol) : string.Format("{0} ({1})", group.Name, group.Protocol);
		}

		/// <summary>
		/// Serial devices show baud rate and address, e.g. "Устройство 1 (19200, 1)"; others show
		/// the IP address.
		/// </summary>
		private string MakeNodeName(Enip device)
		{
			return device.Parent.Protocol.ConnectionType == ConnectionType.Serial ? string.Format("{0} ({1}, {2})", device.Name, device.BaudRate, device.Address) : string.Format("{0} ({1})", device.Name, device.IPAddress);
		}

		/// <summary>
		/// Enter or double-click action: a group checks all its devices; a connected device toggles
		/// polling; an unconnected device gets a connection check.
		/// </summary>
		private void PerformDefaultNodeAction()
		{
			TreeNode selectedNode = this.treeView.SelectedNode;

			if (selectedNode.Level == 1)
			{
				this.CheckConnection(selectedNode);
			}
			else if (selectedNode.Level == 2)
			{
				Enip device = this.GetDevice(selectedNode);
				
				if (device.IsConnected)
				{
					this.DemandData(device);
				}
				else
				{
					this.CheckConnection(device);
				}
			}
		}

		/// <summary>
		/// Node text carries a suffix made by MakeNodeName, so the bare name is put back first;
		/// treeView_AfterLabelEdit rebuilds the full text once the edit ends.
		/// </summary>
		private void RenameNode()
		{
			TreeNode selectedNode = this.treeView.SelectedNode;

			if (selectedNode.Level == 1)
			{
				selectedNode.Text = this.GetGroup(selectedNode).Name;
			}
			else if (selectedNode.Level == 2)
			{
				selectedNode.Text = this.GetDevice(selectedNode).Name;
			}

			// Lets the edit started by BeginEdit pass treeView_BeforeLabelEdit.
			this.treeNodeLabelEditCancel = false;
			selectedNode.BeginEdit();
		}

		/// <summary>
		/// Removes the selected node after the user confirms. The model entry, any grid columns and
		/// any serial port ownership go with it. The tree node is removed at the same step so
		/// indices stay aligned.
		/// </summary>
		private void RemoveNode()
		{
			if (this.treeView.Nodes.Count == 0)
			{
				return;
			}

			if (this.treeView.SelectedNode == null)
			{
				return;
			}

			if (DialogResult.Yes != MessageBox.Show(string.Format("Вы действительно желаете удалить \"{0}\"", this.treeView.SelectedNode.Text), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
			{
				return;
			}

			TreeNode selectedNode = this.treeView.SelectedNode;

			if (selectedNode.Level == 2)   // Device
			{
				Enip device = this.GetDevice(selectedNode);
				// Polling stops before the column goes, so no data arrives for a column that no
				// longer exists.
				this.StopDataDemand(device);
				this.RemoveColumn(device);
				device.Parent.Remove(device);
			}
			else if (selectedNode.Level == 1) // Group
			{
				ComGroup comGroup = this.GetGroup(selectedNode);
				comGroup.Dispose();

				foreach (Enip device in comGroup.Devices)
				{
					this.RemoveColumn(device);
				}

				// The freed port goes back into the sorted free list, so the next AddGroup can
				// pick it up.
				if (comGroup.Protocol.ConnectionType == ConnectionType.Serial)
				{
					unusedPorts.Add(comGroup.PortName);
					unusedPorts.Sort(EsSerialPort.ComparePortNames);
				}

				comGroup.Parent.Remove(comGroup);
			}
			else if (selectedNode.Level == 0) // ComObject
			{
				ComObject comObject = this.GetObject(selectedNode);
				comObject.Dispose();

				foreach (ComGroup comGroup in comObject.Groups)
				{
					if (comGroup.Protocol.ConnectionType == ConnectionType.Serial)
					{
						unusedPorts.Add(comGroup.PortName);
					}

					foreach (Enip device in comGroup.Devices)
					{
						this.RemoveColumn(device);
					}
				}

				// Sorted once after all the object's ports are returned.
				unusedPorts.Sort(EsSerialPort.ComparePortNames);
				this.comTree.Remove(comObject);
			}

			// The selection moves to a node that stays (none on an empty tree), and the panel shows it.
			TreeNode nextNode = selectedNode.NextNode ?? selectedNode.PrevNode ?? selectedNode.Parent;
			selectedNode.Remove();
			this.treeView.SelectedNode = nextNode;

			if (this.comTree.Objects.Count == 0)
			{
				this.lName.Text = @"(пусто)";
			}

			this.ToggleToolStripButtons();
		}

		/// <summary>
		/// Devices never polled have no column, so -1 from GetColumnIndex means nothing to remove.
		/// </summary>
		private void RemoveColumn(Enip device)
		{
			int columnIndex = GetColumnIndex(device);
			if (columnIndex != -1)
			{
				RemoveColumn(columnIndex);
			}
		}

		/// <summary>
		/// All three grids share column indices, so the same index is removed from each.
		/// </summary>
		private void RemoveColumn(int columnIndex)
		{
			this.dgvMeasurements.Columns.RemoveAt(columnIndex);
			this.dgvFirstHarmonics.Columns.RemoveAt(columnIndex);
			this.dgvDiscretes.Columns.RemoveAt(columnIndex);
		}

		/// <summary>
		/// Saving, removing and adding a group all need at least one object in the tree.
		/// </summary>
		private void ToggleToolStripButtons()
		{
			this.btnSaveToFile.Enabled = this.treeView.Nodes.Count > 0;
			this.btnRemoveNode.Enabled = this.btnSaveToFile.Enabled;
			this.btnAddGroup.Enabled = this.btnSaveToFile.Enabled;
		}

		/// <summary>
		/// Re-posts itself to the UI thread when called from another thread, then clears the label
		/// there.
		/// </summary>
		private void ResetStatus()
		{
			if (!this.InvokeRequired)
			{
				this.statusLabel.Text = string.Empty;
			}
			else
			{
				this.BeginInvoke(new MethodInvoker(this.ResetStatus));
			}
		}

		/// <summary>
		/// Maps a node at any level to its object by the index of its level-0 ancestor; null for a
		/// null node.
		/// </summary>
		private ComObject GetObject(TreeNode node)
		{
			if (node != null)
			{
				if (node.Level == 0)
				{
					return this.comTree.Objects[node.Index];
				}
				else if (node.Level == 1)
				{
					return this.comTree.Objects[node.Parent.Index];
				}
				else if (node.Level == 2)
				{
					return this.comTree.Objects[node.Parent.Parent.Index];
				}
			}

			return null;
		}

		/// <summary>
		/// Uses the index of the level-1 node or of the device's parent node; null for objects and
		/// null nodes.
		/// </summary>
		private ComGroup GetGroup(TreeNode node)
		{
			if (node != null)
			{
				if (node.Level == 1)
				{
					return this.comTree.Objects[node.Parent.Index].Groups[node.Index];
				}
				else if (node.Level == 2)
				{
					return this.comTree.Objects[node.Parent.Parent.Index].Groups[node.Parent.Index];
				}
			}

			return null;
		}

		/// <summary>
		/// Resolves only level-2 nodes; any other node gives null.
		/// </summary>
		private Enip GetDevice(TreeNode node)
		{
			if ((node != null) && (node.Level == 2))
			{
				return this.comTree.Objects[node.Parent.Parent.Index].Groups[node.Parent.Index].Devices[node.Index];
			}

			return null;
		}

		/// <summary>
		/// Reverse of GetDevice: walks tree indices taken from the model. Returns null when the
		/// object index is -1 or any index is past the tree's node count, e.g. while the tree is
		/// being rebuilt.
		/// </summary>
		private TreeNode GetNode(Enip device)
		{
			int objectIndex = device.Parent.Parent.Index;
			int groupIndex = device.Parent.Index;
			int deviceIndex = device.Index;

			if (objectIndex == -1)
			{
				return null;
			}

			if (objectIndex >= (this.treeView.Nodes.Count))
			{
				return null;
			}

			if (groupIndex >= (this.treeView.Nodes[objectIndex].Nodes.Count))
			{
				return null;
			}

			if (deviceIndex >= (this.treeView.Nodes[objectIndex].Nodes[groupIndex].Nodes.Count))
			{
				return null;
			}

			return this.treeView.Nodes[objectIndex].Nodes[groupIndex].Nodes[deviceIndex];
		}

		/// <summary>
		/// Same lookup for a group, with the same bounds checks on tree counts.
		/// </summary>
		private TreeNode GetNode(ComGroup group)
		{
			int objectIndex = group.Parent.Index;
			int groupIndex = group.Index;

			if (objectIndex >= this.treeView.Nodes.Count)
			{
				return null;
			}

			if (groupIndex >= (this.treeView.Nodes[objectIndex].Nodes.Count))
			{
				return null;
			}

			return this.treeView.Nodes[objectIndex].Nodes[groupIndex];
		}

		/// <summary>
		/// Scans the hidden row 0 of dgvMeasurements, from column 1 because column 0 holds row
		/// names; -1 when the device has no column.
		/// </summary>
		private int GetColumnIndex(Enip device)
		{
			for (int i = 1; i < this.dgvMeasurements.ColumnCount; i++)
			{
				if ((Enip)this.dgvMeasurements[i, 0].Value == device)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Column 0 is the row-name column and has no device.
		/// </summary>
		private void SelectNode(int columnIndex, bool focus)
		{
			if (columnIndex == 0)
			{
				return;
			}

			// Row 0 of each device column stores the Enip object placed there by DemandData.
			Enip device = this.dgvMeasurements[columnIndex, 0].Value as Enip;

			if (device != null)
			{
				this.treeView.SelectedNode = this.GetNode(device);

				if (focus)
				{
					this.treeView.Focus();
				}
			}
		}

		/// <summary>
		/// Level 2 checks one device. Level 1 checks the group's devices one after another; once
		/// one fails and sets failedPort, the rest only get their image refreshed.
		/// </summary>
		private void CheckConnection(TreeNode node)
		{
			this.failedPort = string.Empty;

			if (node.Level == 2)    // Check only single device
			{
				this.CheckConnection(this.GetDevice(node));
			}
			else if (node.Level == 1) // Check all devices of this group
			{
				ComGroup comGroup = this.GetGroup(node);
				if (comGroup.Devices.Count > 0)
				{
					// DefinedCount is reset and the port marked busy; IncreaseDefinedCount clears
					// the mark once each device has reported.
					comGroup.DefinedCount = 0;
					this.portsBeingChecked.Add(comGroup.PortName);

					foreach (Enip device in comGroup.Devices)
					{
						if (failedPort == string.Empty)
						{
							this.CheckConnection(device);
						}
						else
						{
							this.UpdateImage(device);
						}
					}
				}
			}
		}

		/// <summary>
		/// A device that is polling is not reconnected, but still counts as answered so its group's
		/// check can finish. Otherwise its node shows the search image until device_Updated redraws
		/// it.
		/// </summary>
		private void CheckConnection(Enip device)
		{
			if (!device.DataDemandInProgress)
			{
				this.SetSearchImage(this.GetNode(device));
				try
				{
					device.Connect();
				}
				catch (UnauthorizedAccessException)
				{
					ConnectionErrorOccured(device, string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
				}
				catch (Exception)
				{
					ConnectionErrorOccured(device, Properties.Resources.PortException);
				}
			}
			else
			{
				this.IncreaseDefinedCount(device.Parent);
			}
		}

		/// <summary>
		/// Counts answers in a group check. When the count reaches the number of devices, e.g. the
		/// third answer in a group of three, the port is free for another check or search.
		/// </summary>
		private void IncreaseDefinedCount(ComGroup group)
		{
			group.DefinedCount++;
			if (group.DefinedCount >= group.Devices.Count)
			{
				this.portsBeingChecked.Remove(group.PortName);
			}
		}

		/// <summary>
		/// EventHandler-shaped overload so SetSearchImage can re-post itself through BeginInvoke.
		/// </summary>
		private void SetSearchImage(object sender, EventArgs e)
		{
			this.SetSearchImage((TreeNode)sender);
		}

		private void SetSearchImage(TreeNode treeNode)
		{
			if (!this.InvokeRequired)
			{
				// Image 3 is the orange bullet from the image list, used while a check is pending.
				treeNode.ImageIndex = treeNode.SelectedImageIndex = 3;
			}
			else
			{
				this.BeginInvoke(new EventHandler(SetSearchImage), new object[] { treeNode, EventArgs.Empty });
			}
		}

		/// <summary>
		/// Shows the message. For a known device it also stops the group check on that port and
		/// resets the group's count. Callers that pass null get only the message.
		/// </summary>
		private void ConnectionErrorOccured(Enip device, string message)
		{
			Notifier.Show(message);
			if (device != null)
			{
				this.failedPort = device.PortName;
				this.UpdateImage(device);
				device.Parent.DefinedCount = 0;
				this.portsBeingChecked.Remove(device.PortName);
			}
		}

		private void DemandData(TreeNode node)
		{
			this.DemandData(this.GetDevice(node));
		}

		/// <summary>
		/// Toggles polling: a polling device is stopped, an idle one gets grid columns if needed
		/// and starts polling. Either way its cells and node image are refreshed afterwards.
		/// </summary>
		private void DemandData(Enip device)
		{
			if (device == null)
			{
				return;
			}

			// Unsubscribed first so that starting again cannot attach the handler twice.
			device.MeasurementDataReceived -= this.device_MeasurementDataReceived;

			if (device.DataDemandInProgress)
			{
				this.StopDataDemand(device);
			}
			else
			{
				// If this device is not presented in the grid, create columns for it
				if (this.GetColumnIndex(device) == -1)
				{
					DataGridViewTextBoxColumn measurementColumn = new DataGridViewTextBoxColumn(),
											  firstHarmonicsColumn = new DataGridViewTextBoxColumn();

					DataGridViewImageColumn discretesColumn = new DataGridViewImageColumn();
					
					measurementColumn.HeaderText = device.ToString();
					firstHarmonicsColumn.HeaderText = measurementColumn.HeaderText;
					discretesColumn.HeaderText = measurementColumn.HeaderText;
					// Every discrete starts with the gray image, which
					// device_MeasurementDataReceived also uses for unknown values.
					discretesColumn.Image = bmpCircleGray;

					measurementColumn.Width = 125;
					firstHarmonicsColumn.Width = measurementColumn.Width;
					discretesColumn.Width = measurementColumn.Width;
					measurementColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					firstHarmonicsColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					discretesColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

					int deviceColumnIndex = this.dgvMeasurements.Columns.Add(measurementColumn);
					this.dgvFirstHarmonics.Columns.Add(firstHarmonicsColumn);
					this.dgvDiscretes.Columns.Add(discretesColumn);

					// Stores the device in the hidden row so GetColumnIndex and SelectNode can
					// find the column later.
					this.dgvMeasurements[deviceColumnIndex, 0].Value = device;
				}

				// Subscribed before StartDataDemand, so no early data is missed.
				device.MeasurementDataReceived += this.device_MeasurementDataReceived;

				try
				{
					device.StartDataDemand(100);
				}
				catch (UnauthorizedAccessException)
				{
					ConnectionErrorOccured(device, string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
				}
				catch (Exception)
				{
					ConnectionErrorOccured(device, Properties.Resources.PortException);
				}

				// Jumps from the configuration page to the measurement page; any other open data
				// page is kept.
				if (tabControl.SelectedTab == tpConfiguration)
				{
					tabControl.SelectedTab = tpMeasurementData;
				}

				tabControl.SelectedTab.Focus();
			}

			this.UpdateCellsStyle(device);
			this.UpdateImage(device);
		}

		/// <summary>
		/// Stops every group of the object; each group stop blocks for 200 ms, so an object with
		/// three groups waits 600 ms.
		/// </summary>
		private void StopDataDemand(ComObject obj)
		{
			foreach (ComGroup group in obj.Groups)
			{
				this.StopDataDemand(group);
			}
		}

		/// <summary>
		/// Frees the port from any pending check, disconnects the whole group and detaches the grid
		/// handler from each of its devices, then blocks the UI thread for 200 ms.
		/// </summary>
		private void StopDataDemand(ComGroup group)
		{
			this.portsBeingChecked.Remove(group.PortName);
			group.Disconnect();
			foreach (Enip device in group.Devices)
			{
				device.MeasurementDataReceived -= device_MeasurementDataReceived;
			}

			System.Threading.Thread.Sleep(200);
		}

		/// <summary>
		/// Affects only this device; the group and its other devices are left as they are.
		/// </summary>
		private void StopDataDemand(Enip device)
		{
			device.MeasurementDataReceived -= this.device_MeasurementDataReceived;
			device.Disconnect();
		}

		/// <summary>
		/// Refreshes the title, status bar and configuration page from one device. Address and baud
		/// controls are filled only for FT3 and Modbus groups. They are usable only while the
		/// device is connected, and for Modbus only for the Base model.
		/// </summary>
		private void UpdateConfigurationTab(Enip device)
		{
			ComGroup comGroup = device.Parent;
			this.tpConfiguration.SuspendLayout();

			this.lName.Text = device.Name;
			// Empty model name, zero serial number and zero firmware version fall back to a
			// default name or empty text.
			this.lModelName.Text = string.IsNullOrEmpty(device.ModelName) ? "ЭНИП-2" : device.ModelName;
			this.lSerialNumber.Text = device.Description.SerialNumber == 0 ? string.Empty : string.Format("№ {0}", device.Description.SerialNumber);
			this.lFirmwareVersion.Text = device.Description.SoftVersion != 0 ? string.Format("v. {0}", device.Description.SoftVersion) : string.Empty;

			if ((comGroup.Protocol == FT3) || (comGroup.Protocol == Modbus))
			{
				this.gbAddress.Visible = true;
				this.gbBaudRate.Visible = true;

				this.lBaudRateValue.Text = device.BaudRate.ToString();
				this.cmbBaudRate.SelectedItem = device.BaudRate;

				this.lAddressValue.Text = device.Address.ToString();
				this.nudAddress.Value = device.Address;

				this.btnConfigureModbus.Visible = device.Parent.Protocol == Modbus;
				this.btnFT3Specials.Visible = device.Parent.Protocol == FT3;
				this.btnPort2Protocol.Visible = device.Parent.Protocol == FT3 && device.Description.CanChangePort2Protocol;

				this.gbBaudRate.Enabled = device.IsConnected;
				if (device.Parent.Protocol == FT3)
				{
					this.gbBaudRate.Enabled = this.gbBaudRate.Enabled;
				}
				else if (device.Parent.Protocol == Modbus)
				{
					this.gbBaudRate.Enabled &= device.Description.Model == EnipModel.Base;
				}
				this.gbAddress.Enabled = this.gbBaudRate.Enabled;
				// Shown for all Modbus devices (which need addressing) and for FT3 devices that
				// can change protocol.
				this.gbAdditional.Visible = device.Parent.Protocol == Modbus || device.Description.CanChangeProtocol;
				this.btnToggleProtocol.Enabled = device.IsConnected && device.Description.CanChangeProtocol;
			}

			this.pExtra.SetDevice(device);
			this.tpConfiguration.ResumeLayout(true);
		}

		/// <summary>
		/// Image 5 (play) while polling, 2 (green) when connected, 4 (error) otherwise; polling
		/// takes precedence over connected.
		/// </summary>
		private void UpdateImage(Enip device)
		{
			TreeNode node = this.GetNode(device);
			
			if (device.DataDemandInProgress)
			{
				node.ImageIndex = 5;
			}
			else if (device.IsConnected)
			{
				node.ImageIndex = 2;
			}
			else
			{
				node.ImageIndex = 4;
			}

			node.SelectedImageIndex = node.ImageIndex;
		}

		/// <summary>
		/// Cells use the normal style only while the device is both connected and polling;
		/// otherwise the gray inactive style marks the values as stale.
		/// </summary>
		private void UpdateCellsStyle(Enip device)
		{
			int columnIndex = this.GetColumnIndex(device);

			if (columnIndex != -1)
			{
				bool dataDemandInProgress = device.IsConnected && device.DataDemandInProgress;

				for (int i = 0; i < this.dgvMeasurements.RowCount; i++)
				{
					this.dgvMeasurements[columnIndex, i].Style = dataDemandInProgress ? this.dgvMeasurements.DefaultCellStyle : this.dgvMeasurements.InactiveCellStyle;
				}

				for (int i = 0; i < this.dgvFirstHarmonics.RowCount; i++)
				{
					this.dgvFirstHarmonics[columnIndex, i].Style = dataDemandInProgress ? this.dgvFirstHarmonics.DefaultCellStyle : this.dgvFirstHarmonics.InactiveCellStyle;
				}

				for (int i = 0; i < this.dgvDiscretes.RowCount; i++)
				{
					this.dgvDiscretes[columnIndex, i].Style = dataDemandInProgress ? this.dgvDiscretes.RowTemplate.DefaultCellStyle : this.dgvDiscretes.InactiveCellStyle;
				}
			}
		}

		/// <summary>
		/// Starts again from every port the system reports, ignoring the tree.
		/// </summary>
		private void ResetUnusedPorts()
		{
			this.unusedPorts = new List<string>(EsSerialPort.GetPortNames());
		}

		/// <summary>
		/// System ports minus those held by serial groups; non-serial groups do not hold a port.
		/// </summary>
		private void UpdateUnusedPorts()
		{
			this.ResetUnusedPorts();

			foreach (ComObject comObject in comTree.Objects)
			{
				foreach (ComGroup comGroup in comObject.Groups)
				{
					if (comGroup.Protocol.ConnectionType == ConnectionType.Serial)
					{
						unusedPorts.Remove(comGroup.PortName);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole tree and clears all device columns from comTree, then checks each
		/// group's connection. The first device (or the deepest first node within two levels) is
		/// selected. Called after comTree is replaced.
		/// </summary>
		private void SynchronizeTreeView()
		{
			this.treeView.Nodes.Clear();

			// Column 0 (row names) stays; every device column is removed from all three grids so
			// indices stay shared.
			while (this.dgvMeasurements.ColumnCount > 1)
			{
				this.dgvFirstHarmonics.Columns.RemoveAt(1);
				this.dgvMeasurements.Columns.RemoveAt(1);
				this.dgvDiscretes.Columns.RemoveAt(1);
			}

			foreach (ComObject co in comTree.Objects)
			{
				TreeNode objectNode = this.treeView.Nodes.Add(string.Empty, co.Name, 0, 0);

				foreach (ComGroup group in co.Groups)
				{
					TreeNode groupNode = objectNode.Nodes.Add(string.Empty, this.MakeNodeName(group), 1, 1);

					foreach (Enip device in group.Devices)
					{
						groupNode.Nodes.Add(string.Empty, this.MakeNodeName(device), 3, 3);
					}

					// Runs after the group's device nodes exist, because CheckConnection looks
					// them up by position.
					this.CheckConnection(groupNode);
				}
			}

			if (this.treeView.Nodes.Count > 0)
			{
				TreeNode firstNode = this.treeView.Nodes[0];
				// Goes down at most two levels, so the selection ends on the first device, or on
				// the first group or object when nothing lies below.
				for (int i = 0; i < 2; i++)
				{
					if (firstNode.Nodes.Count > 0)
					{
						firstNode = firstNode.Nodes[0];
					}
				}
				this.treeView.SelectedNode = firstNode;
				this.treeView.ExpandAll();
			}

			this.ToggleToolStripButtons();
		}

		/// <summary>
		/// Searches for devices on the selected object or group after stopping its polling so the
		/// search can use the ports. Found devices are added only to a group with the same port and
		/// protocol, and only if not already present.
		/// </summary>
		private void SearchDevices()
		{
			DeviceSearchDialog deviceSearchDialog;
			TreeNode selectedNode = this.treeView.SelectedNode;
			ComObject comObject = this.GetObject(selectedNode);

			if (this.treeView.SelectedNode.Level == 0)
			{
				this.StopDataDemand(comObject);
				deviceSearchDialog = new DeviceSearchDialog(comObject);
			}
			else
			{
				ComGroup comGroup = this.GetGroup(selectedNode);
				this.StopDataDemand(comGroup);
				deviceSearchDialog = new DeviceSearchDialog(comGroup);
			}

			if (deviceSearchDialog.ShowDialog() == DialogResult.OK)
			{
				foreach (ComGroup group in comObject.Groups)
				{
					foreach (ComGroup resultGroup in deviceSearchDialog.SearchResult.Groups)
					{
						if ((group.PortName == resultGroup.PortName) && (group.Protocol == resultGroup.Protocol))
						{
							foreach (Enip device in resultGroup.Devices)
							{
								// IndexOf finds an existing device with the same connection; only
								// new ones are moved into the group and numbered after the
								// existing devices.
								if (group.IndexOf(device) == -1)
								{
									this.SubscribeToEvents(device);
									device.Parent = group;
									device.Name = string.Format("Устройство {0}", group.Devices.Count + 1);
									group.Add(device);
									this.GetNode(group).Nodes.Add(string.Empty, this.MakeNodeName(device), 3, 3);
									this.CheckConnection(device);
								}
							}
						}

						resultGroup.Dispose();
					}
				}

				this.treeView.ExpandAll();
			}
		}

		/// <summary>
		/// Picks view 1 when the first sample is three-wire and view 0 otherwise (including null or
		/// empty input). The vector diagram gets the newest sample or null.
		/// </summary>
		private void DrawGraph(MeasurementData[] measurements)
		{
			int view = 0;

			if ((measurements != null) && (measurements.Length > 0) && measurements[0].IsThreeWire())
			{
				view = 1;
			}

			foreach (GraphPanel graphPanel in this.graphPanels)
			{
				graphPanel.SetView(view);
				graphPanel.SetMeasurementDataArray(measurements);
			}

			if ((measurements == null) || (measurements.Length == 0))
			{
				this.pDiagram.SetMeasurementData(null);
			}
			else
			{
				this.pDiagram.SetMeasurementData(measurements[measurements.Length - 1]);
			}
		}

		/// <summary>
		/// On a worker thread it first lets the group move on with NextOrDisconnect and counts the
		/// answer, then re-posts itself. On the UI thread it redraws the device's node and cells,
		/// and the configuration page and graphs when that device is selected.
		/// </summary>
		private void device_Updated(object sender, EventArgs e)
		{
			Enip device = sender as Enip;

			if (device == null)
			{
				return;
			}

			if (!this.InvokeRequired)
			{
				TreeNode node = this.GetNode(device);

				// Null when the tree no longer holds this device, e.g. after it was removed; the
				// event is then ignored.
				if (node != null)
				{
					this.UpdateImage(device);
					this.UpdateCellsStyle(device);
					node.Text = this.MakeNodeName(device);

					if (node == this.treeView.SelectedNode)
					{
						this.UpdateConfigurationTab(device);
						this.DrawGraph(device.MeasurementDataArray);
					}
				}
			}
			else
			{
				if (device.Parent != null)
				{
					device.Parent.NextOrDisconnect(device);
					this.IncreaseDefinedCount(device.Parent);
				}

				this.BeginInvoke(new EventHandler(device_Updated), new object[] { sender, e });
			}
		}

		/// <summary>
		/// Fills the device's column in all three grids from the latest data, or the 10-sample
		/// average when the checkbox is on and an average exists. Off the UI thread it only
		/// advances the group and re-posts.
		/// </summary>
		private void device_MeasurementDataReceived(object sender, EventArgs e)
		{
			Enip device = sender as Enip;

			if (device == null)
			{
				return;
			}

			if (!this.InvokeRequired)
			{
				if (this.GetNode(device) == this.treeView.SelectedNode)
				{
					this.DrawGraph(device.MeasurementDataArray);
				}

				int columnIndex = this.GetColumnIndex(device);
				if (columnIndex == -1)
				{
					return;
				}

				MeasurementData measurementData = this.chbAveragedData.Checked && device.AveragedData != null ? device.AveragedData : device.MeasurementData;
				if (measurementData == null)
				{
					return;
				}

				// Starts at row 1 because row 0 of dgvMeasurements is the hidden device row.
				int rowIndex = 1;
				foreach (Quantity quantity in measurementData)
				{
					if (quantity.Definition.Harmonic != Harmonic.First)
					{
						dgvMeasurements[columnIndex, rowIndex++].Value = quantity.DisplayValue;
					}
				}

				rowIndex = 0;
				foreach (Quantity quantity in measurementData)
				{
					if (quantity.Definition.Harmonic == Harmonic.First)
					{
						dgvFirstHarmonics[columnIndex, rowIndex++].Value = quantity.DisplayValue;
					}
				}

				rowIndex = 0;
				foreach (Discrete discrete in measurementData.Discretes)
				{
					// Null value shows gray, true red, false green.
					dgvDiscretes[columnIndex, rowIndex++].Value = discrete.Value != null ? (bool)discrete.Value ? bmpCircleRed : bmpCircleGreen : bmpCircleGray;
				}
			}
			else
			{
				if (device.Parent != null)
				{
					device.Parent.NextOrDisconnect(device);
				}

				this.BeginInvoke(new EventHandler(device_MeasurementDataReceived), new object[] { sender, e });
			}
		}

		/// <summary>
		/// Handles a device that switched protocol: its node, column and model entry are removed.
		/// If it was the group's last device, the group's protocol flips between Modbus and FT3 and
		/// a copy of the device is created there. Otherwise the last remaining device is selected.
		/// </summary>
		private void device_ProtocolChanged(object sender, EventArgs e)
		{
			Enip device = sender as Enip;

			if (device == null)
			{
				return;
			}

			if (!this.InvokeRequired)
			{
				ComGroup group = device.Parent;
				// Despite its name this holds the device's node; the group node is looked up
				// further down.
				TreeNode groupNode = this.GetNode(device);
				if (groupNode != null)
				{
					groupNode.Remove();
				}

				this.RemoveColumn(device);
				group.Remove(device);

				if (group.Devices.Count == 0)
				{
					groupNode = this.GetNode(group);

					// Change protocol automatically on last device
					if (group.Protocol == Modbus)
					{
						group.Protocol = FT3;
					}
					else if (group.Protocol == FT3)
					{
						group.Protocol = Modbus;
					}

					// The new device takes over name, connection and all settings; ExtraSettings
					// is moved rather than shared, so the removed device no longer holds it.
					Enip newDevice = Enip.Create(group, device.Name, device.BaudRate, device.Address);
					this.SubscribeToEvents(newDevice);
					newDevice.UserDefinedEthernetPorts = device.UserDefinedEthernetPorts;
					newDevice.UserDefinedResolution = device.UserDefinedResolution;
					newDevice.ExtraSettingsEnabled = device.ExtraSettingsEnabled;
					newDevice.ServiceConnectionType = device.ServiceConnectionType;
					newDevice.ServicePortName = device.ServicePortName;
					newDevice.ServiceBaudRate = device.ServiceBaudRate;
					newDevice.ServiceIPAddress = device.ServiceIPAddress;
					newDevice.ServiceAsduAddress = device.ServiceAsduAddress;
					newDevice.ExtraSettings = device.ExtraSettings;
					newDevice.ModbusAddressConfiguration = device.ModbusAddressConfiguration;
					device.ExtraSettings = null;

					group.Add(newDevice);
					groupNode.Text = this.MakeNodeName(group);
					groupNode.Nodes.Add(string.Empty, this.MakeNodeName(group.Devices[0]), 3, 3);

					this.treeView.SelectedNode = this.GetNode(newDevice);
					this.CheckConnection(this.treeView.SelectedNode);
				}
				else
				{
					this.treeView.SelectedNode = this.GetNode(group.Devices[group.Devices.Count - 1]);
				}
			}
			else
			{
				this.BeginInvoke(new EventHandler(device_ProtocolChanged), new object[] { sender, e });
			}
		}

		/// <summary>
		/// The old tree is disposed before a new empty one replaces it. SynchronizeTreeView then
		/// clears the nodes and columns, and a default project is built.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
		{
			this.comTree.Dispose();
			this.comTree = new ComTree();

			this.SynchronizeTreeView();
			this.InitializeProject();
		}

		private void btnOpenFile_Click(object sender, EventArgs e)
		{
			this.openFileDialog.ShowDialog();
		}

		private void btnSaveToFile_Click(object sender, EventArgs e)
		{
			this.saveFileDialog.ShowDialog();
		}

		private void btnAddObject_Click(object sender, EventArgs e)
		{
			this.AddObject();
		}

		private void btnAddGroup_Click(object sender, EventArgs e)
		{
			this.AddGroup(true);
		}

		private void btnAddDevice_Click(object sender, EventArgs e)
		{
			this.AddDevice(true);
		}

		private void btnRemoveNode_Click(object sender, EventArgs e)
		{
			this.RemoveNode();
		}

		private void miExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void miAbout_Click(object sender, EventArgs e)
		{
			EsApplication.ShowAboutBox();
		}

		/// <summary>
		/// Shows controls by level: baud for groups and devices, address, extra settings and device
		/// status only for devices. Loads the object, group or device shown, and clears the graphs
		/// unless a device is selected.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode node = this.treeView.SelectedNode;
			MeasurementData[] measurementDataArray = null;

			int level = node.Level;
			this.btnAddDevice.Enabled = level > 0;
			this.gbBaudRate.Visible = level > 0;
			this.gbAddress.Visible = level == 2;
			this.gbAdditional.Visible = level == 2;
			this.btnApplyBaudRateToDevice.Visible = level == 2;
			this.btnConfigureModbus.Visible = level == 2;
			this.pExtra.Visible = level == 2;
			this.lModelName.Visible = level == 2;
			this.lSerialNumber.Visible = level == 2;
			this.lFirmwareVersion.Visible = level == 2;

            if (level == 0)
            {
                ComObject comObject = this.GetObject(node);
                this.lName.Text = comObject.Name;
            }
            else
            {
                ComGroup comGroup = this.GetGroup(node);
                if (level == 1)
                {
                    this.lName.Text = comGroup.Name;
                    if (comGroup.Devices.Count > 0)
                    {
                        // Compares neighbouring baud rates; e.g. 9600, 9600, 19200 gives false, so
                        // the label reads "Не установлена" and the combo falls back to its first
                        // item.
                        bool sameBaudRate = comGroup.Devices.Count > 0;
                        this.gbBaudRate.Visible = true;
                        for (int i = 1; sameBaudRate && i < comGroup.Devices.Count; sameBaudRate &= comGroup.Devices[i - 1].BaudRate == comGroup.Devices[i].BaudRate, i++);
                        bool connected = false;
                        // True as soon as any device in the group is connected; the group's
                        // controls are enabled then.
                        for (int i = 0; !connected && i < comGroup.Devices.Count; connected |= comGroup.Devices[i].IsConnected, i++);

                        this.lBaudRateValue.Text = sameBaudRate ? comGroup.Devices[0].BaudRate.ToString() : "Не установлена";
                        this.cmbBaudRate.SelectedItem = sameBaudRate ? comGroup.Devices[0].BaudRate : cmbBaudRate.Items[0];
                        this.gbBaudRate.Enabled = connected;
                        this.gbAddress.Enabled = connected;
                    }
                }
                else if (level == 2)
                {
                    Enip device = this.GetDevice(node);
                    measurementDataArray = device.MeasurementDataArray;
                    this.UpdateConfigurationTab(device);
                }
            }

			this.DrawGraph(measurementDataArray);
		}

		/// <summary>
		/// Order matters: Enter or Escape during an edit ends it (Escape discards) before the later
		/// Enter branch could run the default action.
		/// </summary>
		private void treeView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F2)
			{
				this.RenameNode();
			}
			else if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) && this.treeView.SelectedNode.IsEditing)
			{
				this.treeView.SelectedNode.EndEdit(e.KeyCode == Keys.Escape);
			}
			else if (e.KeyCode == Keys.Delete)
			{
				this.RemoveNode();
			}
			else if (e.KeyCode == Keys.Return)
			{
				this.PerformDefaultNodeAction();
			}
			else if ((e.KeyCode == Keys.F) && (e.Control))
			{
				this.SearchDevices();
			}
		}

		private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Selection is set before the menu opens, since contextMenuStrip_Opening builds it
			// from the selected node.
			this.treeView.SelectedNode = e.Node;
			if (e.Button == MouseButtons.Right)
			{
				this.cmsTreeView.Show(Control.MousePosition);
			}
		}

		private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			this.treeView.SelectedNode = e.Node;
			if (e.Node.Level == 2)
			{
				this.PerformDefaultNodeAction();
			}
		}

		private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Cancels every edit unless RenameNode cleared the flag just before.
			e.CancelEdit = this.treeNodeLabelEditCancel;
		}

		/// <summary>
		/// Writes the new label to the model. For groups and devices the edit result is cancelled
		/// because node text is rebuilt with MakeNodeName; object labels are kept as typed. A null
		/// label means the edit was abandoned.
		/// </summary>
		private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (e.Label != null)
			{
				TreeNode node = this.treeView.SelectedNode;
				if (node.Level == 2)    // Device
				{
					Enip device = this.GetDevice(node);
					device.Name = e.Label;
					e.Node.Text = this.MakeNodeName(device);
					e.CancelEdit = true;

					int columnIndex = this.GetColumnIndex(device);
					if (columnIndex != -1)
					{
						this.dgvMeasurements.Columns[columnIndex].HeaderText = e.Label;
						this.dgvFirstHarmonics.Columns[columnIndex].HeaderText = e.Label;
						this.dgvDiscretes.Columns[columnIndex].HeaderText = e.Label;
					}
				}
				else if (node.Level == 1) // Group
				{
					this.GetGroup(node).Name = e.Label;
					e.Node.Text = this.MakeNodeName(this.GetGroup(node));
					e.CancelEdit = true;
				}
				else if (node.Level == 0) // ComObject
				{
					this.GetObject(node).Name = e.Label;
				}

				this.lName.Text = e.Label;
			}

			this.treeNodeLabelEditCancel = true;
		}

		private void treeView_DragEnter(object sender, DragEventArgs e)
		{
			fileDrop.OnDragEnter(e);
		}

		private void treeView_DragDrop(object sender, DragEventArgs e)
		{
			// FileName is set by fileDrop only for accepted files; anything else is ignored.
			if (!string.IsNullOrEmpty(fileDrop.FileName))
			{
				this.OpenFile(fileDrop.FileName);
			}
		}

		/// <summary>
		/// Rebuilds the tree or grid menu on every opening from the selected node, its level and
		/// device state; with no selection the menu does not open.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			ContextMenuStrip cms = sender as ContextMenuStrip;
			TreeNode selectedNode = this.treeView.SelectedNode;

			if (selectedNode == null)
			{
				e.Cancel = true;
				return;
			}

			cms.Items.Clear();

			if (cms == this.cmsTreeView)
			{
				bool foundFreePort;
				int level = selectedNode.Level;

				if (level == 0)
				{
					foundFreePort = false;
					foreach (ComGroup group in this.GetObject(selectedNode).Groups)
					{
						// Device search on an object is offered only when some serial group's port
						// is not being checked.
						if ((group.Protocol.ConnectionType == ConnectionType.Serial) && (!this.portsBeingChecked.Contains(group.PortName)))
						{
							foundFreePort = true;
							break;
						}
					}

					this.cmiDeviceSearch.Enabled = foundFreePort;
					this.cmsTreeView.Items.AddRange(new ToolStripItem[] { this.cmiAddGroup, new ToolStripSeparator(), this.cmiDeviceSearch, new ToolStripSeparator(), this.cmiRename, this.cmiRemoveNode });
				}
				else if (level == 1)
				{
					ComGroup group = this.GetGroup(selectedNode);
					this.cmiCheckConnection.Font = new Font(this.cmiCheckConnection.Font, FontStyle.Bold);
					// Checking a group needs at least one device and a port not already being
					// checked.
					this.cmiCheckConnection.Enabled = (group.Devices.Count > 0) && (!this.portsBeingChecked.Contains(group.PortName));
					this.cmiDeviceSearch.Enabled = group.Protocol.ConnectionType == ConnectionType.Serial;

					this.cmsTreeView.Items.AddRange(new ToolStripItem[] { this.cmiAddDevice, this.cmiDeviceSearch, new ToolStripSeparator(), this.cmiCheckConnection, new ToolStripSeparator(), this.cmiRename, this.cmiRemoveNode, new ToolStripSeparator(), this.cmiProperties });
				}
				else if (level == 2)
				{
					this.cmsTreeView.Items.AddRange(new ToolStripItem[] { this.cmiCheckConnection, new ToolStripSeparator(), this.cmiRename, this.cmiRemoveNode, new ToolStripSeparator(), this.cmiProperties });

					Enip device = this.GetDevice(selectedNode);
					if (device.IsConnected)
					{
						// GetData goes on top and a separator below CheckConnection. Each optional
						// item is then inserted at position 3, so later insertions appear above
						// earlier ones. WatchValuesChange ends up last in that block.
						this.cmsTreeView.Items.Insert(0, this.cmiGetData);
						this.cmsTreeView.Items.Insert(2, new ToolStripSeparator());
						this.cmsTreeView.Items.Insert(3, this.cmiWatchValuesChange);
						if (device.Parent.Protocol == FT3)
						{
							this.cmsTreeView.Items.Insert(3, this.cmiResetEnergyCounters);
						}
						if ((device.Parent.Protocol == FT3) && (device.Description.RealTimeClock))
						{				
							this.cmsTreeView.Items.Insert(3, this.cmiSetDateTime);
						}
						if ((device.Parent.Protocol == FT3) || (device.Parent.Protocol == Modbus))
						{
							this.cmsTreeView.Items.Insert(3, this.cmiDiscreteControl);
						}
						if ((device.Parent.Protocol == Modbus) && (device.Description.Model == EnipModel.Extended))
						{
							this.cmiFloatValues.Checked = device.FloatValues;
							this.cmsTreeView.Items.Insert(3, this.cmiFloatValues);
						}
						if (device.Parent.Protocol == Modbus)
						{
							this.cmsTreeView.Items.Insert(3, this.cmiStopPeriodicalModbus);
						}
						// Coefficients need firmware 5 or newer, or 4 or newer on FT3; e.g. FT3 at
						// version 4 qualifies, Modbus at version 4 does not.
						if ((device.Description.SoftVersion >= 5) || ((device.Parent.Protocol == FT3) && (device.Description.SoftVersion >= 4)))
						{
							this.cmsTreeView.Items.Insert(3, this.cmiWriteCoefficients);
						}
						this.cmiCheckConnection.Font = new Font(this.cmiCheckConnection.Font, FontStyle.Regular);
					}
					else
					{
						this.cmiCheckConnection.Font = new Font(this.cmiCheckConnection.Font, FontStyle.Bold);
					}

					// No connection check while polling, since CheckConnection would not reconnect
					// then.
					this.cmiCheckConnection.Enabled = !device.DataDemandInProgress;
					this.cmiGetData.Text = device.DataDemandInProgress ? "Остановить опрос" : "Начать опрос";
				}
			}
			else if (cms == this.cmsDataGridView)
			{
				Enip device = this.GetDevice(this.treeView.SelectedNode);
				this.cmiGetData.Text = device.DataDemandInProgress ? "Остановить опрос" : "Начать опрос";
				this.cmsDataGridView.Items.AddRange(
					new ToolStripItem[]
					{
						(device.IsConnected) ? this.cmiGetData : this.cmiCheckConnection,
						new ToolStripSeparator(),
						this.cmiProperties
					}
				);

				if ((device.Parent.Protocol == FT3) || (device.Parent.Protocol == Modbus))
				{
					this.cmsDataGridView.Items.Insert(1, this.cmiDiscreteControl);
				}
			}
		}

		private void cmiCheckConnection_Click(object sender, EventArgs e)
		{
			this.CheckConnection(this.treeView.SelectedNode);
		}

		private void cmiWriteCoefficients_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			// Repeats the menu's firmware test, then stops the group's polling so the dialog can
			// use the port.
			if ((device.Description.SoftVersion >= 5) || ((device.Parent.Protocol == FT3) && (device.Description.SoftVersion >= 4)))
			{
				this.StopDataDemand(device.Parent);
				CoefficientsDialog dialog = new CoefficientsDialog(device);

				dialog.ShowDialog();
			}
		}

		private void cmiFloatValues_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			device.FloatValues = !device.FloatValues;
		}

		private void cmiDeviceSearch_Click(object sender, EventArgs e)
		{
			this.SearchDevices();
		}

		private void cmiRename_Click(object sender, EventArgs e)
		{
			this.RenameNode();
		}

		/// <summary>
		/// Edits group or device properties. A group may keep its own port or take a free one. A
		/// device's new baud/address must not clash with another device; for non-serial groups the
		/// clash is searched in every group.
		/// </summary>
		private void cmiProperties_Click(object sender, EventArgs e)
		{
			TreeNode node = this.treeView.SelectedNode;

			if (node.Level == 1)
			{
				ComGroup group = this.GetGroup(node);

				string oldPort = group.PortName;
				this.UpdateUnusedPorts();
				if (group.Protocol.ConnectionType == ConnectionType.Serial)
				{
					// The group's current port is added back so the dialog can offer keeping it.
					this.unusedPorts.Add(oldPort);
					this.unusedPorts.Sort(EsSerialPort.ComparePortNames);
				}

				GroupPropertiesDialog dialog = new GroupPropertiesDialog(group, this.unusedPorts);
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					group.Name = dialog.GroupName;
					if (group.Protocol.ConnectionType == ConnectionType.Serial)
					{
						// Protocol and port are taken from the dialog only for serial groups; a
						// port change triggers a check of the whole group.
						group.Protocol = dialog.Protocol;
						group.PortName = dialog.PortName;
						if (oldPort != group.PortName)
						{
							this.CheckConnection(node);
						}
					}

					node.Text = MakeNodeName(group);
				}

				// Takes the group's port, new or kept, out of the free list again.
				if (group.Protocol.ConnectionType == ConnectionType.Serial)
				{
					unusedPorts.Remove(group.PortName);
				}

				this.ToggleToolStripButtons();
			}
			else if (node.Level == 2)
			{
				Enip device = this.GetDevice(node);
				ComGroup group = device.Parent;

				DevicePropertiesDialog dialog = new DevicePropertiesDialog(device);

				bool reconnect = false,
					 updateUI = false;
				
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					var tempConnection = new Connection(group.Protocol, dialog.BaudRate, dialog.Address);
					int connectionIndex = -1;

					if (group.Protocol.ConnectionType == ConnectionType.Serial)
					{
						connectionIndex = group.IndexOf(tempConnection);
					}
					else
					{
						foreach (var co in comTree.Objects)
						{
							if (connectionIndex != -1)
							{
								break;
							}

							foreach (var g in co.Groups)
							{
								connectionIndex = g.IndexOf(tempConnection);

								if (connectionIndex != -1)
								{
									group = g;
									break;
								}
							}
						}
					}

					// No clash, or the match is this very device, so the changes are applied.
					if ((connectionIndex == -1) || ((connectionIndex == device.Index) && (device.Parent == group)))
					{
						// A new baud rate or address means the device must be reached again; a new
						// name or other setting only needs the display refreshed.
						reconnect = device.BaudRate != tempConnection.BaudRate || device.Address != tempConnection.Address;
						updateUI = reconnect || device.Name != dialog.DeviceName || device.UserDefinedEthernetPorts != dialog.EthernetPorts || device.UserDefinedResolution != dialog.EnipResolution;
						device.Name = dialog.DeviceName;
						device.BaudRate = tempConnection.BaudRate;
						device.Address = tempConnection.Address;
						device.IPAddress = tempConnection.IPAddress;
						device.UserDefinedResolution = dialog.EnipResolution;
						device.UserDefinedEthernetPorts = dialog.EthernetPorts;
					}
					else
					{
						// A clash with another device selects that device, with a message unless
						// it is already selected.
						if (this.treeView.SelectedNode != this.GetNode(group).Nodes[connectionIndex])
						{
							Notifier.Show(Properties.Resources.DeviceAlreadyExists);
						}

						this.treeView.SelectedNode = this.GetNode(group).Nodes[connectionIndex];
					}

					if (updateUI)
					{
						node.Text = MakeNodeName(device);
						int columnIndex = GetColumnIndex(device);
						if (columnIndex != -1)
						{
							this.dgvMeasurements.Columns[columnIndex].HeaderText = device.Name;
							this.dgvFirstHarmonics.Columns[columnIndex].HeaderText = device.Name;
							this.dgvDiscretes.Columns[columnIndex].HeaderText = device.Name;
						}
						this.UpdateConfigurationTab(device);
					}

					if (reconnect)
					{
						this.CheckConnection(device);
					}
				}
			}

			this.treeView.Focus();
		}

		private void cmiDemandData_Click(object sender, EventArgs e)
		{
			this.DemandData(this.treeView.SelectedNode);
		}

		private void cmiResetEnergyCounters_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);

			if (device.Parent.Protocol == FT3)
			{
				device.ResetEnergyCounters();
			}
		}

		/// <summary>
		/// Opens the discrete control dialog with polling stopped. When opened from the grid menu
		/// on the discretes page with one cell selected, that row's discrete is preselected.
		/// Polling resumes after OK, or after Cancel if it was running before.
		/// </summary>
		private void cmiDiscreteControl_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);

			if ((device.Parent.Protocol == FT3) || (device.Parent.Protocol == Modbus))
			{
				bool dataDemandInProgress = device.DataDemandInProgress;
				int discreteIndex = 0;

				if (this.cmiDiscreteControl.Owner == this.cmsDataGridView && this.tabControl.SelectedTab == tpDiscretes && this.dgvDiscretes.SelectedCells.Count == 1)
				{
					discreteIndex = this.dgvDiscretes.SelectedCells[0].RowIndex;
				}

				this.StopDataDemand(device);
				SetDiscreteDialog dialog = new SetDiscreteDialog(device, discreteIndex);
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					this.tabControl.SelectedTab = this.tpDiscretes;
					this.DemandData(device);
				}
				else if (dataDemandInProgress)
				{
					this.DemandData(device);
				}
			}
		}

		private void cmiSetDateTime_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			this.StopDataDemand(device.Parent);
			SetDateTimeDialog dialog = new SetDateTimeDialog(device);

			dialog.ShowDialog();
		}

		/// <summary>
		/// Writes periodical Modbus settings with Enabled turned off, after stopping the group's
		/// polling.
		/// </summary>
		private void cmiStopPeriodicalModbus_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			// The device's own start and count are kept; disabled settings are written with a zero
			// interval.
			PeriodicalModbusSettings settings = device.ModbusAddressConfiguration != null ? device.ModbusAddressConfiguration.Periodical : new PeriodicalModbusSettings();
			settings.Enabled = false;
			this.StopDataDemand(device.Parent);
			try
			{
				device.WritePeriodicalModbusSettings(settings);
			}
			catch (UnauthorizedAccessException)
			{
				ConnectionErrorOccured(device, string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
			}
			catch (Exception)
			{
				ConnectionErrorOccured(device, Properties.Resources.PortException);
			}
		}

		/// <summary>
		/// The grid handler is detached while the dialog runs and attached again when it closes;
		/// the group's polling stays stopped.
		/// </summary>
		private void cmiWatchValuesChange_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			this.StopDataDemand(device.Parent);
			device.MeasurementDataReceived -= this.device_MeasurementDataReceived;
			WatchValuesChangeDialog dialog = new WatchValuesChangeDialog(device);

			dialog.ShowDialog();

			device.MeasurementDataReceived += this.device_MeasurementDataReceived;
		}

		/// <summary>
		/// After authorization, writes a new baud rate to the selected device if it differs and no
		/// other device in the group already uses that baud rate with the same address.
		/// </summary>
		private void btnApplyBaudRateToDevice_Click(object sender, EventArgs e)
		{
			if (!this.CanWriteLocal())
			{
				return;
			}

			Enip device = this.GetDevice(this.treeView.SelectedNode);

			int baudRate = (int)this.cmbBaudRate.SelectedItem;
			if (device.BaudRate != baudRate)
			{
				if (device.Parent.IndexOf(new Connection(device.Parent.Protocol, baudRate, device.Address)) == -1)
				{
					this.StopDataDemand(device.Parent);
					try
					{
						device.SetBaudRate(baudRate);
					}
					catch (UnauthorizedAccessException)
					{
						ConnectionErrorOccured(device, string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
					}
					catch (Exception)
					{
						ConnectionErrorOccured(device, Properties.Resources.PortException);
					}
				}
				else
				{
					Notifier.Show(Properties.Resources.DeviceAlreadyExists);
				}
			}
		}

		/// <summary>
		/// Writes one baud rate to every connected device of the group and counts those left
		/// unchanged. A device is skipped when another already uses the target pair, or when it is
		/// an Extended model outside FT3. Disconnected devices are ignored.
		/// </summary>
		private void btnApplyBaudRateToGroup_Click(object sender, EventArgs e)
		{
			if (!this.CanWriteLocal())
			{
				return;
			}

			int newBaudRate = (int)this.cmbBaudRate.SelectedItem;
			// Counts devices not switched; -1 marks a port error, after which the label is left as
			// it was.
			int emiss = 0,
				success = 0;

			TreeNode node = this.treeView.SelectedNode;
			ComGroup group = this.GetGroup(node);
			this.StopDataDemand(group);
			try
			{
				foreach (var device in group.Devices)
				{
					if (device.IsConnected)
					{
						if ((device.BaudRate != newBaudRate) && (group.IndexOf(new Connection(device.Parent.Protocol, newBaudRate, device.Address)) == -1))
						{
							if (group.Protocol == FT3 || (device.Description.Model != EnipModel.Extended))
							{
								device.SetBaudRate(newBaudRate);
								this.SetSearchImage(this.GetNode(device));
								success++;
							}
							else if (device.BaudRate != newBaudRate)
							{
								emiss++;
							}
						}
						else if (device.BaudRate != newBaudRate)
						{
							emiss++;
						}
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				ConnectionErrorOccured(null, string.Format(Properties.Resources.PortUnauthorizedAccess, group.PortName));
				emiss = -1;
			}
			catch (Exception)
			{
				ConnectionErrorOccured(null, Properties.Resources.PortException);
				emiss = -1;
			}

			// E.g. three connected devices with one Extended Modbus device skipped gives 1, so the
			// label shows "Не установлена" and the count is reported.
			if (emiss > 0)
			{
				this.lBaudRateValue.Text = "Не установлена";
				Notifier.Show(string.Format("Скорость не была установлена на {0} устройствах", emiss));
			}
			else if (emiss == 0)
			{
				this.lBaudRateValue.Text = newBaudRate.ToString();
			}
		}

		/// <summary>
		/// After authorization, writes a new address if it differs and the baud/address pair is
		/// free in the group; the address range 1..254 comes from nudAddress and fits the byte
		/// cast.
		/// </summary>
		private void btnApplyAddress_Click(object sender, EventArgs e)
		{
			if (!this.CanWriteLocal())
			{
				return;
			}

			Enip device = this.GetDevice(this.treeView.SelectedNode);
			byte address = (byte)this.nudAddress.Value;

			if (device.Address != address)
			{
				if (device.Parent.IndexOf(new Connection(device.Parent.Protocol, device.BaudRate, address)) == -1)
				{
					this.StopDataDemand(device.Parent);
					try
					{
						device.SetAddress(address);
					}
					catch (UnauthorizedAccessException)
					{
						ConnectionErrorOccured(device, string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
					}
					catch (Exception)
					{
						ConnectionErrorOccured(device, Properties.Resources.PortException);
					}
				}
				else
				{
					Notifier.Show(Properties.Resources.DeviceAlreadyExists);
				}
			}
		}

		/// <summary>
		/// Polling on the group stops before the user is asked, and stays stopped after "No". On
		/// success the device is removed through device_ProtocolChanged.
		/// </summary>
		private void btnToggleProtocol_Click(object sender, EventArgs e)
		{
			if (!this.CanWriteLocal())
			{
				return;
			}

			Enip device = this.GetDevice(this.treeView.SelectedNode);
			if (device != null)
			{
				this.StopDataDemand(device.Parent);
				if (MessageBox.Show("При смене протокола устройство будет удалено из дерева.\nВы уверены, что хотите произвести смену протокола?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					try
					{
						device.ToggleProtocol();
					}
					catch (UnauthorizedAccessException)
					{
						ConnectionErrorOccured(device, string.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
					}
					catch (Exception)
					{
						ConnectionErrorOccured(device, Properties.Resources.PortException);
					}
				}
			}
		}

		/// <summary>
		/// Stops polling on the first group whose port name matches the requested one, releasing
		/// that port for the extra-settings panel.
		/// </summary>
		private void pExtra_PortNeeded(object sender, StringEventArgs e)
		{
			bool found = false;
			foreach (ComObject comObject in this.comTree.Objects)
			{
				foreach (ComGroup group in comObject.Groups)
				{
					if (group.PortName == e.Value)
					{
						this.StopDataDemand(group);
						found = true;
						break;
					}
				}

				if (found)
				{
					break;
				}
			}
		}

		private void btnFT3Specials_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			this.StopDataDemand(device.Parent);
			FT3SpecialsDialog d = new FT3SpecialsDialog(device);
			d.ShowDialog();
		}

		private void btnPort2Protocol_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			this.StopDataDemand(device.Parent);
			Port2ProtocolDialog d = new Port2ProtocolDialog(device);
			d.ShowDialog();
		}

		private void btnConfigureModbus_Click(object sender, EventArgs e)
		{
			Enip device = this.GetDevice(this.treeView.SelectedNode);
			if (device != null)
			{
				this.StopDataDemand(device.Parent);
				ModbusConfigurationDialog d = new ModbusConfigurationDialog(device);
				d.ShowDialog();
			}
		}

		/// <summary>
		/// A left click on a device column header selects that device in the tree and moves focus
		/// there.
		/// </summary>
		private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.SelectNode(e.ColumnIndex, true);
			}
		}

		private void dataGridView_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			this.SelectNode(e.ColumnIndex, true);
			this.PerformDefaultNodeAction();
		}

		/// <summary>
		/// A right click leaves one selected cell, selects the column's device and opens the grid
		/// menu, except on the row-name column.
		/// </summary>
		private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DataGridView dgv = (DataGridView)sender;
				foreach (DataGridViewCell cell in dgv.SelectedCells)
				{
					cell.Selected = false;
				}
				if (e.RowIndex > -1)
				{
					dgv[e.ColumnIndex, e.RowIndex].Selected = true;
				}

				this.SelectNode(e.ColumnIndex, false);
				if (e.ColumnIndex != 0)
				{
					this.cmsDataGridView.Show(Control.MousePosition);
				}
			}
		}

		private void dataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			this.SelectNode(e.ColumnIndex, false);
		}

		/// <summary>
		/// Mirrors a column move to all three grids. Handlers are detached first, because each
		/// assignment raises the event again on the other grids.
		/// </summary>
		private void dataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
		{
			this.dgvMeasurements.ColumnDisplayIndexChanged -= dataGridView_ColumnDisplayIndexChanged;
			this.dgvFirstHarmonics.ColumnDisplayIndexChanged -= dataGridView_ColumnDisplayIndexChanged;
			this.dgvDiscretes.ColumnDisplayIndexChanged -= dataGridView_ColumnDisplayIndexChanged;

			this.dgvMeasurements.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;
			this.dgvFirstHarmonics.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;
			this.dgvDiscretes.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;

			this.dgvMeasurements.ColumnDisplayIndexChanged += dataGridView_ColumnDisplayIndexChanged;
			this.dgvFirstHarmonics.ColumnDisplayIndexChanged += dataGridView_ColumnDisplayIndexChanged;
			this.dgvDiscretes.ColumnDisplayIndexChanged += dataGridView_ColumnDisplayIndexChanged;
		}

		/// <summary>
		/// Same mirroring for widths, with handlers detached for the same reason.
		/// </summary>
		private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			this.dgvMeasurements.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
			this.dgvFirstHarmonics.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
			this.dgvDiscretes.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;

			this.dgvMeasurements.Columns[e.Column.Index].Width = e.Column.Width;
			this.dgvFirstHarmonics.Columns[e.Column.Index].Width = e.Column.Width;
			this.dgvDiscretes.Columns[e.Column.Index].Width = e.Column.Width;

			this.dgvMeasurements.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
			this.dgvFirstHarmonics.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
			this.dgvDiscretes.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
		}

		/// <summary>
		/// Stops every object's polling and detaches all device handlers, so no late event reaches
		/// a closing form. Then the project is autosaved and the old autosave file deleted.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			foreach (var obj in comTree.Objects)
			{
				this.StopDataDemand(obj);

				foreach (var grp in obj.Groups)
				{
					foreach (var dev in grp.Devices)
					{
						dev.Updated -= device_Updated;
						dev.Connected -= device_Updated;
						dev.ConnectionFailed -= device_Updated;
						dev.ProtocolChanged -= device_ProtocolChanged;
						dev.MeasurementDataReceived -= device_MeasurementDataReceived;
					}
				}
			}

			// Save current project to default XML file
			Serializer.Serialize(AutosavePath, this.comTree);

			// Remove old settings
			if (File.Exists(ObsoleteAutosavePath))
			{
				try
				{
					File.Delete(ObsoleteAutosavePath);
				}
				catch
				{}
			}
		}

		private void OpenFile(string fileName)
		{
			if (!this.Deserialize(fileName))
			{
				Notifier.Show(Properties.Resources.FileOpenFailed);
			}
			else
			{
				this.lStatus.Text = Properties.Resources.FileOpened;
			}
		}

		/// <summary>
		/// Loads a project into a new tree; the current one is disposed only after a successful
		/// load. Then free ports are recomputed, events subscribed for every device and the tree
		/// rebuilt. Returns false when nothing could be loaded.
		/// </summary>
		private bool Deserialize(string path)
		{
			ComTree newTree = Serializer.Deserialize<ComTree>(path);

			if (newTree == null)
			{
				return false;
			}

			this.comTree.Dispose();
			this.comTree = newTree;
			this.ResetUnusedPorts();
			foreach (ComObject comObject in this.comTree.Objects)
			{
				foreach (ComGroup comGroup in comObject.Groups)
				{
					if (comGroup.Protocol.ConnectionType == ConnectionType.Serial)
					{
						unusedPorts.Remove(comGroup.PortName);
					}

					foreach (Enip device in comGroup.Devices)
					{
						this.SubscribeToEvents(device);
					}
				}
			}
			
			this.SynchronizeTreeView();

			return true;
		}

		private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
		{
			if (!Serializer.Serialize(this.saveFileDialog.FileName, comTree))
			{
				Notifier.Show(Properties.Resources.FileSaveFailed);
			}
			else
			{
				this.lStatus.Text = Properties.Resources.FileSaved;
			}
		}

		/// <summary>
		/// Exceptions from loading are caught here and reported like a failed load.
		/// </summary>
		private void openFileDialog_FileOk(object sender, CancelEventArgs e)
		{
			try
			{
				OpenFile(this.openFileDialog.FileName);
			}
			catch
			{
				Notifier.Show(Properties.Resources.FileOpenFailed);
			}
		}

		private static Bitmap bmpCircleGreen = EnipConfigurator.Properties.Resources.CircleGreen;
		private static Bitmap bmpCircleRed = EnipConfigurator.Properties.Resources.CircleRed;
		private static Bitmap bmpCircleGray = EnipConfigurator.Properties.Resources.CircleGray;

		/// <summary>
		/// Without local write rights the user may authorize. Only an OK that still grants no
		/// rights shows a message, while a cancelled dialog returns false silently. The result is
		/// the current right after the dialog.
		/// </summary>
		private bool CanWriteLocal()
		{
			if (!Security.CanWriteLocal && new AuthorizationDialog().ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
			{
				Notifier.Show(Properties.Resources.AccessDeniedLocal);
			}
			return Security.CanWriteLocal;
		}

		/// <summary>
		/// Every message goes to the base form first, then to Hid, which receives the notifications
		/// registered in the constructor.
		/// </summary>
		protected override void WndProc(ref Message msg)
		{
			base.WndProc(ref msg);
			Hid.WndProc(ref msg);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
