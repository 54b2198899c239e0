using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DalveTra.MeteoStation.Common
{
	/// <summary>
	/// Compares two strings case-insensitively by using the given culture.
	/// If the culture's native script is not latin, latin letters go after all letters of other scripts.
	/// </summary>
	public class InvariantAfterNativeComparer : IComparer<string>
	{
		public CultureInfo Culture { get; }
		public bool UsesLatinScript { get; }

		public InvariantAfterNativeComparer(CultureInfo cultureInfo)
		{
			Culture = cultureInfo;
			// The script is decided from the letters of the culture's native name, and the choice
			// is fixed for the comparer's lifetime.
			UsesLatinScript = Culture.NativeName.Where(char.IsLetter).All(IsLatin);
		}

		/// <summary>
		/// A letter counts as latin when it sorts between "a" and "z" in the invariant culture,
		/// ignoring case.
		/// </summary>
		public static bool IsLatin(char letter)
		{
			return CultureInfo.InvariantCulture.CompareInfo.Compare("a", letter.ToString(), CompareOptions.IgnoreCase) <= 0 && CultureInfo.InvariantCulture.CompareInfo.Compare("z", letter.ToString(), CompareOptions.IgnoreCase) >= 0;
		}

		public int CompareLetter(char x, char y)
		{
			// Count latin letters after letters of other scripts
			if (!UsesLatinScript && char.IsLetter(x) && char.IsLetter(y))
			{
				var xIsLatin = IsLatin(x);
				var yIsLatin = IsLatin(y);
				if (xIsLatin != yIsLatin)
				{
					return xIsLatin ? 1 : -1;
				}
			}
			return Culture.CompareInfo.Compare(x.ToString(), y.ToString(), CompareOptions.IgnoreCase);
		}

		public int Compare(string x, string y)
		{
			// Null inputs and culture-equal strings keep the culture's result. Only unequal
			// strings are compared again letter by letter, so that a latin letter sorts after a
			// non-latin one.
			var result = Culture.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase);
			if ((x == null) || (y == null))
			{
				return result;
			}
			if (result == 0)
			{
				return result;
			}
			result = 0;
			for (int i = 0, n = Math.Min(x.Length, y.Length); i < n; i++)
			{
				result = CompareLetter(x[i], y[i]);
				if (result != 0)
				{
					return result;
				}
			}
			// When one string is a prefix of the other, the shorter string sorts first.
			if (x.Length != y.Length)
			{
				result = x.Length < y.Length ? -1 : 1;
			}
			return result;
		}
	}
}
