using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    /// <summary>
    /// Provides extensions to any type. 
    /// Extensions provide additional methods that can be called directly on TResult, without the need for hierarchy overriding.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Return a string in XML format for a complex Object.
        /// </summary>
        /// <param name="value">The object to use.</param>
        /// <param name="indent">The indent size to use for child levels.</param>
        /// <returns>A string in XML format for a complex Object.</returns>
        public static string ToStringEx(this object value, uint indent = 0)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

            // Only public instance properties are dumped; a null value throws, and an indexed
            // property throws on GetValue.
            var propertyInfo = value.GetType().GetProperties(flags);
            var sb = new StringBuilder();

            var typeName = value.GetType().Name;

            if (indent > 0)
                sb.Append(string.Empty.PadLeft((int)indent));

            sb.AppendLine(typeName);

            if (indent > 0)
                sb.Append(string.Empty.PadLeft((int)indent));

            // The underline is 5 characters longer than the type name.
            sb.AppendLine(string.Empty.PadRight(typeName.Length + 5, '='));

            foreach (var property in propertyInfo)
            {
                var val = property.GetValue(value, null);

                // A value whose ToString is just its type's full name is taken as a complex object
                // and dumped recursively, indented 5 more. A cycle between such objects recurses
                // without end.
                if (val?.ToString() == property.PropertyType.FullName)
                {
                    if (indent > 0)
                        sb.Append(string.Empty.PadLeft((int)indent));

                    sb.AppendFormat("{0}:{2}{1}", property.Name, ToStringEx(val, indent + 5), Environment.NewLine);
                }
                else
                {
                    if (indent > 0)
                        sb.Append(string.Empty.PadLeft((int)indent));

                    sb.AppendFormat("{0}: {1}{2}", property.Name, val ?? "null", Environment.NewLine);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A general use extension to check if an object is not null, return a value.
        /// Alleviates problems where c# ternary expressions cannot resolve unrelated types.
        /// </summary>
        /// <typeparam name="TObject">The type of the object to check.</typeparam>
        /// <typeparam name="TResult">The type of the value to return.</typeparam>
        /// <param name="obj">The object to check.</param>
        /// <param name="value">The value to return if the object is not null.</param>
        /// <returns>The value selected if the obj is not null.</returns>
        public static TResult IfNotNull<TObject, TResult>(this TObject obj, TResult value)
            where TObject : class
            where TResult : class
        {
            // Only null is tested; value is returned whenever obj is non-null.
            return !ReferenceEquals(obj, null) ? value : null;
        }

        /// <summary>
        /// Return true if the given value is one of the items specified.
        /// </summary>
        /// <typeparam name="T">The type of the object to check.</typeparam>
        /// <param name="obj">The object to check.</param>
        /// <param name="items">The items to compare the object to.</param>
        /// <returns>True if the object is one of the specified items, false otherwise.</returns>
        public static bool OneOf<T>(this T obj, params T[] items)
        {
            if (typeof(T).IsValueType)
            {
                return items.Any(x => Equals(x, obj));
            }

            // For reference types a null obj never matches, even when null appears among the
            // items.
            return Equals(obj, default(T)) == false && items.Where(x => Equals(x, default(T)) == false).Any(x => Equals(x, obj));

        }
    }
}
