using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace EnipConfigurator
{
	/// <summary>
	/// Класс, описывающий объект, принимающий файлы, перетащенные сюда при помощи мыши.
	/// </summary>
	public class FileDrop
	{
		#region Открытые свойства

		/// <summary>
		/// Имя файла.
		/// </summary>
		public string FileName { get; private set; }

		#endregion

		#region Закрытые поля

		/// <summary>
		/// Перечень подходящих расширений для перетаскиваемого файла.
		/// </summary>
		private List<string> extensions;

		#endregion

		#region Конструкторы

		/// <summary>
		/// Инициализирует новый экземпляр класса.
		/// </summary>
		/// <param name="extensionsAllowed">Перечень расширений, допустимых для перетаскиваемого файла.</param>
		public FileDrop(params string[] extensionsAllowed)
		{
			extensions = new List<string>(extensionsAllowed);
		}

		#endregion

		#region Открытые методы

		/// <summary>
		/// Обрабатывает ввод данных при перетаскивании мыши.
		/// </summary>
		public void OnDragEnter(DragEventArgs e)
		{
			// Cleared first, so a rejected drag never leaves the name of an earlier file.
			FileName = null;

			if (e == null) { return; }

			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = new string[0];

				try
				{
					// If reading the drop data throws, the drag is refused.
					files = (string[])e.Data.GetData(DataFormats.FileDrop);
				}
				catch
				{
					return;
				}

				// Only the first file is checked. The extension is compared exactly, dot included
				// and case sensitive.
				if ((files.Length > 0) &&
					(extensions.Contains(Path.GetExtension(files[0]))))
				{
					FileName = files[0];
					e.Effect = DragDropEffects.Copy;
				}
			}
		}

		#endregion
	}
}
