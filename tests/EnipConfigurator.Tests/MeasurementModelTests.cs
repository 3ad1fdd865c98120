/*
 * Tests the measurement model's scaling of float quantities by their meaning, its time stamp text
 * and the equality operators between quantities.
 */
using System;
using Ied;
using Xunit;

namespace EnipConfigurator.Tests {
	public class MeasurementModelTests {
		[Fact]
		public void NormalizeValuesScalesEachQuantityByItsMeaningAndFormatsTimeStamps() {
			var m = new MeasurementData();
			foreach (Quantity q in m) {
				// Only float quantities get the value 1, because the two time stamp quantities
				// hold a DateTime instead.
				if (q.ValueType == typeof(float)) {
					q.Value = 1f;
				}
			}
			var time = new DateTime(2024, 1, 2, 3, 4, 5, 678);
			m.TimeStamp.Value = time;
			m.TimeStampEnergy.Value = time;

			// The seven factors are distinct primes, so each quantity that started at 1 must end
			// at exactly the factor for its meaning. For example, Frequency becomes 2 and
			// Temperature becomes 17.
			m.NormalizeValues(2, 3, 5, 7, 11, 13, 17);

			Assert.Equal(2f, m.Frequency.Value);
			Assert.Equal(3f, m.FirstHarmonicPhaseBCurrent.Value);
			Assert.Equal(5f, m.LineVoltageAC.Value);
			Assert.Equal(7f, m.PhaseCTotalPower.Value);
			Assert.Equal(11f, m.HalfAnHourReactiveEnergyCapacitive.Value);
			Assert.Equal(13f, m.PhaseAPowerFactor.Value);
			Assert.Equal(17f, m.Temperature.Value);
			// The date shows as day.month.two-digit-year. TimeStamp keeps the milliseconds and
			// TimeStampEnergy drops them.
			Assert.Equal("02.01.24 03:04:05.678", m.TimeStamp.DisplayValue);
			Assert.Equal("02.01.24 03:04:05", m.TimeStampEnergy.DisplayValue);
		}

		[Fact]
		public void QuantitiesOfEqualMeaningAndValueCompareEqual() {
			var a = new MeasurementData();
			var b = new MeasurementData();
			a.Frequency.Value = 50f;
			b.Frequency.Value = 50f;
#pragma warning disable CS1718
			// CS1718 is suppressed only around this deliberate comparison of a quantity with
			// itself.
			Assert.False(a.Frequency != a.Frequency);
#pragma warning restore CS1718
			Assert.False(a.Frequency != b.Frequency);
			Assert.True(a.Frequency == b.Frequency);
			b.Frequency.Value = 49f;
			Assert.True(a.Frequency != b.Frequency);
			Assert.False(a.Frequency == b.Frequency);
		}
	}
}
