namespace Ied.Protocols {
	/// <summary>
	/// Итог обработки очередной порции ответа.
	/// </summary>
	public enum DataProcessResult {
		/// <summary>
		/// Порция не относится к ответу.
		/// </summary>
		None,
		/// <summary>
		/// Ответ принят не полностью.
		/// </summary>
		Part,
		/// <summary>
		/// Ответ принят полностью.
		/// </summary>
		Full,
		/// <summary>
		/// Ответ не может быть принят.
		/// </summary>
		Fail
	}
}
