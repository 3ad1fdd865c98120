using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ied.ExtraSettings {
	/// <summary>
	/// Алгоритмы опроса одного клиента МЭК 60870-5-104.
	/// </summary>
	/// <remarks>
	/// The list is positional in every format (HEX, INI, XML), so all instances hold the same 246
	/// settings in the same order: Fast, Slow, FixedFast, FixedSlow. With an aperture for each of
	/// the 123 non-fixed ones that is 1722 bytes, the share of one client in every board's image.
	/// Each fixed setting sits 0x800 above its sporadic twin, and AlgorithmSetting takes the
	/// measurement type, ASDU code and period from these address ranges.
	/// </remarks>
	[Serializable]
	public class ClientAlgorithmSettings : IEnumerable<AlgorithmSetting> {
		/// <summary>
		/// The columns of GetSettingsByGroup, in the order of the dialog's blocks.
		/// </summary>
		private static readonly MeasurementType[] measurementTypes = {
			MeasurementType.Fast, MeasurementType.Slow, MeasurementType.FixedFast, MeasurementType.FixedSlow
		};

		private static readonly (string Name, string XmlName, PhysicalMeaning Meaning)[] discretes = {
			("ТС1", "Discrete1", PhysicalMeaning.Discrete), ("ТС2", "Discrete2", PhysicalMeaning.Discrete),
			("ТС3", "Discrete3", PhysicalMeaning.Discrete), ("ТС4", "Discrete4", PhysicalMeaning.Discrete),
			("ТС5", "Discrete5", PhysicalMeaning.Discrete), ("ТС6", "Discrete6", PhysicalMeaning.Discrete),
			("ТС7", "Discrete7", PhysicalMeaning.Discrete), ("ТС8", "Discrete8", PhysicalMeaning.Discrete)
		};

		private static readonly (string Name, string XmlName, PhysicalMeaning Meaning)[] firstHarmonic = {
			("Ia1", "FirstHarmonicPhaseACurrent", PhysicalMeaning.Current),
			("Ib1", "FirstHarmonicPhaseBCurrent", PhysicalMeaning.Current),
			("Ic1", "FirstHarmonicPhaseCCurrent", PhysicalMeaning.Current),
			("Ua1", "FirstHarmonicPhaseAVoltage", PhysicalMeaning.Voltage),
			("Ub1", "FirstHarmonicPhaseBVoltage", PhysicalMeaning.Voltage),
			("Uc1", "FirstHarmonicPhaseCVoltage", PhysicalMeaning.Voltage),
			("Pa1", "FirstHarmonicPhaseAActivePower", PhysicalMeaning.ActivePower),
			("Qa1", "FirstHarmonicPhaseAReactivePower", PhysicalMeaning.ReactivePower),
			("Sa1", "FirstHarmonicPhaseATotalPower", PhysicalMeaning.TotalPower),
			("Pb1", "FirstHarmonicPhaseBActivePower", PhysicalMeaning.ActivePower),
			("Qb1", "FirstHarmonicPhaseBReactivePower", PhysicalMeaning.ReactivePower),
			("Sb1", "FirstHarmonicPhaseBTotalPower", PhysicalMeaning.TotalPower),
			("Pc1", "FirstHarmonicPhaseCActivePower", PhysicalMeaning.ActivePower),
			("Qc1", "FirstHarmonicPhaseCReactivePower", PhysicalMeaning.ReactivePower),
			("Sc1", "FirstHarmonicPhaseCTotalPower", PhysicalMeaning.TotalPower),
			("Uср1", "FirstHarmonicAverageVoltage", PhysicalMeaning.Voltage),
			("Iср1", "FirstHarmonicAverageCurrent", PhysicalMeaning.Current),
			("P1", "FirstHarmonicActivePower", PhysicalMeaning.ActivePower),
			("Q1", "FirstHarmonicReactivePower", PhysicalMeaning.ReactivePower),
			("S1", "FirstHarmonicTotalPower", PhysicalMeaning.TotalPower)
		};

		/// <summary>
		/// First harmonic quantities polled only as averages (Slow and FixedSlow).
		/// </summary>
		private static readonly (string Name, string XmlName, PhysicalMeaning Meaning)[] firstHarmonicAveraged = {
			("Uab1", "FirstHarmonicLineVoltageAB", PhysicalMeaning.Voltage),
			("Uca1", "FirstHarmonicLineVoltageAC", PhysicalMeaning.Voltage),
			("Ubc1", "FirstHarmonicLineVoltageBC", PhysicalMeaning.Voltage),
			("cosφa1", "FirstHarmonicPhaseAPowerFactor", PhysicalMeaning.Cosine),
			("cosφb1", "FirstHarmonicPhaseBPowerFactor", PhysicalMeaning.Cosine),
			("cosφc1", "FirstHarmonicPhaseCPowerFactor", PhysicalMeaning.Cosine),
			("cosφ1", "FirstHarmonicPowerFactor", PhysicalMeaning.Cosine)
		};

		private static readonly (string Name, string XmlName, PhysicalMeaning Meaning)[] rms = {
			("f", "Frequency", PhysicalMeaning.Frequency),
			("Iar", "PhaseACurrent", PhysicalMeaning.Current),
			("Ibr", "PhaseBCurrent", PhysicalMeaning.Current),
			("Icr", "PhaseCCurrent", PhysicalMeaning.Current),
			("Uar", "PhaseAVoltage", PhysicalMeaning.Voltage),
			("Ubr", "PhaseBVoltage", PhysicalMeaning.Voltage),
			("Ucr", "PhaseCVoltage", PhysicalMeaning.Voltage),
			("Uabr", "LineVoltageAB", PhysicalMeaning.Voltage),
			("Ucar", "LineVoltageAC", PhysicalMeaning.Voltage),
			("Ubcr", "LineVoltageBC", PhysicalMeaning.Voltage),
			("Par", "PhaseAActivePower", PhysicalMeaning.ActivePower),
			("Qar", "PhaseAReactivePower", PhysicalMeaning.ReactivePower),
			("Sar", "PhaseATotalPower", PhysicalMeaning.TotalPower),
			("Pbr", "PhaseBActivePower", PhysicalMeaning.ActivePower),
			("Qbr", "PhaseBReactivePower", PhysicalMeaning.ReactivePower),
			("Sbr", "PhaseBTotalPower", PhysicalMeaning.TotalPower),
			("Pcr", "PhaseCActivePower", PhysicalMeaning.ActivePower),
			("Qcr", "PhaseCReactivePower", PhysicalMeaning.ReactivePower),
			("Scr", "PhaseCTotalPower", PhysicalMeaning.TotalPower),
			("Uсрr", "AverageVoltage", PhysicalMeaning.Voltage),
			("Iсрr", "AverageCurrent", PhysicalMeaning.Current),
			("Uл.срr", "AverageLinearVoltage", PhysicalMeaning.Voltage),
			("Pr", "ActivePower", PhysicalMeaning.ActivePower),
			("Qr", "ReactivePower", PhysicalMeaning.ReactivePower),
			("Sr", "TotalPower", PhysicalMeaning.TotalPower),
			("T", "Temperature", PhysicalMeaning.Temperature),
			("cosφa", "PhaseAPowerFactor", PhysicalMeaning.Cosine),
			("cosφb", "PhaseBPowerFactor", PhysicalMeaning.Cosine),
			("cosφc", "PhaseCPowerFactor", PhysicalMeaning.Cosine),
			("cosφ", "PowerFactor", PhysicalMeaning.Cosine)
		};

		/// <summary>
		/// The first four get period 80, the half-hour ones 512 (AlgorithmSetting, 0x401..0x408).
		/// </summary>
		private static readonly (string Name, string XmlName, PhysicalMeaning Meaning)[] energies = {
			("Wp+", "ActiveEnergyConsumed", PhysicalMeaning.ActiveEnergy),
			("Wp-", "ActiveEnergyReturned", PhysicalMeaning.ActiveEnergy),
			("Wq инд", "ReactiveEnergyInductive", PhysicalMeaning.ReactiveEnergy),
			("Wq емк", "ReactiveEnergyCapacitive", PhysicalMeaning.ReactiveEnergy),
			("Wp+ 30мин", "HalfAnHourActiveEnergyConsumed", PhysicalMeaning.ActiveEnergy),
			("Wp- 30мин", "HalfAnHourActiveEnergyReturned", PhysicalMeaning.ActiveEnergy),
			("Wq инд 30мин", "HalfAnHourReactiveEnergyInductive", PhysicalMeaning.ReactiveEnergy),
			("Wq емк 30мин", "HalfAnHourReactiveEnergyCapacitive", PhysicalMeaning.ReactiveEnergy)
		};

		private readonly AlgorithmSetting[] settings;

		public string Name { get; private set; }

		public int Length {
			get { return settings.Length; }
		}

		public AlgorithmSetting this[int index] {
			get { return settings[index]; }
		}

		/// <summary>
		/// Short (scaled) or float values; reads true when any setting sends floats.
		/// </summary>
		public bool UseFloat {
			get { return settings.Any(s => s.UseFloat); }
			set {
				foreach (AlgorithmSetting setting in settings)
					setting.UseFloat = value;
			}
		}

		public ClientAlgorithmSettings(string name) {
			Name = name;
			var list = new List<AlgorithmSetting>(246);
			// Offset 0 gives Fast (discretes, ТИ, energy) then Slow; 0x800 gives FixedFast then
			// FixedSlow.
			for (int offset = 0; offset <= 0x800; offset += 0x800) {
				Add(list, discretes, 0x001 + offset, AlgorithmGroup.Discrete);
				Add(list, firstHarmonic, 0x201 + offset, AlgorithmGroup.Fi);
				Add(list, rms, 0x215 + offset, AlgorithmGroup.RMS);
				Add(list, energies, 0x401 + offset, AlgorithmGroup.Energy);
				Add(list, firstHarmonic.Concat(firstHarmonicAveraged), 0x601 + offset, AlgorithmGroup.Fi);
				Add(list, rms, 0x61C + offset, AlgorithmGroup.RMS);
			}
			settings = list.ToArray();
		}

		private static void Add(List<AlgorithmSetting> list, IEnumerable<(string Name, string XmlName, PhysicalMeaning Meaning)> quantities,
			int address, AlgorithmGroup group) {
			foreach (var quantity in quantities)
				list.Add(new AlgorithmSetting(quantity.Name, quantity.XmlName, (ushort)address++, quantity.Meaning, group));
		}

		/// <summary>
		/// Settings of a group (AlgorithmGroup.None, 4, for the whole client): one row per
		/// quantity, one column per measurement type (Fast, Slow, FixedFast, FixedSlow); a type the
		/// quantity is not polled with is null.
		/// </summary>
		public AlgorithmSetting[,] GetSettingsByGroup(int group) {
			List<AlgorithmSetting> selected = Select((AlgorithmGroup)group, MeasurementType.None).ToList();
			List<string> names = selected.Select(s => s.Name).Distinct().ToList();
			var result = new AlgorithmSetting[measurementTypes.Length, names.Count];
			foreach (AlgorithmSetting setting in selected)
				result[Array.IndexOf(measurementTypes, setting.MeasurementType), names.IndexOf(setting.Name)] = setting;
			return result;
		}

		/// <summary>
		/// Settings of a group (None for all) and measurement type (None for all).
		/// </summary>
		private IEnumerable<AlgorithmSetting> Select(AlgorithmGroup group, MeasurementType measurementType) {
			return settings.Where(s => (group == AlgorithmGroup.None || s.AlgorithmGroup == group)
				&& (measurementType == MeasurementType.None || s.MeasurementType == measurementType));
		}

		private static SettingsEnabledState GetState(IEnumerable<AlgorithmSetting> selected, Func<AlgorithmSetting, bool> value) {
			if (!selected.Any(value))
				return SettingsEnabledState.Disabled;
			return selected.All(value) ? SettingsEnabledState.Enabled : SettingsEnabledState.Mixed;
		}

		public SettingsEnabledState GetSettingsState(AlgorithmGroup group, MeasurementType measurementType) {
			return GetState(Select(group, measurementType), s => s.Enabled);
		}

		public SettingsEnabledState GetApertureState(AlgorithmGroup group, MeasurementType measurementType) {
			return GetState(Select(group, measurementType), s => s.Aperture.Enabled);
		}

		public SettingsEnabledState GetTimeStampState(AlgorithmGroup group, MeasurementType measurementType) {
			return GetState(Select(group, measurementType), s => s.TimeStamp);
		}

		/// <summary>
		/// Mixed leaves every setting as it is; so do the Set…State methods below.
		/// </summary>
		public void SetSettingsState(AlgorithmGroup group, MeasurementType measurementType, SettingsEnabledState state) {
			if (state != SettingsEnabledState.Mixed)
				foreach (AlgorithmSetting setting in Select(group, measurementType))
					setting.Enabled = state == SettingsEnabledState.Enabled;
		}

		public void SetApertureState(AlgorithmGroup group, MeasurementType measurementType, SettingsEnabledState state) {
			if (state != SettingsEnabledState.Mixed)
				foreach (AlgorithmSetting setting in Select(group, measurementType))
					setting.Aperture.Enabled = state == SettingsEnabledState.Enabled;
		}

		public void SetTimeStampState(AlgorithmGroup group, MeasurementType measurementType, SettingsEnabledState state) {
			if (state != SettingsEnabledState.Mixed)
				foreach (AlgorithmSetting setting in Select(group, measurementType))
					setting.TimeStamp = state == SettingsEnabledState.Enabled;
		}

		/// <summary>
		/// Marks every enabled setting whose address another enabled setting of this client
		/// shares; disabled settings are sent with address 0 and always count as unique.
		/// </summary>
		/// <returns>true when no two enabled settings share an address.</returns>
		public bool CheckAddressUniqueness() {
			var counts = settings.Where(s => s.Enabled).GroupBy(s => s.Address).ToDictionary(g => g.Key, g => g.Count());
			foreach (AlgorithmSetting setting in settings)
				setting.IsAddressUnique = !setting.Enabled || counts[setting.Address] == 1;
			return settings.All(s => s.IsAddressUnique);
		}

		public IEnumerator<AlgorithmSetting> GetEnumerator() {
			return ((IEnumerable<AlgorithmSetting>)settings).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return settings.GetEnumerator();
		}
	}
}
