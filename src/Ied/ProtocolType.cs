namespace Ied {
	/// <summary>
	/// Измерительный протокол. Значение совпадает с байтом протокола в конфигурации порта прибора.
	/// </summary>
	public enum ProtocolType {
		FT3 = 0,
		Modbus = 1
	}

	/// <summary>
	/// Вид связи группы приборов.
	/// </summary>
	public enum ConnectionType {
		Serial,
		Lan
	}
}
