namespace UsbHid {
	/// <summary>
	/// Модель USB-устройства по идентификатору продукта (PID) при VID 0x265E. Модули ЭНИП-2
	/// приходят с PID 0 и различаются строкой продукта.
	/// </summary>
	public enum EnipHidModel {
		/// <summary>
		/// ЩМ-120.
		/// </summary>
		SchM120 = 0x0120
	}
}
