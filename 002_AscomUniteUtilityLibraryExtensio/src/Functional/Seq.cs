using System.Collections.Generic;

namespace Ascom.Unite.UtilityLibrary.Functional
{
    /// <summary>
    /// Small sequence builders.
    /// </summary>
    public static class Seq
    {
        public static IEnumerable<T> None<T>()
        {
            return new T[0];
        }

        /// <summary>
        /// Wraps a single item; also usable as <c>item.One()</c>.
        /// </summary>
        public static IEnumerable<T> One<T>(this T item)
        {
            return new[] { item };
        }

        public static IEnumerable<T> Many<T>(params T[] items)
        {
            return items;
        }

        /// <summary>
        /// Numbers from first to last, both included.
        /// </summary>
        public static IEnumerable<int> Enumerate(int first, int last, int step = 1)
        {
            for (var i = first; i <= last; i += step)
            {
                yield return i;
            }
        }
    }
}
