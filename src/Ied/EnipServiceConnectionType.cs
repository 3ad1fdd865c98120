namespace Ied {
	/// <summary>
	/// Вид подключения к служебному порту ЭНИП-2. Имена членов записываются в XML-файлы проекта.
	/// </summary>
	public enum EnipServiceConnectionType {
		None,
		Usb,
		Serial,
		Ethernet
	}
}
