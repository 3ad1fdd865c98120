using System;
using System.Windows.Forms;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог ввода значения для нескольких выбранных ячеек.
	/// </summary>
	public partial class SetValueDialog : Form
	{
		/// <summary>
		/// Инициализирует диалог.
		/// </summary>
		/// <param name="selectedCount">Число выбранных ячеек.</param>
		/// <param name="valueType">Тип значения.</param>
		/// <param name="initialValue">Значение, показываемое при открытии.</param>
		public SetValueDialog(int selectedCount, Type valueType, object initialValue)
		{
			InitializeComponent();

			this.ValueType = valueType;
			this.Value = initialValue;
			this.lSelectedCount.Text = string.Format("Выбрано ячеек: {0}", selectedCount);
			// Addresses are given out one after another, starting from the value entered.
			this.lHint.Visible = valueType == typeof(ushort);
			this.tbValue.Text = Convert.ToString(initialValue);
		}

		/// <summary>
		/// Возвращает тип значения.
		/// </summary>
		public Type ValueType { get; private set; }

		/// <summary>
		/// Возвращает введенное значение типа <see cref="ValueType"/>.
		/// </summary>
		public object Value { get; private set; }

		private void tbValue_TextChanged(object sender, EventArgs e)
		{
			// OK is enabled only while the text converts to the value type in the current culture.
			try
			{
				this.Value = Convert.ChangeType(this.tbValue.Text, this.ValueType);
				this.btnOK.Enabled = true;
			}
			catch (Exception)
			{
				this.btnOK.Enabled = false;
			}
		}
	}
}
