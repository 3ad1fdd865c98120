namespace Ied {
	/// <summary>
	/// Порядок маски в запросе данных FT3 (особая функция 0): 0 - маска FF AC в байтах 2-3,
	/// 1 - в байтах 0-1.
	/// </summary>
	public enum MeasurementMaskOrder : byte {
		MaskLast = 0,
		MaskFirst = 1
	}

	/// <summary>
	/// Порт синхронизации времени (особая функция 3).
	/// </summary>
	public enum SynchronizationPort : byte {
		None = 0,
		Port1 = 1,
		Port2 = 2
	}

	/// <summary>
	/// Задействование дискретного входа 2 (особая функция 4).
	/// </summary>
	public enum DiscreteInput2Activation : byte {
		Disabled = 0,
		Enabled = 1
	}
}
