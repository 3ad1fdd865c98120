namespace Ied {
	/// <summary>
	/// Категория дискретного сигнала.
	/// </summary>
	public enum DiscreteType {
		None,
		Input,
		Output
	}
}
