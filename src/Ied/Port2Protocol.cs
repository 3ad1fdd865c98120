namespace Ied {
	/// <summary>
	/// Протокол порта 2 (особая функция 2 FT3). Значение передаётся прибору байтом.
	/// </summary>
	public enum Port2Protocol : byte {
		FT3 = 0,
		Modbus = 1,
		Enmv = 2
	}
}
