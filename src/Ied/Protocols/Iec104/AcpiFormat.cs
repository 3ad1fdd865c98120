namespace Ied.Protocols.Iec104 {
	/// <summary>
	/// Формат APCI по двум младшим битам первого байта поля управления.
	/// </summary>
	public enum AcpiFormat : byte {
		FormatI = 0x00,
		FormatS = 0x01,
		FormatU = 0x03
	}

	/// <summary>
	/// Функция управления кадра формата U (МЭК 60870-5-104); биты 0-1 свободны для формата.
	/// </summary>
	public enum AcpiFormatUCommand : byte {
		StartDTActivate = 0x04,
		StartDTConfirm = 0x08,
		StopDTActivate = 0x10,
		StopDTConfirm = 0x20,
		TestActivate = 0x40,
		TestConfirm = 0x80
	}
}
