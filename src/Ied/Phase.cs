namespace Ied {
	/// <summary>
	/// Фаза (или пара фаз для линейных величин), к которой относится величина.
	/// </summary>
	public enum Phase {
		None = 0,
		A,
		B,
		C,
		AB,
		BC,
		AC
	}
}
