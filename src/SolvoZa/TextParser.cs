/*
 * Removes characters that cannot belong to a number from text typed for a given numeric type.
 */
using System.Globalization;

namespace SolvoZa
{
	public class TextParser
	{
		/// <summary>
		/// Read once, when the type is first used, so later culture changes are not seen here,
		/// while the overload above reads the culture on every call.
		/// </summary>
		private static char NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

		public static string RemoveNonDigits(string s, System.Type type)
		{
			string numberDecimalSeparator = string.Empty;
			if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
			{
				numberDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			}
			// For non-floating types, '.' and ',' are deleted; for float, double and decimal, both
			// become the culture's separator. For example, "1.5" becomes "1,5" under a culture
			// that uses ','.
			s = s.Replace(".", numberDecimalSeparator).Replace(",", numberDecimalSeparator);
			return RemoveNonDigits(s);
		}

		/// <summary>
		/// Keeps digits, the first character of the culture's decimal separator, and '-' only at
		/// position 0. Each pass removes the first offending character and recurses on the result,
		/// so "-1a2b" becomes "-12".
		/// </summary>
		public static string RemoveNonDigits(string s)
		{
			bool isFirst = true;
			for (int i = 0; i < s.Length && isFirst; i++)
			{
				if (!char.IsDigit(s[i]) && s[i] != NumberDecimalSeparator)
				{
					if (i == 0 && s[i] == '-')
						continue;
					s = s.Remove(i, 1);
					isFirst = false;
					s = RemoveNonDigits(s);
				}
			}
			return s;
		}

	}
}
