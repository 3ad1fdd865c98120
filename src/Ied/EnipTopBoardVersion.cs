using System;
using System.Collections.ObjectModel;

namespace Ied
{
	/// <summary>
	/// Версия программы верхней платы ЭНИПа.
	/// </summary>
	[Serializable]
	public class EnipTopBoardVersion
	{
		#region Properties

		/// <summary>
		/// Номер версии.
		/// </summary>
		public int Number { get; private set; }

		/// <summary>
		/// Дата версии.
		/// </summary>
		public int Date { get; private set; }

		/// <summary>
		/// Длина hex-файла в байтах.
		/// </summary>
		public int HexFileByteLength { get; private set; }

		/// <summary>
		/// Количество строк hex-файла.
		/// </summary>
		public int HexFileLineCount { get; private set; }

		/// <summary>
		/// Количество параметров ini-файла.
		/// </summary>
		public int IniParametersCount { get; private set; }

		/// <summary>
		/// Известные версии.
		/// </summary>
		public static ReadOnlyCollection<EnipTopBoardVersion> KnownVersions
		{
			get { return knownVersions; }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="number">Номер версии.</param>
		/// <param name="date">Дата версии.</param>
		/// <param name="hexFileLineCount">Количество строк hex-файла.</param>
		/// <param name="hexFileByteLength">Длина hex-файла в байтах.</param>
		/// <param name="iniParametersCount">Количество параметров ini-файла.</param>
		internal EnipTopBoardVersion(int number, int date, int hexFileLineCount, int hexFileByteLength, int iniParametersCount)
		{
			Number = number;
			Date = date;
			HexFileLineCount = hexFileLineCount;
			HexFileByteLength = hexFileByteLength;
			IniParametersCount = iniParametersCount;
		}

		#endregion Constructors

		#region Operators

		/// <summary>
		/// Both operands must be non-null; a null from the int conversion throws
		/// NullReferenceException here.
		/// </summary>
		public static bool operator >(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
		{
			// Ordering uses only Number, so comparing versions of different product lines, such as
			// SchM120 against Monster, is still decided by that number alone.
			return p1.Number > p2.Number;
		}

		public static bool operator >=(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
		{
			return p1.Number >= p2.Number;
		}

		public static bool operator <(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
		{
			return p1.Number < p2.Number;
		}

		public static bool operator <=(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
		{
			return p1.Number <= p2.Number;
		}

		/// <summary>
		/// Поиск известной версии по номеру.
		/// </summary>
		/// <param name="p">Номер версии.</param>
		/// <returns>Версия или null, если номер неизвестен.</returns>
		public static explicit operator EnipTopBoardVersion(int p)
		{
			// Linear search over the small fixed list; the first entry with an equal Number wins.
			foreach (EnipTopBoardVersion version in KnownVersions)
			{
				if (version.Number == p)
				{
					return version;
				}
			}
			// Callers must handle null for any number not in the known list.
			return null;
		}

		#endregion Operators

		#region Known Versions

		/// <summary>
		/// Arguments are number, date, line count, byte length and ini parameter count; the
		/// constructor takes line count before byte length, unlike the property order.
		/// </summary>
		public static readonly EnipTopBoardVersion First = new EnipTopBoardVersion(1020305, 12102008, 342, 5474, 1116);
		public static readonly EnipTopBoardVersion SecondRare = new EnipTopBoardVersion(1100003, 18032009, 343, 5476, 1123);
		public static readonly EnipTopBoardVersion Second = new EnipTopBoardVersion(1101003, 6042009, 343, 5476, 1123);
		public static readonly EnipTopBoardVersion Third = new EnipTopBoardVersion(1101004, 21122009, 343, 5476, 1123);
		public static readonly EnipTopBoardVersion ThirdModified = new EnipTopBoardVersion(1102004, 24032010, 343, 5476, 1123);
		public static readonly EnipTopBoardVersion Monster = new EnipTopBoardVersion(2012003000, 10112010, 883, 14124, 2975);
		public static readonly EnipTopBoardVersion Monster2014 = new EnipTopBoardVersion(2012003001, 6102014, 884, 14132, 2981);
		public static readonly EnipTopBoardVersion SchM120 = new EnipTopBoardVersion(2112003001, 29062011, 235, 3748, 900);

		/// <summary>
		/// Must be declared after the version fields: static initializers run in text order, so
		/// moving it above them would fill the collection with nulls. The list runs newest first,
		/// except SchM120, which is last despite its larger Number.
		/// </summary>
		private static ReadOnlyCollection<EnipTopBoardVersion> knownVersions = new ReadOnlyCollection<EnipTopBoardVersion>(
			new EnipTopBoardVersion[] { Monster2014, Monster, ThirdModified, Third, Second, SecondRare, First, SchM120 });

		#endregion Known Versions
	}
}
