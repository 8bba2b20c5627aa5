using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Extensions
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Extension method that allow me to do a range add on an observable collection
        /// </summary>
        /// <typeparam name="T">The type of collection</typeparam>
        /// <param name="observableCollection">The collection to add to</param>
        /// <param name="items">The items to add</param>
        public static void AddRange<T>(
            this ObservableCollection<T> observableCollection, IEnumerable<T> items)
        {
            AddRange(observableCollection, items, null);
        }

        /// <summary>
        /// Extension method that allow me to do a range add on an observable collection
        /// </summary>
        /// <typeparam name="T">The type of collection</typeparam>
        /// <param name="observableCollection">The collection to add to</param>
        /// <param name="items">The items to add</param>
        /// <param name="action">Any action that should be performed against the item</param>
        public static void AddRange<T>(
            this ObservableCollection<T> observableCollection, IEnumerable<T> items, Action<T> action)
        {
            // Each item raises its own change notification, and the action runs after that item is
            // added.
            foreach (var item in items)
            {
                observableCollection.Add(item);
                action?.Invoke(item);
            }
        }

        /// <summary>
        /// Extension method that adds the item to the collection if it doesn't already exist
        /// </summary>
        /// <typeparam name="T">The collection type</typeparam>
        /// <param name="observableCollection">The collection</param>
        /// <param name="item">The item to add</param>
        public static void AddIfNotExist<T>(this ObservableCollection<T> observableCollection, T item)
        {
            // Contains uses the default equality of T, so duplicates are judged by Equals.
            if (!observableCollection.Contains(item))
            {
                observableCollection.Add(item);
            }
        }

        /// <summary>
        /// Extension method to add many of the same items to the collection - I don't believe
        /// this will be used too often, but why not
        /// </summary>
        /// <typeparam name="T">The type of collection</typeparam>
        /// <param name="observableCollection">The collection to add to</param>
        /// <param name="howMany">How many to add</param>
        /// <param name="item">The item to add</param>
        public static void AddMany<T>(this ObservableCollection<T> observableCollection, int howMany, T item)
        {
            // A zero or negative count adds nothing; the same instance is added each time.
            for (var i = 0; i < howMany; i++)
            {
                observableCollection.Add(item);
            }
        }

        /// <summary>
        /// Insert item while maintaining ascending order of collection according to given comparer
        /// </summary>
        /// <typeparam name="T">Generic type of given observable and given item.</typeparam>
        /// <param name="observableCollection">Observable to which to add an element while maintaining its order.</param>
        /// <param name="item">Element to add.</param>
        /// <param name="comparer">Comparer with respect to which the observable collection must stay sorted.</param>
        public static void AddOrdered<T>(this ObservableCollection<T> observableCollection, T item, IComparer<T> comparer)
        {
            // Inserts before the first element that compares greater, so an equal item goes after
            // existing equals and stays stable; this is linear in size and assumes the collection
            // is already sorted.
            for (var i = 0; i < observableCollection.Count; i++)
            {
                if (comparer.Compare(observableCollection[i], item) > 0)
                {
                    observableCollection.Insert(i, item);
                    return;
                }
            }
            // An empty collection, or an item no smaller than every element, is appended at the
            // end.
            observableCollection.Add(item);
        }

        /// <summary>
        /// Insert item while maintaining ascending order of collection according to given comparison function.
        /// </summary>
        /// <typeparam name="T">Generic type of given observable and given item.</typeparam>
        /// <param name="observableCollection">Observable to which to add an element while maintaining its order.</param>
        /// <param name="item">Element to add.</param>
        /// <param name="comparer">Comparison function predicate with respect to which the observable collection must stay sorted.</param>
        public static void AddOrdered<T>(this ObservableCollection<T> observableCollection, T item, Func<T, T, int> comparer)
        {
            for (var i = 0; i < observableCollection.Count; i++)
            {
                // The same rule as the comparer form: a result above zero means the current
                // element sorts after the item.
                if (comparer(observableCollection[i], item) > 0)
                {
                    observableCollection.Insert(i, item);
                    return;
                }
            }
            observableCollection.Add(item);
        }

        /// <summary>
        /// Extension method that clears the the observable collection with notification. More slow but ensures that
        /// other it's for other components are notified. Could speed up with RemoveItem override to batch notifications for each item.
        /// </summary>
        /// <typeparam name="T">The generic type</typeparam>
        /// <param name="observableCollection">The collection</param>
        public static void ClearWithNotification<T>(this ObservableCollection<T> observableCollection)
        {
            // The count is read once because RemoveAt shrinks the collection, and removing index 0
            // each time sends one Remove notification per item instead of a single Reset.
            var count = observableCollection.Count;
            for (int i = 0; i < count; i++)
            {
                observableCollection.RemoveAt(0);
            }
        }
    }
}
