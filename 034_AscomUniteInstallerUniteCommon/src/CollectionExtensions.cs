/*
 * Extension that adds every item of a sequence to an ICollection, in sequence order, through the
 * collection's own Add.
 */
using System.Collections.Generic;

namespace Ascom.Unite.Installer.Unite.Common
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                // Uses the collection's own Add, so a HashSet target skips duplicates without
                // error.
                collection.Add(item);
            }
        }
    }
}
