using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    /// <summary>
    /// Provides extensions to any type that implements IEnumerable&lt;T&gt;. 
    /// Extensions provide additional methods that can be called directly on TResult, without the need for hierarchy overriding.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Remove all items from the collection that match the predicate.
        /// </summary>
        /// <typeparam name="T">The type of the objects in the collection.</typeparam>
        /// <param name="collection">Source collection.</param>
        /// <param name="selector">A predicate that will select items to remove.</param>
        public static void RemoveWhere<T>(this ICollection<T> collection, Func<T, bool> selector)
        {
            // The matches are copied into a new list first so the collection is not modified while
            // Where is still enumerating it. Remove drops one equal item per match, so duplicates
            // that all match are each removed once.
            foreach (var notifier in new List<T>(collection.Where(selector)))
            {
                collection.Remove(notifier);
            }
        }

        /// <summary>
        /// Remove first item from the collection that matches the predicate.
        /// </summary>
        /// <typeparam name="T">The type of the objects in the collection.</typeparam>
        /// <param name="collection">Source collection.</param>
        /// <param name="selector">A predicate that will select the item to remove.</param>
        public static void RemoveFirstWhere<T>(this ICollection<T> collection, Func<T, bool> selector)
        {
            // Iterating a snapshot keeps the enumeration valid after Remove; only the first
            // matching item is removed, and the method returns straight after.
            foreach (var notifier in collection.ToList())
            {
                if (selector(notifier))
                {
                    collection.Remove(notifier);
                    return;
                }
            }
        }

        /// <summary>
        /// Add the specified item to the list based on a specific order using the provided comparator.
        /// </summary>
        /// <typeparam name="T">The type of the objects in the list.</typeparam>
        /// <param name="list">The list to add to.</param>
        /// <param name="item">The item to add.</param>
        /// <param name="comparer">Comparer object to use when determining order.</param>
        public static void AddOrdered<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            // Scans a copy for the first element that compares greater than the new item and
            // inserts before it. Equal items therefore keep insertion order: the new item goes
            // after existing equals. Example: adding 5 to [1, 5, 7] yields [1, 5, 5, 7]. The list
            // is assumed to be sorted already; no ordering is restored.
            var sl = list.ToList();
            for (var i = 0; i < sl.Count; i++)
            {
                if (comparer.Compare(sl[i], item) > 0)
                {
                    list.Insert(i, item);
                    return;
                }
            }
            // No greater element was found (or the list is empty), so the item belongs at the end.
            list.Add(item);
        }

        /// <summary>
        ///     Add the specified item to the list based on a specific order using the provided comparator.
        /// </summary>
        /// <typeparam name="T">The type of the objects in the list.</typeparam>
        /// <param name="list">The list to add to.</param>
        /// <param name="item">The item to add.</param>
        /// <param name="comparer">Comparer function to use when determining order.</param>
        public static void AddOrdered<T>(this IList<T> list, T item, Func<T, T, int> comparer)
        {
            // Same rule as the IComparer overload: insert before the first element comparing
            // greater, otherwise append.
            var sl = list.ToList();
            for (var i = 0; i < sl.Count; i++)
            {
                if (comparer(sl[i], item) > 0)
                {
                    list.Insert(i, item);
                    return;
                }
            }
            list.Add(item);
        }

        /// <summary>
        /// Add the specified item to the collection if it does not already exist in the collection
        /// </summary>
        /// <typeparam name="T">Type of the collection</typeparam>
        /// <param name="collection">The collection to be added to</param>
        /// <param name="item">The item to add</param>
        /// <param name="equality">Equality predicate function</param>
        public static void AddIfNotExists<T>(this ICollection<T> collection, T item, Func<T, T, bool> equality = null)
        {
            // object.Equals handles null on either side, so null items and null elements are
            // compared without throwing.
            Func<T, T, bool> equalsFunc = (x, y) => Equals(x, y);
            var eqFunc = equality ?? equalsFunc;

            if (collection.Any(obj => eqFunc(obj, item)))
                return;

            collection.Add(item);
        }

        /// <summary>
        /// Add the specified item to the list, if not already there
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">The List to add to</param>
        /// <param name="item">The item to add</param>
        /// <param name="comparer">[Optional} Comparer to use to determine whether an item already exists</param>
        public static void AddIfNecessary<T>(this IList<T> list, T item, IComparer<T> comparer = null)
        {
            // With a comparer, an item counts as present when Compare returns 0 for some element.
            if (comparer != null)
            {
                if (list.All(li => comparer.Compare(li, item) != 0))
                    list.Add(item);
            }
            else
            {
                // Without a comparer, li.Equals is called on each element, so a null element in
                // the list throws.
                if (!list.Any(li => li.Equals(item)))
                    list.Add(item);
            }
        }

        /// <summary>
        /// Move an item to a specific index in a list.
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">The list</param>
        /// <param name="item">The item to move</param>
        /// <param name="position">Index position to move the item to</param>
        /// <returns>A boolean indicating whether any action was taken</returns>
        public static bool MoveToIndex<T>(this IList<T> list, T item, int position)
        {
            // Only positions inside the current list are accepted; the item is removed and
            // reinserted, so the count does not change.
            if (position >= list.Count)
                throw new ArgumentOutOfRangeException("position");

            // An item not in the list, or already at the target position, leaves the list
            // untouched and returns false.
            var oldPos = list.IndexOf(item);
            if (oldPos >= 0 && oldPos != position && position <= (list.Count - 1))
            {
                list.RemoveAt(oldPos);
                list.Insert(position, item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Partition a sequence into an IEnumerable of IEnumerbles of a set size and return it.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="superset">Source sequence to partition.</param>
        /// <param name="pageSize">The partition size.</param>
        /// <returns>IEnumerable of partitions.</returns>
        public static IEnumerable<IEnumerable<T>> Partition<T>(this IEnumerable<T> superset, int pageSize)
        {
            // Counts the source up to twice, so a lazy source is enumerated several times. A
            // source shorter than pageSize comes back as one partition, itself, and an empty
            // source yields one empty partition.
            if (superset.Count() < pageSize)
            {
                yield return superset;
            }
            else
            {
                // Example: 10 items with pageSize 4 gives ceiling(2.5) = 3 pages of 4, 4 and 2.
                // Each page is a deferred Skip/Take over the source.
                var numberOfPages = Math.Ceiling((double)superset.Count() / pageSize);
                for (var i = 0; i < numberOfPages; i++)
                    yield return superset.Skip(pageSize * i).Take(pageSize);
            }
        }

        /// <summary>
        /// If the given sequence is null, return an empty sequence, otherwise return it as it is.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sequence">IEnumerable sequence.</param>
        /// <returns>IEnumerable that is guaranteed to be non-null.</returns>
        public static IEnumerable<T> NullAsEmpty<T>(this IEnumerable<T> sequence)
        {
            if (sequence == null)
                return Enumerable.Empty<T>();
            return sequence;
        }

        /// <summary>
        /// If the given sequence is empty, return a null sequence, otherwise return it as it is.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sequence">IEnumerable sequence.</param>
        /// <returns>A null if the sequence is empty (or null), the original sequence otherwise.</returns>
        public static IEnumerable<T> EmptyAsNull<T>(this IEnumerable<T> sequence)
        {
            // A null sequence is returned as null; only a non-null empty one is turned into null.
            if (sequence != null && (!sequence.Any()))
                return null;
            return sequence;
        }

        /// <summary>
        /// If item is null or default, return the defaultItem.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">Source item.</param>
        /// <param name="defaultItem">Returned default item.</param>
        /// <returns>item if it is not null/default, defaultItem otherwise.</returns>
        public static T DefaultTo<T>(this T item, T defaultItem)
        {
            // For value types default(T) is the zero value, so 0 or false is also replaced by
            // defaultItem.
            return Equals(item, default(T)) ? defaultItem : item;
        }

        /// <summary>
        /// Process each item in the sequence through the provided function.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <param name="action">Function to process each item in the sequence through.</param>
        /// <returns>The items in the sequence.</returns>
        public static IEnumerable<T> Process<T>(this IEnumerable<T> items, Action<T> action)
        {
            // Lazy: the action runs only as each item is enumerated, and runs again on each
            // re-enumeration.
            foreach (var item in items)
            {
                action(item);
                yield return item;
            }
        }

        /// <summary>
        /// An extention of LINQ "Where" that returns the list of items included in the filter collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <param name="filterItems">Collection of items to match and return from the input sequence.</param>
        /// <returns>Input sequence items matching the items in the filter collection.</returns>
        public static IEnumerable<T> WhereIn<T>(this IEnumerable<T> items, IEnumerable<T> filterItems)
        {
            // The filter is materialised once; the returned query is deferred and uses a linear
            // Contains per item.
            var filterList = filterItems.ToList();
            return items.Where(filterList.Contains);
        }

        /// <summary>
        /// An extention of LINQ "Where" that returns the list of items included in the filter collection.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when no key selection lambda is provided.</exception>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="T1">The type of the key used to compare. Usually just an int64 for reference tables or a string for business logic keys.</typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <param name="filterItems">Collection of items to match and return from the input sequence.</param>
        /// <param name="keySelector">Function that returns the key of input sequence to compare against.</param>
        /// <returns>Input sequence items matching the items in the filter collection.</returns>
        public static IEnumerable<T> WhereIn<T, T1>(this IEnumerable<T> items, IEnumerable<T> filterItems, Func<T, T1> keySelector)
        {
            // Filter keys are computed once from filterItems; keySelector runs again for every
            // input item on each enumeration.
            List<T1> filterList = filterItems.Select(keySelector).ToList();
            return items.Where(item => filterList.Contains(keySelector(item)));
        }

        /// <summary>
        /// An extention of LINQ "Where" that returns the list of items included in the filter collection.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when no key selection lambda is provided.</exception>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="TKey">The type of the key used to compare. Usually just an int64 for reference tables or a string for business logic keys.</typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <param name="filterItems">Collection of items to match and return from the input sequence.</param>
        /// <param name="keySelector1">Function that returns the key of input 1st sequence to compare against.</param>
        /// <param name="keySelector2">Function that returns the key of input 2nd sequence to compare against.</param>
        /// <returns>Input sequence items matching the items in the filter collection.</returns>
        public static IEnumerable<T1> WhereIn<T1, T2, TKey>(this IEnumerable<T1> items, IEnumerable<T2> filterItems, Func<T1, TKey> keySelector1, Func<T2, TKey> keySelector2)
        {
            List<TKey> filterList = filterItems.Select(keySelector2).ToList();
            return items.Where(item => filterList.Contains(keySelector1(item)));
        }

        /// <summary>
        /// Check if any of the source items "match" any of the other items, based on a supplied "Compare" function.
        /// </summary>
        /// <typeparam name="T1">The element type of the source sequence.</typeparam>
        /// <typeparam name="T2">The element type of the other sequence.</typeparam>
        /// <param name="items">The source collection.</param>
        /// <param name="others">Collection of items to compare the source collection against.</param>
        /// <param name="compareFunc">Function to be used to match whether source items are in the collection of other items.</param>
        /// <returns>True if any of the source items match any of the other items. False otherwise.</returns>
        public static bool AnyOccursIn<T1, T2>(this IEnumerable<T1> items, IEnumerable<T2> others, Func<T1, T2, bool> compareFunc)
        {
            foreach (var item in items)
            {
                foreach (var other in others)
                {
                    if (compareFunc(item, other))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if all of the source items "match" at least one of the other items, based on a supplied "Compare" function.
        /// </summary>
        /// <typeparam name="T1">The element type of the source sequence.</typeparam>
        /// <typeparam name="T2">The element type of the other sequence.</typeparam>
        /// <param name="items">The source collection.</param>
        /// <param name="others">Collection of items to compare the source collection against.</param>
        /// <param name="compareFunc">Function to be used to match whether source items are in the collection of other items.</param>
        /// <returns>True if all of the source items match at lease one of the other items. False otherwise.</returns>
        public static bool AllOccursIn<T1, T2>(this IEnumerable<T1> items, IEnumerable<T2> others, Func<T1, T2, bool> compareFunc)
        {
            // An empty items sequence returns true, while an empty others sequence makes any
            // non-empty items return false.
            return items.All(item => others.Any(other => compareFunc(item, other)));
        }

        /// <summary>
        /// Check if none of the source items "match" any of the other items, based on a supplied "Compare" function.
        /// </summary>
        /// <typeparam name="T1">The element type of the source sequence.</typeparam>
        /// <typeparam name="T2">The element type of the other sequence.</typeparam>
        /// <param name="items">The source collection.</param>
        /// <param name="others">Collection of items to compare the source collection against.</param>
        /// <param name="compareFunc">Function to be used to match whether source items are in the collection of other items.</param>
        /// <returns>True if none of the source items match any of the other items. False otherwise.</returns>
        public static bool NoneOccursIn<T1, T2>(this IEnumerable<T1> items, IEnumerable<T2> others, Func<T1, T2, bool> compareFunc)
        {
            // others is re-enumerated once for each item, so it should support repeated
            // enumeration.
            foreach (var item in items)
            {
                foreach (var other in others)
                {
                    if (compareFunc(item, other))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if an <see cref="IEnumerable{T}"/> sequence is null or empty.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequnece.</param>
        /// <returns>True if the sequence is null or empty, false otherwise.</returns>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            if (items == null || !items.Any())
                return true;

            return false;
        }

        /// <summary>
        /// All the items in the sequence are "default" or null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequnece.</param>
        /// <returns>True if all items are default/null, false otherwise.</returns>
        public static bool AllAreDefault<T>(this IEnumerable<T> items)
        {
            // An empty sequence returns true for both this and AllAreNonDefault.
            return items.All(item => Equals(item, default(T)));
        }

        /// <summary>
        /// All the items in the sequence are non-default or non-null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <returns>True if all items are not default/null, false otherwise.</returns>
        public static bool AllAreNonDefault<T>(this IEnumerable<T> items)
        {
            return items.All(item => !Equals(item, default(T)));
        }

        /// <summary>
        /// Check if all items in the sequence are grouped under a single key .
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TKey">The type of the key used to group. Usually just an int64 for reference tables or a string for business logic keys.</typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <param name="keySelector">Function that returns the grouping key.</param>
        /// <returns>True if all items are grouped under a single key, false otherwise.</returns>
        public static bool AllAreSame<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            // An empty sequence has zero groups, so it returns false.
            return items.GroupBy(keySelector).Count() == 1;
        }

        /// <summary>
        /// Check if an <see cref="IEnumerable{T}"/> sequence has exactly one item in it.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequnece.</param>
        /// <returns>True if the sequence has exactly one item, false otherwise.</returns>
        public static bool HasOne<T>(this IEnumerable<T> items)
        {
            return items.HasLength(1);
        }

        /// <summary>
        /// Check if an <see cref="IEnumerable{T}"/> sequence has exactly two items in it.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequnece.</param>
        /// <returns>True if the sequence has exactly two items, false otherwise.</returns>
        public static bool HasTwo<T>(this IEnumerable<T> items)
        {
            return items.HasLength(2);
        }

        /// <summary>
        /// Check if an <see cref="IEnumerable{T}"/> sequence has exactly three items in it.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequnece.</param>
        /// <returns>True if the sequence has exactly three items, false otherwise.</returns>
        public static bool HasThree<T>(this IEnumerable<T> items)
        {
            return items.HasLength(3);
        }

        /// <summary>
        /// Check if an <see cref="IEnumerable{T}"/> sequence has exactly a specified number of items in it.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"><see cref="IEnumerable{T}"/> sequence.</param>
        /// <param name="length">The length to check for.</param>
        /// <exception cref="ArgumentException">Thrown when length specified is a negative number.</exception>
        /// <returns>True if the sequence has the specified number of items, false otherwise.</returns>
        public static bool HasLength<T>(this IEnumerable<T> items, int length)
        {
            if (length < 0)
            {
                throw new ArgumentException("Length is negative", nameof(length));
            }
            
            // Zipping with length + 1 indexes stops enumeration after at most length + 1 items, so
            // an infinite sequence still ends. Example: length 2 on 5 items zips 3, and 3 != 2
            // gives false.
            return items.Zip(Enumerable.Range(0, length + 1), (x, i) => i).ToArray().Length == length;
            
        }

        /// <summary>
        /// Project each item in the sequence into a new form, passing the item's index to the selector.
        /// </summary>
        /// <typeparam name="T">The type of the items in the source sequence.</typeparam>
        /// <typeparam name="TR">The type of the items returned by the selector.</typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="selector">Function to apply to each item and its index.</param>
        /// <returns>The projected items.</returns>
        public static IEnumerable<TR> SelectWithIndex<T, TR>(this IEnumerable<T> items, Func<T, int, TR> selector)
        {
            // The enumerator is never disposed here, since no using block wraps it.
            var enumerator = items.GetEnumerator();
            var index = 0;
            while (enumerator.MoveNext())
            {
                yield return selector(enumerator.Current, index);
                index++;
            }
        }

        /// <summary>
        /// Return an item item from the given index in the collection.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when no item exists at the specified index.</exception>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="index">The index of the item to get.</param>
        /// <returns>Item at the specified index in the collection.</returns>
        public static T IndexOf<T>(this IEnumerable<T> items, int index)
        {
            // A negative index never reaches zero, so it always ends in the exception after the
            // full sequence is read.
            foreach (var item in items)
            {
                if (index == 0)
                    return item;

                index--;
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        /// <summary>
        /// Apply the specified "watch" action on each item being enumerated in the collection on demand.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="watcher">Function to be used to watch the elements being enumerated.</param>
        /// <returns>Items in the source collection after the "watch" action has been applied to them.</returns>
        public static IEnumerable<T> Watch<T>(this IEnumerable<T> items, Action<T> watcher)
        {
            foreach (var item in items)
            {
                watcher(item);
                yield return item;
            }
        }

        /// <summary>
        /// Ignores any null items in the <see cref="IEnumerable{T}"/> sequence.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <returns>Items that are not null.</returns>
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> items) where T : class
        {
            return items.Where(item => item != null);
        }

        /// <summary>
        /// ForEach Extension of <see cref="IEnumerable{T}"/> for executing any action for each item in the collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="action">The action to be called on each item.</param>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>
        /// Get a comma separated string from the <see cref="IEnumerable{Int32}"/> source sequence.
        /// Commonly used to get a comma separated string of ids.
        /// </summary>
        /// <param name="items">The source <see cref="IEnumerable{Int32}"/>.</param>
        /// <returns>A comma separated string of items in the sequence.</returns>
        public static string ToCommaSeparatedString(this IEnumerable<int> items)
        {
            // Uses ", " as separator; an empty sequence gives an empty string.
            return items.ToString(i => i.ToString(), ", ");
        }

        /// <summary>
        /// Get a comma separated string from the <see cref="IEnumerable{T}"/> source sequence.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="itemToStringAction">A function to be called to get each item in the seqeunce as a string.</param>
        /// <returns>A comma separated string of items in the sequence.</returns>
        public static string ToString<T>(this IEnumerable<T> items, Func<T, string> itemToStringAction)
        {
            return items.ToString(itemToStringAction, ", ");
        }

        /// <summary>
        /// Get a commanly separated string from the <see cref="IEnumerable{T}"/> source sequence.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="itemToStringAction">A function to be called to get each item in the seqeunce as a string.</param>
        /// <param name="itemSeparator">The separator string to be used between items.</param>
        /// <param name="itemsToInclude">
        /// Number of items to include in the string.
        /// Leave un-specified or pass 0 to use all items in the collection.
        /// </param>
        /// <returns>A comma separated string of items in the sequence.</returns>
        public static string ToString<T>(this IEnumerable<T> items, Func<T, string> itemToStringAction, string itemSeparator, int itemsToInclude = 0)
        {
            if (items == null)
                return string.Empty;

            // Zero or a negative count takes every item; a null sequence gives an empty string
            // rather than throwing.
            var itemsToTake = itemsToInclude > 0 ? items.Take(itemsToInclude) : items;
            return string.Join(itemSeparator, itemsToTake.Select(itemToStringAction));

        }

        /// <summary>
        /// Pairs/matches two collections of items if they are of the same natural value they contain.
        /// Returns a <see cref="Tuple{T1,T2}"/> enumeration of paired items.
        /// If any items in the collections cannot be paired to any other item in the collection, it is ignored.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="list1">1st source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">2nd source <see cref="IEnumerable{T}"/>.</param>
        /// <returns>Collection of items that pair up from the two source collections matching each other by value.</returns>
        public static IEnumerable<Tuple<T1, T2>> PairWith<T1, T2>(this IEnumerable<T1> list1, IEnumerable<T2> list2)
        {
            // t1.Equals(t2) is called on the first item, so a null in list1 throws.
            Func<T1, T2, bool> compare = (t1, t2) => t1.Equals(t2);
            return DoPairWith(list1, list2, compare, false);
        }

        /// <summary>
        /// Pairs/matches two collections of items if they are of the same natural value they contain.
        /// Returns a <see cref="Tuple{T1,T2}"/> enumeration of paired items.
        /// If any items in the collections cannot be paired to any other item in the collection, it is ignored.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="list1">1st source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">2nd source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="matchFunc">Function to determine whether items from the two collections match by value.</param>
        /// <returns>Collection of items that pair up from the two source collections matching each other by function given.</returns>
        public static IEnumerable<Tuple<T1, T2>> PairWith<T1, T2>(this IEnumerable<T1> list1, IEnumerable<T2> list2, Func<T1, T2, bool> matchFunc)
        {
            return DoPairWith(list1, list2, matchFunc, false);
        }

        /// <summary>
        /// Pairs/matches two collections of items if they are of the same id value of the items they contain.
        /// Returns a <see cref="Tuple{T1,T2}"/> enumeration of paired items.
        /// If any items in the collections cannot be paired to any other item in the collection, it is ignored.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="list1">1st source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">2nd source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="id1Func">Function to determine the id of the items in the 1st collection.</param>
        /// <param name="id2Func">Function to determine the id of the items in the 2nd collection.</param>
        /// <returns>Collection of items that pair up from the two source collections matching each other by the id given.</returns>
        public static IEnumerable<Tuple<T1, T2>> PairOnIdWith<T1, T2, Tid>(this IEnumerable<T1> list1, IEnumerable<T2> list2, Func<T1, Tid> id1Func, Func<T2, Tid> id2Func)
        {
            Func<T1, T2, bool> compare = (t1, t2) => id1Func(t1).Equals(id2Func(t2));
            return DoPairWith(list1, list2, compare, false);
        }

        /// <summary>
        /// Pairs/matches two collections of items if they are of the same natural value they contain.
        /// Returns a <see cref="Tuple{T1,T2}"/> enumeration of paired items.
        /// <exception cref="InvalidOperationException">Thrown if any items in the two collections cannot pair with each other.</exception>
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if any items in the two collections cannot pair with each other.</exception>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="list1">1st source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">2nd source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="matchFunc">Function to determine whether items from the two collections match by value.</param>
        /// <returns>Collection of items that pair up from the two source collections matching each other by function given.</returns>
        public static IEnumerable<Tuple<T1, T2>> PairWithStrict<T1, T2>(this IEnumerable<T1> list1, IEnumerable<T2> list2, Func<T1, T2, bool> matchFunc)
        {
            return DoPairWith(list1, list2, matchFunc, true);
        }

        /// <summary>
        /// Pairs/matches two collections of items if they are of the same id value of the items they contain.
        /// Returns a <see cref="Tuple{T1,T2}"/> enumeration of paired items.
        /// <exception cref="InvalidOperationException">Thrown if any items in the two collections cannot pair with each other.</exception>
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if any items in the two collections cannot pair with each other.</exception>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="list1">1st source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">2nd source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="id1Func">Function to determine the id of the items in the 1st collection.</param>
        /// <param name="id2Func">Function to determine the id of the items in the 2nd collection.</param>
        /// <returns>Collection of items that pair up from the two source collections matching each other by the id given.</returns>
        public static IEnumerable<Tuple<T1, T2>> PairOnIdWithStrict<T1, T2, Tid>(this IEnumerable<T1> list1, IEnumerable<T2> list2, Func<T1, Tid> id1Func, Func<T2, Tid> id2Func)
        {
            Func<T1, T2, bool> compare = (t1, t2) => id1Func(t1).Equals(id2Func(t2));
            return DoPairWith(list1, list2, compare, true);
        }

        /// <summary>
        /// Remove duplicate items from an <see cref="IEnumerable{T}"/> sequence.
        /// </summary>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="equalsPredicate">Function that returns a boolean of whether items are equal – if left unspecified, then it is compared using an <see cref="object.Equals(object)" /> method.</param>
        /// <returns>Items with duplicates removed.</returns>
        public static IEnumerable<T> WithoutDuplicates<T>(this IEnumerable<T> items, Func<T, T, bool> equalsPredicate = null)
        {
            // The default predicate uses object.Equals, which accepts null.
            if (equalsPredicate == null)
                equalsPredicate = (x, y) => Equals(x, y);

            // The first occurrence is kept and later equal items are skipped; output is lazy and
            // streams in source order.
            var seen = new HashSet<T>(Comparers.Equality.With(equalsPredicate));

            foreach (T item in items)
            {
                if (!seen.Contains(item))
                {
                    seen.Add(item);
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Get duplicate items from an <see cref="IEnumerable{T}"/> sequence.
        /// </summary>
        /// <param name="items">The source <see cref="IEnumerable{T}"/>.</param>
        /// <param name="equalsPredicate">Function that returns a boolean of whether items are equal – if left unspecified, then it is compared using an <see cref="object.Equals(object)" /> method.</param>
        /// <returns>Duplicate items from the source sequence.</returns>
        public static IEnumerable<T> GetDuplicates<T>(this IEnumerable<T> items, Func<T, T, bool> equalsPredicate = null)
        {
            if (equalsPredicate == null)
                equalsPredicate = (x, y) => Equals(x, y);

            var seen = new HashSet<T>(Comparers.Equality.With(equalsPredicate));

            var duplicates = new List<T>();
            // Each repeat beyond the first is reported, so an item seen three times appears twice
            // in the result.
            foreach (T item in items)
            {
                if (!seen.Contains(item))
                {
                    seen.Add(item);
                }
                else
                {
                    duplicates.Add(item);    
                }
            }

            return duplicates;
        }

        /// <summary>
        /// Check if two sequences are equal – using the specified functions for equals and hashes.
        /// </summary>
        /// <param name="list1">The first <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">The second <see cref="IEnumerable{T}"/>.</param>
        /// <param name="equalsPredicate"> Function that returns a boolean of whether items are equal – if left unspecified, then it is compared using an <see cref="object.Equals(object)" /> method.</param>
        /// <param name="hashFunc">Function that returns an int of item value's hash – if left unspecified, then it is compared using an <see cref="object.GetHashCode()" /> method.</param>
        /// <returns></returns>
        public static bool SetEquals<T>(this IEnumerable<T> list1, IEnumerable<T> list2, Func<T, T, bool> equalsPredicate, Func<T, int> hashFunc)
        {
            if (equalsPredicate == null)
                equalsPredicate = (x, y) => Equals(x, y);
            if (hashFunc == null)
                hashFunc = x => x.GetHashCode();

            // A null sequence counts as empty, and duplicates collapse, so [1, 1, 2] equals [2,
            // 1].
            var set1 = new HashSet<T>(list1.NullAsEmpty(), Comparers.Equality.With(equalsPredicate, hashFunc));
            var set2 = new HashSet<T>(list2.NullAsEmpty(), Comparers.Equality.With(equalsPredicate, hashFunc));
            return set1.SetEquals(set2);
        }

        /// <summary>
        /// Check if two sequences are equal – using default functions for <see cref="object.Equals(object)" /> and <see cref="object.GetHashCode()" />.
        /// </summary>
        /// <param name="list1">The first <see cref="IEnumerable{T}"/>.</param>
        /// <param name="list2">The second <see cref="IEnumerable{T}"/>.</param>
        /// <returns>True if the collections are equal, false otherwise.</returns>
        public static bool SetEquals<T>(this IEnumerable<T> list1, IEnumerable<T> list2)
        {
            var set1 = new HashSet<T>(list1.NullAsEmpty());
            var set2 = new HashSet<T>(list2.NullAsEmpty());
            return set1.SetEquals(set2);
        }

        /// <summary>
        /// Asserts that there are no duplicates in this sequence.
        /// 
        /// This method is only available in debug to avoid any perf policies.
        /// </summary>
        /// <param name="items">The source sequence.</param>
        /// <param name="equalsPredicate">Function that returns a boolean of whether items are equal</param>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public static void AssertNoDuplicates<T>(this IEnumerable<T> items, Func<T, T, bool> equalsPredicate = null)
        {
            if (equalsPredicate == null)
                equalsPredicate = (x, y) => Equals(x, y);

            // Compiled only in DEBUG builds, since Conditional removes the whole call otherwise.
            var seen = new HashSet<T>(Comparers.Equality.With(equalsPredicate));

            foreach (T item in items)
            {
                if (!seen.Add(item))
                    Debug.Fail("Sequence contains duplicate items");
            }
        }

        /// <summary>
        /// Do pairing  between the items in the two given sequences.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="items1">1st source <see cref="IEnumerable{T1}"/>.</param>
        /// <param name="items2">2nd source <see cref="IEnumerable{T2}"/>.</param>
        /// <param name="matchFunc">Function to determine whether items from the two collections match by value.</param>
        /// <param name="strict">Set to true to indicate that all items must pair with another item, else throw an exception.</param>
        /// <returns>Tuples of items that pair up from the two source seqences matching each other given.</returns>
        private static IEnumerable<Tuple<T1, T2>> DoPairWith<T1, T2>(IEnumerable<T1> items1, IEnumerable<T2> items2, Func<T1, T2, bool> matchFunc, bool strict)
        {
            // Both inputs are copied so matched items can be removed without touching the caller's
            // sequences.
            var list1 = items1.ToList();
            var list2 = items2.ToList();

            if (strict)
            {
                // A length mismatch in strict mode throws before anything is yielded.
                if (list1.Count != list2.Count)
                {
                    throw new InvalidOperationException("PairWith found unmatched sequences in strict mode");
                }
            }

            // Iterates a snapshot of list1 because items are removed from it inside the loop.
            foreach (var item1 in list1.ToList())
            {
                // In strict mode each item1 must match exactly one remaining item2. Otherwise the
                // first match is taken, so each item2 pairs at most once.
                var matchingList2 = list2.ToList().Where(item2 => matchFunc(item1, item2)).ToList();
                if (strict && matchingList2.Count != 1)
                {
                    throw new InvalidOperationException("PairWith found unmatched sequences in strict mode");
                }
                if (matchingList2.Count == 0)
                    continue;


                // Removing both partners keeps a used item2 from pairing again.
                list1.Remove(item1);
                list2.Remove(matchingList2.First());
                yield return Tuple.Create(item1, matchingList2.First());
            }

            // Because the method is lazy, these strict checks and exceptions happen only as the
            // result is enumerated.
            if (strict)
            {
                if (list1.Any() || list2.Any())
                {
                    throw new InvalidOperationException("PairWith found unmatched sequences in strict mode");
                }
            }
        }

        /// <summary>
        /// Swap two items in a sequence by a specified indicies.
        /// </summary>
        /// <typeparam name="T">The type of the items in the sequence.</typeparam>
        /// <param name="collection">The source sequence.</param>
        /// <param name="i1">Index to Swap 1.</param>
        /// <param name="i2">Index to Swap 2.</param>
        /// <returns>Sequence with the two indicies swapped.</returns>
        public static IEnumerable<T> Swap<T>(this IEnumerable<T> collection, int i1, int i2)
        {
            // Indices are normalised so i1 <= i2.
            if (i2 < i1)
            {
                var i = i1;
                i1 = i2;
                i2 = i;
            }

            var list = collection as List<T> ?? collection.ToList();

            // i2 equal to Count passes this check; the enumerator then runs out and the sequence
            // ends early with items missing.
            if (i1 < 0 || i2 > list.Count)
            {
                throw new ArgumentException("Cannot swap indices " + i1 + " " + i2 + " in a collection of " + list.Count + " elements");
            }

            using (var rd = list.GetEnumerator())
            {
                for (var i = 0; i < i1; i++)
                {
                    if (!rd.MoveNext()) yield break;
                    yield return rd.Current;
                }
                // Equal indices yield the sequence unchanged.
                if (i1 != i2)
                {
                    if (!rd.MoveNext()) yield break;
                    var rememberedItem = rd.Current;
                    // Items strictly between the two indices are buffered so the item at i2 can be
                    // emitted first. Example: [a,b,c,d] with 0 and 2 gives [c,b,a,d].
                    var subset = new List<T>(i2 - i1 - 1);

                    for (var s = i1 + 1; s < i2; s++)
                    {
                        if (!rd.MoveNext())
                            break;
                        subset.Add(rd.Current);
                    }
                    if (rd.MoveNext())
                        yield return rd.Current;

                    foreach (var t in subset)
                        yield return t;
                    yield return rememberedItem;
                }
                while (rd.MoveNext())
                    yield return rd.Current;
            }
        }

        /// <summary>
        /// Checks if a value exists in a source sequence <see cref="IEnumerable{TSource}" />.
        /// </summary>
        /// <typeparam name="TSource">Type of the items in the sequence.</typeparam>
        /// <param name="value">The value of the item to check the existence of.</param>
        /// <param name="source">The source sequence to check in.</param>
        /// <param name="comparer">The comparer to be used to check for existence.</param>
        /// <returns>True if the sequence contains the value, false otherwise</returns>
        public static bool In<TSource>(this TSource value, IEnumerable<TSource> source, IEqualityComparer<TSource> comparer = null)
        {
            // Without a comparer, the default equality comparer for TSource is used.
            if (comparer != null)
                return Enumerable.Contains(source, value, comparer);

            return Enumerable.Contains(source, value);
        }
    }
}
