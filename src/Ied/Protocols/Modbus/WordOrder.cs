namespace Ied.Protocols.Modbus {
	/// <summary>
	/// Порядок регистров в 32-битном значении.
	/// </summary>
	public enum WordOrder {
		/// <summary>
		/// Первым идёт младший регистр.
		/// </summary>
		LowFirst,
		/// <summary>
		/// Первым идёт старший регистр.
		/// </summary>
		HighFirst
	}
}
