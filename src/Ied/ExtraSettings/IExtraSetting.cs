namespace Ied.ExtraSettings {
	/// <summary>
	/// Расширенная настройка, переводимая в байты hex-файла и в строку ini-файла.
	/// </summary>
	public interface IExtraSetting {
		int BytesCount { get; }

		byte[] GetBytes();

		string GetIniString();
	}
}
