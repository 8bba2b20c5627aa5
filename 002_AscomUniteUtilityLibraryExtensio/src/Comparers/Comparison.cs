/*
 * Wraps a two-argument compare function as an IComparer through Comparer.Create, so ordinary sort
 * and search code can use a lambda.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.UtilityLibrary.Comparers
{
    /// <summary>
    /// Builds comparers from functions.
    /// </summary>
    public static class Comparison
    {
        public static IComparer<T> With<T>(Func<T, T, int> compare)
        {
            return Comparer<T>.Create((x, y) => compare(x, y));
        }
    }
}
