/*
 * Wraps a dictionary and records every key read through the indexer. Later, AccessedValues yields
 * only the entries that were actually used. Writes go through Add, which keeps the first value
 * stored for a key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class KeyAccessTrackingDictionary<TKey, TValue>
    {
        public KeyAccessTrackingDictionary() : this(new Dictionary<TKey, TValue>())
        {
        }

        private System.Collections.Generic.HashSet<TKey> accessedKeys = new System.Collections.Generic.HashSet<TKey>();
        private Dictionary<TKey, TValue> dictionary;

        /// <summary>
        /// Stores the caller's dictionary reference, not a copy, so entries the caller adds later
        /// are visible here too.
        /// </summary>
        public KeyAccessTrackingDictionary(Dictionary<TKey, TValue> dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// A duplicate key is silently ignored instead of throwing, so the first value added wins.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
        }

        public TValue this[TKey key]
        {
            get
            {
                // The key is recorded before the lookup. A key that is not in the dictionary is
                // therefore still tracked even though dictionary[key] then throws
                // KeyNotFoundException.
                if (!accessedKeys.Contains(key))
                {
                    accessedKeys.Add(key);
                }

                return dictionary[key];
            }
        }

        public IReadOnlyCollection<TKey> AccessedKeys => accessedKeys;

        /// <summary>
        /// Builds a new array on each read, in the dictionary's enumeration order. Tracked keys
        /// that have no entry are skipped.
        /// </summary>
        public IReadOnlyCollection<TValue> AccessedValues => dictionary.Where(kvp => AccessedKeys.Contains(kvp.Key)).Select(kvp => kvp.Value).ToArray();
    }
}
