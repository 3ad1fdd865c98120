/*
 * Holds one snapshot of meter readings as named Quantity objects, each built once in the
 * constructor from its QuantityDefinition, plus thirteen Discrete entries. The constructor also
 * fills the inherited items array with all sixty quantities, and NormalizeValues walks that array.
 * For each float reading it rescales the value in place by the multiplier that matches its
 * definition's PhysicalMeaning. IsThreeWire reads phase B current and the six phase and line
 * voltages and uses exact comparisons to decide whether the readings match its three-wire pattern.
 */
using System;
using System.Collections.ObjectModel;

namespace Ied {
	/// <summary>
	/// The properties below have private setters and are assigned only in the constructor, so each
	/// Quantity object stays the same for the life of the instance; only its Value changes.
	/// </summary>
	public class MeasurementData : QuantityCollection {
		/// <summary>
		/// Scaled by frequencyMultiplier when its definition's meaning is Frequency; like every
		/// quantity here, it is rescaled only when its ValueType is float and it holds a value.
		/// </summary>
		public Quantity Frequency { get; private set; }

		/// <summary>
		/// Of the three phase currents, only PhaseBCurrent is read by IsThreeWire, where any
		/// non-zero value rules out the three-wire pattern.
		/// </summary>
		public Quantity PhaseACurrent { get; private set; }
		public Quantity PhaseBCurrent { get; private set; }
		public Quantity PhaseCCurrent { get; private set; }

		/// <summary>
		/// IsThreeWire compares phase voltages one-to-one with line voltages: A with AB, B with AC
		/// and C with BC.
		/// </summary>
		public Quantity PhaseAVoltage { get; private set; }
		public Quantity PhaseBVoltage { get; private set; }
		public Quantity PhaseCVoltage { get; private set; }

		/// <summary>
		/// In IsThreeWire, LineVoltageAC pairs with PhaseBVoltage, not PhaseCVoltage, and a null
		/// line voltage counts as 0.
		/// </summary>
		public Quantity LineVoltageAB { get; private set; }
		public Quantity LineVoltageAC { get; private set; }
		public Quantity LineVoltageBC { get; private set; }

		/// <summary>
		/// These are declared per phase here but listed in items grouped by kind: all three active
		/// powers, then the reactive ones, then the total ones. NormalizeValues visits them in that
		/// order.
		/// </summary>
		public Quantity PhaseAActivePower { get; private set; }
		public Quantity PhaseAReactivePower { get; private set; }
		public Quantity PhaseATotalPower { get; private set; }
		public Quantity PhaseBActivePower { get; private set; }
		public Quantity PhaseBReactivePower { get; private set; }
		public Quantity PhaseBTotalPower { get; private set; }
		public Quantity PhaseCActivePower { get; private set; }
		public Quantity PhaseCReactivePower { get; private set; }
		public Quantity PhaseCTotalPower { get; private set; }

		/// <summary>
		/// AverageCurrent comes before AverageVoltage in items, the reverse of the declaration
		/// order here.
		/// </summary>
		public Quantity AverageVoltage { get; private set; }
		public Quantity AverageCurrent { get; private set; }
		public Quantity AverageLinearVoltage { get; private set; }

		/// <summary>
		/// Active, reactive and total powers all take powerMultiplier in NormalizeValues when their
		/// meanings are the matching power kinds, so they cannot be scaled separately.
		/// </summary>
		public Quantity ActivePower { get; private set; }
		public Quantity ReactivePower { get; private set; }
		public Quantity TotalPower { get; private set; }

		/// <summary>
		/// Listed in items after the half-hour energies, just before the first-harmonic block.
		/// </summary>
		public Quantity Temperature { get; private set; }

		/// <summary>
		/// Power factors get cosineMultiplier only if their definitions carry the Cosine meaning; a
		/// meaning missing from the switch leaves the value unchanged.
		/// </summary>
		public Quantity PhaseAPowerFactor { get; private set; }
		public Quantity PhaseBPowerFactor { get; private set; }
		public Quantity PhaseCPowerFactor { get; private set; }
		public Quantity PowerFactor { get; private set; }

		/// <summary>
		/// Active, reactive and total energies share energyMultiplier. Scaling happens in place, so
		/// calling NormalizeValues twice applies it twice: 1000 with 0.001 becomes 1 and then
		/// 0.001.
		/// </summary>
		public Quantity ActiveEnergyConsumed { get; private set; }
		public Quantity ActiveEnergyReturned { get; private set; }

		public Quantity ReactiveEnergyInductive { get; private set; }
		public Quantity ReactiveEnergyCapacitive { get; private set; }

		/// <summary>
		/// The first-harmonic block repeats the phase currents, voltages and powers and is part of
		/// items, so NormalizeValues scales it with the same multipliers as the matching readings
		/// above.
		/// </summary>
		public Quantity FirstHarmonicPhaseACurrent { get; private set; }
		public Quantity FirstHarmonicPhaseBCurrent { get; private set; }
		public Quantity FirstHarmonicPhaseCCurrent { get; private set; }

		public Quantity FirstHarmonicPhaseAVoltage { get; private set; }
		public Quantity FirstHarmonicPhaseBVoltage { get; private set; }
		public Quantity FirstHarmonicPhaseCVoltage { get; private set; }

		public Quantity FirstHarmonicPhaseAActivePower { get; private set; }
		public Quantity FirstHarmonicPhaseAReactivePower { get; private set; }
		public Quantity FirstHarmonicPhaseATotalPower { get; private set; }
		public Quantity FirstHarmonicPhaseBActivePower { get; private set; }
		public Quantity FirstHarmonicPhaseBReactivePower { get; private set; }
		public Quantity FirstHarmonicPhaseBTotalPower { get; private set; }
		public Quantity FirstHarmonicPhaseCActivePower { get; private set; }
		public Quantity FirstHarmonicPhaseCReactivePower { get; private set; }
		public Quantity FirstHarmonicPhaseCTotalPower { get; private set; }

		/// <summary>
		/// In items, FirstHarmonicAverageCurrent comes before FirstHarmonicAverageVoltage, as with
		/// the plain averages.
		/// </summary>
		public Quantity FirstHarmonicAverageVoltage { get; private set; }
		public Quantity FirstHarmonicAverageCurrent { get; private set; }

		public Quantity FirstHarmonicActivePower { get; private set; }
		public Quantity FirstHarmonicReactivePower { get; private set; }
		public Quantity FirstHarmonicTotalPower { get; private set; }

		/// <summary>
		/// Half-hour energies sit in items right after TimeStampEnergy and are scaled like the
		/// other energies if their meanings are energy kinds.
		/// </summary>
		public Quantity HalfAnHourActiveEnergyConsumed { get; private set; }
		public Quantity HalfAnHourActiveEnergyReturned { get; private set; }
		public Quantity HalfAnHourReactiveEnergyInductive { get; private set; }
		public Quantity HalfAnHourReactiveEnergyCapacitive { get; private set; }

		/// <summary>
		/// Both timestamps are in items; NormalizeValues leaves them alone unless their ValueType
		/// is float and their meaning is one of the switch cases.
		/// </summary>
		public Quantity TimeStamp { get; private set; }
		public Quantity TimeStampEnergy { get; private set; }

		/// <summary>
		/// Discretes is a fixed-size read-only view over thirteen entries and is not part of items,
		/// so NormalizeValues never touches it.
		/// </summary>
		public ReadOnlyCollection<Discrete> Discretes { get; private set; }

		/// <summary>
		/// Each quantity is created from the QuantityDefinition of the same name before items is
		/// built, so the array holds the same objects the properties return.
		/// </summary>
		public MeasurementData() {
			Frequency = new Quantity(QuantityDefinition.Frequency);

			PhaseACurrent = new Quantity(QuantityDefinition.PhaseACurrent);
			PhaseBCurrent = new Quantity(QuantityDefinition.PhaseBCurrent);
			PhaseCCurrent = new Quantity(QuantityDefinition.PhaseCCurrent);

			PhaseAVoltage = new Quantity(QuantityDefinition.PhaseAVoltage);
			PhaseBVoltage = new Quantity(QuantityDefinition.PhaseBVoltage);
			PhaseCVoltage = new Quantity(QuantityDefinition.PhaseCVoltage);

			LineVoltageAB = new Quantity(QuantityDefinition.LineVoltageAB);
			LineVoltageAC = new Quantity(QuantityDefinition.LineVoltageAC);
			LineVoltageBC = new Quantity(QuantityDefinition.LineVoltageBC);

			PhaseAActivePower = new Quantity(QuantityDefinition.PhaseAActivePower);
			PhaseAReactivePower = new Quantity(QuantityDefinition.PhaseAReactivePower);
			PhaseATotalPower = new Quantity(QuantityDefinition.PhaseATotalPower);
			PhaseBActivePower = new Quantity(QuantityDefinition.PhaseBActivePower);
			PhaseBReactivePower = new Quantity(QuantityDefinition.PhaseBReactivePower);
			PhaseBTotalPower = new Quantity(QuantityDefinition.PhaseBTotalPower);
			PhaseCActivePower = new Quantity(QuantityDefinition.PhaseCActivePower);
			PhaseCReactivePower = new Quantity(QuantityDefinition.PhaseCReactivePower);
			PhaseCTotalPower = new Quantity(QuantityDefinition.PhaseCTotalPower);

			AverageVoltage = new Quantity(QuantityDefinition.AverageVoltage);
			AverageCurrent = new Quantity(QuantityDefinition.AverageCurrent);
			AverageLinearVoltage = new Quantity(QuantityDefinition.AverageLinearVoltage);

			ActivePower = new Quantity(QuantityDefinition.ActivePower);
			ReactivePower = new Quantity(QuantityDefinition.ReactivePower);
			TotalPower = new Quantity(QuantityDefinition.TotalPower);

			Temperature = new Quantity(QuantityDefinition.Temperature);

			PhaseAPowerFactor = new Quantity(QuantityDefinition.PhaseAPowerFactor);
			PhaseBPowerFactor = new Quantity(QuantityDefinition.PhaseBPowerFactor);
			PhaseCPowerFactor = new Quantity(QuantityDefinition.PhaseCPowerFactor);
			PowerFactor = new Quantity(QuantityDefinition.PowerFactor);

			ActiveEnergyConsumed = new Quantity(QuantityDefinition.ActiveEnergyConsumed);
			ActiveEnergyReturned = new Quantity(QuantityDefinition.ActiveEnergyReturned);

			ReactiveEnergyInductive = new Quantity(QuantityDefinition.ReactiveEnergyInductive);
			ReactiveEnergyCapacitive = new Quantity(QuantityDefinition.ReactiveEnergyCapacitive);

			FirstHarmonicPhaseACurrent = new Quantity(QuantityDefinition.FirstHarmonicPhaseACurrent);
			FirstHarmonicPhaseBCurrent = new Quantity(QuantityDefinition.FirstHarmonicPhaseBCurrent);
			FirstHarmonicPhaseCCurrent = new Quantity(QuantityDefinition.FirstHarmonicPhaseCCurrent);

			FirstHarmonicPhaseAVoltage = new Quantity(QuantityDefinition.FirstHarmonicPhaseAVoltage);
			FirstHarmonicPhaseBVoltage = new Quantity(QuantityDefinition.FirstHarmonicPhaseBVoltage);
			FirstHarmonicPhaseCVoltage = new Quantity(QuantityDefinition.FirstHarmonicPhaseCVoltage);

			FirstHarmonicPhaseAActivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseAActivePower);
			FirstHarmonicPhaseAReactivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseAReactivePower);
			FirstHarmonicPhaseATotalPower = new Quantity(QuantityDefinition.FirstHarmonicPhaseATotalPower);
			FirstHarmonicPhaseBActivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseBActivePower);
			FirstHarmonicPhaseBReactivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseBReactivePower);
			FirstHarmonicPhaseBTotalPower = new Quantity(QuantityDefinition.FirstHarmonicPhaseBTotalPower);
			FirstHarmonicPhaseCActivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseCActivePower);
			FirstHarmonicPhaseCReactivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseCReactivePower);
			FirstHarmonicPhaseCTotalPower = new Quantity(QuantityDefinition.FirstHarmonicPhaseCTotalPower);

			FirstHarmonicAverageCurrent = new Quantity(QuantityDefinition.FirstHarmonicAverageCurrent);
			FirstHarmonicAverageVoltage = new Quantity(QuantityDefinition.FirstHarmonicAverageVoltage);

			FirstHarmonicActivePower = new Quantity(QuantityDefinition.FirstHarmonicActivePower);
			FirstHarmonicReactivePower = new Quantity(QuantityDefinition.FirstHarmonicReactivePower);
			FirstHarmonicTotalPower = new Quantity(QuantityDefinition.FirstHarmonicTotalPower);

			HalfAnHourActiveEnergyConsumed = new Quantity(QuantityDefinition.HalfAnHourActiveEnergyConsumed);
			HalfAnHourActiveEnergyReturned = new Quantity(QuantityDefinition.HalfAnHourActiveEnergyReturned);
			HalfAnHourReactiveEnergyInductive = new Quantity(QuantityDefinition.HalfAnHourReactiveEnergyInductive);
			HalfAnHourReactiveEnergyCapacitive = new Quantity(QuantityDefinition.HalfAnHourReactiveEnergyCapacitive);

			TimeStamp = new Quantity(QuantityDefinition.TimeStamp);
			TimeStampEnergy = new Quantity(QuantityDefinition.TimeStampEnergy);

			// Five inputs numbered 1 to 5 come first, then eight outputs numbered 1 to 8, in that
			// index order within the collection.
			Discretes = new ReadOnlyCollection<Discrete>(new Discrete[] {
				new Discrete(DiscreteType.Input, 1),
				new Discrete(DiscreteType.Input, 2),
				new Discrete(DiscreteType.Input, 3),
				new Discrete(DiscreteType.Input, 4),
				new Discrete(DiscreteType.Input, 5),
				new Discrete(DiscreteType.Output, 1),
				new Discrete(DiscreteType.Output, 2),
				new Discrete(DiscreteType.Output, 3),
				new Discrete(DiscreteType.Output, 4),
				new Discrete(DiscreteType.Output, 5),
				new Discrete(DiscreteType.Output, 6),
				new Discrete(DiscreteType.Output, 7),
				new Discrete(DiscreteType.Output, 8)
			});

			// All sixty properties appear here exactly once, but in a different order from their
			// declarations; code that walks items, such as NormalizeValues, sees this order.
			items = new Quantity[] {
				Frequency,
				PhaseACurrent,
				PhaseBCurrent,
				PhaseCCurrent,
				PhaseAVoltage,
				PhaseBVoltage,
				PhaseCVoltage,
				LineVoltageAB,
				LineVoltageAC,
				LineVoltageBC,
				PhaseAActivePower,
				PhaseBActivePower,
				PhaseCActivePower,
				PhaseAReactivePower,
				PhaseBReactivePower,
				PhaseCReactivePower,
				PhaseATotalPower,
				PhaseBTotalPower,
				PhaseCTotalPower,
				AverageCurrent,
				AverageVoltage,
				AverageLinearVoltage,
				ActivePower,
				ReactivePower,
				TotalPower,
				PhaseAPowerFactor,
				PhaseBPowerFactor,
				PhaseCPowerFactor,
				PowerFactor,
				TimeStamp,
				ActiveEnergyConsumed,
				ActiveEnergyReturned,
				ReactiveEnergyInductive,
				ReactiveEnergyCapacitive,
				TimeStampEnergy,
				HalfAnHourActiveEnergyConsumed,
				HalfAnHourActiveEnergyReturned,
				HalfAnHourReactiveEnergyInductive,
				HalfAnHourReactiveEnergyCapacitive,
				Temperature,
				FirstHarmonicPhaseACurrent,
				FirstHarmonicPhaseBCurrent,
				FirstHarmonicPhaseCCurrent,
				FirstHarmonicPhaseAVoltage,
				FirstHarmonicPhaseBVoltage,
				FirstHarmonicPhaseCVoltage,
				FirstHarmonicPhaseAActivePower,
				FirstHarmonicPhaseBActivePower,
				FirstHarmonicPhaseCActivePower,
				FirstHarmonicPhaseAReactivePower,
				FirstHarmonicPhaseBReactivePower,
				FirstHarmonicPhaseCReactivePower,
				FirstHarmonicPhaseATotalPower,
				FirstHarmonicPhaseBTotalPower,
				FirstHarmonicPhaseCTotalPower,
				FirstHarmonicAverageCurrent,
				FirstHarmonicAverageVoltage,
				FirstHarmonicActivePower,
				FirstHarmonicReactivePower,
				FirstHarmonicTotalPower
			};
		}

		/// <summary>
		/// Multiplies each float reading in place by the factor for its kind; a voltage of 2200
		/// with voltageMultiplier 0.1 becomes 220. Nothing is returned and nothing is reset, so the
		/// caller decides how often to apply it.
		/// </summary>
		public void NormalizeValues(float frequencyMultiplier, float currentMultiplier, float voltageMultiplier, float powerMultiplier, float energyMultiplier, float cosineMultiplier, float temperatureMultiplier) {
			foreach (Quantity q in items) {
				// The ValueType check comes before the cast to float below; a null Value is
				// skipped rather than scaled.
				if (q.ValueType == typeof(float) && q.Value != null) {
					float value = (float)q.Value;
					// The multiplier is chosen by the definition's PhysicalMeaning, not by which
					// property holds the quantity.
					switch (q.Definition.PhysicalMeaning) {
						case PhysicalMeaning.ActivePower:
						case PhysicalMeaning.ReactivePower:
						case PhysicalMeaning.TotalPower:
							q.Value = value * powerMultiplier;
							break;

						case PhysicalMeaning.ActiveEnergy:
						case PhysicalMeaning.ReactiveEnergy:
						case PhysicalMeaning.TotalEnergy:
							q.Value = value * energyMultiplier;
							break;

						case PhysicalMeaning.Voltage:
							q.Value = value * voltageMultiplier;
							break;

						case PhysicalMeaning.Current:
							q.Value = value * currentMultiplier;
							break;

						case PhysicalMeaning.Cosine:
							q.Value = value * cosineMultiplier;
							break;

						case PhysicalMeaning.Frequency:
							q.Value = value * frequencyMultiplier;
							break;

						case PhysicalMeaning.Temperature:
							q.Value = value * temperatureMultiplier;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Null readings count as 0. Example: iB 0, uA and uAB both 100, uB and uAC both 100, uC
		/// and uBC both 0 gives true. Change uAB to 100.01 and exact float equality makes it false.
		/// </summary>
		public bool IsThreeWire() {
			var iB = PhaseBCurrent.Value != null ? (float)PhaseBCurrent.Value : 0;
			var uA = PhaseAVoltage.Value != null ? (float)PhaseAVoltage.Value : 0;
			var uB = PhaseBVoltage.Value != null ? (float)PhaseBVoltage.Value : 0;
			var uC = PhaseCVoltage.Value != null ? (float)PhaseCVoltage.Value : 0;
			var uAB = LineVoltageAB.Value != null ? (float)LineVoltageAB.Value : 0;
			var uBC = LineVoltageBC.Value != null ? (float)LineVoltageBC.Value : 0;
			var uAC = LineVoltageAC.Value != null ? (float)LineVoltageAC.Value : 0;

			// Any phase B current, positive or negative, ends the check before the voltages are
			// compared.
			if (iB != 0)
				return false;

			// Without this check, all-zero voltages would satisfy every equality below and read as
			// three-wire.
			if (uA == 0 && uAB == 0 && uB == 0 && uAC == 0 && uC == 0 && uBC == 0)
				return false;

			return uA == uAB && uB == uAC && uC == uBC;
		}
	}
}
