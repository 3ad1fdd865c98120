using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог выбора регистров для таблицы Modbus-адресации.
	/// </summary>
	public partial class ModbusRegisterSelectDialog : Form
	{
		/// <summary>
		/// Инициализирует диалог со списком регистров измерений или дискретных сигналов.
		/// </summary>
		/// <param name="discrete">true - дискретные сигналы, false - измерения.</param>
		public ModbusRegisterSelectDialog(bool discrete)
		{
			InitializeComponent();

			this.listView.BeginUpdate();
			if (discrete)
			{
				this.listView.Columns.Remove(this.chType);
				this.listView.Columns.Remove(this.chRegisterCount);
			}
			// The register tables are reached only through GetById, so every id is looked up.
			for (int id = 0; id <= ushort.MaxValue; id++)
			{
				if (discrete)
				{
					ModbusDiscreteRegister register = ModbusDiscreteRegister.GetById((ushort)id);
					if (register != null)
					{
						this.listView.Items.Add(new ListViewItem(new[] { register.ToString(), register.Id.ToString() }) { Tag = register.Id });
					}
				}
				else
				{
					ModbusMeasurementRegister register = ModbusMeasurementRegister.GetById((ushort)id);
					if (register != null)
					{
						string measurement = register.Definition.ShortName + ModbusMeasurementRegister.HarmonicNames[(int)register.Definition.Harmonic];
						string type = ModbusMeasurementRegister.MeasurementTypeNames[(int)register.MeasurementType];
						this.listView.Items.Add(new ListViewItem(new[] { measurement, type, register.RegisterCount.ToString(), register.Id.ToString() }) { Tag = register.Id });
					}
				}
			}
			this.listView.EndUpdate();
		}

		/// <summary>
		/// Возвращает идентификаторы выбранных регистров в порядке списка.
		/// </summary>
		public IEnumerable<ushort> SelectedIds
		{
			get
			{
				List<ushort> ids = new List<ushort>();
				foreach (ListViewItem item in this.listView.SelectedItems)
				{
					ids.Add((ushort)item.Tag);
				}
				return ids;
			}
		}

		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.btnOK.Enabled = this.listView.SelectedItems.Count > 0;
		}

		private void listView_ItemActivate(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
