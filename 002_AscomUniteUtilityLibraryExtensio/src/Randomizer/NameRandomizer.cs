/*
 * Draws each name part independently from fixed lists through one shared Random, so a middle name
 * can equal the first name and whole names can repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.UtilityLibrary.Randomizer
{
    /// <summary>
    /// Random made-up person names for demo data.
    /// </summary>
    public static class NameRandomizer
    {
        private static readonly string[] FirstNames = { "Anna", "Erik", "Maria", "Johan", "Sara", "Lars", "Emma", "Peter", "Karin", "David" };
        private static readonly string[] LastNames = { "Berg", "Holm", "Lind", "Ek", "Strand", "Dahl", "Nyberg", "Falk", "Wall", "Sjo" };
        private static readonly Random Random = new Random();

        /// <summary>
        /// Returns count names as (first, middle, last).
        /// </summary>
        public static IList<Tuple<string, string, string>> GenerateNames(int count)
        {
            // System.Random is not thread-safe, so all draws happen under this lock, and ToList
            // runs the lazy Select inside it; a negative count makes Enumerable.Range throw.
            lock (Random)
            {
                return Enumerable.Range(0, count)
                    .Select(i => Tuple.Create(Pick(FirstNames), Pick(FirstNames), Pick(LastNames)))
                    .ToList();
            }
        }

        private static string Pick(string[] names)
        {
            return names[Random.Next(names.Length)];
        }
    }
}
