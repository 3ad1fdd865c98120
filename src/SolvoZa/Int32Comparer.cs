using System.Collections.Generic;

namespace SolvoZa
{
	/// <summary>
	/// Реализует интерфейс IComparer.
	/// </summary>
	public class Int32Comparer : IComparer<int>
	{
		private int sign;

		/// <param name="reverse">Указывает следует ли инвертировать порядок сравнения.</param>
		public Int32Comparer(bool reverse)
		{
			sign = reverse ? -1 : 1;
		}

		/// <summary>
		/// Сравнивает два целочисленных значения.
		/// </summary>
		/// <param name="x">Первое сравниваемое целочисленное значение.</param>
		/// <param name="y">Второе сравниваемое целочисленное значение.</param>
		/// <returns>Результат сравнения двух значений с необходимым знаком.</returns>
		public int Compare(int x, int y)
		{
			// Compares y with x, so reverse = false gives descending order. For example, Compare(2,
			// 5) = 1 puts 5 first.
			return sign*y.CompareTo(x);
		}
	}
}
