namespace Ied {
	/// <summary>
	/// Модель ЭНИП-2. Значение передаётся прибором байтом 6 описания (FT3).
	/// </summary>
	public enum EnipModel {
		Base = 0,
		Extended = 1
	}

	/// <summary>
	/// Состав дискретных сигналов ЭНИП-2: бит 6 байта 8 описания.
	/// </summary>
	public enum EnipDiscreteType {
		Input3Output4 = 0,
		Input3Output8 = 1
	}
}
