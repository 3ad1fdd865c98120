/*
 * Stores a period as a raw ushort count and a scaled float, keeping the two in step through a
 * multiplier chosen by measurement type: 0.2 for Fast, 0.256 for Slow and 1 otherwise.
 */
using System;

namespace Ied.ExtraSettings
{
	[Serializable]
	public class Period
	{
		private ushort _realValue;
		private float scaledValue;

		public MeasurementType MeasurementType { get; private set; }

		public float Multiplier { get; private set; }


		public ushort RealValue
		{
			get
			{
				return _realValue;
			}
			set
			{
				_realValue = value;
				// The result is rounded to one decimal; for example, Slow with raw value 100 gives
				// 25.6.
				scaledValue = (float)Math.Round(_realValue * Multiplier, 1);
			}
		}

		public float ScaledValue
		{
			get
			{
				return scaledValue;
			}
			set
			{
				scaledValue = value;
				// Rounds up, and keeps the scaled value as given. For example, Fast with 1.1 gives
				// raw 6, even though 6 × 0.2 is 1.2.
				_realValue = (ushort)Math.Ceiling(scaledValue / Multiplier);
			}
		}

		public Period(MeasurementType measurementType, ushort realValue)
		{
			this.MeasurementType = measurementType;
			if (this.MeasurementType == MeasurementType.Fast)
				this.Multiplier = 0.2f;
			else if (this.MeasurementType == MeasurementType.Slow)
				this.Multiplier = 0.256f;
			else
				this.Multiplier = 1;

			// Set through the property after Multiplier is chosen, so the scaled value is computed
			// with the right multiplier.
			this.RealValue = realValue;
		}
	}
}
