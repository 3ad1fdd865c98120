/*
 * A DataGridView with a preset look and behaviour. The constructor turns off adding, deleting and
 * resizing rows, allows column reordering, removes cell and header borders, hides row headers and
 * shows "—" for null cells. Each property is re-declared with new only to attach a DefaultValue
 * equal to the constructor's value, so the designer treats these settings as defaults.
 * InactiveCellStyle is an extra style with the same null text and a light background, for callers
 * to apply to cells. CellValidated is raised only for cells in edit mode.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoZa
{
	public class EsDataGridView : DataGridView
	{
		/// <summary>
		/// The new property hides the base one only for callers typed as EsDataGridView. Callers
		/// using a DataGridView reference reach the base property directly, with the same effect.
		/// </summary>
		[DefaultValue(false)]
		new public bool AllowUserToAddRows
		{
			get
			{
				return base.AllowUserToAddRows;
			}
			set
			{
				base.AllowUserToAddRows = value;
			}
		}

		[DefaultValue(false)]
		new public bool AllowUserToDeleteRows
		{
			get
			{
				return base.AllowUserToDeleteRows;
			}
			set
			{
				base.AllowUserToDeleteRows = value;
			}
		}
		[DefaultValue(true)]
		new public bool AllowUserToOrderColumns
		{
			get
			{
				return base.AllowUserToOrderColumns;
			}
			set
			{
				base.AllowUserToOrderColumns = value;
			}
		}
		[DefaultValue(false)]
		new public bool AllowUserToResizeRows
		{
			get
			{
				return base.AllowUserToResizeRows;
			}
			set
			{
				base.AllowUserToResizeRows = value;
			}
		}
		[DefaultValue(BorderStyle.Fixed3D)]
		new public BorderStyle BorderStyle 
		{
			get
			{
				return base.BorderStyle; 
			}
			set
			{
				base.BorderStyle = value;
			}
		}
		[DefaultValue(DataGridViewCellBorderStyle.None)]
		new public DataGridViewCellBorderStyle CellBorderStyle
		{
			get
			{
				return base.CellBorderStyle;
			}
			set
			{
				base.CellBorderStyle = value;
			}
		}
		[DefaultValue(DataGridViewHeaderBorderStyle.None)]
		new public DataGridViewHeaderBorderStyle ColumnHeadersBorderStyle
		{
			get
			{
				return base.ColumnHeadersBorderStyle;
			}
			set
			{
				base.ColumnHeadersBorderStyle = value;
			}
		}
		[DefaultValue(DataGridViewColumnHeadersHeightSizeMode.AutoSize)]
		new public DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode
		{
			get
			{
				return base.ColumnHeadersHeightSizeMode;
			}
			set
			{
				base.ColumnHeadersHeightSizeMode = value;
			}
		}

		public DataGridViewCellStyle InactiveCellStyle { get; set; }

		[DefaultValue(false)]
		new public bool RowHeadersVisible
		{
			get
			{
				return base.RowHeadersVisible;
			}
			set
			{
				base.RowHeadersVisible = value;
			}
		}

		/// <summary>
		/// Keep these values equal to the DefaultValue attributes above. If one differs, the
		/// designer will skip saving a value that matches the attribute, and forms will fall back
		/// to whatever the constructor sets.
		/// </summary>
		public EsDataGridView()
		{
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
			this.AllowUserToOrderColumns = true;
			this.AllowUserToResizeRows = false;
			this.BackgroundColor = SystemColors.Window;
			this.BorderStyle = BorderStyle.Fixed3D;
			this.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.InactiveCellStyle = new DataGridViewCellStyle();
			this.RowHeadersVisible = false;
			this.DefaultCellStyle.NullValue = "—";
			// Copied only after DefaultCellStyle.NullValue is set, so both styles show "—".
			this.InactiveCellStyle.NullValue = this.DefaultCellStyle.NullValue;
			this.InactiveCellStyle.BackColor = SystemColors.ControlLight;
		}


		// - так предоставляется возожность изменять содержимое ячеек с помощью контрола, несмотря на то что
		// свойство ReadOnly имеет значение true.
		// Нужно для ячеек, которые не осуществляет взаимодействие с БД посредством DataGridView.DataSource
		protected override void OnCellValidated(DataGridViewCellEventArgs e)
		{
			// The base call is what raises CellValidated, so cells that are validated without
			// being in edit mode raise no event.
			if (this[e.ColumnIndex, e.RowIndex].IsInEditMode)
			{
				base.OnCellValidated(e);
			}
		}
	}

}
