using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SolvoZa;
using ModbusBitConverter = Ied.Protocols.Modbus.ModbusBitConverter;

namespace Ied {
	/// <summary>
	/// Таблица Modbus-адресации ЭНИП-2: регистры измерений и дискретных сигналов с их начальными
	/// адресами, и настройки периодической передачи.
	/// </summary>
	/// <remarks>
	/// В приборе таблица лежит с регистра 60098: начальный адрес дискретов, начальный адрес
	/// измерений, 16 слов дискретов (60100-60115) и 236 слов измерений (60116-60351), по слову на
	/// каждый регистр величины: идентификатор, затем идентификатор + 1 и т. д. Свободные слова
	/// заполнены 0xFFFF.
	/// </remarks>
	public class ModbusAddressConfiguration : IXmlSerializable {
		private const int DiscretesCapacity = 16;
		private const int MeasurementsCapacity = 236;
		private const ushort Unused = 0xFFFF;

		public static readonly ModbusAddressConfiguration BaseModelDefault;
		public static readonly ModbusAddressConfiguration BaseModelOld;
		public static readonly ModbusAddressConfiguration IndicatorCompatible;
		public static readonly ModbusAddressConfiguration ExtendedModelDefault;
		public static readonly ModbusAddressConfiguration ExtendedModelFloat;

		static ModbusAddressConfiguration() {
			// Идентификаторы регистров - см. ModbusMeasurementRegister: 0 и 64 - целые быстрые и
			// усредненные величины, 128 - float быстрые, 384 и 400 - счетчики энергии uint и
			// float (4 суммарных, затем 4 получасовых), 416 и 419 - метки времени, 421 - пустой.
			BaseModelDefault = new ModbusAddressConfiguration();
			BaseModelDefault.AddMeasurements(64, 50, 1);
			BaseModelDefault.AddMeasurements(384, 8, 2);
			BaseModelDefault.AddMeasurements(416, 1, 0);
			BaseModelDefault.AddMeasurements(419, 1, 0);
			BaseModelDefault.AddMeasurements(0, 50, 1);
			BaseModelDefault.AddDiscretes(10, 11, 12, 13, 14, 15, 8, 9, 0, 1, 2, 3, 4);

			// Ранние версии: без первой гармоники и меток времени; дискреты в порядке битов прибора.
			BaseModelOld = new ModbusAddressConfiguration();
			BaseModelOld.AddMeasurements(64, 30, 1);
			BaseModelOld.AddMeasurements(384, 4, 2);
			BaseModelOld.AddMeasurements(0, 30, 1);
			BaseModelOld.AddDiscretes(0, 1, 2, 3, 4, 5, 5, 5, 8, 9, 10, 11, 12, 13, 14, 15);

			// Индикаторы читают быстрые значения с начала таблицы.
			IndicatorCompatible = new ModbusAddressConfiguration();
			IndicatorCompatible.AddMeasurements(0, 50, 1);
			IndicatorCompatible.AddMeasurements(384, 8, 2);
			IndicatorCompatible.AddMeasurements(416, 1, 0);
			IndicatorCompatible.AddMeasurements(419, 1, 0);
			IndicatorCompatible.AddDiscretes(10, 11, 12, 13, 14, 15, 8, 9, 0, 1, 2, 3, 4);

			// Расширенная модель (порт 3): целые значения - ровно 69 регистров с 304.
			ExtendedModelDefault = new ModbusAddressConfiguration();
			ExtendedModelDefault.AddMeasurements(0, 50, 1);
			ExtendedModelDefault.AddMeasurements(384, 4, 2);
			ExtendedModelDefault.AddMeasurements(416, 1, 0);
			ExtendedModelDefault.AddMeasurements(392, 4, 2);
			ExtendedModelDefault.AddDiscretes(10, 11, 12, 13, 14, 15, 8, 9, 0, 1, 2, 3, 4);

			// Расширенная модель: значения float - ровно 122 регистра с 358; пустой регистр
			// выравнивает следующие за меткой времени значения.
			ExtendedModelFloat = new ModbusAddressConfiguration();
			ExtendedModelFloat.MeasurementsStartingAddress = 358;
			ExtendedModelFloat.AddMeasurements(128, 50, 2);
			ExtendedModelFloat.AddMeasurements(400, 4, 2);
			ExtendedModelFloat.AddMeasurements(416, 1, 0);
			ExtendedModelFloat.AddMeasurements(421, 1, 0);
			ExtendedModelFloat.AddMeasurements(408, 4, 2);
			ExtendedModelFloat.AddMeasurements(419, 1, 0);
		}

		private readonly List<ModbusMeasurementRegister> measurements = new List<ModbusMeasurementRegister>();
		private readonly List<ModbusDiscreteRegister> discretes = new List<ModbusDiscreteRegister>();

		public ModbusAddressConfiguration() {
			Measurements = new RestrictedList<ModbusMeasurementRegister>(measurements);
			Discretes = new RestrictedList<ModbusDiscreteRegister>(discretes);
			Periodical = new PeriodicalModbusSettings();
			MeasurementsStartingAddress = 304;
			DiscretesStartingAddress = 16;
		}

		public RestrictedList<ModbusMeasurementRegister> Measurements { get; private set; }
		public RestrictedList<ModbusDiscreteRegister> Discretes { get; private set; }
		public ushort MeasurementsStartingAddress { get; set; }
		public ushort DiscretesStartingAddress { get; set; }
		public PeriodicalModbusSettings Periodical { get; private set; }

		private void AddMeasurements(int firstId, int count, int step) {
			for (int i = 0; i < count; i++)
				measurements.Add(ModbusMeasurementRegister.GetById((ushort)(firstId + i * step)));
		}

		private void AddDiscretes(params ushort[] ids) {
			foreach (ushort id in ids)
				discretes.Add(ModbusDiscreteRegister.GetById(id));
		}

		public ModbusAddressConfiguration Clone() {
			var clone = new ModbusAddressConfiguration();
			clone.measurements.AddRange(measurements);
			clone.discretes.AddRange(discretes);
			clone.MeasurementsStartingAddress = MeasurementsStartingAddress;
			clone.DiscretesStartingAddress = DiscretesStartingAddress;
			clone.Periodical.Enabled = Periodical.Enabled;
			clone.Periodical.StartingAddress = Periodical.StartingAddress;
			clone.Periodical.Count = Periodical.Count;
			clone.Periodical.Interval = Periodical.Interval;
			return clone;
		}

		public void AddMeasurementRegister(ModbusMeasurementRegister register) {
			measurements.Add(register);
		}

		public void AddDiscreteRegister(ModbusDiscreteRegister register) {
			discretes.Add(register);
		}

		/// <summary>
		/// Вставляет копию записи from перед записью to; to, равное Count, добавляет в конец.
		/// </summary>
		public void CopyMeasurementRegister(int from, int to) {
			measurements.Insert(to, measurements[from]);
		}

		public void CopyDiscreteRegister(int from, int to) {
			discretes.Insert(to, discretes[from]);
		}

		/// <summary>
		/// Удаляет запись from и вставляет ее на место to в уже укороченном списке, как диалог
		/// переставляет строки своего списка.
		/// </summary>
		public void MoveMeasurementRegister(int from, int to) {
			var register = measurements[from];
			measurements.RemoveAt(from);
			measurements.Insert(to, register);
		}

		public void MoveDiscreteRegister(int from, int to) {
			var register = discretes[from];
			discretes.RemoveAt(from);
			discretes.Insert(to, register);
		}

		public void RemoveMeasurementRegister(int index) {
			measurements.RemoveAt(index);
		}

		public void RemoveDiscreteRegister(int index) {
			discretes.RemoveAt(index);
		}

		/// <summary>
		/// Возвращает слова для записи с регистра 60098 (см. описание класса): 2 + 16 + 236.
		/// </summary>
		public ushort[] GetConfigurationDataArray() {
			ushort[] array = new ushort[2 + DiscretesCapacity + MeasurementsCapacity];
			for (int i = 2; i < array.Length; i++)
				array[i] = Unused;
			array[0] = DiscretesStartingAddress;
			array[1] = MeasurementsStartingAddress;
			for (int i = 0; i < discretes.Count; i++)
				array[2 + i] = discretes[i].Id;
			int index = 2 + DiscretesCapacity;
			foreach (ModbusMeasurementRegister register in measurements)
				for (int k = 0; k < register.RegisterCount; k++)
					array[index++] = (ushort)(register.Id + k);
			return array;
		}

		/// <summary>
		/// Восстанавливает списки из 504 байт регистров 60100-60351 (big-endian). Каждый список
		/// кончается на первом неизвестном идентификаторе (свободные слова - 0xFFFF). Начальные
		/// адреса сюда не входят, их читают из 60098-60099 отдельно.
		/// </summary>
		public void RestoreFromBinaryData(byte[] data) {
			discretes.Clear();
			for (int i = 0; i < DiscretesCapacity; i++) {
				ModbusDiscreteRegister discrete = ModbusDiscreteRegister.GetById(ModbusBitConverter.ToUInt16(data, 2 * i));
				if (discrete == null)
					break;
				discretes.Add(discrete);
			}
			measurements.Clear();
			for (int i = DiscretesCapacity; i < DiscretesCapacity + MeasurementsCapacity; ) {
				ModbusMeasurementRegister register = ModbusMeasurementRegister.GetById(ModbusBitConverter.ToUInt16(data, 2 * i));
				if (register == null)
					break;
				measurements.Add(register);
				i += register.RegisterCount;
			}
		}

		public XmlSchema GetSchema() {
			return null;
		}

		public void ReadXml(XmlReader reader) {
			ReadXml(reader, 0);
		}

		/// <summary>
		/// Читает элемент, на котором стоит reader, и оставляет reader за ним. Разметка одна во
		/// всех версиях файла проекта, version не влияет на чтение.
		/// </summary>
		public void ReadXml(XmlReader reader, int version) {
			reader.MoveToContent();
			reader.ReadStartElement();

			reader.MoveToContent();
			MeasurementsStartingAddress = ushort.Parse(reader["StartingAddress"], CultureInfo.InvariantCulture);
			measurements.Clear();
			foreach (ushort id in ReadIds(reader))
				measurements.Add(ModbusMeasurementRegister.GetById(id));

			reader.MoveToContent();
			DiscretesStartingAddress = ushort.Parse(reader["StartingAddress"], CultureInfo.InvariantCulture);
			discretes.Clear();
			foreach (ushort id in ReadIds(reader))
				discretes.Add(ModbusDiscreteRegister.GetById(id));

			reader.MoveToContent();
			Periodical.Enabled = bool.Parse(reader["Enabled"]);
			Periodical.StartingAddress = ushort.Parse(reader["StartingAddress"], CultureInfo.InvariantCulture);
			Periodical.Count = ushort.Parse(reader["Count"], CultureInfo.InvariantCulture);
			Periodical.Interval = ushort.Parse(reader["Interval"], CultureInfo.InvariantCulture);
			reader.Read();

			reader.ReadEndElement();
		}

		private static List<ushort> ReadIds(XmlReader reader) {
			var ids = new List<ushort>();
			// Пустой список записан одним пустым элементом, без закрывающего тега.
			bool empty = reader.IsEmptyElement;
			reader.Read();
			if (!empty) {
				while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Register") {
					ids.Add(ushort.Parse(reader["Id"], CultureInfo.InvariantCulture));
					reader.Read();
				}
				reader.ReadEndElement();
			}
			return ids;
		}

		public void WriteXml(XmlWriter writer) {
			WriteXml(writer, 0);
		}

		public void WriteXml(XmlWriter writer, int version) {
			writer.WriteStartElement("Measurements");
			writer.WriteAttributeString("StartingAddress", MeasurementsStartingAddress.ToString(CultureInfo.InvariantCulture));
			foreach (ModbusMeasurementRegister register in measurements)
				WriteId(writer, register.Id);
			writer.WriteEndElement();

			writer.WriteStartElement("Discretes");
			writer.WriteAttributeString("StartingAddress", DiscretesStartingAddress.ToString(CultureInfo.InvariantCulture));
			foreach (ModbusDiscreteRegister register in discretes)
				WriteId(writer, register.Id);
			writer.WriteEndElement();

			writer.WriteStartElement("Periodical");
			writer.WriteAttributeString("Enabled", Periodical.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
			writer.WriteAttributeString("StartingAddress", Periodical.StartingAddress.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Count", Periodical.Count.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Interval", Periodical.Interval.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		private static void WriteId(XmlWriter writer, ushort id) {
			writer.WriteStartElement("Register");
			writer.WriteAttributeString("Id", id.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
}
