/*
 * Gives each thread its own Random, seeded from a shared counter, so threads neither share state
 * nor start with equal seeds.
 */
using System;
using System.Threading;

namespace Ascom.Unite.Services
{
    public static class RandomExtensions
    {
        [ThreadStatic]
        private static Random random;

        private static int seed = new Random().Next();

        public static int Next()
        {
            if (random == null)
            {
                // Interlocked.Increment gives each new thread a distinct seed, even when threads
                // start at the same moment.
                random = new Random(Interlocked.Increment(ref seed));
            }

            return random.Next();
        }
    }
}
