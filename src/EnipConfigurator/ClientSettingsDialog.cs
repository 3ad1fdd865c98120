/*
 * Copies an ExtraSettings object's global bits, IEC 104 parameters, per-client bits, client IP
 * strings and ASDU addresses into working copies, shows them in the dialog's controls, and writes
 * control changes back into those copies from event handlers. Callers read the results through the
 * public properties. Per-client edits apply to every row selected in the client list; when the
 * selected clients disagree, the check boxes go indeterminate and the protocol box is cleared.
 * Handlers are detached while a client's values are loaded into the controls, so loading never
 * writes back into the arrays.
 */
using Ied.ExtraSettings;
using System;
using System.Windows.Forms;

namespace EnipConfigurator
{
	public partial class ClientSettingsDialog : Form
	{
		#region Fields

		private GlobalBitSettings globalBitSettings;
		private ClientBitSettings[] clientBitSettings;
		private Iec104Settings iec104Settings;
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientSettingsDialog));

		#endregion

		#region propeties

		/// <summary>
		/// One text address per client, indexed like clientBitSettings and like the rows of
		/// lbClientIP.
		/// </summary>
		private string[] ipAddresses;
		private byte[] asduAddresses;

		public GlobalBitSettings GlobalBitSettings { get { return globalBitSettings; } }
		public Iec104Settings Iec104Settings { get { return iec104Settings; } }
		public ClientBitSettings[] ClientBitSettings { get { return clientBitSettings; } }
		public string[] IPAddresses { get { return ipAddresses; } }
		public byte[] AsduAddresses { get { return asduAddresses; } }

		#endregion

		/// <summary>
		/// The combo's SelectedIndex is cast straight to EthernetProtocol and back, so the order
		/// here must match that enum's numeric values.
		/// </summary>
		private static string[] protocolNames = new [] { "МЭК 104", "Modbus TCP" };

		public ClientSettingsDialog(ExtraSettings extraSettings, int clientCount)
		{
			// Must run first: every control assigned below is created here.
			InitializeComponent();

			globalBitSettings = new GlobalBitSettings();
			iec104Settings = new Iec104Settings();
			// Values are copied into fresh objects, so edits in the dialog change these copies,
			// not the objects held by extraSettings.
			for (int i = 0; i < globalBitSettings.Length; i++)
			{
				globalBitSettings[i].Value = extraSettings.GlobalBitSettings[i].Value;
			}
			iec104Settings.TcpMtu = extraSettings.Iec104Settings.TcpMtu;
			iec104Settings.K = extraSettings.Iec104Settings.K;
			iec104Settings.W = extraSettings.Iec104Settings.W;
			iec104Settings.T1 = extraSettings.Iec104Settings.T1;
			iec104Settings.T2 = extraSettings.Iec104Settings.T2;
			iec104Settings.T3 = extraSettings.Iec104Settings.T3;

			clientBitSettings = new ClientBitSettings[extraSettings.ClientBitSettings.Count];
			for (int i = 0; i < clientBitSettings.Length; i++)
			{
				clientBitSettings[i] = new ClientBitSettings();
				for (int j = 0; j < clientBitSettings[i].Length; j++)
				{
					clientBitSettings[i][j].Value = extraSettings.ClientBitSettings[i][j].Value;
				}
				clientBitSettings[i].Protocol = extraSettings.ClientBitSettings[i].Protocol;

			}

			ipAddresses = new string[clientBitSettings.Length];
			asduAddresses = new byte[clientBitSettings.Length];
			// Client i reads ConnectionSettings[i + 2], e.g. client 0 uses entry 2. Every client
			// gets an IP string, but only the first clientCount are listed, so a list row index
			// equals its array index and later clients keep their loaded values unedited.
			for (int i = 0; i < clientBitSettings.Length; i++)
			{
				var connectionSetting = extraSettings.ConnectionSettings[i + 2];
				ipAddresses[i] = connectionSetting.ToString();
				if (i < clientCount)
				{
					lbClientIP.Items.Add(string.Format("Клиент {0}", connectionSetting.IniName));
				}
			}
			cmbProtocol.DataSource = protocolNames;
			// The first source lands from index 0 and the second from index 4. CopyTo throws if
			// either source does not fit into asduAddresses from its start index.
			extraSettings.ClientAsduAddresses.Value.CopyTo(asduAddresses, 0);
			extraSettings.ClientAsduAddressesCont.Value.CopyTo(asduAddresses, 4);

			rbUseLocalTime.Checked = globalBitSettings.UseLocalTime.Value;
			rbUseStandardTime.Checked = !globalBitSettings.UseLocalTime.Value;
			rbUseLocalTimeSynchronization.Checked = globalBitSettings.UseLocalTimeSynchronization.Value;
			rbUseStandardTimeSynchronization.Checked = !globalBitSettings.UseLocalTimeSynchronization.Value;
			chbEnableEthernetPortReservation.Checked = globalBitSettings.EnableEthernetPortReservation.Value;

			nudTcpMtu.Value = iec104Settings.TcpMtu;
			nudK.Value = iec104Settings.K;
			nudW.Value = iec104Settings.W;
			nudT1.Value = iec104Settings.T1;
			nudT2.Value = iec104Settings.T2;
			nudT3.Value = iec104Settings.T3;

			// Attached only after the initial values are set, so filling the controls above does
			// not trigger write-back; the designer already wires the two client check boxes.
			rbUseLocalTime.CheckedChanged += OnValueChanged;
			rbUseLocalTimeSynchronization.CheckedChanged += OnValueChanged;
			tbIPAddress.TextChanged += tbIPAddress_TextChanged;
			nudAsduAddress.ValueChanged += OnValueChanged;
			chbEnableEthernetPortReservation.CheckedChanged += OnValueChanged;
			nudTcpMtu.ValueChanged += OnValueChanged;
			nudK.ValueChanged += OnValueChanged;
			nudW.ValueChanged += OnValueChanged;
			nudT1.ValueChanged += OnValueChanged;
			nudT2.ValueChanged += OnValueChanged;
			nudT3.ValueChanged += OnValueChanged;
			lBroadcastIpAddress.DoubleClick += (sender, e) => tbIPAddress.IPAddress = System.Net.IPAddress.Broadcast;

			// Raises lbClientIP_SelectedIndexChanged, which loads client 0 into the per-client
			// controls; this needs at least one listed client.
			lbClientIP.SelectedIndex = 0;
		}

		private void lbClientIP_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With exactly one row selected, its IP, ASDU address and protocol are loaded with
			// their handlers detached; otherwise the IP box is disabled while the other fields
			// stay editable for the whole selection.
			if (lbClientIP.SelectedIndices.Count == 1)
			{
				tbIPAddress.Enabled = true;
				tbIPAddress.TextChanged -= tbIPAddress_TextChanged;
				nudAsduAddress.ValueChanged -= OnValueChanged;
				cmbProtocol.SelectedIndexChanged -= cmbProtocol_SelectedIndexChanged;
				tbIPAddress.Text = ipAddresses[lbClientIP.SelectedIndex];
				nudAsduAddress.Value = asduAddresses[lbClientIP.SelectedIndex];
				cmbProtocol.SelectedIndex = (int)clientBitSettings[lbClientIP.SelectedIndex].Protocol;
				tbIPAddress.TextChanged += tbIPAddress_TextChanged;
				nudAsduAddress.ValueChanged += OnValueChanged;
				cmbProtocol.SelectedIndexChanged += cmbProtocol_SelectedIndexChanged;
			}
			else
			{
				tbIPAddress.Enabled = false;
			}

			// With nothing selected, the per-client check boxes and protocol keep their current
			// display.
			if (lbClientIP.SelectedIndices.Count < 1)
				return;

			int firstIndex = lbClientIP.SelectedIndices[0];
			ClientBitSettings firstSettings = clientBitSettings[firstIndex];
			bool syncStatus = !firstSettings.DenySynchronization.Value;
			bool comandStatus = !firstSettings.DenyDiscreteControl.Value;
			EthernetProtocol ethProtocol = firstSettings.Protocol;
			bool sameSync = true;
			bool sameCommand = true;
			bool sameProtocol = true;

			// If clients 0 and 2 are selected and only 0 allows synchronization, sameSync becomes
			// false and the box shows Indeterminate.
			foreach (int selectedIndex in lbClientIP.SelectedIndices)
			{
				var itemSettings = clientBitSettings[selectedIndex];
				sameSync &= syncStatus == !itemSettings.DenySynchronization.Value;
				sameCommand &= comandStatus == !itemSettings.DenyDiscreteControl.Value;
				sameProtocol &= ethProtocol == itemSettings.Protocol;
			}

			chbAllowSynchronization.CheckedChanged -= OnValueChanged;
			chbAllowRemoteControl.CheckedChanged -= OnValueChanged;
			cmbProtocol.SelectedIndexChanged -= cmbProtocol_SelectedIndexChanged;
			chbAllowSynchronization.CheckState = sameSync ? (syncStatus ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
			chbAllowRemoteControl.CheckState = sameCommand ? (comandStatus ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
			// -1 clears the combo when the selected clients use different protocols.
			cmbProtocol.SelectedIndex = sameProtocol ? (int)ethProtocol : -1;
			chbAllowSynchronization.CheckedChanged += OnValueChanged;
			chbAllowRemoteControl.CheckedChanged += OnValueChanged;
			cmbProtocol.SelectedIndexChanged += cmbProtocol_SelectedIndexChanged;
			
		}

		/// <summary>
		/// Copies the box text to every selected client; the box is enabled only for a single
		/// selection.
		/// </summary>
		private void tbIPAddress_TextChanged(object sender, EventArgs e)
		{
			foreach (var ind in lbClientIP.SelectedIndices)
			{
				ipAddresses[(int) ind] = tbIPAddress.Text;
			}
		}

		/// <summary>
		/// Rebuilds all global and IEC 104 values from the controls on any change, whoever the
		/// sender. The casts fit because the designer limits K, W and T1–T3 to 1..255 and the MTU
		/// to 1..65535.
		/// </summary>
		private void OnValueChanged(object sender, EventArgs e)
		{
			globalBitSettings.UseLocalTime.Value = rbUseLocalTime.Checked;
			globalBitSettings.UseLocalTimeSynchronization.Value = rbUseLocalTimeSynchronization.Checked;
			globalBitSettings.EnableEthernetPortReservation.Value = chbEnableEthernetPortReservation.Checked;
			iec104Settings.TcpMtu = (ushort)nudTcpMtu.Value;
			iec104Settings.K = (byte)nudK.Value;
			iec104Settings.W = (byte)nudW.Value;
			iec104Settings.T1 = (byte)nudT1.Value;
			iec104Settings.T2 = (byte)nudT2.Value;
			iec104Settings.T3 = (byte)nudT3.Value;

			if (lbClientIP.SelectedIndices.Count < 1)
				return;
			foreach (int selecIndex in lbClientIP.SelectedIndices)
			{
				var settings = clientBitSettings[selecIndex];
				// Every selected client receives the same ASDU address when it is edited, so editing
				// it with several rows selected overwrites all of them; other edits leave it.
				if (sender == nudAsduAddress)
					asduAddresses[selecIndex] = (byte)nudAsduAddress.Value;
				// An indeterminate box means the selected clients differ, so each keeps its own
				// value until the box is set explicitly.
				if (chbAllowSynchronization.CheckState != CheckState.Indeterminate)
				{
					settings.DenySynchronization.Value = !chbAllowSynchronization.Checked;
				}
				if (chbAllowRemoteControl.CheckState != CheckState.Indeterminate)
				{
					settings.DenyDiscreteControl.Value = !chbAllowRemoteControl.Checked;
				}
			}
			
		}

		void cmbProtocol_SelectedIndexChanged(object sender, EventArgs e)
		{
			var protocol = (EthernetProtocol)cmbProtocol.SelectedIndex;
			// An index outside protocolNames, such as -1 when nothing is chosen, is stored as
			// Iec104 for every selected client.
			if (protocol < 0 || (int)protocol >= protocolNames.Length)
				protocol = EthernetProtocol.Iec104;
			foreach (int selecIndex in lbClientIP.SelectedIndices)
			{
				var settings = clientBitSettings[selecIndex];
				settings.Protocol = protocol;
			}
		}
	}
}
