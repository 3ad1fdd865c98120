/*
 * Defines the fixed set of measured quantities as static instances made by a private constructor,
 * so code picks them through the static fields or the Definitions list and compares them by
 * reference. Each instance starts from a physical meaning, a phase, a harmonic and a short name.
 * The constructor then looks up the unit in PhysicalMeaningDefinitions and chooses the value type
 * from the meaning. Static fields initialize in declaration order, so the unit table must come
 * before the first quantity and Definitions after the last one.
 */
using System;
using System.Collections.ObjectModel;

namespace Ied {
	/// <summary>
	/// Описание измеряемой величины. Экземпляры существуют в единственном числе и сравниваются по
	/// ссылке; тип значения и единица измерения следуют из физического смысла.
	/// </summary>
	public class QuantityDefinition {
		/// <summary>
		/// Like Phase, Harmonic and ShortName, it is set once in the constructor; no other code in
		/// this class calls the private setters, so an instance does not change after it is
		/// created.
		/// </summary>
		public PhysicalMeaning PhysicalMeaning { get; private set; }
		public Phase Phase { get; private set; }
		/// <summary>
		/// Separates quantities that share meaning, phase and short name: PhaseACurrent has RMS and
		/// FirstHarmonicPhaseACurrent has First, and both are named Ia.
		/// </summary>
		public Harmonic Harmonic { get; private set; }
		/// <summary>
		/// Not unique: Ia, Ua, P, Q, S, Uср, Iср and the other phase names are reused by the first
		/// harmonic quantities, so a short name alone does not identify an instance.
		/// </summary>
		public string ShortName { get; private set; }
		/// <summary>
		/// Copied from the PhysicalMeaningDefinitions entry with the same meaning; for example,
		/// every ActivePower quantity gets Вт and every ReactiveEnergy counter gets вар·ч.
		/// </summary>
		public string Unit { get; private set; }
		/// <summary>
		/// Computed by the constructor from PhysicalMeaning rather than passed in, so changing a
		/// quantity's meaning also changes the type of its values.
		/// </summary>
		public Type ValueType { get; private set; }

		// Declared before the quantities: the constructor reads the units from it.
		public static readonly ReadOnlyCollection<PhysicalMeaningDefinition> PhysicalMeaningDefinitions = new ReadOnlyCollection<PhysicalMeaningDefinition>(new[] {
			new PhysicalMeaningDefinition(PhysicalMeaning.Frequency, "Частота", "f", "Гц"),
			new PhysicalMeaningDefinition(PhysicalMeaning.Current, "Ток", "I", "А"),
			new PhysicalMeaningDefinition(PhysicalMeaning.Voltage, "Напряжение", "U", "В"),
			new PhysicalMeaningDefinition(PhysicalMeaning.Power, "Мощность", "S", "ВА"),
			new PhysicalMeaningDefinition(PhysicalMeaning.ActivePower, "Активная мощность", "P", "Вт"),
			new PhysicalMeaningDefinition(PhysicalMeaning.ReactivePower, "Реактивная мощность", "Q", "вар"),
			new PhysicalMeaningDefinition(PhysicalMeaning.TotalPower, "Полная мощность", "S", "ВА"),
			new PhysicalMeaningDefinition(PhysicalMeaning.Temperature, "Температура", "T", "°C"),
			new PhysicalMeaningDefinition(PhysicalMeaning.Cosine, "Коэффициент мощности", "cosφ", string.Empty),
			new PhysicalMeaningDefinition(PhysicalMeaning.Discrete, "Дискретный сигнал", "ДС", string.Empty),
			new PhysicalMeaningDefinition(PhysicalMeaning.Energy, "Энергия", "W", "Вт·ч"),
			new PhysicalMeaningDefinition(PhysicalMeaning.ActiveEnergy, "Активная энергия", "Wp", "Вт·ч"),
			new PhysicalMeaningDefinition(PhysicalMeaning.ReactiveEnergy, "Реактивная энергия", "Wq", "вар·ч"),
			new PhysicalMeaningDefinition(PhysicalMeaning.TotalEnergy, "Суммарная энергия", "WΣ", "Вт·ч"),
			new PhysicalMeaningDefinition(PhysicalMeaning.Angle, "Угол", "φ", "°"),
			new PhysicalMeaningDefinition(PhysicalMeaning.TimeStamp, "Время", "t", string.Empty),
			new PhysicalMeaningDefinition(PhysicalMeaning.TimeStampWMilliseconds, "Время с миллисекундами", "t", string.Empty)
		});

		/// <summary>
		/// Frequency and Temperature use Harmonic.None rather than RMS, as do the power factors,
		/// energy counters, time stamps, the discrete signal and the angles.
		/// </summary>
		public static readonly QuantityDefinition Frequency = new QuantityDefinition(PhysicalMeaning.Frequency, Phase.None, Harmonic.None, "f");

		/// <summary>
		/// Phase currents and voltages are RMS values; their first harmonic counterparts further
		/// down reuse the same short names.
		/// </summary>
		public static readonly QuantityDefinition PhaseACurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.A, Harmonic.RMS, "Ia");
		public static readonly QuantityDefinition PhaseBCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.B, Harmonic.RMS, "Ib");
		public static readonly QuantityDefinition PhaseCCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.C, Harmonic.RMS, "Ic");

		public static readonly QuantityDefinition PhaseAVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.A, Harmonic.RMS, "Ua");
		public static readonly QuantityDefinition PhaseBVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.B, Harmonic.RMS, "Ub");
		public static readonly QuantityDefinition PhaseCVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.C, Harmonic.RMS, "Uc");

		/// <summary>
		/// Line voltages carry a phase pair; the AC pair is named Uca, so the letter order in the
		/// name does not follow the Phase member.
		/// </summary>
		public static readonly QuantityDefinition LineVoltageAB = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.AB, Harmonic.RMS, "Uab");
		public static readonly QuantityDefinition LineVoltageAC = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.AC, Harmonic.RMS, "Uca");
		public static readonly QuantityDefinition LineVoltageBC = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.BC, Harmonic.RMS, "Ubc");

		/// <summary>
		/// For each phase the active, reactive and total power are declared as a triple, and
		/// Definitions lists them in this same order.
		/// </summary>
		public static readonly QuantityDefinition PhaseAActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.A, Harmonic.RMS, "Pa");
		public static readonly QuantityDefinition PhaseAReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.A, Harmonic.RMS, "Qa");
		public static readonly QuantityDefinition PhaseATotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.A, Harmonic.RMS, "Sa");
		public static readonly QuantityDefinition PhaseBActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.B, Harmonic.RMS, "Pb");
		public static readonly QuantityDefinition PhaseBReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.B, Harmonic.RMS, "Qb");
		public static readonly QuantityDefinition PhaseBTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.B, Harmonic.RMS, "Sb");
		public static readonly QuantityDefinition PhaseCActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.C, Harmonic.RMS, "Pc");
		public static readonly QuantityDefinition PhaseCReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.C, Harmonic.RMS, "Qc");
		public static readonly QuantityDefinition PhaseCTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.C, Harmonic.RMS, "Sc");

		/// <summary>
		/// Phase averages have Phase.None like the three-phase totals below, so AverageVoltage and
		/// AverageLinearVoltage differ only in ShortName and their field.
		/// </summary>
		public static readonly QuantityDefinition AverageVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.None, Harmonic.RMS, "Uср");
		public static readonly QuantityDefinition AverageCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.None, Harmonic.RMS, "Iср");
		public static readonly QuantityDefinition AverageLinearVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.None, Harmonic.RMS, "Uл.ср");

		/// <summary>
		/// Three-phase totals use Phase.None with Harmonic.RMS; the same P, Q and S names come back
		/// for the first harmonic totals.
		/// </summary>
		public static readonly QuantityDefinition ActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.None, Harmonic.RMS, "P");
		public static readonly QuantityDefinition ReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.None, Harmonic.RMS, "Q");
		public static readonly QuantityDefinition TotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.None, Harmonic.RMS, "S");

		public static readonly QuantityDefinition Temperature = new QuantityDefinition(PhysicalMeaning.Temperature, Phase.None, Harmonic.None, "T");

		/// <summary>
		/// Power factors have the Cosine meaning and Harmonic.None; PowerFactor itself has no
		/// phase.
		/// </summary>
		public static readonly QuantityDefinition PhaseAPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.A, Harmonic.None, "cosφa");
		public static readonly QuantityDefinition PhaseBPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.B, Harmonic.None, "cosφb");
		public static readonly QuantityDefinition PhaseCPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.C, Harmonic.None, "cosφc");
		public static readonly QuantityDefinition PowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.None, Harmonic.None, "cosφ");

		/// <summary>
		/// The counters differ by direction only through ShortName: both active counters share
		/// meaning, phase and harmonic, and so do both reactive ones.
		/// </summary>
		public static readonly QuantityDefinition ActiveEnergyConsumed = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, Phase.None, Harmonic.None, "Wp+");
		public static readonly QuantityDefinition ActiveEnergyReturned = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, Phase.None, Harmonic.None, "Wp-");
		public static readonly QuantityDefinition ReactiveEnergyInductive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, Phase.None, Harmonic.None, "Wq инд");
		public static readonly QuantityDefinition ReactiveEnergyCapacitive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, Phase.None, Harmonic.None, "Wq емк");

		/// <summary>
		/// First harmonic quantities repeat the RMS ones above with Harmonic.First; there is no
		/// first harmonic line voltage or AverageLinearVoltage.
		/// </summary>
		public static readonly QuantityDefinition FirstHarmonicPhaseACurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.A, Harmonic.First, "Ia");
		public static readonly QuantityDefinition FirstHarmonicPhaseBCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.B, Harmonic.First, "Ib");
		public static readonly QuantityDefinition FirstHarmonicPhaseCCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.C, Harmonic.First, "Ic");

		public static readonly QuantityDefinition FirstHarmonicPhaseAVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.A, Harmonic.First, "Ua");
		public static readonly QuantityDefinition FirstHarmonicPhaseBVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.B, Harmonic.First, "Ub");
		public static readonly QuantityDefinition FirstHarmonicPhaseCVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.C, Harmonic.First, "Uc");

		public static readonly QuantityDefinition FirstHarmonicPhaseAActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.A, Harmonic.First, "Pa");
		public static readonly QuantityDefinition FirstHarmonicPhaseAReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.A, Harmonic.First, "Qa");
		public static readonly QuantityDefinition FirstHarmonicPhaseATotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.A, Harmonic.First, "Sa");
		public static readonly QuantityDefinition FirstHarmonicPhaseBActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.B, Harmonic.First, "Pb");
		public static readonly QuantityDefinition FirstHarmonicPhaseBReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.B, Harmonic.First, "Qb");
		public static readonly QuantityDefinition FirstHarmonicPhaseBTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.B, Harmonic.First, "Sb");
		public static readonly QuantityDefinition FirstHarmonicPhaseCActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.C, Harmonic.First, "Pc");
		public static readonly QuantityDefinition FirstHarmonicPhaseCReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.C, Harmonic.First, "Qc");
		public static readonly QuantityDefinition FirstHarmonicPhaseCTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.C, Harmonic.First, "Sc");

		public static readonly QuantityDefinition FirstHarmonicAverageVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.None, Harmonic.First, "Uср");
		public static readonly QuantityDefinition FirstHarmonicAverageCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.None, Harmonic.First, "Iср");

		public static readonly QuantityDefinition FirstHarmonicActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.None, Harmonic.First, "P");
		public static readonly QuantityDefinition FirstHarmonicReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.None, Harmonic.First, "Q");
		public static readonly QuantityDefinition FirstHarmonicTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.None, Harmonic.First, "S");

		/// <summary>
		/// Half-hour counters differ from the running counters above only in ShortName.
		/// </summary>
		public static readonly QuantityDefinition HalfAnHourActiveEnergyConsumed = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, Phase.None, Harmonic.None, "Wp+ 30мин");
		public static readonly QuantityDefinition HalfAnHourActiveEnergyReturned = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, Phase.None, Harmonic.None, "Wp- 30мин");
		public static readonly QuantityDefinition HalfAnHourReactiveEnergyInductive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, Phase.None, Harmonic.None, "Wq инд 30мин");
		public static readonly QuantityDefinition HalfAnHourReactiveEnergyCapacitive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, Phase.None, Harmonic.None, "Wq емк 30мин");

		/// <summary>
		/// The field names and meanings cross over: TimeStamp has the TimeStampWMilliseconds
		/// meaning and TimeStampEnergy has plain TimeStamp; both get DateTime values.
		/// </summary>
		public static readonly QuantityDefinition TimeStamp = new QuantityDefinition(PhysicalMeaning.TimeStampWMilliseconds, Phase.None, Harmonic.None, "Время");
		public static readonly QuantityDefinition TimeStampEnergy = new QuantityDefinition(PhysicalMeaning.TimeStamp, Phase.None, Harmonic.None, "Время энергии");

		/// <summary>
		/// The only quantity whose ValueType is bool.
		/// </summary>
		public static readonly QuantityDefinition Discrete = new QuantityDefinition(PhysicalMeaning.Discrete, Phase.None, Harmonic.None, "ДС");

		// Углы в радианах, показываются в градусах (DiagramPanel).
		public static readonly QuantityDefinition ABVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, Phase.AB, Harmonic.None, "φUa-Ub");
		/// <summary>
		/// φUc-Ua is stored with Phase.AC, the pair LineVoltageAC also uses, since Phase has no CA
		/// member.
		/// </summary>
		public static readonly QuantityDefinition CAVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, Phase.AC, Harmonic.None, "φUc-Ua");
		public static readonly QuantityDefinition BCVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, Phase.BC, Harmonic.None, "φUb-Uc");
		/// <summary>
		/// Voltage-to-current angles carry a single phase, the same as that phase's current and
		/// voltage, so Phase alone does not mark a quantity as an angle.
		/// </summary>
		public static readonly QuantityDefinition AVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, Phase.A, Harmonic.None, "φUa-Ia");
		public static readonly QuantityDefinition BVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, Phase.B, Harmonic.None, "φUb-Ib");
		public static readonly QuantityDefinition CVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, Phase.C, Harmonic.None, "φUc-Ic");

		/// <summary>
		/// Must stay after every quantity field: static initializers run in textual order, and a
		/// field read before its own initializer would put null into this list. Holds all 67
		/// instances declared above, in the order written here.
		/// </summary>
		public static readonly ReadOnlyCollection<QuantityDefinition> Definitions = new ReadOnlyCollection<QuantityDefinition>(new[] {
			Frequency,
			PhaseACurrent, PhaseBCurrent, PhaseCCurrent,
			PhaseAVoltage, PhaseBVoltage, PhaseCVoltage,
			LineVoltageAB, LineVoltageAC, LineVoltageBC,
			PhaseAActivePower, PhaseAReactivePower, PhaseATotalPower,
			PhaseBActivePower, PhaseBReactivePower, PhaseBTotalPower,
			PhaseCActivePower, PhaseCReactivePower, PhaseCTotalPower,
			AverageVoltage, AverageCurrent, AverageLinearVoltage,
			ActivePower, ReactivePower, TotalPower,
			Temperature,
			PhaseAPowerFactor, PhaseBPowerFactor, PhaseCPowerFactor, PowerFactor,
			ActiveEnergyConsumed, ActiveEnergyReturned, ReactiveEnergyInductive, ReactiveEnergyCapacitive,
			FirstHarmonicPhaseACurrent, FirstHarmonicPhaseBCurrent, FirstHarmonicPhaseCCurrent,
			FirstHarmonicPhaseAVoltage, FirstHarmonicPhaseBVoltage, FirstHarmonicPhaseCVoltage,
			FirstHarmonicPhaseAActivePower, FirstHarmonicPhaseAReactivePower, FirstHarmonicPhaseATotalPower,
			FirstHarmonicPhaseBActivePower, FirstHarmonicPhaseBReactivePower, FirstHarmonicPhaseBTotalPower,
			FirstHarmonicPhaseCActivePower, FirstHarmonicPhaseCReactivePower, FirstHarmonicPhaseCTotalPower,
			FirstHarmonicAverageVoltage, FirstHarmonicAverageCurrent,
			FirstHarmonicActivePower, FirstHarmonicReactivePower, FirstHarmonicTotalPower,
			HalfAnHourActiveEnergyConsumed, HalfAnHourActiveEnergyReturned,
			HalfAnHourReactiveEnergyInductive, HalfAnHourReactiveEnergyCapacitive,
			TimeStamp, TimeStampEnergy,
			Discrete,
			ABVoltageAngle, CAVoltageAngle, BCVoltageAngle,
			AVoltageCurrentAngle, BVoltageCurrentAngle, CVoltageCurrentAngle
		});

		/// <summary>
		/// Private, so the static fields above are the only instances, and reference comparison is
		/// enough to tell quantities apart.
		/// </summary>
		private QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, string shortName) {
			PhysicalMeaning = physicalMeaning;
			Phase = phase;
			Harmonic = harmonic;
			ShortName = shortName;

			// Scans the whole table without stopping, so if two entries shared a meaning the later
			// unit would win; if no entry matched, Unit would stay null.
			foreach (PhysicalMeaningDefinition definition in PhysicalMeaningDefinitions) {
				if (definition.PhysicalMeaning == physicalMeaning) {
					Unit = definition.Unit;
				}
			}

			// Дискретные сигналы — bool, метки времени — DateTime, остальные величины — float.
			if (physicalMeaning == PhysicalMeaning.Discrete) {
				ValueType = typeof(bool);
			} else if (physicalMeaning == PhysicalMeaning.TimeStamp || physicalMeaning == PhysicalMeaning.TimeStampWMilliseconds) {
				// Both time stamp meanings map to DateTime, so ValueType alone does not show
				// whether milliseconds are present.
				ValueType = typeof(DateTime);
			} else {
				// Float covers every other meaning, including the energy counters and the angles.
				ValueType = typeof(float);
			}
		}
	}
}
