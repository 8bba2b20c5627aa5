/*
 * Compares strings piece by piece: a regex splits each one into alternating digit and non-digit
 * runs, the runs are compared pairwise in order, and the first difference decides.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Ascom.Unite.UtilityLibrary.Comparers
{
    /// <summary>
    /// Orders strings so that digit runs compare by value: "Unit 2" before "Unit 10".
    /// </summary>
    public class NaturalSortComparer : IComparer<string>
    {
        private static readonly Regex Chunks = new Regex(@"\d+|\D+", RegexOptions.Compiled);

        public int Compare(string x, string y)
        {
            return CompareTo(x, y);
        }

        public int CompareTo(string x, string y)
        {
            // Null sorts before any string, and two nulls are equal.
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            var xChunk = Chunks.Match(x);
            var yChunk = Chunks.Match(y);
            while (xChunk.Success && yChunk.Success)
            {
                int result;
                if (char.IsDigit(xChunk.Value[0]) && char.IsDigit(yChunk.Value[0]))
                {
                    // Leading zeros are dropped so that a longer digit run is the larger number:
                    // "007" against "10" becomes "7" against "10", length 1 < 2, so -1.
                    var xNumber = xChunk.Value.TrimStart('0');
                    var yNumber = yChunk.Value.TrimStart('0');
                    result = xNumber.Length != yNumber.Length
                        ? xNumber.Length.CompareTo(yNumber.Length)
                        : string.CompareOrdinal(xNumber, yNumber);
                }
                else
                {
                    result = string.Compare(xChunk.Value, yChunk.Value, StringComparison.CurrentCulture);
                }

                if (result != 0)
                {
                    return result;
                }

                xChunk = xChunk.NextMatch();
                yChunk = yChunk.NextMatch();
            }

            // When one string runs out of chunks first, it sorts first; when all chunks tie, an
            // ordinal comparison of the whole strings still separates "01" from "1".
            return xChunk.Success ? 1 : (yChunk.Success ? -1 : string.CompareOrdinal(x, y));
        }
    }
}
