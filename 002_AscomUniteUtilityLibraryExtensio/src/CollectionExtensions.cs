using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one, so an ObservableCollection raises one notification per item.
        /// </summary>
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
