using System;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class ConvertExtensions
    {
        /// <summary>
        /// Applies the given converter to the item.
        /// </summary>
        public static TResult Convert<T, TResult>(this T item, Func<T, TResult> converter)
        {
            return converter(item);
        }
    }
}
