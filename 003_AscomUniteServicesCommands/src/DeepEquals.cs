using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ascom.Unite.Services.Commands
{
    /// <summary>
    /// Compares two objects property by property through reflection, using the properties declared
    /// on T.
    /// </summary>
    public class DeepEquals<T> where T : class
    {
        private static DeepEquals<T> singleton;

        /// <summary>
        /// Lazy instance with no locking; concurrent first calls may create more than one instance,
        /// but they all compare the same way.
        /// </summary>
        public static DeepEquals<T> Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new DeepEquals<T>();
                }

                return singleton;
            }
        }
        
        /// <summary>
        /// Two nulls are equal; one null, or an argument that is not a T, makes them unequal.
        /// </summary>
        public bool Equals(object a, object b)
        {
            if (a == null && b == null)
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            var newA = a as T;
            var newB = b as T;
            if (newA == null || newB == null)
            {
                return false;
            }

            // Includes non-public and static properties, so hidden state counts in the comparison.
            var properties = typeof(T).GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);

            foreach (var propertyInfo in properties)
            {
                // Properties named exactly "Timestamp" are skipped; the name check is
                // case-sensitive.
                if (propertyInfo.Name != "Timestamp")
                {
                    // Values are read from each object's runtime type, so a subclass member hiding
                    // one of the same name wins.
                    var propertyValueA = a.GetType().GetProperty(propertyInfo.Name).GetValue(a, null);
                    var propertyValueB = b.GetType().GetProperty(propertyInfo.Name).GetValue(b, null);

                    if (propertyValueA == null && propertyValueB == null)
                    {
                        continue;
                    }

                    // Null and empty strings count as equal, so "" matches null.
                    if (propertyInfo.PropertyType == typeof(string) && string.IsNullOrEmpty((string)propertyValueA) && string.IsNullOrEmpty((string)propertyValueB))
                    {
                        continue;
                    }

                    var dummyType = typeof(IEnumerable<>);
                    // Any non-string property that implements IEnumerable<> is compared item by
                    // item in order. It is cast to ICollection, so a sequence that is not a
                    // collection throws.
                    if (propertyInfo.PropertyType != typeof(string) &&
                        ((propertyInfo.PropertyType.IsGenericType &&
                         dummyType.IsAssignableFrom(propertyInfo.PropertyType.GetGenericTypeDefinition())) ||
                        propertyInfo.PropertyType.GetInterfaces().Any(x =>
                        x.IsGenericType && x.GetGenericTypeDefinition() == dummyType)))
                    {
                        // A null collection counts as zero items, so null equals an empty list.
                        var itemsCountA = ((ICollection)propertyValueA)?.Count ?? 0;
                        var itemsCountB = ((ICollection)propertyValueB)?.Count ?? 0;

                        if (itemsCountA != itemsCountB)
                        {
                            return false;
                        }

                        if (itemsCountA <= 0)
                        {
                            continue;
                        }

                        var enumeratorA = ((ICollection)propertyValueA)?.GetEnumerator();
                        var enumeratorB = ((ICollection)propertyValueB)?.GetEnumerator();

                        if (enumeratorA == null || enumeratorB == null)
                        {
                            return false;
                        }

                        while (enumeratorA.MoveNext())
                        {
                            // The counts already match, so B always has an item wherever A does.
                            enumeratorB.MoveNext();

                            if (enumeratorA.Current == null || enumeratorB.Current == null)
                            {
                                return false;
                            }

                            // Items use their own Equals, so reference-type items without an
                            // override compare by reference. A null item on either side makes the
                            // objects unequal.
                            if (!enumeratorA.Current.Equals(enumeratorB.Current))
                            {
                                return false;
                            }
                        }

                        continue;
                    }

                    if (propertyValueA == null || propertyValueB == null)
                    {
                        return false;
                    }

                    // Boxed values use Equals, so nested objects also compare by reference unless
                    // they override it.
                    if (!propertyValueA.Equals(propertyValueB))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
