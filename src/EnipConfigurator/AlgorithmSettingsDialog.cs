/*
 * Lets the user edit the exchange settings of each IEC 60870-5-104 client inside an ExtraSettings
 * object, and returns that object through the ExtraSettings property. On the first tab,
 * tvAlgorithms picks a client and a signal group. UpdateAfterAlgorithmNodeSelect then fills
 * dgvAlgorithms from GetSettingsByGroup, whose [block, row] array maps blocks 0–3 onto grid
 * columns 1–4, 5–8, 9–11 and 12–14. Cell edits return to the model through CellParsing,
 * CellValidated and UpdateAlgorithmSetting. On the second tab, UpdateListViews shows the
 * per-command bit settings in four list views. Most edits end in CheckAddressUniqueness, which
 * checks every client, enables or disables Save and recolours the grid; files load and save as
 * XML, INI or HEX.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ied;
using Ied.ExtraSettings;
using SolvoZa;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
    /// <summary>
    /// Представляет диалоговое окно для установки настроек алгоритмов обмена
    /// для МЭК 60870-5-104.
    /// </summary>
    public class AlgorithmSettingsDialog : Form
    {
        #region Fields

        /// <summary>
        /// Number of clients shown. Tree node i and ClientAlgorithmSettings[i] belong to the same
        /// client, and tvAlgorithms_AfterSelect uses this count to rebuild the copy source list.
        /// </summary>
        private int _clientCount;
        /// <summary>
        /// The single model every handler reads and writes; the ExtraSettings property hands this
        /// same reference back to the caller.
        /// </summary>
        private ExtraSettings _extraSettings;
        private OpenFileDialog openExtraSettingsDialog;
        private SaveFileDialog saveExtraSettingsDialog;
        private DataGridViewCellStyle disabledStyle;
        private DataGridViewCellStyle errorStyle;
        /// <summary>
        /// One cell style per measurement block, indexed 0 to 3. CreateColumns gives them to the
        /// columns, the constructor copies their colours to the legend panels, and ApplyStyles uses
        /// them again after recolouring.
        /// </summary>
        private DataGridViewCellStyle[] styles;
        /// <summary>
        /// Accepts dropped files with the three extensions that OpenFile(string) knows how to
        /// dispatch.
        /// </summary>
        private FileDrop fileDrop;
        private MessageBalloon balloon;

        #endregion

        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AlgorithmSettingsDialog"/>.
        /// </summary>
        /// <param name="extraSettings">Доп. настройки из файла конфигурации.</param>
        /// <param name="clientCount">Количество клиенских МЭК 60870-5-104 подключений.</param>
        public AlgorithmSettingsDialog(ExtraSettings extraSettings, int clientCount)
        {
            // Must run first, because every later line uses designer controls such as lHelp, the
            // colour panels and both tree views.
            InitializeComponent();

            _extraSettings = extraSettings;
            _clientCount = clientCount;
            openExtraSettingsDialog = new OpenFileDialog();
            saveExtraSettingsDialog = new SaveFileDialog();
            disabledStyle = new DataGridViewCellStyle();
            errorStyle = new DataGridViewCellStyle();
            // Four separate style objects, so each block's colour can be set on its own.
            styles = new DataGridViewCellStyle[] { new DataGridViewCellStyle(), new DataGridViewCellStyle(), new DataGridViewCellStyle(), new DataGridViewCellStyle() };

            // События
            openExtraSettingsDialog.FileOk += new CancelEventHandler(openExtraSettingsDialog_FileOk);
            // The dialogs only collect a path; the loading and saving themselves happen in these
            // FileOk handlers.
            saveExtraSettingsDialog.FileOk += new CancelEventHandler(saveExtraSettingsDialog_FileOk);

            // The order of the filter entries is part of the logic: FilterIndex 1, 2 and 3 mean
            // XML, INI and HEX, which is how both FileOk handlers and the FileType enum read them.
            openExtraSettingsDialog.Filter = "Документ XML (*.xml)|*.xml|Параметры конфигурации (*.ini)|*.ini|HEX-файл (*.hex)|*.hex";
            saveExtraSettingsDialog.Filter = openExtraSettingsDialog.Filter;

            balloon = new MessageBalloon(lHelp);
            // Uses the same three extensions as the filter, so a drop can only offer a file that
            // OpenFile(string) can handle.
            fileDrop = new FileDrop(new string[] { ".xml", ".ini", ".hex" });

            // Background for the cells of any block whose setting reports a duplicate address, as
            // applied in ApplyStyles.
            errorStyle.BackColor = Color.FromArgb(255, 210, 190);
            errorStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            disabledStyle.BackColor = Color.White;
            disabledStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // Each block colour is assigned to its grid style and to the matching legend panel in
            // one statement, so the legend beside the checkboxes always matches the columns.
            styles[0].BackColor = pColor1.BackColor = Color.FromArgb(255, 255, 209);
            styles[1].BackColor = pColor2.BackColor = Color.FromArgb(230, 255, 206);
            styles[2].BackColor = pColor3.BackColor = Color.FromArgb(229, 255, 250);
            styles[3].BackColor = pColor4.BackColor = Color.FromArgb(236, 222, 255);
            // The bright shades fill the narrow strips docked to the left inside each legend
            // panel.
            pBrightColor1.BackColor = Color.FromArgb(255, 255, 118);
            pBrightColor2.BackColor = Color.FromArgb(181, 255, 109);
            pBrightColor3.BackColor = Color.FromArgb(134, 255, 232);
            pBrightColor4.BackColor = Color.FromArgb(208, 174, 255);
            
            // Reference text for the ASDU type identifiers, opened from the help link.
            balloon.Text = "Для дискретных сигналов:\r\n1 - без метки времени\r\n30 - с меткой времени\r\n\r\nДля ТИ:\r\n11 - масштабируемое значение без метки времени\r\n13 - короткий формат значения с плавающей запятой без метки времени\r\n35 - масштабируемое значение с меткой времени 7 байт\r\n36 - короткий формат значения с плавающей запятой с меткой времени 7 байт\r\n\r\nДля ТИИ:\r\n15 - последовательность измеряемых величин без метки времени\r\n37 - последовательность измеряемых величин с меткой времени 7 байт";
            balloon.Title = "Типы кадров ASDU";
            balloon.TitleIcon = TooltipIcon.None;
            balloon.Align = BalloonAlignment.TopRight;
            balloon.MaximumWidth = 450;

            // Built only to read the names of bit settings 0 to 7, which label the command nodes
            // on the second tab.
            AlgorithmBitSettings abs = new AlgorithmBitSettings(AlgorithmGroup.None);
            // Each client gets one root node in each tree, added in client order, so a root's
            // Index is its client index everywhere in the handlers.
            for (int i = 0; i < clientCount; i++)
            {
                // Имя клиента
                ConnectionSetting cs = _extraSettings.ConnectionSettings[2 + i];
                ClientAlgorithmSettings cas = _extraSettings.ClientAlgorithmSettings[i];
                string text = "Клиент " + cas.Name;
                ClientTreeNode alNode = new ClientTreeNode(text, cs.ToString());

                // Общая настройка
                foreach (string name in AlgorithmSetting.AlgorithmGroupNames)
                {
                    alNode.Nodes.Add(name);
                }
                tvAlgorithms.Nodes.Add(alNode);

                // Команды 100 и 101
                TreeNode cmdNode = new ClientTreeNode(text, cs.ToString(), new TreeNode[] { new TreeNode("Команда 100"), new TreeNode("Команда 101") });
                // Bits 0 to 5 go under command 100 and bits 6 and 7 under command 101.
                // UpdateListViews and listView_ItemChecked add 6 back for command 101, so its
                // second child (Index 1) means bit 7.
                for (int j = 0; j < 6; j++)
                {
                    cmdNode.Nodes[0].Nodes.Add(abs[j].Name);
                }
                for (int j = 6; j < 8; j++)
                {
                    cmdNode.Nodes[1].Nodes.Add(abs[j].Name);
                }
                tvGroups.Nodes.Add(cmdNode);
            }
            // Indexes Nodes[0] directly, so at least one client is required; with clientCount 0
            // this line throws.
            tvAlgorithms.SelectedNode = tvAlgorithms.Nodes[0].Nodes[0];
            tvGroups.SelectedNode = tvGroups.Nodes[0].Nodes[0].Nodes[0];
            // Columns are added once for the dialog's lifetime; every column index used later in
            // this class refers to this layout.
            dgvAlgorithms.Columns.AddRange(CreateColumns());
            // A click on the help label only opens the balloon; btnASDUInfo_Click is the handler
            // that toggles it.
            lHelp.Click += delegate
            {
                balloon.Show();
            };

            // Registers lStatus with Notifier. FormClosing undoes this with Notifier.Reset, but
            // only when the close is not cancelled.
            Notifier.Set(lStatus);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Возвращает дополнительные настройки из файла конфигурации.
        /// </summary>
        public ExtraSettings ExtraSettings
        {
            get
            {
                return _extraSettings;
            }
        }

        #endregion

        #region Methods

        #region Form

        /// <summary>
        /// Builds the 15 grid columns. Column 0 holds the signal name. Blocks 1–4 and 5–8 each have
        /// enable, address, period and aperture; blocks 9–11 and 12–14 each have enable, address
        /// and period. Every index-based branch in this class depends on this order.
        /// </summary>
        private DataGridViewColumn[] CreateColumns()
        {
            DataGridViewTextBoxColumn colSignal = new DataGridViewTextBoxColumn();
            DataGridViewCheckBoxColumn colEnabled1 = new DataGridViewCheckBoxColumn();
            DataGridViewTextBoxColumn colAddress1 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colPeriod1 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colAperture1 = new DataGridViewTextBoxColumn();
            DataGridViewCheckBoxColumn colEnabled2 = new DataGridViewCheckBoxColumn();
            DataGridViewTextBoxColumn colAddress2 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colPeriod2 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colAperture2 = new DataGridViewTextBoxColumn();
            DataGridViewCheckBoxColumn colEnabled3 = new DataGridViewCheckBoxColumn();
            DataGridViewTextBoxColumn colAddress3 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colPeriod3 = new DataGridViewTextBoxColumn();
            DataGridViewCheckBoxColumn colEnabled4 = new DataGridViewCheckBoxColumn();
            DataGridViewTextBoxColumn colAddress4 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colPeriod4 = new DataGridViewTextBoxColumn();
            DataGridViewColumn[] columns = new DataGridViewColumn[] {
                colSignal,
                colEnabled1,
                colAddress1,
                colPeriod1,
                colAperture1,
                colEnabled2,
                colAddress2,
                colPeriod2,
                colAperture2,
                colEnabled3,
                colAddress3,
                colPeriod3,
                colEnabled4,
                colAddress4,
                colPeriod4 };

            // colSignal
            colSignal.HeaderText = "Параметр";

            // colEnabled1-4
            colEnabled1.HeaderText = "1";
            colEnabled2.HeaderText = "2";
            colEnabled3.HeaderText = "3";
            colEnabled4.HeaderText = "4";

            // colAddress1-4
            colAddress1.HeaderText = colAddress2.HeaderText = colAddress3.HeaderText = colAddress4.HeaderText = "Адрес";

            // colPeriod1,2
            colPeriod1.HeaderText = colPeriod2.HeaderText = "Период передачи, с";

            // colPeriod3,4
            colPeriod3.HeaderText = colPeriod4.HeaderText = "Период фиксации, c";

            // colAperture1,2
            colAperture1.HeaderText = colAperture2.HeaderText = "Апертура";

            // Only the name column is read-only as a whole. Other cells are locked one at a time
            // by PopulateAlgorithmDataGridView, UpdateAlgorithmSetting and SetColumnsState.
            colSignal.ReadOnly = true;
            colSignal.Width = 80;
            
            colEnabled1.Width = colEnabled2.Width = colEnabled3.Width = colEnabled4.Width = 24;
            colAddress1.Width = colAddress2.Width = colAddress3.Width = colAddress4.Width = 75;
            colPeriod1.Width = colPeriod2.Width = colPeriod3.Width = colPeriod4.Width = 90;
            colAperture1.Width = colAperture2.Width = 75;

            colSignal.ValueType = typeof(string);

            colEnabled1.ValueType = colEnabled2.ValueType = colEnabled3.ValueType = colEnabled4.ValueType = typeof(bool);
            // These ValueTypes become e.DesiredType in dataGridView_CellParsing, and they pick the
            // context menu text in dataGridView_CellMouseClick, so they drive both parsing and the
            // menu.
            colAddress1.ValueType = colAddress2.ValueType = colAddress3.ValueType = colAddress4.ValueType = typeof(ushort);
            colPeriod1.ValueType = colPeriod2.ValueType = colPeriod3.ValueType = colPeriod4.ValueType = typeof(float);
            colAperture1.ValueType = colAperture2.ValueType = typeof(float);

            // Запрет изменения ширины колонок флажков
            colEnabled1.Resizable = colEnabled2.Resizable = colEnabled3.Resizable = colEnabled4.Resizable = DataGridViewTriState.False;

            // All columns of a block share one style object, which ApplyStyles later uses again
            // per cell.
            colEnabled1.DefaultCellStyle = colAddress1.DefaultCellStyle = colPeriod1.DefaultCellStyle = colAperture1.DefaultCellStyle = styles[0];
            colEnabled2.DefaultCellStyle = colAddress2.DefaultCellStyle = colPeriod2.DefaultCellStyle = colAperture2.DefaultCellStyle = styles[1];
            colEnabled3.DefaultCellStyle = colAddress3.DefaultCellStyle = colPeriod3.DefaultCellStyle = styles[2];
            colEnabled4.DefaultCellStyle = colAddress4.DefaultCellStyle = colPeriod4.DefaultCellStyle = styles[3];

            foreach (DataGridViewColumn column in columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                // MinimumWidth is the smaller of the width and 50. The 24-pixel checkbox columns
                // keep 24, and the wider columns can shrink to 50.
                column.MinimumWidth = column.Width > 50 ? 50 : column.Width;
            }

            return columns;
        }

        /// <summary>
        /// Rebuilds the grid rows for the selected client and group from the model and sets which
        /// cells are read-only. CellValidated is detached while rows are filled and reattached
        /// after them, so filling cells does not feed values back through UpdateAlgorithmSetting.
        /// </summary>
        private void PopulateAlgorithmDataGridView()
        {
            dgvAlgorithms.CellValidated -= new DataGridViewCellEventHandler(dataGridView_CellValidated);
            dgvAlgorithms.Rows.Clear();
            TreeNode node = tvAlgorithms.SelectedNode;
            // A root node stands for the client's general view, mapped to AlgorithmGroup.None (all
            // groups). A child node's index is its group number, taken from AlgorithmGroupNames.
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;

            // A group index of -1 leaves the grid empty.
            if (groupIndex == -1)
            {
                return;
            }
            if (clientIndex != -1 && groupIndex != -1)
            {
                // The first dimension is the block (0 to 3) and the second is the row. A null
                // entry means the signal has no such block, so its cells stay empty.
                AlgorithmSetting[,] settings = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(groupIndex);

                for (int i = 0; i < settings.GetLength(1); i++)
                {
                    // Unset entries stay null; the loop below turns null cells into read-only
                    // cells.
                    object[] values = new object[dgvAlgorithms.ColumnCount];

                    if (settings[0, i] != null)
                    {
                        values[0] = settings[0, i].Name;
                        values[1] = settings[0, i].Enabled;
                        values[2] = settings[0, i].Address;
                        values[3] = settings[0, i].Period.ScaledValue;

                        // Discrete settings carry no aperture, so column 4 stays null for them and
                        // becomes read-only.
                        if (settings[0, i].AlgorithmGroup != AlgorithmGroup.Discrete)
                        {
                            values[4] = settings[0, i].Aperture.ScaledValue;
                        }
                    }

                    if (settings[1, i] != null)
                    {
                        values[5] = settings[1, i].Enabled;
                        values[6] = settings[1, i].Address;
                        values[7] = settings[1, i].Period.ScaledValue;
                        values[8] = settings[1, i].Aperture.ScaledValue;
                    }

                    if (settings[2, i] != null)
                    {
                        values[9] = settings[2, i].Enabled;
                        values[10] = settings[2, i].Address;
                        values[11] = settings[2, i].Period.ScaledValue;
                    }

                    if (settings[3, i] != null)
                    {
                        values[12] = settings[3, i].Enabled;
                        values[13] = settings[3, i].Address;
                        values[14] = settings[3, i].Period.ScaledValue;
                    }

                    int row = dgvAlgorithms.Rows.Add(values);
                    for (int j = 0; j < dgvAlgorithms.ColumnCount; j++)
                    {
                        DataGridViewCell cell = dgvAlgorithms[j, row];
                        // A cell is locked when it has no value, or when it is an aperture cell
                        // (column 4 or 8) holding 0.
                        if (dgvAlgorithms[j, row].Value == null || ((j == 4 || j == 8) && (float)cell.Value == 0))
                        {
                            cell.ReadOnly = true;
                        }
                        else if (cell.ValueType == typeof(bool))
                        {
                            // The bound counts the rest of the checkbox's block: column 1 gives
                            // 5-1=4, so n=1..3 covers columns 2–4. Column 5 covers 6–8, column 9
                            // gives 12-9=3 and covers 10–11, and column 12 covers 13–14. Later
                            // columns run after this in the j loop, so an empty or zero-aperture
                            // cell ends up locked even when its block is enabled.
                            for (int n = 1; n < (j < 9 ? (j < 5 ? 5 - j : 4) : (j < 12 ? 12 - j : 15 - j)); n++)
                            {
                                dgvAlgorithms[j + n, row].ReadOnly = !(bool)cell.Value;
                            }
                        }
                    }
                }
            }
            dgvAlgorithms.CellValidated += new DataGridViewCellEventHandler(dataGridView_CellValidated);
        }

        /// <summary>
        /// Writes one edited cell back into the matching AlgorithmSetting. The column range picks
        /// the block and the position inside it picks the field. Toggling an enable box also locks
        /// or unlocks the rest of that block, and for the fast and slow blocks it reloads the
        /// summary checkboxes, because one signal can make them mixed. It ends with
        /// CheckAddressUniqueness, which also restyles the grid.
        /// </summary>
        private void UpdateAlgorithmSetting(int columnIndex, int rowIndex)
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;

            if (groupIndex == -1)
            {
                return;
            }
            AlgorithmGroup group = (AlgorithmGroup)groupIndex;   

            ClientAlgorithmSettings cas = _extraSettings.ClientAlgorithmSettings[clientIndex];
            AlgorithmSetting[,] settings = cas.GetSettingsByGroup(groupIndex);
            // An empty cell writes nothing, but uniqueness is still checked below.
            object value = dgvAlgorithms[columnIndex, rowIndex].Value;

            if (value != null)
            {
                if (columnIndex == 1 && settings[0, rowIndex] != null)
                {
                    settings[0, rowIndex].Enabled = (bool)value;
                    // The group-wide states are recomputed from the model after the single change
                    // and cast directly to CheckState.
                    chbTypeFast.CheckState = (CheckState)cas.GetSettingsState(group, MeasurementType.Fast);
                    chbTypeFastAperture.CheckState = (CheckState)cas.GetApertureState(group, MeasurementType.Fast);
                    // i = 1..3 covers the address, period and aperture cells of block 0.
                    for (int i = 1; i < 4; i++)
                    {
                        dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                    }
                }
                else if (columnIndex == 2 && settings[0, rowIndex] != null)
                {
                    settings[0, rowIndex].Address = (ushort)value;
                }
                else if (columnIndex == 3 && settings[0, rowIndex] != null)
                {
                    settings[0, rowIndex].Period.ScaledValue = (float)value;
                }
                else if (columnIndex == 4 && settings[0, rowIndex] != null)
                {
                    settings[0, rowIndex].Aperture.ScaledValue = (float)value;
                }
                else if (columnIndex == 5 && settings[1, rowIndex] != null)
                {
                    settings[1, rowIndex].Enabled = (bool)value;
                    chbTypeSlow.CheckState = (CheckState)cas.GetSettingsState(group, MeasurementType.Slow);
                    chbTypeSlowAperture.CheckState = (CheckState)cas.GetApertureState(group, MeasurementType.Slow);
                    for (int i = 1; i < 4; i++)
                    {
                        dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                    }
                }
                else if (columnIndex == 6 && settings[1, rowIndex] != null)
                {
                    settings[1, rowIndex].Address = (ushort)value;
                }
                else if (columnIndex == 7 && settings[1, rowIndex] != null)
                {
                    settings[1, rowIndex].Period.ScaledValue = (float)value;
                }
                else if (columnIndex == 8 && settings[1, rowIndex] != null)
                {
                    settings[1, rowIndex].Aperture.ScaledValue = (float)value;
                }
                else if (columnIndex == 9 && settings[2, rowIndex] != null)
                {
                    settings[2, rowIndex].Enabled = (bool)value;
                    // Fixed blocks have only address and period after the checkbox, so i runs
                    // 1..2.
                    for (int i = 1; i < 3; i++)
                    {
                        dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                    }
                }
                else if (columnIndex == 10 && settings[2, rowIndex] != null)
                {
                    settings[2, rowIndex].Address = (ushort)value;
                }
                else if (columnIndex == 11 && settings[2, rowIndex] != null)
                {
                    settings[2, rowIndex].Period.ScaledValue = (float)value;
                }
                else if (columnIndex == 12 && settings[3, rowIndex] != null)
                {
                    settings[3, rowIndex].Enabled = (bool)value;
                    for (int i = 1; i < 3; i++)
                    {
                        dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                    }
                }
                else if (columnIndex == 13 && settings[3, rowIndex] != null)
                {
                    settings[3, rowIndex].Address = (ushort)value;
                }
                else if (columnIndex == 14 && settings[3, rowIndex] != null)
                {
                    settings[3, rowIndex].Period.ScaledValue = (float)value;
                }
            }
            CheckAddressUniqueness();
        }

        /// <summary>
        /// Clamps a typed value to the largest allowed value and snaps it to the step of the target
        /// field. With multiplier 0.01 the top is 655.35, and 1.234 becomes 1.234/0.01 = 123.4,
        /// rounded to 123, giving 1.23. Math.Round on a double rounds halves to even, and the final
        /// rounding to 3 decimals removes noise left by the multiplication.
        /// </summary>
        private float MakeValidValue(double value, int columnIndex, int rowIndex)
        {
            float multiplier = GetMultiplier(columnIndex, rowIndex);
            // The top is 65535 steps, the range of a 16-bit count at this multiplier.
            float maxValue = 65535 * multiplier;

            if (value > maxValue)
            {
                value = maxValue;
            }

            float rValue = (float)Math.Round(multiplier * Math.Round(value / multiplier), 3);

            // Если значение апертуры становится равным нулю при округлении, устанавливается шаг
            if (rValue == 0 && (columnIndex == 4 || columnIndex == 8))
            {
                // For example, aperture 0.004 with step 0.01 gives 0.4, which rounds to 0, so one
                // step (0.01) is returned.
                return multiplier;
            }
            else
            {
                return rValue;
            }
        }

        /// <summary>
        /// Returns the step of the period or aperture behind a float cell, read from the model. A
        /// group index of -1 gives 1; columns with no mapping here give 0.01.
        /// </summary>
        private float GetMultiplier(int columnIndex, int rowIndex)
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;
            if (groupIndex == -1)
            {
                return 1;
            }
            AlgorithmSetting[,] settings = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(groupIndex);

            if (columnIndex == 3)
            {
                return settings[0, rowIndex].Period.Multiplier;
            }
            if (columnIndex == 4)
            {
                return settings[0, rowIndex].Aperture.Multiplier;
            }
            if (columnIndex == 7)
            {
                return settings[1, rowIndex].Period.Multiplier;
            }
            if (columnIndex == 8)
            {
                return settings[1, rowIndex].Aperture.Multiplier;
            }
            if (columnIndex == 11)
            {
                return settings[2, rowIndex].Period.Multiplier;
            }
            if (columnIndex == 14)
            {
                return settings[3, rowIndex].Period.Multiplier;
            }
            return 0.01f;
        }

        /// <summary>
        /// Checks every client's addresses. The loop condition stops at the first client that
        /// fails. The result enables or disables the Save menu item and sets the status text, then
        /// ApplyStyles recolours the visible grid.
        /// </summary>
        private void CheckAddressUniqueness()
        {
            bool result = true;

            for (int i = 0; result && i < _extraSettings.ClientAlgorithmSettings.Count; i++)
            {
                result &= _extraSettings.ClientAlgorithmSettings[i].CheckAddressUniqueness();
            }
            miSave.Enabled = result;

            if (!result)
            {
                lStatus.Text = "Ошибка: адреса не уникальны";
                lStatus.Image = Resources.Exclamation;
            }
            else
            {
                lStatus.Text = string.Empty;
                lStatus.Image = null;
            }

            ApplyStyles();
        }

        /// <summary>
        /// Recolours every row block by block. A setting with a non-unique address gets errorStyle,
        /// any other setting gets its block style, and blocks with no setting get the grid default.
        /// In block 0, cells without a value also keep the default, which covers the aperture of a
        /// discrete signal.
        /// </summary>
        private void ApplyStyles()
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;
            if (groupIndex == -1)
            {
                return;
            }
            if (clientIndex != -1 && groupIndex != -1)
            {
                AlgorithmSetting[,] settings = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(groupIndex);

                for (int i = 0; i < settings.GetLength(1); i++)
                {
                    // The grid's DefaultCellStyle, which the designer sets to a white background.
                    DataGridViewCellStyle def = dgvAlgorithms.DefaultCellStyle;
                    // j steps 0 to 3 alongside the blocks and selects styles[j].
                    int j = 0;

                    if (settings[0, i] != null)
                    {
                        for (int n = 1; n < 5; n++)
                        {
                            dgvAlgorithms[n, i].Style = dgvAlgorithms[n, i].Value != null ? (!settings[0, i].IsAddressUnique ? errorStyle : styles[j]) : def;
                        }
                    }
                    else
                    {
                        for (int n = 1; n < 5; n++)
                        {
                            dgvAlgorithms[n, i].Style = def;
                        }
                    }
                    j++;

                    if (settings[1, i] != null)
                    {
                        for (int n = 5; n < 9; n++)
                        {
                            dgvAlgorithms[n, i].Style = !settings[1, i].IsAddressUnique ? errorStyle : styles[j];
                        }
                    }
                    else
                    {
                        for (int n = 5; n < 9; n++)
                        {
                            dgvAlgorithms[n, i].Style = def;
                        }
                    }
                    j++;

                    if (settings[2, i] != null)
                    {
                        for (int n = 9; n < 12; n++)
                        {
                            dgvAlgorithms[n, i].Style = !settings[2, i].IsAddressUnique ? errorStyle : styles[j];
                        }
                    }
                    else
                    {
                        for (int n = 9; n < 12; n++)
                        {
                            dgvAlgorithms[n, i].Style = def;
                        }
                    }
                    j++;

                    if (settings[3, i] != null)
                    {
                        for (int n = 12; n < 15; n++)
                        {
                            dgvAlgorithms[n, i].Style = !settings[3, i].IsAddressUnique ? errorStyle : styles[j];
                        }
                    }
                    else
                    {
                        for (int n = 12; n < 15; n++)
                        {
                            dgvAlgorithms[n, i].Style = def;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the whole first tab for a new tree selection. The steps run in order: value
        /// format, column visibility, grid rows, summary checkbox states, checkbox enabling, and
        /// uniqueness colouring. The enabling step reads chbTypeFast.Checked and
        /// chbTypeSlow.Checked, so it must follow UpdateCheckBoxesState.
        /// </summary>
        private void UpdateAfterAlgorithmNodeSelect()
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            // AlgorithmGroup.None again stands for the client's general view.
            int nodeIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;

            // Setting the radio button can run rbFloat_CheckedChanged through rbShort, which
            // writes the same value back into UseFloat.
            rbFloat.Checked = _extraSettings.ClientAlgorithmSettings[clientIndex].UseFloat;
            rbShort.Checked = !rbFloat.Checked;

            dgvAlgorithms.CellValidated -= new DataGridViewCellEventHandler(dataGridView_CellValidated);
            dgvAlgorithms.Rows.Clear();

            // This return comes before SuspendLayout, so the Suspend/ResumeLayout pair below stays
            // balanced.
            if (nodeIndex == -1)
            {
                return;
            }

            SuspendLayout();

            AlgorithmGroup group = (AlgorithmGroup)nodeIndex;
            // This is true for groups other than Energy and Discrete, which have slow types.
            // Columns 5 to 8 and 12 to 14 are shown only then.
            bool hasSlowTypes = group != AlgorithmGroup.Energy && group != AlgorithmGroup.Discrete;
            bool isNotDiscrete = group != AlgorithmGroup.Discrete;
            bool isNone = group == AlgorithmGroup.None;

            SetColumnVisibility(new int[] { 5, 6, 7, 8, 12, 13, 14 }, hasSlowTypes);
            // Column 4 is the fast aperture and is hidden for discrete signals. The slow aperture,
            // column 8, is already handled by the set above.
            SetColumnVisibility(new int[] { 4 }, isNotDiscrete);

            PopulateAlgorithmDataGridView();
            UpdateCheckBoxesState();

            // The aperture and time-stamp boxes are usable only while fast measurements are on and
            // a specific group is shown; the aperture box also excludes discrete signals.
            chbTypeFastAperture.Enabled = chbTypeFast.Checked & isNotDiscrete && !isNone;
            chbTypeFastTimeStamp.Enabled = chbTypeFast.Checked && !isNone;
            chbTypeSlow.Enabled = hasSlowTypes;
            chbTypeFixedSlow.Enabled = hasSlowTypes;
            pColor2.Visible = hasSlowTypes;
            pColor4.Visible = hasSlowTypes;
            chbTypeSlowAperture.Enabled = hasSlowTypes && chbTypeSlow.Checked && !isNone;
            // The slow time-stamp box is enabled under exactly the same conditions as the slow
            // aperture box.
            chbTypeSlowTimeStamp.Enabled = chbTypeSlowAperture.Enabled;
            
            CheckAddressUniqueness();
            ResumeLayout(true);
        }

        /// <summary>
        /// Loads the eight summary checkboxes from the model for the selected client and group.
        /// Their CheckedChanged handler is detached while the states are set; otherwise each load
        /// would call CheckedChanged and write the states back through SetSettingsState.
        /// </summary>
        private void UpdateCheckBoxesState()
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;

            if (clientIndex != -1 && groupIndex != -1)
            {
                ClientAlgorithmSettings cas = _extraSettings.ClientAlgorithmSettings[clientIndex];
                AlgorithmGroup group = (AlgorithmGroup)groupIndex;

                chbTypeFast.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeFastAperture.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeFastTimeStamp.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeSlow.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeSlowAperture.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeSlowTimeStamp.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeFixedFast.CheckedChanged -= new EventHandler(CheckedChanged);
                chbTypeFixedSlow.CheckedChanged -= new EventHandler(CheckedChanged);

                // Model states are cast straight to CheckState here and back to
                // SettingsEnabledState in CheckedChanged, so the two enums must use the same
                // numeric values.
                chbTypeFast.CheckState = (CheckState)cas.GetSettingsState(group, MeasurementType.Fast);
                chbTypeFastAperture.CheckState = (CheckState)cas.GetApertureState(group, MeasurementType.Fast);
                chbTypeFastTimeStamp.CheckState = (CheckState)cas.GetTimeStampState(group, MeasurementType.Fast);
                chbTypeSlow.CheckState = (CheckState)cas.GetSettingsState(group, MeasurementType.Slow);
                chbTypeSlowAperture.CheckState = (CheckState)cas.GetApertureState(group, MeasurementType.Slow);
                chbTypeSlowTimeStamp.CheckState = (CheckState)cas.GetTimeStampState(group, MeasurementType.Slow);
                chbTypeFixedFast.CheckState = (CheckState)cas.GetSettingsState(group, MeasurementType.FixedFast);
                chbTypeFixedSlow.CheckState = (CheckState)cas.GetSettingsState(group, MeasurementType.FixedSlow);

                chbTypeFast.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeFastAperture.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeFastTimeStamp.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeSlow.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeSlowAperture.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeSlowTimeStamp.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeFixedFast.CheckedChanged += new EventHandler(CheckedChanged);
                chbTypeFixedSlow.CheckedChanged += new EventHandler(CheckedChanged);
            }
        }

        /// <summary>
        /// Pushes a summary checkbox state onto grid columns. Checked or Unchecked writes the state
        /// into every non-empty checkbox cell and sets a whole-column ReadOnly on value columns.
        /// Indeterminate instead recomputes each cell's lock from its own row's enable box. Indexes
        /// of -1 or past the last column are skipped.
        /// </summary>
        private void SetColumnsState(int[] indexes, CheckState checkState)
        {
            bool state = checkState != CheckState.Unchecked;

            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i] != -1 && indexes[i] < dgvAlgorithms.ColumnCount)
                {
                    if (checkState != CheckState.Indeterminate)
                    {
                        if (dgvAlgorithms.Columns[indexes[i]].ValueType == typeof(bool))
                        {
                            for (int j = 0; j < dgvAlgorithms.RowCount; j++)
                            {
                                if (dgvAlgorithms[indexes[i], j].Value != null)
                                {
                                    dgvAlgorithms[indexes[i], j].Value = state;
                                }
                            }
                        }
                        else
                        {
                            dgvAlgorithms.Columns[indexes[i]].ReadOnly = !state;
                        }
                    }
                    else
                    {
                        // In the mixed state, each row's value cells follow that row's checkbox:
                        // columns 2–4 follow 1, 6–8 follow 5, 10–11 follow 9, and 13–14 follow 12.
                        for (int j = 0; j < dgvAlgorithms.RowCount; j++)
                        {
                            for (int k = 1; k < 4; k++)
                            {
                                if (dgvAlgorithms[1 + k, j].Value != null)
                                {
                                    dgvAlgorithms[1 + k, j].ReadOnly = !(bool)dgvAlgorithms[1, j].Value;
                                }
                                if (dgvAlgorithms[5 + k, j].Value != null)
                                {
                                    dgvAlgorithms[5 + k, j].ReadOnly = !(bool)dgvAlgorithms[5, j].Value;
                                }
                            }
                            for (int k = 1; k < 3; k++)
                            {
                                if (dgvAlgorithms[9 + k, j].Value != null)
                                {
                                    dgvAlgorithms[9 + k, j].ReadOnly = !(bool)dgvAlgorithms[9, j].Value;
                                }
                                if (dgvAlgorithms[12 + k, j].Value != null)
                                {
                                    dgvAlgorithms[12 + k, j].ReadOnly = !(bool)dgvAlgorithms[12, j].Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the listed columns, skipping -1 and indexes past the last column.
        /// </summary>
        private void SetColumnVisibility(int[] indexes, bool visible)
        {
            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i] != -1 && indexes[i] < dgvAlgorithms.ColumnCount)
                {
                    dgvAlgorithms.Columns[indexes[i]].Visible = visible;
                }
            }
        }

        #region Menu: File

        private void miOpen_Click(object sender, System.EventArgs e)
        {
            openExtraSettingsDialog.ShowDialog();
        }

        private void miSave_Click(object sender, System.EventArgs e)
        {
            saveExtraSettingsDialog.ShowDialog();
        }

        /// <summary>
        /// RestoreDefaults is asked only after a Yes, and then the view moves back to the first
        /// client's first group.
        /// </summary>
        private void miDefault_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Вы уверены, что хотите восстановить настройку по умолчанию? При этом все изменения будут потеряны", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                _extraSettings.RestoreDefaults(true);
                CheckAddressUniqueness();

                // Selecting a node that is already selected raises no AfterSelect, so the refresh
                // is called by hand in that case; otherwise the selection change triggers it.
                if (tvAlgorithms.SelectedNode == tvAlgorithms.Nodes[0].Nodes[0])
                {
                    UpdateAfterAlgorithmNodeSelect();
                }
                else
                {
                    tvAlgorithms.SelectedNode = tvAlgorithms.Nodes[0].Nodes[0];
                }
            }
        }

        private void miRestoreAddresses_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Вы уверены, что хотите восстановить настройку адресов по умолчанию?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                RestoreAddresses();
            }
        }

        /// <summary>
        /// Shared by the menu item and by FormClosing. Restores default addresses in the model,
        /// then redraws status and grid.
        /// </summary>
        private void RestoreAddresses()
        {
            _extraSettings.RestoreAddresses();
            CheckAddressUniqueness();
            UpdateAfterAlgorithmNodeSelect();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Algorithm TAB: DataGridView

        /// <summary>
        /// Commits a checkbox click at once instead of when the cell is left, so CellParsing runs
        /// with a bool and the model follows every click.
        /// </summary>
        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvAlgorithms.IsCurrentCellDirty && dgvAlgorithms.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
            {
                dgvAlgorithms.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
            }
        }

        /// <summary>
        /// Converts typed text into the cell's type. Bool values coming from the immediate commit
        /// go straight to the model and the summary checkboxes; that path leaves ParsingApplied
        /// unset, so the grid still runs its own conversion.
        /// </summary>
        private void dataGridView_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            if (e.DesiredType == typeof(bool))
            {
                dgvAlgorithms[e.ColumnIndex, e.RowIndex].Value = e.Value;
                UpdateAlgorithmSetting(e.ColumnIndex, e.RowIndex);
                UpdateCheckBoxesState();
                return;
            }

            // The previous value is kept so a failed address parse can restore it.
            object value = dgvAlgorithms[e.ColumnIndex, e.RowIndex].Value;
            string text = e.Value.ToString();
            text = TextParser.RemoveNonDigits(text, e.DesiredType);

            if (text.Length > 0)
            {
                if (e.DesiredType == typeof(float))
                {
                    // For a float, the period or aperture is clamped and snapped: typing 700 where
                    // the step is 0.01 stores 655.35.
                    e.Value = MakeValidValue(double.Parse(text), e.ColumnIndex, e.RowIndex);
                    e.ParsingApplied = true;
                }
                else if (e.DesiredType == typeof(ushort))
                {
                    try
                    {
                        // A number above 65535, such as 70000, throws here; the user sees a
                        // message and the old address stays.
                        e.Value = ushort.Parse(text);
                    }
                    catch
                    {
                        Notifier.Show("Недопустимое значение");
                        e.Value = value;
                    }
                    e.ParsingApplied = true;
                }
            }
            else
            {
                if (e.DesiredType == typeof(float))
                {
                    // Empty input sets an aperture to one step and any other float to 0, and an
                    // empty address becomes 0.
                    e.Value = e.ColumnIndex == 4 || e.ColumnIndex == 8 ? GetMultiplier(e.ColumnIndex, e.RowIndex) : 0F;
                }
                else if (e.DesiredType == typeof(ushort))
                {
                    e.Value = (ushort)0;
                }
                e.ParsingApplied = true;
            }
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Подавление обработки ошибок DataGridView
        }

        /// <summary>
        /// Checkbox cells are skipped here because their changes already reach the model from
        /// CellParsing or CheckMultipleCells.
        /// </summary>
        private void dataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (((DataGridView)sender)[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell))
            {
                UpdateAlgorithmSetting(e.ColumnIndex, e.RowIndex);
            }
        }

        /// <summary>
        /// Right-click handling for the grid. The selection is narrowed to the clicked column: if
        /// the clicked cell was already selected, the other selected cells in that column stay
        /// selected, otherwise only the clicked cell remains. Value cells then open the context
        /// menu, and checkbox cells toggle every selected cell.
        /// </summary>
        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                DataGridView dataGridView = sender as DataGridView;
                DataGridViewCell cell = dataGridView[e.ColumnIndex, e.RowIndex];

                foreach (DataGridViewCell item in dataGridView.SelectedCells)
                {
                    item.Selected = cell.Selected && item.ColumnIndex == e.ColumnIndex;
                }
                cell.Selected = true;

                if (cell.ValueType == typeof(float))
                {
                    cmiSetValues.Text = "Установить значение...";
                }
                else if (cell.ValueType == typeof(ushort))
                {
                    cmiSetValues.Text = "Изменить адреса...";
                }

                // Column 0 holds names and never gets a menu or a toggle.
                if (e.ColumnIndex > 0)
                {
                    if (cell.ValueType == typeof(float) || cell.ValueType == typeof(ushort))
                    {
                        cmiSetValues.Enabled = !cell.ReadOnly;
                        // The menu is rebuilt with just these two items, so cmiNotAvailable is
                        // dropped from it. The set-value item is disabled on a locked cell.
                        algorithmContextMenuStrip.Items.Clear();
                        algorithmContextMenuStrip.Items.Add(cmiSetValues);
                        algorithmContextMenuStrip.Items.Add(cmiGroups);
                        algorithmContextMenuStrip.Show(MousePosition);
                    }
                    else if (cell.ValueType == typeof(bool) && cell.Value != null)
                    {
                        CheckMultipleCells(dataGridView, cell);
                    }
                }
            }
        }

        private void dgvAlgorithms_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            NotifyReadonlyCell(dgvAlgorithms[e.ColumnIndex, e.RowIndex]);
        }

        /// <summary>
        /// Any key pressed without Ctrl, Shift or Alt on a locked current cell shows the warning.
        /// </summary>
        private void dgvAlgorithms_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None)
            {
                NotifyReadonlyCell(dgvAlgorithms.CurrentCell);
            }
        }

        /// <summary>
        /// The space key narrows the selection the same way as a right click, then toggles the
        /// selected checkboxes in that column.
        /// </summary>
        private void dataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                DataGridView dataGridView = sender as DataGridView;
                DataGridViewCell cell = dataGridView.CurrentCell;

                foreach (DataGridViewCell item in dataGridView.SelectedCells)
                {
                    item.Selected = cell.Selected && item.ColumnIndex == cell.ColumnIndex;
                }
                cell.Selected = true;

                if (cell.ColumnIndex > 0)
                {
                    CheckMultipleCells(dataGridView, cell);
                }
            }
        }

        /// <summary>
        /// Sets every selected, non-empty checkbox in the current cell's column to the opposite of
        /// the current cell's value, writing each row to the model. For example, if the current
        /// cell is checked, all selected cells become unchecked.
        /// </summary>
        private void CheckMultipleCells(DataGridView dataGridView, DataGridViewCell currentCell)
        {
            if (currentCell.ValueType == typeof(bool) && currentCell.Value != null)
            {
                bool value = !(bool)currentCell.Value;

                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    DataGridViewCell cell = dataGridView[currentCell.ColumnIndex, i];
                    if (cell.Selected && cell.Value != null)
                    {
                        cell.Value = value;
                        UpdateAlgorithmSetting(currentCell.ColumnIndex, i);
                    }
                }
                dataGridView.EndEdit();
            }
        }

        private static void NotifyReadonlyCell(DataGridViewCell cell)
        {
            if (cell.ReadOnly)
            {
                Notifier.Show("Нельзя изменить значение отключенного параметра");
            }
        }

        /// <summary>
        /// Applies one value to the selected cells of a single column; the right-click handler has
        /// already narrowed the selection, so columnIndex holds for every selected cell. The
        /// dialog's starting value is taken from the topmost selected cell.
        /// </summary>
        private void cmiSetValues_Click(object sender, EventArgs e)
        {
            object val = null;
            int columnIndex = dgvAlgorithms.SelectedCells[0].ColumnIndex;

            for (int i = 0; i < dgvAlgorithms.RowCount && val == null; i++)
            {
                if (dgvAlgorithms[columnIndex, i].Selected)
                {
                    val = dgvAlgorithms[columnIndex, i].Value;
                }
            }

            if (val != null)
            {
                SetValueDialog d = new SetValueDialog(dgvAlgorithms.SelectedCells.Count, dgvAlgorithms.Columns[columnIndex].ValueType, val);

                if (DialogResult.OK == d.ShowDialog())
                {
                    if (d.ValueType == typeof(ushort))
                    {
                        ushort index = (ushort)d.Value;
                        // Addresses are numbered upward from top to bottom, skipping locked cells.
                        // For example, start 100 over three rows gives 100, 101 and 102. Numbering
                        // stops once the counter reaches 65535, so that value is never assigned.
                        for (int i = 0; i < dgvAlgorithms.RowCount && index < 65535; i++)
                        {
                            if (dgvAlgorithms[columnIndex, i].Selected && !dgvAlgorithms[columnIndex, i].ReadOnly)
                            {
                                dgvAlgorithms[columnIndex, i].Value = index++;
                                UpdateAlgorithmSetting(columnIndex, i);
                            }
                        }
                        CheckAddressUniqueness();
                    }
                    else if (d.ValueType == typeof(float))
                    {
                        foreach (DataGridViewCell cell in dgvAlgorithms.SelectedCells)
                        {
                            if (!cell.ReadOnly)
                            {
                                // Each cell is snapped with its own row's step, so one entered
                                // value can land differently on rows whose multipliers differ.
                                cell.Value = MakeValidValue((float)d.Value, cell.ColumnIndex, cell.RowIndex);
                                UpdateAlgorithmSetting(columnIndex, cell.RowIndex);
                            }
                        }
                    }
                }
                d.Dispose();
            }
        }

        /// <summary>
        /// Opens the poll-group dialog for the settings in the clicked block on the selected rows.
        /// Each of the 8 bits is then set on all of them, except bits the dialog leaves
        /// indeterminate, which keep each setting's own value. The second tab's lists are refreshed
        /// afterwards.
        /// </summary>
        private void cmiGroups_Click(object sender, EventArgs e)
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;
            int columnIndex = dgvAlgorithms.SelectedCells[0].ColumnIndex;
            AlgorithmSetting[,] settings = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(groupIndex);
            // Maps the column to its block: below 5 is 0, below 9 is 1, below 12 is 2, and the
            // rest is 3. For example, column 10 gives 2.
            int index = columnIndex < 5 ? 0 : columnIndex < 9 ? 1 : columnIndex < 12 ? 2 : 3;
            AlgorithmSetting[] selectedSettings = new AlgorithmSetting[dgvAlgorithms.SelectedCells.Count];

            for (int i = 0, j = 0; i < dgvAlgorithms.RowCount && j < selectedSettings.Length; i++)
            {
                if (dgvAlgorithms[columnIndex, i].Selected)
                {
                    selectedSettings[j++] = settings[index, i];
                }
            }
            // Empty cells of a block have no setting and are left out.
            selectedSettings = Array.FindAll(selectedSettings, setting => setting != null);
            if (selectedSettings.Length == 0) { return; }

            AlgorithmGroupsDialog d = new AlgorithmGroupsDialog(selectedSettings);
            if (d.ShowDialog() == DialogResult.OK)
            {
                foreach (AlgorithmSetting setting in selectedSettings)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (d.CheckStateArray[i] != CheckState.Indeterminate)
                        {
                            setting.BitSettings[i].Value = d.CheckStateArray[i] == CheckState.Checked ? true : false;
                        }
                    }
                }
                UpdateListViews();
            }
            d.Dispose();
        }

        #endregion

        /// <summary>
        /// Copies every setting of another client onto the selected client, matched by index:
        /// enable, address, format, time stamp, period, aperture and all 8 bits. Both tabs are then
        /// refreshed.
        /// </summary>
        private void btnApplySettings_Click(object sender, EventArgs e)
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            // The combo lists the other clients in order with the current one left out, so indexes
            // at or past the current client shift by one. For example, with 3 clients and client 1
            // selected, the combo holds clients 0 and 2, and SelectedIndex 1 means client 2.
            int sourceClientIndex = cmbClientToCopy.SelectedIndex < clientIndex ? cmbClientToCopy.SelectedIndex : cmbClientToCopy.SelectedIndex + 1;

            ClientAlgorithmSettings targetCas = _extraSettings.ClientAlgorithmSettings[clientIndex];
            ClientAlgorithmSettings sourceCas = _extraSettings.ClientAlgorithmSettings[sourceClientIndex];

            for (int i = 0; i < targetCas.Length; i++)
            {
                targetCas[i].Enabled = sourceCas[i].Enabled;
                targetCas[i].Address = sourceCas[i].Address;
                targetCas[i].UseFloat = sourceCas[i].UseFloat;
                targetCas[i].TimeStamp = sourceCas[i].TimeStamp;
                targetCas[i].Period.ScaledValue = sourceCas[i].Period.ScaledValue;
                targetCas[i].Aperture.Enabled = sourceCas[i].Aperture.Enabled;
                targetCas[i].Aperture.ScaledValue = sourceCas[i].Aperture.ScaledValue;
                for (int j = 0; j < 8; j++)
                {
                    targetCas[i].BitSettings[j].Value = sourceCas[i].BitSettings[j].Value;
                }
            }
            UpdateAfterAlgorithmNodeSelect();
            UpdateListViews();
        }

        /// <summary>
        /// Shared handler for the eight summary checkboxes. It chooses the grid columns and the
        /// model call from the sender, updates the model first, and then passes the columns to
        /// SetColumnsState. Aperture toggles also rebuild the grid from the model, so the aperture
        /// cells show the new state.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            int groupIndex = node.Level == 0 ? (int)AlgorithmGroup.None : node.Index;

            CheckBox chb = sender as CheckBox;
            ClientAlgorithmSettings cas = _extraSettings.ClientAlgorithmSettings[clientIndex];
            AlgorithmGroup group = (AlgorithmGroup)groupIndex;

            if (chb != null)
            {
                int[] indexes = new int[0];

                if (chb == chbTypeFast)
                {
                    // Column 4 is included only while the aperture box is checked; otherwise -1 is
                    // passed, which SetColumnsState skips, so aperture cells are not unlocked.
                    indexes = new int[] { 1, 2, 3, chbTypeFastAperture.Checked ? 4 : -1 };
                    chbTypeFastAperture.Enabled = chb.Checked && (group != AlgorithmGroup.Discrete && group != AlgorithmGroup.None);
                    chbTypeFastTimeStamp.Enabled = chbTypeFast.Checked && (group != AlgorithmGroup.Energy && group != AlgorithmGroup.None);
                    cas.SetSettingsState(group, MeasurementType.Fast, (SettingsEnabledState)chb.CheckState);
                }
                else if (chb == chbTypeFastAperture)
                {
                    indexes = new int[] { 4 };
                    cas.SetApertureState(group, MeasurementType.Fast, (SettingsEnabledState)chb.CheckState);
                    PopulateAlgorithmDataGridView();
                }
                else if (chb == chbTypeFastTimeStamp)
                {
                    cas.SetTimeStampState(group, MeasurementType.Fast, (SettingsEnabledState)chb.CheckState);
                }
                else if (chb == chbTypeSlow)
                {
                    indexes = new int[] { 5, 6, 7, chbTypeSlowAperture.Checked ? 8 : -1 };
                    // The slow aperture and time-stamp boxes are enabled together, and only when
                    // slow measurements are on and the group is not Discrete, Energy or the
                    // general view.
                    chbTypeSlowAperture.Enabled = chbTypeSlowTimeStamp.Enabled = chb.Checked && (group != AlgorithmGroup.Discrete && group != AlgorithmGroup.Energy && group != AlgorithmGroup.None);
                    cas.SetSettingsState(group, MeasurementType.Slow, (SettingsEnabledState)chb.CheckState);
                }
                else if (chb == chbTypeSlowAperture)
                {
                    indexes = new int[] { 8 };
                    cas.SetApertureState(group, MeasurementType.Slow, (SettingsEnabledState)chb.CheckState);
                    PopulateAlgorithmDataGridView();
                }
                else if (chb == chbTypeSlowTimeStamp)
                {
                    cas.SetTimeStampState(group, MeasurementType.Slow, (SettingsEnabledState)chb.CheckState);
                }
                else if (chb == chbTypeFixedFast)
                {
                    indexes = new int[] { 9, 10, 11 };
                    cas.SetSettingsState(group, MeasurementType.FixedFast, (SettingsEnabledState)chb.CheckState);
                }
                else if (chb == chbTypeFixedSlow)
                {
                    indexes = new int[] { 12, 13, 14 };
                    cas.SetSettingsState(group, MeasurementType.FixedSlow, (SettingsEnabledState)chb.CheckState);
                }
                SetColumnsState(indexes, chb.CheckState);

                // Необходимо при изменении апертуры или отправлении
                CheckAddressUniqueness();
            }
        }

        /// <summary>
        /// Wired to rbShort in the designer, but it always reads rbFloat, so the stored flag is
        /// right whichever button changed.
        /// </summary>
        private void rbFloat_CheckedChanged(object sender, EventArgs e)
        {
            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;
            _extraSettings.ClientAlgorithmSettings[clientIndex].UseFloat = rbFloat.Checked;           
        }

        /// <summary>
        /// Toggles the ASDU help balloon.
        /// </summary>
        private void btnASDUInfo_Click(object sender, EventArgs e)
        {
            if (!balloon.Visible)
            {
                balloon.Show();
            }
            else
            {
                balloon.Hide();
            }
        }
        #endregion

        #region Menu: File

        /// <summary>
        /// Chooses the reader from the file extension. An extension other than the three listed
        /// does nothing.
        /// </summary>
        private void OpenFile(string fileName)
        {
            switch (Path.GetExtension(fileName))
            {
                case ".xml":
                    OpenFile(fileName, FileType.Xml);
                    break;
                case ".hex":
                    OpenFile(fileName, FileType.Hex);
                    break;
                case ".ini":
                    OpenFile(fileName, FileType.Ini);
                    break;
            }
        }

        /// <summary>
        /// Reads a settings file into a new ExtraSettings and, only after the user confirms, copies
        /// it into the current model. XML failures come back as null and INI/HEX failures as
        /// exceptions; both end with a message and leave the model unchanged.
        /// </summary>
        private void OpenFile(string fileName, FileType fileType)
        {
            ExtraSettings newSettings = null;

            if (fileType == FileType.Xml)
            {
                newSettings = Serializer.Deserialize<ExtraSettings>(fileName);
                if (newSettings == null)
                {
                    Notifier.Show(Resources.ResourceManager.GetString("FileOpenFailed"));
                    return;
                }
            }
            else
            {
                HexIniConverter converter = new HexIniConverter();
                try
                {
                    switch (fileType)
                    {
                        case FileType.Ini:
                            newSettings = converter.ReadIniFile(fileName);
                            break;
                        case FileType.Hex:
                            newSettings = converter.ReadHexFile(fileName);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Notifier.Show(ex.Message);
                    return;
                }
            }

            // Yes keeps the Ethernet and Modbus settings by passing true to CopyFrom, No passes
            // false, and Cancel drops the file that was already read.
            DialogResult dialogResult = MessageBox.Show("Оставить без изменений настройку Ethernet и Modbus подключений?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            if (dialogResult == DialogResult.Cancel) { return; }

            _extraSettings.CopyFrom(newSettings, dialogResult == DialogResult.Yes);

            // The refresh follows the same pattern as miDefault_Click, and the path through
            // UpdateAfterAlgorithmNodeSelect also re-checks address uniqueness.
            if (tvAlgorithms.SelectedNode == tvAlgorithms.Nodes[0].Nodes[0])
            {
                UpdateAfterAlgorithmNodeSelect();
            }
            else
            {
                tvAlgorithms.SelectedNode = tvAlgorithms.Nodes[0].Nodes[0];
            }
        }

        private void openExtraSettingsDialog_FileOk(object sender, CancelEventArgs e)
        {
            // FilterIndex 1, 2 and 3 cast to Xml, Ini and Hex because FileType starts with None at
            // 0. The save dialog then offers the same format next time.
            OpenFile(openExtraSettingsDialog.FileName, (FileType)openExtraSettingsDialog.FilterIndex);
            saveExtraSettingsDialog.FilterIndex = openExtraSettingsDialog.FilterIndex;
        }

        private void saveExtraSettingsDialog_FileOk(object sender, CancelEventArgs e)
        {
            // FilterIndex 1 saves XML through Serializer; 2 and 3 save INI and HEX through
            // HexIniConverter built from the current model.
            if (saveExtraSettingsDialog.FilterIndex == 1)
            {
                if (!Serializer.Serialize(saveExtraSettingsDialog.FileName, _extraSettings))
                {
                    Notifier.Show(Resources.ResourceManager.GetString("FileSaveFailed"));
                    return;
                }
            }
            else
            {
                HexIniConverter converter = new HexIniConverter(_extraSettings);
                try
                {
                    if (saveExtraSettingsDialog.FilterIndex == 2)
                    {
                        converter.WriteIniFile(saveExtraSettingsDialog.FileName);
                    }
                    else if (saveExtraSettingsDialog.FilterIndex == 3)
                    {
                        converter.WriteHexFile(saveExtraSettingsDialog.FileName);
                    }
                }
                catch (Exception ex)
                {
                    Notifier.Show(ex.Message);
                    return;
                }
            }
            
            // Reached only after a successful save. Clears the file name and mirrors the format to
            // the open dialog, falling back to the first filter for any index above 3.
            saveExtraSettingsDialog.FileName = String.Empty;
            openExtraSettingsDialog.FilterIndex = saveExtraSettingsDialog.FilterIndex <= 3 ? saveExtraSettingsDialog.FilterIndex : 1;
        }

        #endregion

        #region Extra Actions

        private void AlgorithmSettingsDialog_DragEnter(object sender, DragEventArgs e)
        {
            fileDrop.OnDragEnter(e);
        }

        private void AlgorithmSettingsDialog_DragDrop(object sender, DragEventArgs e)
        {
            // The file name is read from fileDrop after DragEnter has run; a null or empty name
            // opens nothing.
            if (!String.IsNullOrEmpty(fileDrop.FileName))
            {
                OpenFile(fileDrop.FileName);
            }
        }

        /// <summary>
        /// Yes closes with DialogResult OK, but only if every client's addresses are unique.
        /// Otherwise the user either restores default addresses, after which the close goes on with
        /// OK, or the close is cancelled. No closes with Cancel, and dismissing the question keeps
        /// the dialog open. Notifier is reset only when the form actually closes.
        /// </summary>
        private void AlgorithmSettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Сохранить изменения настройки алгоритмов МЭК 104?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (dialogResult == DialogResult.Yes)
            {
                DialogResult = DialogResult.OK;
                bool result = true;

                // Same check as CheckAddressUniqueness, run without touching the status bar or
                // styles.
                for (int i = 0; result && i < _extraSettings.ClientAlgorithmSettings.Count; i++)
                {
                    result &= _extraSettings.ClientAlgorithmSettings[i].CheckAddressUniqueness();
                }
                if (!result)
                {
                    if (DialogResult.Yes == MessageBox.Show("Вы не можете применить настройку, если адреса параметров не уникальны.\nХотите восстановить адреса по умолчанию и закрыть редактор?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        RestoreAddresses();
                    }
                    else
                    {
                        // Отменяет закрытие формы
                        e.Cancel = true;
                    }
                }
            }
            else if (dialogResult == DialogResult.No)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                Notifier.Reset();
            }
        }

        /// <summary>
        /// Fills the four list views of the second tab for one command bit of one client. Whatever
        /// level is selected in tvGroups is resolved to a bit node first. Command 100 lists every
        /// non-Energy setting and command 101 only Energy ones, each placed by its MeasurementType.
        /// The ItemChecked handlers are detached while items are added, so adding already-checked
        /// items does not write back into the model.
        /// </summary>
        private void UpdateListViews()
        {
            TreeNode node = tvGroups.SelectedNode;
            lvFast.Clear();
            lvSlow.Clear();
            lvFixedFast.Clear();
            lvFixedSlow.Clear();

            // A client root resolves to the first bit under command 100, and a command node
            // resolves to its own first bit.
            if (node.Level == 0)
            {
                node = node.Nodes[0].Nodes[0]; // Команда 100
            }
            else if (node.Level == 1)
            {
                node = node.Nodes[0];
            }

            bool isCommand100 = node.Parent.Index == 0;
            bool isCommand101 = node.Parent.Index == 1;
            int clientIndex = node.Parent.Parent.Index;
            // Command 101 children start at bit 6, so their Index is offset by 6.
            int bitIndex = node.Index + (isCommand101 ? 6 : 0);

            ClientAlgorithmSettings cas = _extraSettings.ClientAlgorithmSettings[clientIndex];

            // The designer starts this container hidden; it becomes visible on the first fill.
            scFastSlow.Visible = true;

            // Command 101 hides the slow half of the lists.
            scFastSlow.Panel2Collapsed = isCommand101;

            lvFast.BeginUpdate();
            lvSlow.BeginUpdate();
            lvFixedFast.BeginUpdate();
            lvFixedSlow.BeginUpdate();
            lvFast.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);
            lvSlow.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedFast.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedSlow.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);

            for (int i = 0; i < cas.Length; i++)
            {
                AlgorithmSetting current = cas[i];
                if (current != null && ((isCommand100 && current.AlgorithmGroup != AlgorithmGroup.Energy) || (isCommand101 && current.AlgorithmGroup == AlgorithmGroup.Energy)))
                {
                    // The second column holds the setting's index in the client's list;
                    // listView_ItemChecked parses it to find the setting again.
                    ListViewItem lvi = new ListViewItem(new string[] { current.Name, i.ToString() });
                    lvi.Checked = current.BitSettings[bitIndex].Value;
                    // Disabled settings are still listed but greyed.
                    lvi.ForeColor = current.Enabled ? SystemColors.WindowText : SystemColors.ControlDark;

                    switch (current.MeasurementType)
                    {
                        case MeasurementType.Fast:
                            lvFast.Items.Add(lvi);
                            break;
                        case MeasurementType.Slow:
                            lvSlow.Items.Add(lvi);
                            break;
                        case MeasurementType.FixedFast:
                            lvFixedFast.Items.Add(lvi);
                            break;
                        case MeasurementType.FixedSlow:
                            lvFixedSlow.Items.Add(lvi);
                            break;
                    }
                }
            }

            lvFast.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvSlow.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedFast.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedSlow.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvFast.EndUpdate();
            lvSlow.EndUpdate();
            lvFixedFast.EndUpdate();
            lvFixedSlow.EndUpdate();
        }

        private void tvGroups_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateListViews();
        }

        /// <summary>
        /// Writes a checked or unchecked item back to its bit. The node is resolved the same way as
        /// in UpdateListViews, so the same bit and client are used; for example, command 101's
        /// second child means bit 7.
        /// </summary>
        private void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            TreeNode node = tvGroups.SelectedNode;

            if (node.Level == 0)
            {
                node = node.Nodes[0].Nodes[0];
            }
            else if (node.Level == 1)
            {
                node = node.Nodes[0];
            }

            bool isCommand101 = node.Parent.Index == 1;
            int clientIndex = node.Parent.Parent.Index;
            int bitIndex = node.Index + (isCommand101 ? 6 : 0);
            int index = int.Parse(e.Item.SubItems[1].Text);

            _extraSettings.ClientAlgorithmSettings[clientIndex][index].BitSettings[bitIndex].Value = e.Item.Checked;
        }

        /// <summary>
        /// Refreshes the grid, then rebuilds the copy-source combo with the names of the other
        /// clients in order, matching the index shift in btnApplySettings_Click.
        /// </summary>
        private void tvAlgorithms_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateAfterAlgorithmNodeSelect();

            TreeNode node = tvAlgorithms.SelectedNode;
            int clientIndex = node.Level == 0 ? node.Index : node.Parent.Index;

            cmbClientToCopy.Items.Clear();
            for (int i = 0; i < _clientCount; i++)
            {
                if (i != clientIndex)
                {
                    cmbClientToCopy.Items.Add(_extraSettings.ClientAlgorithmSettings[i].Name);
                }
            }
            cmbClientToCopy.SelectedIndex = 0;
        }

        /// <summary>
        /// Keeps the focused item in step with the selected one.
        /// </summary>
        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            e.Item.Focused = e.Item.Selected;
        }

        /// <summary>
        /// Clears the selection when focus leaves the list.
        /// </summary>
        private void listView_Leave(object sender, System.EventArgs e)
        {
            ((ListView)sender).SelectedItems.Clear();
        }

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Tab page 1 holds the command lists. They are refreshed on entry because edits on the
            // first tab can change which settings are enabled.
            if (e.TabPageIndex == 1)
            {
                UpdateListViews();
            }
        }

        private void lHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        #endregion

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private EsDataGridView dgvAlgorithms;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox chbTypeSlowAperture;
        private System.Windows.Forms.CheckBox chbTypeFastAperture;
        private System.Windows.Forms.CheckBox chbTypeFixedSlow;
        private System.Windows.Forms.CheckBox chbTypeFixedFast;
        private System.Windows.Forms.CheckBox chbTypeSlow;
        private System.Windows.Forms.CheckBox chbTypeFast;
        private System.Windows.Forms.RadioButton rbFloat;
        private System.Windows.Forms.RadioButton rbShort;
        private System.Windows.Forms.ContextMenuStrip algorithmContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem cmiSetValues;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miFile;
        private System.Windows.Forms.ToolStripMenuItem miOpen;
        private System.Windows.Forms.ToolStripMenuItem miSave;
        private System.Windows.Forms.ToolStripMenuItem miDefault;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Exit;
        private System.Windows.Forms.ComboBox cmbClientToCopy;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnApplySettings;
        private System.Windows.Forms.ToolStripMenuItem miRestoreAddresses;
        private System.Windows.Forms.ToolStripMenuItem miRestore;
        private System.Windows.Forms.CheckBox chbTypeFastTimeStamp;
        private System.Windows.Forms.CheckBox chbTypeSlowTimeStamp;
        private System.Windows.Forms.ToolStripMenuItem cmiGroups;
        private System.Windows.Forms.ToolStripMenuItem cmiNotAvailable;
        private System.Windows.Forms.Panel pColor1;
        private System.Windows.Forms.Panel pColor4;
        private System.Windows.Forms.Panel pColor3;
        private System.Windows.Forms.Panel pColor2;
        private System.Windows.Forms.Panel pBrightColor1;
        private System.Windows.Forms.Panel pBrightColor4;
        private System.Windows.Forms.Panel pBrightColor3;
        private System.Windows.Forms.Panel pBrightColor2;
        private EsTabControl tabControl;
        private System.Windows.Forms.TabPage tpAlgorithms;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.SplitContainer scMain;
        private ClientTreeView tvGroups;
        private System.Windows.Forms.SplitContainer scFastSlow;
        private System.Windows.Forms.SplitContainer scFast;
        private EsListView lvFast;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private EsListView lvFixedFast;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.SplitContainer scSlow;
        private EsListView lvSlow;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private EsListView lvFixedSlow;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel6;
        private ClientTreeView tvAlgorithms;
        private System.Windows.Forms.SplitContainer scAlgorithms;
        private StatusLabel lStatus;
        private System.Windows.Forms.Panel pPadding;
        private System.Windows.Forms.LinkLabel lHelp;

        /// <summary>
        /// Освобождает все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the handlers used above. The value-format radio handler is
        /// attached to rbShort, and the grid, both trees and all four lists get their events here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox gbCopy;
            System.Windows.Forms.GroupBox gbType;
            System.Windows.Forms.GroupBox gbMeasurements;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlgorithmSettingsDialog));
            this.cmbClientToCopy = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnApplySettings = new System.Windows.Forms.Button();
            this.rbFloat = new System.Windows.Forms.RadioButton();
            this.rbShort = new System.Windows.Forms.RadioButton();
            this.pColor4 = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.pBrightColor4 = new System.Windows.Forms.Panel();
            this.pColor3 = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.pBrightColor3 = new System.Windows.Forms.Panel();
            this.pColor2 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.pBrightColor2 = new System.Windows.Forms.Panel();
            this.pColor1 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.pBrightColor1 = new System.Windows.Forms.Panel();
            this.chbTypeSlowTimeStamp = new System.Windows.Forms.CheckBox();
            this.chbTypeFastTimeStamp = new System.Windows.Forms.CheckBox();
            this.chbTypeSlowAperture = new System.Windows.Forms.CheckBox();
            this.chbTypeFastAperture = new System.Windows.Forms.CheckBox();
            this.chbTypeFixedSlow = new System.Windows.Forms.CheckBox();
            this.chbTypeFixedFast = new System.Windows.Forms.CheckBox();
            this.chbTypeSlow = new System.Windows.Forms.CheckBox();
            this.chbTypeFast = new System.Windows.Forms.CheckBox();
            this.algorithmContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiSetValues = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiNotAvailable = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lStatus = new SolvoZa.StatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.miRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.miRestoreAddresses = new System.Windows.Forms.ToolStripMenuItem();
            this.miDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.pPadding = new System.Windows.Forms.Panel();
            this.tabControl = new SolvoZa.EsTabControl();
            this.tpAlgorithms = new System.Windows.Forms.TabPage();
            this.scAlgorithms = new System.Windows.Forms.SplitContainer();
            this.panel6 = new System.Windows.Forms.Panel();
            this.lHelp = new System.Windows.Forms.LinkLabel();
            this.dgvAlgorithms = new SolvoZa.EsDataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.scFastSlow = new System.Windows.Forms.SplitContainer();
            this.scFast = new System.Windows.Forms.SplitContainer();
            this.lvFast = new SolvoZa.EsListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lvFixedFast = new SolvoZa.EsListView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.scSlow = new System.Windows.Forms.SplitContainer();
            this.lvSlow = new SolvoZa.EsListView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.tvAlgorithms = new AlgorithmSettingsDialog.ClientTreeView();
            this.tvGroups = new AlgorithmSettingsDialog.ClientTreeView();
            this.lvFixedSlow = new SolvoZa.EsListView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            gbCopy = new System.Windows.Forms.GroupBox();
            gbType = new System.Windows.Forms.GroupBox();
            gbMeasurements = new System.Windows.Forms.GroupBox();
            gbCopy.SuspendLayout();
            gbType.SuspendLayout();
            gbMeasurements.SuspendLayout();
            this.pColor4.SuspendLayout();
            this.pColor3.SuspendLayout();
            this.pColor2.SuspendLayout();
            this.pColor1.SuspendLayout();
            this.algorithmContextMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.pPadding.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpAlgorithms.SuspendLayout();
            this.scAlgorithms.Panel1.SuspendLayout();
            this.scAlgorithms.Panel2.SuspendLayout();
            this.scAlgorithms.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAlgorithms)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.scFastSlow.Panel1.SuspendLayout();
            this.scFastSlow.Panel2.SuspendLayout();
            this.scFastSlow.SuspendLayout();
            this.scFast.Panel1.SuspendLayout();
            this.scFast.Panel2.SuspendLayout();
            this.scFast.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.scSlow.Panel1.SuspendLayout();
            this.scSlow.Panel2.SuspendLayout();
            this.scSlow.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCopy
            // 
            gbCopy.Controls.Add(this.cmbClientToCopy);
            gbCopy.Controls.Add(this.label1);
            gbCopy.Controls.Add(this.btnApplySettings);
            gbCopy.Location = new System.Drawing.Point(14, 6);
            gbCopy.Name = "gbCopy";
            gbCopy.Size = new System.Drawing.Size(223, 62);
            gbCopy.TabIndex = 0;
            gbCopy.TabStop = false;
            gbCopy.Text = "Копирование параметров";
            // 
            // cmbClientToCopy
            // 
            this.cmbClientToCopy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClientToCopy.FormattingEnabled = true;
            this.cmbClientToCopy.Location = new System.Drawing.Point(48, 27);
            this.cmbClientToCopy.Name = "cmbClientToCopy";
            this.cmbClientToCopy.Size = new System.Drawing.Size(76, 21);
            this.cmbClientToCopy.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Из";
            // 
            // btnApplySettings
            // 
            this.btnApplySettings.Location = new System.Drawing.Point(130, 25);
            this.btnApplySettings.Name = "btnApplySettings";
            this.btnApplySettings.Size = new System.Drawing.Size(75, 24);
            this.btnApplySettings.TabIndex = 2;
            this.btnApplySettings.Text = "Копировать";
            this.btnApplySettings.UseVisualStyleBackColor = true;
            this.btnApplySettings.Click += new System.EventHandler(this.btnApplySettings_Click);
            // 
            // gbType
            // 
            gbType.Controls.Add(this.rbFloat);
            gbType.Controls.Add(this.rbShort);
            gbType.Location = new System.Drawing.Point(14, 74);
            gbType.Name = "gbType";
            gbType.Size = new System.Drawing.Size(223, 78);
            gbType.TabIndex = 1;
            gbType.TabStop = false;
            gbType.Text = "Формат значений";
            // 
            // rbFloat
            // 
            this.rbFloat.AutoSize = true;
            this.rbFloat.Location = new System.Drawing.Point(35, 47);
            this.rbFloat.Name = "rbFloat";
            this.rbFloat.Size = new System.Drawing.Size(167, 17);
            this.rbFloat.TabIndex = 1;
            this.rbFloat.Text = "С плавающей запятой (float)";
            this.rbFloat.UseVisualStyleBackColor = true;
            // 
            // rbShort
            // 
            this.rbShort.AutoSize = true;
            this.rbShort.Checked = true;
            this.rbShort.Location = new System.Drawing.Point(35, 24);
            this.rbShort.Name = "rbShort";
            this.rbShort.Size = new System.Drawing.Size(138, 17);
            this.rbShort.TabIndex = 0;
            this.rbShort.TabStop = true;
            this.rbShort.Text = "Целочисленные (short)";
            this.rbShort.UseVisualStyleBackColor = true;
            this.rbShort.CheckedChanged += new System.EventHandler(this.rbFloat_CheckedChanged);
            // 
            // gbMeasurements
            // 
            gbMeasurements.Controls.Add(this.pColor4);
            gbMeasurements.Controls.Add(this.pColor3);
            gbMeasurements.Controls.Add(this.pColor2);
            gbMeasurements.Controls.Add(this.pColor1);
            gbMeasurements.Controls.Add(this.chbTypeSlowTimeStamp);
            gbMeasurements.Controls.Add(this.chbTypeFastTimeStamp);
            gbMeasurements.Controls.Add(this.chbTypeSlowAperture);
            gbMeasurements.Controls.Add(this.chbTypeFastAperture);
            gbMeasurements.Controls.Add(this.chbTypeFixedSlow);
            gbMeasurements.Controls.Add(this.chbTypeFixedFast);
            gbMeasurements.Controls.Add(this.chbTypeSlow);
            gbMeasurements.Controls.Add(this.chbTypeFast);
            gbMeasurements.Location = new System.Drawing.Point(14, 158);
            gbMeasurements.Name = "gbMeasurements";
            gbMeasurements.Size = new System.Drawing.Size(223, 210);
            gbMeasurements.TabIndex = 2;
            gbMeasurements.TabStop = false;
            gbMeasurements.Text = "Измерения";
            // 
            // pColor4
            // 
            this.pColor4.BackColor = System.Drawing.Color.White;
            this.pColor4.Controls.Add(this.label14);
            this.pColor4.Controls.Add(this.pBrightColor4);
            this.pColor4.Location = new System.Drawing.Point(6, 181);
            this.pColor4.Name = "pColor4";
            this.pColor4.Size = new System.Drawing.Size(23, 16);
            this.pColor4.TabIndex = 10;
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label14.Location = new System.Drawing.Point(3, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(20, 16);
            this.label14.TabIndex = 0;
            this.label14.Text = "4";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor4
            // 
            this.pBrightColor4.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor4.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor4.Name = "pBrightColor4";
            this.pBrightColor4.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor4.TabIndex = 0;
            // 
            // pColor3
            // 
            this.pColor3.BackColor = System.Drawing.Color.White;
            this.pColor3.Controls.Add(this.label13);
            this.pColor3.Controls.Add(this.pBrightColor3);
            this.pColor3.Location = new System.Drawing.Point(6, 158);
            this.pColor3.Name = "pColor3";
            this.pColor3.Size = new System.Drawing.Size(23, 16);
            this.pColor3.TabIndex = 10;
            // 
            // label13
            // 
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Location = new System.Drawing.Point(3, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(20, 16);
            this.label13.TabIndex = 0;
            this.label13.Text = "3";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor3
            // 
            this.pBrightColor3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor3.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor3.Name = "pBrightColor3";
            this.pBrightColor3.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor3.TabIndex = 0;
            // 
            // pColor2
            // 
            this.pColor2.BackColor = System.Drawing.Color.White;
            this.pColor2.Controls.Add(this.label12);
            this.pColor2.Controls.Add(this.pBrightColor2);
            this.pColor2.Location = new System.Drawing.Point(6, 89);
            this.pColor2.Name = "pColor2";
            this.pColor2.Size = new System.Drawing.Size(23, 16);
            this.pColor2.TabIndex = 10;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Location = new System.Drawing.Point(3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(20, 16);
            this.label12.TabIndex = 0;
            this.label12.Text = "2";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor2
            // 
            this.pBrightColor2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor2.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor2.Name = "pBrightColor2";
            this.pBrightColor2.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor2.TabIndex = 0;
            // 
            // pColor1
            // 
            this.pColor1.BackColor = System.Drawing.Color.White;
            this.pColor1.Controls.Add(this.label11);
            this.pColor1.Controls.Add(this.pBrightColor1);
            this.pColor1.Location = new System.Drawing.Point(6, 20);
            this.pColor1.Name = "pColor1";
            this.pColor1.Size = new System.Drawing.Size(23, 16);
            this.pColor1.TabIndex = 10;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Location = new System.Drawing.Point(3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(20, 16);
            this.label11.TabIndex = 0;
            this.label11.Text = "1";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor1
            // 
            this.pBrightColor1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor1.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor1.Name = "pBrightColor1";
            this.pBrightColor1.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor1.TabIndex = 0;
            // 
            // chbTypeSlowTimeStamp
            // 
            this.chbTypeSlowTimeStamp.AutoSize = true;
            this.chbTypeSlowTimeStamp.Checked = true;
            this.chbTypeSlowTimeStamp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeSlowTimeStamp.Location = new System.Drawing.Point(55, 136);
            this.chbTypeSlowTimeStamp.Name = "chbTypeSlowTimeStamp";
            this.chbTypeSlowTimeStamp.Size = new System.Drawing.Size(120, 17);
            this.chbTypeSlowTimeStamp.TabIndex = 5;
            this.chbTypeSlowTimeStamp.Text = "С меткой времени";
            this.chbTypeSlowTimeStamp.UseVisualStyleBackColor = true;
            this.chbTypeSlowTimeStamp.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFastTimeStamp
            // 
            this.chbTypeFastTimeStamp.AutoSize = true;
            this.chbTypeFastTimeStamp.Checked = true;
            this.chbTypeFastTimeStamp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFastTimeStamp.Location = new System.Drawing.Point(55, 67);
            this.chbTypeFastTimeStamp.Name = "chbTypeFastTimeStamp";
            this.chbTypeFastTimeStamp.Size = new System.Drawing.Size(120, 17);
            this.chbTypeFastTimeStamp.TabIndex = 2;
            this.chbTypeFastTimeStamp.Text = "С меткой времени";
            this.chbTypeFastTimeStamp.UseVisualStyleBackColor = true;
            this.chbTypeFastTimeStamp.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeSlowAperture
            // 
            this.chbTypeSlowAperture.AutoSize = true;
            this.chbTypeSlowAperture.Checked = true;
            this.chbTypeSlowAperture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeSlowAperture.Location = new System.Drawing.Point(55, 113);
            this.chbTypeSlowAperture.Name = "chbTypeSlowAperture";
            this.chbTypeSlowAperture.Size = new System.Drawing.Size(139, 17);
            this.chbTypeSlowAperture.TabIndex = 4;
            this.chbTypeSlowAperture.Text = "Адаптивный алгоритм";
            this.chbTypeSlowAperture.UseVisualStyleBackColor = true;
            this.chbTypeSlowAperture.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFastAperture
            // 
            this.chbTypeFastAperture.AutoSize = true;
            this.chbTypeFastAperture.Checked = true;
            this.chbTypeFastAperture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFastAperture.Location = new System.Drawing.Point(55, 44);
            this.chbTypeFastAperture.Name = "chbTypeFastAperture";
            this.chbTypeFastAperture.Size = new System.Drawing.Size(139, 17);
            this.chbTypeFastAperture.TabIndex = 1;
            this.chbTypeFastAperture.Text = "Адаптивный алгоритм";
            this.chbTypeFastAperture.UseVisualStyleBackColor = true;
            this.chbTypeFastAperture.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFixedSlow
            // 
            this.chbTypeFixedSlow.AutoSize = true;
            this.chbTypeFixedSlow.Checked = true;
            this.chbTypeFixedSlow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFixedSlow.Location = new System.Drawing.Point(35, 182);
            this.chbTypeFixedSlow.Name = "chbTypeFixedSlow";
            this.chbTypeFixedSlow.Size = new System.Drawing.Size(181, 17);
            this.chbTypeFixedSlow.TabIndex = 7;
            this.chbTypeFixedSlow.Text = "Фиксированные усредненные";
            this.chbTypeFixedSlow.UseVisualStyleBackColor = true;
            this.chbTypeFixedSlow.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFixedFast
            // 
            this.chbTypeFixedFast.AutoSize = true;
            this.chbTypeFixedFast.Checked = true;
            this.chbTypeFixedFast.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFixedFast.Location = new System.Drawing.Point(35, 159);
            this.chbTypeFixedFast.Name = "chbTypeFixedFast";
            this.chbTypeFixedFast.Size = new System.Drawing.Size(159, 17);
            this.chbTypeFixedFast.TabIndex = 6;
            this.chbTypeFixedFast.Text = "Фиксированные быстрые";
            this.chbTypeFixedFast.UseVisualStyleBackColor = true;
            this.chbTypeFixedFast.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeSlow
            // 
            this.chbTypeSlow.AutoSize = true;
            this.chbTypeSlow.Checked = true;
            this.chbTypeSlow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeSlow.Location = new System.Drawing.Point(35, 90);
            this.chbTypeSlow.Name = "chbTypeSlow";
            this.chbTypeSlow.Size = new System.Drawing.Size(155, 17);
            this.chbTypeSlow.TabIndex = 3;
            this.chbTypeSlow.Text = "Усредненные измерения";
            this.chbTypeSlow.UseVisualStyleBackColor = true;
            this.chbTypeSlow.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFast
            // 
            this.chbTypeFast.AutoSize = true;
            this.chbTypeFast.Checked = true;
            this.chbTypeFast.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFast.Location = new System.Drawing.Point(35, 21);
            this.chbTypeFast.Name = "chbTypeFast";
            this.chbTypeFast.Size = new System.Drawing.Size(131, 17);
            this.chbTypeFast.TabIndex = 0;
            this.chbTypeFast.Text = "Быстрые измерения";
            this.chbTypeFast.UseVisualStyleBackColor = true;
            this.chbTypeFast.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // tvAlgorithms
            // 
            this.tvAlgorithms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAlgorithms.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvAlgorithms.HideSelection = false;
            this.tvAlgorithms.Location = new System.Drawing.Point(0, 0);
            this.tvAlgorithms.MinimumSize = new System.Drawing.Size(250, 150);
            this.tvAlgorithms.Name = "tvAlgorithms";
            this.tvAlgorithms.Size = new System.Drawing.Size(250, 159);
            this.tvAlgorithms.TabIndex = 0;
            this.tvAlgorithms.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAlgorithms_AfterSelect);
            // 
            // tvGroups
            // 
            this.tvGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvGroups.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvGroups.HideSelection = false;
            this.tvGroups.Location = new System.Drawing.Point(0, 0);
            this.tvGroups.Name = "tvGroups";
            this.tvGroups.Size = new System.Drawing.Size(195, 552);
            this.tvGroups.TabIndex = 0;
            this.tvGroups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvGroups_AfterSelect);
            // 
            // algorithmContextMenuStrip
            // 
            this.algorithmContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiSetValues,
            this.cmiGroups,
            this.cmiNotAvailable});
            this.algorithmContextMenuStrip.Name = "algorithmContextMenuStrip";
            this.algorithmContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.algorithmContextMenuStrip.Size = new System.Drawing.Size(309, 70);
            // 
            // cmiSetValues
            // 
            this.cmiSetValues.Name = "cmiSetValues";
            this.cmiSetValues.Size = new System.Drawing.Size(308, 22);
            this.cmiSetValues.Text = "Установить значение...";
            this.cmiSetValues.Click += new System.EventHandler(this.cmiSetValues_Click);
            // 
            // cmiGroups
            // 
            this.cmiGroups.Name = "cmiGroups";
            this.cmiGroups.Size = new System.Drawing.Size(308, 22);
            this.cmiGroups.Text = "Группы опроса...";
            this.cmiGroups.Click += new System.EventHandler(this.cmiGroups_Click);
            // 
            // cmiNotAvailable
            // 
            this.cmiNotAvailable.Enabled = false;
            this.cmiNotAvailable.Name = "cmiNotAvailable";
            this.cmiNotAvailable.Size = new System.Drawing.Size(308, 22);
            this.cmiNotAvailable.Text = "(Нельзя изменять неактивные параметры)";
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 616);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(942, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Permanent = true;
            this.lStatus.Size = new System.Drawing.Size(927, 21);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(942, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOpen,
            this.miSave,
            this.miRestore,
            this.toolStripSeparator1,
            this.Exit});
            this.miFile.Name = "miFile";
            this.miFile.Size = new System.Drawing.Size(48, 20);
            this.miFile.Text = "Файл";
            // 
            // miOpen
            // 
            this.miOpen.Image = Resources.FolderTable;
            this.miOpen.Name = "miOpen";
            this.miOpen.Size = new System.Drawing.Size(162, 22);
            this.miOpen.Text = "Открыть...";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miSave
            // 
            this.miSave.Image = Resources.Disk;
            this.miSave.Name = "miSave";
            this.miSave.Size = new System.Drawing.Size(162, 22);
            this.miSave.Text = "Сохранить как...";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // miRestore
            // 
            this.miRestore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRestoreAddresses,
            this.miDefault});
            this.miRestore.Name = "miRestore";
            this.miRestore.Size = new System.Drawing.Size(162, 22);
            this.miRestore.Text = "Восстановить";
            // 
            // miRestoreAddresses
            // 
            this.miRestoreAddresses.Name = "miRestoreAddresses";
            this.miRestoreAddresses.Size = new System.Drawing.Size(219, 22);
            this.miRestoreAddresses.Text = "Адреса по умолчанию";
            this.miRestoreAddresses.Click += new System.EventHandler(this.miRestoreAddresses_Click);
            // 
            // miDefault
            // 
            this.miDefault.Name = "miDefault";
            this.miDefault.Size = new System.Drawing.Size(219, 22);
            this.miDefault.Text = "Настройка по умолчанию";
            this.miDefault.Click += new System.EventHandler(this.miDefault_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // Exit
            // 
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(162, 22);
            this.Exit.Text = "Выход";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // pPadding
            // 
            this.pPadding.Controls.Add(this.tabControl);
            this.pPadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPadding.Location = new System.Drawing.Point(0, 24);
            this.pPadding.Name = "pPadding";
            this.pPadding.Padding = new System.Windows.Forms.Padding(3);
            this.pPadding.Size = new System.Drawing.Size(942, 592);
            this.pPadding.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpAlgorithms);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(6, 4);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(936, 586);
            this.tabControl.TabIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // tpAlgorithms
            // 
            this.tpAlgorithms.Controls.Add(this.scAlgorithms);
            this.tpAlgorithms.Location = new System.Drawing.Point(4, 24);
            this.tpAlgorithms.Name = "tpAlgorithms";
            this.tpAlgorithms.Padding = new System.Windows.Forms.Padding(3);
            this.tpAlgorithms.Size = new System.Drawing.Size(928, 558);
            this.tpAlgorithms.TabIndex = 0;
            this.tpAlgorithms.Text = "Общая настройка";
            this.tpAlgorithms.UseVisualStyleBackColor = true;
            // 
            // scAlgorithms
            // 
            this.scAlgorithms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scAlgorithms.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scAlgorithms.IsSplitterFixed = true;
            this.scAlgorithms.Location = new System.Drawing.Point(3, 3);
            this.scAlgorithms.Name = "scAlgorithms";
            // 
            // scAlgorithms.Panel1
            // 
            this.scAlgorithms.Panel1.Controls.Add(this.tvAlgorithms);
            this.scAlgorithms.Panel1.Controls.Add(this.panel6);
            // 
            // scAlgorithms.Panel2
            // 
            this.scAlgorithms.Panel2.Controls.Add(this.dgvAlgorithms);
            this.scAlgorithms.Size = new System.Drawing.Size(922, 552);
            this.scAlgorithms.SplitterDistance = 250;
            this.scAlgorithms.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.AutoScroll = true;
            this.panel6.Controls.Add(this.lHelp);
            this.panel6.Controls.Add(gbCopy);
            this.panel6.Controls.Add(gbType);
            this.panel6.Controls.Add(gbMeasurements);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 159);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(250, 393);
            this.panel6.TabIndex = 1;
            // 
            // lHelp
            // 
            this.lHelp.AutoSize = true;
            this.lHelp.Location = new System.Drawing.Point(23, 372);
            this.lHelp.Name = "lHelp";
            this.lHelp.Size = new System.Drawing.Size(171, 13);
            this.lHelp.TabIndex = 5;
            this.lHelp.TabStop = true;
            this.lHelp.Text = "Справка по типам кадров ASDU";
            // 
            // dgvAlgorithms
            // 
            this.dgvAlgorithms.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvAlgorithms.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAlgorithms.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAlgorithms.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAlgorithms.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle3.NullValue = "—";
            this.dgvAlgorithms.InactiveCellStyle = dataGridViewCellStyle3;
            this.dgvAlgorithms.Location = new System.Drawing.Point(0, 0);
            this.dgvAlgorithms.Name = "dgvAlgorithms";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAlgorithms.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dgvAlgorithms.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvAlgorithms.RowTemplate.Height = 24;
            this.dgvAlgorithms.Size = new System.Drawing.Size(668, 552);
            this.dgvAlgorithms.TabIndex = 0;
            this.dgvAlgorithms.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
            this.dgvAlgorithms.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAlgorithms_CellMouseDoubleClick);
            this.dgvAlgorithms.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dataGridView_CellParsing);
            this.dgvAlgorithms.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValidated);
            this.dgvAlgorithms.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView_CurrentCellDirtyStateChanged);
            this.dgvAlgorithms.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            this.dgvAlgorithms.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvAlgorithms_KeyDown);
            this.dgvAlgorithms.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyUp);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.scMain);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(928, 558);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Команды 100 и 101";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(3, 3);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.tvGroups);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.scFastSlow);
            this.scMain.Size = new System.Drawing.Size(922, 552);
            this.scMain.SplitterDistance = 195;
            this.scMain.TabIndex = 0;
            // 
            // scFastSlow
            // 
            this.scFastSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scFastSlow.Location = new System.Drawing.Point(0, 0);
            this.scFastSlow.Name = "scFastSlow";
            // 
            // scFastSlow.Panel1
            // 
            this.scFastSlow.Panel1.Controls.Add(this.scFast);
            // 
            // scFastSlow.Panel2
            // 
            this.scFastSlow.Panel2.Controls.Add(this.scSlow);
            this.scFastSlow.Size = new System.Drawing.Size(723, 552);
            this.scFastSlow.SplitterDistance = 395;
            this.scFastSlow.TabIndex = 0;
            this.scFastSlow.Visible = false;
            // 
            // scFast
            // 
            this.scFast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scFast.IsSplitterFixed = true;
            this.scFast.Location = new System.Drawing.Point(0, 0);
            this.scFast.Name = "scFast";
            this.scFast.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scFast.Panel1
            // 
            this.scFast.Panel1.Controls.Add(this.lvFast);
            this.scFast.Panel1.Controls.Add(this.panel1);
            // 
            // scFast.Panel2
            // 
            this.scFast.Panel2.Controls.Add(this.lvFixedFast);
            this.scFast.Panel2.Controls.Add(this.panel2);
            this.scFast.Size = new System.Drawing.Size(395, 552);
            this.scFast.SplitterDistance = 275;
            this.scFast.SplitterWidth = 1;
            this.scFast.TabIndex = 0;
            // 
            // lvFast
            // 
            this.lvFast.CheckBoxes = true;
            this.lvFast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFast.Location = new System.Drawing.Point(0, 23);
            this.lvFast.Name = "lvFast";
            this.lvFast.Size = new System.Drawing.Size(395, 252);
            this.lvFast.TabIndex = 1;
            this.lvFast.UseCompatibleStateImageBehavior = false;
            this.lvFast.View = System.Windows.Forms.View.List;
            this.lvFast.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvFast.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            this.lvFast.Leave += new System.EventHandler(this.listView_Leave);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(395, 23);
            this.panel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Быстрые измерения:";
            // 
            // lvFixedFast
            // 
            this.lvFixedFast.CheckBoxes = true;
            this.lvFixedFast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFixedFast.Location = new System.Drawing.Point(0, 22);
            this.lvFixedFast.Name = "lvFixedFast";
            this.lvFixedFast.Size = new System.Drawing.Size(395, 254);
            this.lvFixedFast.TabIndex = 1;
            this.lvFixedFast.UseCompatibleStateImageBehavior = false;
            this.lvFixedFast.View = System.Windows.Forms.View.List;
            this.lvFixedFast.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvFixedFast.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            this.lvFixedFast.Leave += new System.EventHandler(this.listView_Leave);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(395, 22);
            this.panel2.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(2, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(143, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Фиксированные быстрые:";
            // 
            // scSlow
            // 
            this.scSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSlow.IsSplitterFixed = true;
            this.scSlow.Location = new System.Drawing.Point(0, 0);
            this.scSlow.Name = "scSlow";
            this.scSlow.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scSlow.Panel1
            // 
            this.scSlow.Panel1.Controls.Add(this.lvSlow);
            this.scSlow.Panel1.Controls.Add(this.panel3);
            // 
            // scSlow.Panel2
            // 
            this.scSlow.Panel2.Controls.Add(this.lvFixedSlow);
            this.scSlow.Panel2.Controls.Add(this.panel4);
            this.scSlow.Size = new System.Drawing.Size(324, 552);
            this.scSlow.SplitterDistance = 275;
            this.scSlow.SplitterWidth = 1;
            this.scSlow.TabIndex = 1;
            // 
            // lvSlow
            // 
            this.lvSlow.CheckBoxes = true;
            this.lvSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSlow.Location = new System.Drawing.Point(0, 23);
            this.lvSlow.Name = "lvSlow";
            this.lvSlow.Size = new System.Drawing.Size(324, 252);
            this.lvSlow.TabIndex = 1;
            this.lvSlow.UseCompatibleStateImageBehavior = false;
            this.lvSlow.View = System.Windows.Forms.View.List;
            this.lvSlow.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvSlow.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            this.lvSlow.Leave += new System.EventHandler(this.listView_Leave);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(324, 23);
            this.panel3.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(139, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Усредненные измерения:";
            // 
            // lvFixedSlow
            // 
            this.lvFixedSlow.CheckBoxes = true;
            this.lvFixedSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFixedSlow.Location = new System.Drawing.Point(0, 22);
            this.lvFixedSlow.Name = "lvFixedSlow";
            this.lvFixedSlow.Size = new System.Drawing.Size(324, 254);
            this.lvFixedSlow.TabIndex = 1;
            this.lvFixedSlow.UseCompatibleStateImageBehavior = false;
            this.lvFixedSlow.View = System.Windows.Forms.View.List;
            this.lvFixedSlow.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvFixedSlow.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            this.lvFixedSlow.Leave += new System.EventHandler(this.listView_Leave);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(324, 22);
            this.panel4.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(2, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(165, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Фиксированные усредненные:";
            // 
            // AlgorithmSettingsDialog
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(942, 638);
            this.Controls.Add(this.pPadding);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AlgorithmSettingsDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка алгоритмов опроса (МЭК 60870-5-104)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlgorithmSettingsDialog_FormClosing);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.AlgorithmSettingsDialog_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AlgorithmSettingsDialog_DragEnter);
            gbCopy.ResumeLayout(false);
            gbCopy.PerformLayout();
            gbType.ResumeLayout(false);
            gbType.PerformLayout();
            gbMeasurements.ResumeLayout(false);
            gbMeasurements.PerformLayout();
            this.pColor4.ResumeLayout(false);
            this.pColor3.ResumeLayout(false);
            this.pColor2.ResumeLayout(false);
            this.pColor1.ResumeLayout(false);
            this.algorithmContextMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pPadding.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpAlgorithms.ResumeLayout(false);
            this.scAlgorithms.Panel1.ResumeLayout(false);
            this.scAlgorithms.Panel2.ResumeLayout(false);
            this.scAlgorithms.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAlgorithms)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.scFastSlow.Panel1.ResumeLayout(false);
            this.scFastSlow.Panel2.ResumeLayout(false);
            this.scFastSlow.ResumeLayout(false);
            this.scFast.Panel1.ResumeLayout(false);
            this.scFast.Panel2.ResumeLayout(false);
            this.scFast.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.scSlow.Panel1.ResumeLayout(false);
            this.scSlow.Panel2.ResumeLayout(false);
            this.scSlow.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// None takes value 0, so Xml, Ini and Hex are 1, 2 and 3, matching the dialog FilterIndex
        /// values that are cast to this type.
        /// </summary>
        private enum FileType
        {
            None,
            Xml,
            Ini,
            Hex
        }

        /// <summary>
        /// Root tree node that carries the connection text drawn at the right edge. Its width is
        /// measured while drawing and used again for hit testing in OnMouseDown.
        /// </summary>
        private class ClientTreeNode : TreeNode
        {
            #region Constructors

            internal ClientTreeNode(string name, string ipAddress) : base(name)
            {
                Initialize(ipAddress);
            }

            internal ClientTreeNode(string name, string ipAddress, TreeNode[] children) : base(name, children)
            {
                Initialize(ipAddress);
            }

            #endregion

            #region Properties

            internal string IPAddress { get; set; }

            /// <summary>
            /// Stays 0 until the node has been drawn once; OnMouseDown skips nodes whose width is
            /// still 0.
            /// </summary>
            internal int IPAddressWidth { get; set; }

            #endregion

            #region Methods

            void Initialize(string ipAddress)
            {
                IPAddress = ipAddress;
            }

            #endregion
        }

        /// <summary>
        /// Представляет специальное поведение для элемента <see cref="TreeView"/>
        /// в диалоговом окне <see cref="AlgorithmSettingsDialog"/>.
        /// </summary>
        public class ClientTreeView : TreeView
        {
            #region Constructors

            /// <summary>
            /// ResizeRedraw repaints the whole tree on resize, because the address position depends
            /// on the control's width.
            /// </summary>
            internal ClientTreeView()
            {
                SetStyle(ControlStyles.ResizeRedraw, true);
            }

            #endregion

            #region Methods

            /// <summary>
            /// Paints node text itself; the designer sets OwnerDrawText on both trees. Highlight
            /// colours are used only when the state is exactly Focused or Focused plus Selected;
            /// any other combination uses the tree's own colours.
            /// </summary>
            protected override void OnDrawNode(DrawTreeNodeEventArgs e)
            {
                e.DrawDefault = false;
                bool focused = e.State == TreeNodeStates.Focused || e.State == (TreeNodeStates.Focused | TreeNodeStates.Selected);
                Color back = BackColor;
                Color fore = ForeColor;
                SizeF size = e.Graphics.MeasureString(e.Node.Text, Font);
                // Centres the text vertically: with bounds 16 high and text 13 high, it starts 1.5
                // pixels below the top.
                PointF tpoint = new PointF(e.Bounds.Left, e.Bounds.Top + 0.5F * (e.Bounds.Height - size.Height));

                if (focused)
                {
                    back = SystemColors.Highlight;
                    fore = SystemColors.HighlightText;
                }

                using (Brush brush = new SolidBrush(back))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
                // The focus rectangle is drawn only when the control has focus and the node
                // carries the Focused flag.
                if (Focused && (e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
                }
                using (Brush brush = new SolidBrush(fore))
                {
                    e.Graphics.DrawString(e.Node.Text, Font, brush, tpoint);
                }

                ClientTreeNode cNode = e.Node as ClientTreeNode;
                if (cNode != null)
                {
                    // Stored on every paint, so OnMouseDown tests against the size that was last
                    // drawn.
                    cNode.IPAddressWidth = (int)e.Graphics.MeasureString(cNode.IPAddress, Font).Width;
                    PointF point = new PointF(ClientRectangle.Right - cNode.IPAddressWidth - 5, tpoint.Y);

                    // IP-адрес выводится в 5 пикселях от правого края, если он не ближе 10 пикселей к имени клиента
                    if (e.Bounds.Right + cNode.IPAddressWidth + 10 < ClientRectangle.Width)
                    {
                        // For example, with text bounds ending at 120, an address 90 wide and a
                        // client width of 250, 120+90+10 = 220 is less than 250, so the address is
                        // drawn starting at 250-90-5 = 155. The strip behind it is cleared first.
                        using (Brush brush = new SolidBrush(BackColor))
                        {
                            e.Graphics.FillRectangle(brush, new RectangleF(new PointF(point.X, e.Bounds.Y), new SizeF(cNode.IPAddressWidth, size.Height)));
                        }
                        // LightLight gives a much paler form of the text colour, so the address
                        // stays visually secondary.
                        using (Brush brush = new SolidBrush(ControlPaint.LightLight(ForeColor)))
                        {
                            e.Graphics.DrawString(cNode.IPAddress, Font, brush, point);
                        }
                    }
                }
            }

            /// <summary>
            /// The address lies outside the node's own text bounds, so a click there would not
            /// select the node on its own. This rectangle check does the selecting. The foreach
            /// casts every root to ClientTreeNode, which holds because the constructor adds only
            /// such roots.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);

                foreach (ClientTreeNode node in Nodes)
                {
                    // Необходимо для предварительного прорисовывания текста
                    if (node.IPAddressWidth > 0)
                    {
                        // Mirrors the drawing position in OnDrawNode: right-aligned 5 pixels from
                        // the edge, at the node's row.
                        Point point = new Point(ClientRectangle.Width - node.IPAddressWidth - 5, node.Bounds.Top);
                        Size size = new Size(node.IPAddressWidth, node.Bounds.Height);
                        Rectangle rect = new Rectangle(point, size);

                        if (rect.Contains(e.Location))
                        {
                            this.SelectedNode = node;
                            break;
                        }
                    }
                }
            }

            #endregion
        }
        #endregion
    }
}
