namespace Ied {
	/// <summary>
	/// Физический смысл измеряемой величины. Имена членов записываются в XML-файлы настроек.
	/// </summary>
	public enum PhysicalMeaning {
		Frequency,
		Current,
		Voltage,
		Power,
		ActivePower,
		ReactivePower,
		TotalPower,
		Temperature,
		Cosine,
		Discrete,
		Energy,
		ActiveEnergy,
		ReactiveEnergy,
		TotalEnergy,
		Angle,
		TimeStamp,
		TimeStampWMilliseconds
	}
}
