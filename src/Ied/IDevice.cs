namespace Ied {
	/// <summary>
	/// Прибор на последовательном порту: ЭНИП-2 или его служебный порт.
	/// </summary>
	public interface IDevice {
		string PortName { get; }

		int BaudRate { get; }

		byte Address { get; }
	}
}
