/*
 * Converts between device coefficients and primary-circuit values for current and voltage. The
 * constructor fills both lists from the resolution tables and picks the given resolution, or the
 * first table entry when none is given. It then derives the primary values as coefficient × 5 ×
 * normalization for current and coefficient × 100 × normalization for voltage. Each later change
 * to a list or a number field runs Calculate, which divides the value back into a coefficient.
 * After the dialog closes, the caller reads CurrentCoefficient, VoltageCoefficient and Resolution.
 */
using System;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
    /// <summary>
    ///  Диалог расчета коэффициентов по силовой нагрузке.
    /// </summary>
    public partial class CoefficientsCalculator : Form
    {
        /// <summary>
        ///  Инициализация формы значениями, взятыми из экземпляра устройства.
        /// </summary>
        /// <param name="currentCoefficient">Коэффициент по току.</param>
        /// <param name="voltageCoefficient">Коэффициент по напряжению.</param>
        /// <param name="resolution">Разрешение измерений.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="currentCoefficient"/> или
        /// <paramref name="voltageCoefficient"/> не положительны.</exception>
        public CoefficientsCalculator(ushort currentCoefficient, ushort voltageCoefficient, EnipResolution resolution)
        {
            InitializeComponent();

            foreach (CurrentResolution currentResolution in EnipResolution.CurrentResolutions)
            {
                cmbRatedCurrent.Items.Add(currentResolution.Name);
            }

            foreach (VoltageResolution voltageResolution in EnipResolution.VoltageResolutions)
            {
                cmbRatedVoltage.Items.Add(voltageResolution.LineVoltageLabel);
            }

            this.CurrentCoefficient = currentCoefficient;
            this.VoltageCoefficient = voltageCoefficient;
            lCurrentCoefficient.Text = this.CurrentCoefficient.ToString();
            lVoltageCoefficient.Text = this.VoltageCoefficient.ToString();

            // The lists must be selected before UpdatePrimaryVoltageMaximum runs, because it
            // rebuilds Resolution from cmbRatedVoltage.SelectedIndex.
            this.Resolution = resolution ?? EnipResolution.Resolutions[0];
            cmbRatedCurrent.SelectedIndex = EnipResolution.IndexOf(this.Resolution.Current);
            cmbRatedVoltage.SelectedIndex = EnipResolution.IndexOf(this.Resolution.Voltage);

            // The maximums must be raised before Value is set, because NumericUpDown rejects a
            // Value above Maximum. The designer limit is 65535, but coefficient 65535 at
            // normalization 1 needs 6 553 500 V and 327 675 A.
            UpdatePrimaryVoltageMaximum();
            nudPrimaryCircuitCurrent.Maximum = (decimal)(ulong)Math.Round(327675d * this.Resolution.Current.Normalization);

            // Example with normalization 1: coefficient 20 gives 20 × 5 × 1 = 100 A, and Calculate
            // turns 100 back into 100 / 5 = 20.
            nudPrimaryCircuitCurrent.Value = (decimal)(ulong)Math.Round((double)(this.CurrentCoefficient * 5f *
                this.Resolution.Current.Normalization));

            nudPrimaryCircuitVoltage.Value = (decimal)(ulong)Math.Round((double)(this.VoltageCoefficient * 100f *
                this.Resolution.Voltage.Normalization));

            // Handlers are attached only after the initial values are set, so filling the fields
            // does not run Calculate and the coefficients passed in are kept as given.
            cmbRatedCurrent.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                // Only the current part of Resolution is replaced; the voltage part selected
                // earlier is kept.
                this.Resolution = new EnipResolution(EnipResolution.CurrentResolutions[cmbRatedCurrent.SelectedIndex], this.Resolution.Voltage);
                // If Value is now above the new Maximum, NumericUpDown clamps it down. Calculate
                // then uses the clamped value.
                nudPrimaryCircuitCurrent.Maximum = (decimal)(ulong)Math.Round(327675d * this.Resolution.Current.Normalization);
                Calculate();
            };
            cmbRatedVoltage.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                UpdatePrimaryVoltageMaximum();
                Calculate();
            };
            nudPrimaryCircuitCurrent.ValueChanged += delegate(object sender, EventArgs e)
            {
                Calculate();
            };
            nudPrimaryCircuitVoltage.ValueChanged += delegate(object sender, EventArgs e)
            {
                Calculate();
            };
        }

        /// <summary>
        ///  Обновление максимального значения поля ввода первичного напряжения.
        /// </summary>
        private void UpdatePrimaryVoltageMaximum()
        {
            float divider = 100f;
            // The voltage part is taken from the list and the current part is kept.
            this.Resolution = new EnipResolution(this.Resolution.Current,
                 EnipResolution.VoltageResolutions[cmbRatedVoltage.SelectedIndex]);
            // This limit divided by 100 × normalization is 65535, so Calculate's quotient always
            // fits in a ushort.
            nudPrimaryCircuitVoltage.Maximum = (decimal)(ulong)Math.Round(65535d * divider * this.Resolution.Voltage.Normalization);
        }

        /// <summary>
        ///  Расчет коэффициентов.
        /// </summary>
        private void Calculate()
        {
            float divider = 100f;
            // Rounding can give 0, for example 2 A at normalization 1 gives 2 / 5 = 0.4, which
            // rounds to 0; Math.Max raises this to 1. Because of the field maximum, the quotient
            // is never above 65535.
            this.CurrentCoefficient = Math.Max((ushort)1, (ushort)Math.Round((double)nudPrimaryCircuitCurrent.Value /
                (5f * this.Resolution.Current.Normalization)));
            this.VoltageCoefficient = Math.Max((ushort)1, (ushort)Math.Round((double)nudPrimaryCircuitVoltage.Value /
                (divider * this.Resolution.Voltage.Normalization)));
            // The labels always show the stored coefficients, including any that were clamped to
            // 1.
            lCurrentCoefficient.Text = this.CurrentCoefficient.ToString();
            lVoltageCoefficient.Text = this.VoltageCoefficient.ToString();
        }

        /// <value>
        ///  Коэффициент по току.
        /// </value>
        public ushort CurrentCoefficient { get; private set; }

        /// <value>
        ///  Коэффициент по напряжению.
        /// </value>
        public ushort VoltageCoefficient { get; private set; }

        /// <value>
        ///  Разрешение измерений.
        /// </value>
        public EnipResolution Resolution { get; private set; }
    }
}
