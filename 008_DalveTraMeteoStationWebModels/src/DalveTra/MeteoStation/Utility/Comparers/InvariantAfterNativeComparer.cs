/*
 * Compares strings case-insensitively by a given culture, but for cultures whose native name
 * contains letters outside a to z it puts non-Latin letters before Latin ones. When the culture
 * comparison finds two strings unequal, they are walked letter by letter through CompareLetter. If
 * one string is a prefix of the other, the shorter sorts first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


namespace DalveTra.MeteoStation.Utility.Comparers
{
    public class InvariantAfterNativeComparer : IComparer<string>
    {
        public CultureInfo Culture { get; }

        public bool UsesLatinScript { get; }

        public InvariantAfterNativeComparer(CultureInfo cultureInfo)
        {
            this.Culture = cultureInfo;

            // The script is judged from the letters of the culture's native name. A single letter
            // that the invariant culture does not place between a and z marks the culture as
            // non-Latin.
            this.UsesLatinScript = this.Culture.NativeName.ToCharArray().Where(x => char.IsLetter(x)).All(x => IsLatin(x));
        }

        public static bool IsLatin(char letter)
        {
            return CultureInfo.InvariantCulture.CompareInfo.Compare("a", letter.ToString(), CompareOptions.IgnoreCase) <= 0 &&
               CultureInfo.InvariantCulture.CompareInfo.Compare("z", letter.ToString(), CompareOptions.IgnoreCase) >= 0;
        }

        public int CompareLetter(char x, char y)
        {
            // Only a pair made of one Latin and one non-Latin letter gets this fixed ordering;
            // e.g. for a culture with a Cyrillic native name, comparing a Cyrillic letter with 'w'
            // returns -1. Other pairs fall back to the culture's case-insensitive order.
            if (!this.UsesLatinScript && char.IsLetter(x) && char.IsLetter(y))
            {
                bool xLatin = IsLatin(x);
                bool yLatin = IsLatin(y);

                if (xLatin != yLatin)
                {
                    if (!xLatin)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            return this.Culture.CompareInfo.Compare(x.ToString(), y.ToString(), CompareOptions.IgnoreCase);
        }

        public int Compare(string x, string y)
        {
            var comp = this.Culture.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase);

            if (x == null || y == null)
            {
                return comp;
            }
            else if (comp == 0)
            {
                return 0;
            }
            else
            {
                int result = 0;

                var xLength = x.Length;
                var yLength = y.Length;
                var minLength = Math.Min(xLength, yLength);

                for (int i = 0; i < minLength; i++)
                {
                    result = this.CompareLetter(x[i], y[i]);
                    if (result != 0)
                    {
                        return result;
                    }
                }

                if (xLength != yLength)
                {
                    result = xLength < yLength ? -1 : 1;
                }

                return result;
            }
        }
    }
}
