/*
 * Builds IEqualityComparer instances from delegates: With stores the predicate and hash in a
 * private comparer that only forwards calls, and WithId builds on With by comparing and hashing a
 * projected id.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.UtilityLibrary.Comparers
{
    /// <summary>
    /// Builds equality comparers from functions.
    /// </summary>
    public static class Equality
    {
        /// <summary>
        /// Without a hash function every item gets the same hash, so the predicate alone decides.
        /// </summary>
        public static IEqualityComparer<T> With<T>(Func<T, T, bool> equals, Func<T, int> hash = null)
        {
            return new FuncEqualityComparer<T>(equals, hash ?? (item => 0));
        }

        public static IEqualityComparer<T> WithId<T, TId>(Func<T, TId> id)
        {
            var idComparer = EqualityComparer<TId>.Default;
            // Equality and hash both go through the id type's default comparer, so they agree: two
            // records with id 7 match and share a hash even when their other fields differ.
            return With<T>((x, y) => idComparer.Equals(id(x), id(y)), item => idComparer.GetHashCode(id(item)));
        }

        private class FuncEqualityComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> equals;
            private readonly Func<T, int> hash;

            public FuncEqualityComparer(Func<T, T, bool> equals, Func<T, int> hash)
            {
                this.equals = equals;
                this.hash = hash;
            }

            public bool Equals(T x, T y)
            {
                return this.equals(x, y);
            }

            public int GetHashCode(T obj)
            {
                return this.hash(obj);
            }
        }
    }
}
