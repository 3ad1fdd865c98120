using System;


namespace EnipConfigurator
{
	/// <summary>
	/// Класс, используемый в качестве аргумента обработчика событий,
	/// содержащего строковый аргумент, передаваемый в метод обратного вызова.
	/// </summary>
	public class StringEventArgs : EventArgs
	{
		/// <summary>
		/// Значение, переданное в метод обратного вызова.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// Инициализирует новый экземпляр класса.
		/// </summary>
		/// <param name="value">Значение, переданное в метод обратного вызова.</param>
		public StringEventArgs(string value)
		{
			// Null is stored as it is.
			Value = value;
		}

		/// <summary>
		/// Представляет аргументы обработчика событий, когда событие не имеет данных.
		/// </summary>
		public static new readonly StringEventArgs Empty = new StringEventArgs(string.Empty);
	}
}
