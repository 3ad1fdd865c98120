namespace Ied {
	/// <summary>
	/// Гармоника, по которой вычислена величина; значения идут подряд с нуля и служат индексами.
	/// </summary>
	public enum Harmonic {
		None = 0,
		RMS,
		First
	}
}
