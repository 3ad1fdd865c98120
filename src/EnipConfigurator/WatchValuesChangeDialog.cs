/*
 * Lets the user tick measured quantities in a grid, then polls the device and shows each ticked
 * quantity's previous and new value whenever it changes, optionally appending every change to a
 * log file. The constructor fills one row per quantity of a fresh MeasurementData and stores each
 * row caption in Headers by position. btnDemandData_Click toggles polling: starting locks the tick
 * boxes, fills CheckedList and subscribes to MeasurementDataReceived, while stopping or closing
 * the form disconnects and unsubscribes. The handler compares the last two samples in
 * enip.MeasurementDataArray and looks up Headers by a quantity's position there, so it relies on
 * samples listing quantities in the same order as the constructor's MeasurementData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ied;
using System.IO;
using SolvoZa;

namespace EnipConfigurator
{
    public partial class WatchValuesChangeDialog : Form
    {
        Enip enip;

        /// <summary>
        /// Folder for log files, set in the constructor to the Logs subfolder of the startup
        /// directory and replaced by btnBrowse_Click.
        /// </summary>
        string Path;
        /// <summary>
        /// Log file of the current polling cycle, created on the cycle's first sample; emptied when
        /// creating or writing fails, which stops logging until the next cycle.
        /// </summary>
        string FileName;

        /// <summary>
        /// Row captions in MeasurementData order, reused for grid column 2 and for log lines.
        /// </summary>
        string[] Headers;
        /// <summary>
        /// Definitions ticked when polling last started; rebuilt on every start.
        /// </summary>
        List<QuantityDefinition> CheckedList;

        DataGridViewCellStyle AlternateCellStyle = new DataGridViewCellStyle();
        
        public WatchValuesChangeDialog(Enip device)
        {
            InitializeComponent();

            enip = device;

            Text += " - " + device.Name;

            AlternateCellStyle.BackColor = System.Drawing.SystemColors.ControlLight;

            if(string.IsNullOrEmpty(Path))
                Path = System.Windows.Forms.Application.StartupPath + "\\Logs";

            // Shows the folder relative to the startup directory, so StartupPath\Logs appears as
            // "Logs".
            tbLogFolder.Text = Path.Replace(System.Windows.Forms.Application.StartupPath + "\\", "");

            DataGridViewCheckBoxColumn chbColumn = new DataGridViewCheckBoxColumn();
            DataGridViewTextBoxColumn defColumn = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn def1Column = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn def2Column = new DataGridViewTextBoxColumn();

            // Hidden column 0 holds the QuantityDefinition that SetDataGridViewRowValues uses as
            // the row key.
            defColumn.ValueType = typeof(QuantityDefinition);
            defColumn.Visible = false;
            defColumn.Name = "Определение";

            chbColumn.Name = "Чекбоксы";
            chbColumn.HeaderText = string.Empty;

            nameColumn.HeaderText = nameColumn.Name = "Величина";
            def1Column.HeaderText = def1Column.Name = "Значение 1";
            def2Column.HeaderText = def2Column.Name = "Значение 2";

            chbColumn.Width = 30;
            chbColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

            def1Column.ReadOnly = def2Column.ReadOnly = nameColumn.ReadOnly = true;
            
            // This order fixes the column indices 0 to 4 used as cells[0..4] and dataGridView[1,
            // i] throughout.
            dataGridView.Columns.AddRange(new DataGridViewColumn[]{defColumn, chbColumn, nameColumn, def1Column, def2Column});
            foreach (DataGridViewColumn column in dataGridView.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

            // инициализировать все измерения
            MeasurementData data = new MeasurementData();
                        
            Headers = new string[data.Count];

            for(int i = 0; i < data.Count; i++)
            {
                // Only columns 0 to 2 are filled here; the two value columns stay empty until data
                // arrives.
                Object[] cells = new Object[dataGridView.ColumnCount];

                cells[0] = data[i].Definition;
                cells[1] = false;
                // The caption is the short name, then "r" for RMS or "1" for the first harmonic,
                // then ", unit" when a unit is set; a short name U, RMS, unit V gives "Ur, V".
                cells[2] = Headers[i] = data[i].Definition.ShortName + (data[i].Definition.Harmonic == Harmonic.RMS ? "r" : data[i].Definition.Harmonic == Harmonic.First ? "1" : string.Empty) +
                                            (string.IsNullOrEmpty(data[i].Definition.Unit) ? string.Empty : ", " + data[i].Definition.Unit);

                dataGridView.Rows.Add(cells);
            }                                    
        }

        /// <summary>
        /// Finds the first row whose hidden definition equals cells[0] and overwrites all its cells
        /// with the given array.
        /// </summary>
        void SetDataGridViewRowValues(Object[] cells)
        {
            if (InvokeRequired) // если вызван не из потока, в котором создавался элемент управления
            {
                // The caller reuses one cells array for every quantity in a loop, so the queued
                // call needs its own copy or all queued updates would show the last quantity.
                Object[] copy = (Object[])cells.Clone();

                try
                {
                    BeginInvoke(new EventHandler(delegate
                    {
                        SetDataGridViewRowValues(copy);
                    }));
                }
                catch (ObjectDisposedException) { }

                return;
            }

            foreach(DataGridViewRow row in dataGridView.Rows)
                if((QuantityDefinition)cells[0] == (QuantityDefinition)row.Cells[0].Value)
                {
                    row.SetValues(cells);
                    break;
                }
        }

        private void chbLog_CheckedChanged(object sender, EventArgs e)
        {
            btnBrowse.Enabled = lLogsDirectory.Enabled = chbLog.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = Path;

            fbd.Description = "В выбранную папку будут сохраняться файлы журналов, по одному для каждого цикла опроса.";

            if (DialogResult.OK == fbd.ShowDialog())
            {
                Path = fbd.SelectedPath;
                tbLogFolder.Text = Path.Replace(System.Windows.Forms.Application.StartupPath + "\\", "");
            }
        }

        private void btnDemandData_Click(object sender, EventArgs e)
        {
            // Stopping restores the default row style and unlocks the tick boxes.
            if (enip.DataDemandInProgress)
            {
                enip.Disconnect();

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
                    row.Cells[1].ReadOnly = false;
                }

                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                enip.MeasurementDataReceived -= new EventHandler(enip_MeasurementDataReceived);


            }
            else
            {
                try
                {
                    enip.StartDataDemand(2);
                }
                catch (UnauthorizedAccessException)
                {
                    // On either failure the method returns before touching any control, so the
                    // dialog stays in its idle state.
                    Notifier.Show(string.Format(EnipConfigurator.Properties.Resources.PortUnauthorizedAccess, enip.PortName));
                    return;
                }
                catch (Exception) 
                {
                    Notifier.Show(EnipConfigurator.Properties.Resources.PortException);
                    return;
                }

                CheckedList = new List<QuantityDefinition>();

                for (int i = 0; i < dataGridView.Rows.Count; i++)
                {
                    // The cast holds because the constructor puts false in every tick box and the
                    // user can only toggle it.
                    if ((bool)dataGridView[1, i].Value == false) //чекбокс не установлен, ставим другой фон
                        dataGridView.Rows[i].DefaultCellStyle = AlternateCellStyle;
                    else
                        CheckedList.Add((QuantityDefinition)(dataGridView[0, i].Value));

                    dataGridView[1, i].ReadOnly = true; // блокировка редактирования пометки
                }

                // Subscribing only after CheckedList is filled keeps the handler from seeing a
                // list from an earlier run.
                enip.MeasurementDataReceived += new EventHandler(enip_MeasurementDataReceived);
            }

            // chbLog.Enabled doubles as the idle flag: it is true when not polling, and the button
            // text and the browse controls follow it.
            chbLog.Enabled = !chbLog.Enabled;
            btnBrowse.Enabled = lLogsDirectory.Enabled = chbLog.Enabled && chbLog.Checked;

            btnDemandData.Text = chbLog.Enabled ? "Начать опрос" : "Остановить опрос";
        }

        private void btnViewFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the folder in the shell; a failure, for example when the folder does not
                // exist yet, is ignored.
                System.Diagnostics.Process.Start(Path);
            }
            catch {}
        }

        void enip_MeasurementDataReceived(object sender, EventArgs e)
        {
            Object[] cells = new Object[dataGridView.ColumnCount];

            MeasurementData[] datas = enip.MeasurementDataArray;
            int last = datas.Length - 1;

            DateTime now = DateTime.Now;

            // A single sample marks the first poll of a cycle: a new log file is created and each
            // ticked row shows its current value in column 3.
            if (last == 0)
            {
                if (chbLog.Checked)
                {
                    // создать файл журнала
                    try
                    {
                        if (!System.IO.Directory.Exists(Path))
                            System.IO.Directory.CreateDirectory(Path);

                        // Colons from the time part and slashes from the date part are replaced
                        // with dashes because they are not allowed in file names; the other date
                        // separators of the current culture stay as they are.
                        FileName = Path + string.Format("\\{0}.log", DateTime.Now).Replace(':', '-').Replace('/', '-');

                        // Writing an empty file makes the File.Exists check on later samples
                        // succeed.
                        using (TextWriter tw = new StreamWriter(FileName)) // записать пустой файл
                            tw.Write(string.Empty);
                    }
                    catch { FileName = string.Empty; Notifier.Show("Не удалось создать файл журнала"); }
                }

                // при первом опросе отобразить все выбранные
                for(int i = 0; i < datas[last].Count; i++)
                {
                    Quantity qty = datas[last][i];
                    if (CheckedList.Contains(qty.Definition))
                    {
                        cells[0] = qty.Definition;
                        cells[1] = true;
                        cells[2] = Headers[i];
                        
                        cells[3] = qty.Value;

                        SetDataGridViewRowValues(cells);
                    }
                }

                return;
            }

            // Later polls compare each quantity with the same position in the previous sample;
            // Equals handles boxed values and nulls.
            for (int i = 0; i < datas[last].Count; i++)
            {
                Quantity qty = datas[last][i];
                if (CheckedList.Contains(qty.Definition))
                {
                    if (!Equals(qty.Value, datas[last - 1][i].Value))
                    {
                        if (chbLog.Checked && !string.IsNullOrEmpty(FileName) && File.Exists(FileName))
                        {
                            // записать изменение в журнал
                            try
                            {
                                // Each line is time, caption, old and new value separated by tabs;
                                // the time parts are not zero-padded, so 09:05:07.042 is written
                                // as "9:5:7 42".
                                using (TextWriter tw = File.AppendText(FileName))
                                    tw.WriteLine("{0}:{1}:{2} {3}\t{4}\t{5}\t{6}", now.Hour, now.Minute, now.Second, now.Millisecond,
                                                                                   Headers[i], datas[last - 1][i].Value, qty.Value);
                            }
                            catch { FileName = string.Empty; }
                        }

                        cells[0] = qty.Definition;
                        cells[1] = true;
                        cells[2] = Headers[i];

                        // Column 3 gets the previous value and column 4 the new one.
                        cells[3] = datas[last - 1][i].Value;
                        cells[4] = qty.Value;

                        SetDataGridViewRowValues(cells);
                    }
                }
            }
        }

        private void WatchValuesChangeDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether or not polling is active.
            enip.Disconnect(); // остановить диагностику

            enip.MeasurementDataReceived -= new EventHandler(enip_MeasurementDataReceived);
        }
    }
}
