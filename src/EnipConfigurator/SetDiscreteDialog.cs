using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
	/// <summary>
	/// Диалог телеуправления: выбор сигнала ТУ и задержки.
	/// </summary>
	public partial class SetDiscreteDialog : Form
	{
		private Enip enip;

		/// <summary>
		/// Номера сигналов ТУ в порядке строк списка.
		/// </summary>
		private List<int> numbers = new List<int>();

		/// <summary>
		/// Инициализирует диалог телеуправления.
		/// </summary>
		/// <param name="device">Устройство.</param>
		/// <param name="discreteIndex">Индекс дискретного сигнала в измерениях, выбираемого по умолчанию.</param>
		public SetDiscreteDialog(Enip device, int discreteIndex)
		{
			InitializeComponent();

			this.enip = device;
			MeasurementData measurementData = new MeasurementData();
			for (int i = 0; i < measurementData.Discretes.Count; i++)
			{
				Discrete discrete = measurementData.Discretes[i];
				// Enip.SetDiscrete controls the inputs 1, 2, 4 and 5 only.
				if (discrete.Type == DiscreteType.Input && discrete.Number != 3)
				{
					this.numbers.Add(discrete.Number);
					this.cmbDiscrete.Items.Add(discrete.Name);
					if (i == discreteIndex)
					{
						this.cmbDiscrete.SelectedIndex = this.cmbDiscrete.Items.Count - 1;
					}
				}
			}
			if (this.cmbDiscrete.SelectedIndex == -1)
			{
				this.cmbDiscrete.SelectedIndex = 0;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The command is sent with the next data request, which the caller starts on OK.
			this.enip.SetDiscrete((byte)this.numbers[this.cmbDiscrete.SelectedIndex], (byte)this.nudDelay.Value);
		}
	}
}
