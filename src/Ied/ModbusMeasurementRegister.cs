using System;
using System.Collections.Generic;

namespace Ied {
	/// <summary>
	/// Регистр измерения в таблице Modbus-адресации: величина, ее тип (быстрое или усредненное),
	/// формат значения и число занимаемых регистров. Экземпляры существуют в единственном числе.
	/// </summary>
	public class ModbusMeasurementRegister {
		/// <summary>
		/// Суффиксы имени величины, по индексу (int)Harmonic, как в таблицах главного окна.
		/// </summary>
		public static readonly string[] HarmonicNames = { "", "r", "1" };

		/// <summary>
		/// Имена типов измерений, по индексу (int)MeasurementType.
		/// </summary>
		public static readonly string[] MeasurementTypeNames = {
			"", "Быстрое", "Усредненное", "", "Фиксированное", "Фиксированное быстрое", "Фиксированное усредненное"
		};

		/// <summary>
		/// Величины, которые прибор дает и быстрыми, и усредненными, в порядке их регистров.
		/// Величина k занимает идентификатор k (целое быстрое), 64 + k (целое усредненное),
		/// 128 + 2k (float быстрое) и 256 + 2k (float усредненное).
		/// </summary>
		private static readonly QuantityDefinition[] Measured = {
			QuantityDefinition.Frequency,
			QuantityDefinition.PhaseACurrent, QuantityDefinition.PhaseBCurrent, QuantityDefinition.PhaseCCurrent,
			QuantityDefinition.PhaseAVoltage, QuantityDefinition.PhaseBVoltage, QuantityDefinition.PhaseCVoltage,
			QuantityDefinition.LineVoltageAB, QuantityDefinition.LineVoltageBC, QuantityDefinition.LineVoltageAC,
			QuantityDefinition.PhaseAActivePower, QuantityDefinition.PhaseBActivePower, QuantityDefinition.PhaseCActivePower,
			QuantityDefinition.PhaseAReactivePower, QuantityDefinition.PhaseBReactivePower, QuantityDefinition.PhaseCReactivePower,
			QuantityDefinition.PhaseATotalPower, QuantityDefinition.PhaseBTotalPower, QuantityDefinition.PhaseCTotalPower,
			QuantityDefinition.AverageCurrent, QuantityDefinition.AverageVoltage, QuantityDefinition.AverageLinearVoltage,
			QuantityDefinition.ActivePower, QuantityDefinition.ReactivePower, QuantityDefinition.TotalPower,
			QuantityDefinition.PhaseAPowerFactor, QuantityDefinition.PhaseBPowerFactor, QuantityDefinition.PhaseCPowerFactor,
			QuantityDefinition.PowerFactor,
			QuantityDefinition.Temperature,
			QuantityDefinition.FirstHarmonicPhaseACurrent, QuantityDefinition.FirstHarmonicPhaseBCurrent, QuantityDefinition.FirstHarmonicPhaseCCurrent,
			QuantityDefinition.FirstHarmonicPhaseAVoltage, QuantityDefinition.FirstHarmonicPhaseBVoltage, QuantityDefinition.FirstHarmonicPhaseCVoltage,
			QuantityDefinition.FirstHarmonicPhaseAActivePower, QuantityDefinition.FirstHarmonicPhaseBActivePower, QuantityDefinition.FirstHarmonicPhaseCActivePower,
			QuantityDefinition.FirstHarmonicPhaseAReactivePower, QuantityDefinition.FirstHarmonicPhaseBReactivePower, QuantityDefinition.FirstHarmonicPhaseCReactivePower,
			QuantityDefinition.FirstHarmonicPhaseATotalPower, QuantityDefinition.FirstHarmonicPhaseBTotalPower, QuantityDefinition.FirstHarmonicPhaseCTotalPower,
			QuantityDefinition.FirstHarmonicAverageCurrent, QuantityDefinition.FirstHarmonicAverageVoltage,
			QuantityDefinition.FirstHarmonicActivePower, QuantityDefinition.FirstHarmonicReactivePower, QuantityDefinition.FirstHarmonicTotalPower
		};

		/// <summary>
		/// Счетчики энергии (без типа измерения), по два регистра: счетчик c имеет идентификатор
		/// 384 + 2c (uint) и 400 + 2c (float).
		/// </summary>
		private static readonly QuantityDefinition[] Counters = {
			QuantityDefinition.ActiveEnergyConsumed, QuantityDefinition.ActiveEnergyReturned,
			QuantityDefinition.ReactiveEnergyInductive, QuantityDefinition.ReactiveEnergyCapacitive,
			QuantityDefinition.HalfAnHourActiveEnergyConsumed, QuantityDefinition.HalfAnHourActiveEnergyReturned,
			QuantityDefinition.HalfAnHourReactiveEnergyInductive, QuantityDefinition.HalfAnHourReactiveEnergyCapacitive
		};

		/// <summary>
		/// Пустой регистр: занимает адрес, но не несет величины. Среди величин нет пустой, поэтому
		/// у него определение дискретного сигнала, которого нет среди измерений.
		/// </summary>
		public static readonly ModbusMeasurementRegister Empty =
			new ModbusMeasurementRegister(421, QuantityDefinition.Discrete, MeasurementType.None, typeof(ushort), 1);

		private static readonly List<ModbusMeasurementRegister> registers = MakeRegisters();

		/// <summary>
		/// Получает идентификатор регистра в памяти ЭНИП-2. Величина из нескольких регистров
		/// занимает идентификаторы подряд, начиная с этого.
		/// </summary>
		public ushort Id { get; private set; }

		public QuantityDefinition Definition { get; private set; }

		public MeasurementType MeasurementType { get; private set; }

		/// <summary>
		/// Получает формат значения: ushort, short, uint, float или DateTime для меток времени.
		/// </summary>
		public Type Type { get; private set; }

		public ushort RegisterCount { get; private set; }

		private ModbusMeasurementRegister(ushort id, QuantityDefinition definition, MeasurementType measurementType, Type type, ushort registerCount) {
			Id = id;
			Definition = definition;
			MeasurementType = measurementType;
			Type = type;
			RegisterCount = registerCount;
		}

		private static List<ModbusMeasurementRegister> MakeRegisters() {
			var list = new List<ModbusMeasurementRegister>();
			list.Add(Empty);
			for (int k = 0; k < Measured.Length; k++) {
				QuantityDefinition d = Measured[k];
				// Мощности P и Q, коэффициенты мощности и температура бывают отрицательными.
				PhysicalMeaning m = d.PhysicalMeaning;
				Type integer = m == PhysicalMeaning.ActivePower || m == PhysicalMeaning.ReactivePower
					|| m == PhysicalMeaning.Cosine || m == PhysicalMeaning.Temperature ? typeof(short) : typeof(ushort);
				list.Add(new ModbusMeasurementRegister((ushort)k, d, MeasurementType.Fast, integer, 1));
				list.Add(new ModbusMeasurementRegister((ushort)(64 + k), d, MeasurementType.Slow, integer, 1));
				list.Add(new ModbusMeasurementRegister((ushort)(128 + 2 * k), d, MeasurementType.Fast, typeof(float), 2));
				list.Add(new ModbusMeasurementRegister((ushort)(256 + 2 * k), d, MeasurementType.Slow, typeof(float), 2));
			}
			for (int c = 0; c < Counters.Length; c++) {
				list.Add(new ModbusMeasurementRegister((ushort)(384 + 2 * c), Counters[c], MeasurementType.None, typeof(uint), 2));
				list.Add(new ModbusMeasurementRegister((ushort)(400 + 2 * c), Counters[c], MeasurementType.None, typeof(float), 2));
			}
			// Метка времени измерений: секунды Unix и миллисекунды; метка времени энергии: секунды.
			list.Add(new ModbusMeasurementRegister(416, QuantityDefinition.TimeStamp, MeasurementType.None, typeof(DateTime), 3));
			list.Add(new ModbusMeasurementRegister(419, QuantityDefinition.TimeStampEnergy, MeasurementType.None, typeof(DateTime), 2));
			return list;
		}

		/// <summary>
		/// Сравнивает по Id, как ModbusDiscreteRegister; Equals и GetHashCode остаются ссылочными.
		/// </summary>
		public static bool operator ==(ModbusMeasurementRegister r1, ModbusMeasurementRegister r2) {
			if ((object)r1 == null)
				return (object)r2 == null;
			if ((object)r2 == null)
				return false;
			return r1.Id == r2.Id;
		}

		public static bool operator !=(ModbusMeasurementRegister r1, ModbusMeasurementRegister r2) {
			return !(r1 == r2);
		}

		public override bool Equals(object obj) {
			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Возвращает регистр с данным идентификатором или null, если такого нет в таблице.
		/// </summary>
		public static ModbusMeasurementRegister GetById(ushort id) {
			foreach (ModbusMeasurementRegister r in registers)
				if (r.Id == id)
					return r;
			return null;
		}
	}
}
