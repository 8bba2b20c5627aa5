/*
 * Raises the thread pool's minimum worker and I/O completion thread counts to a limit, so the pool
 * creates threads on demand up to that count without its usual injection delay. The MinThreadLimit
 * app setting overrides the argument when it parses as an integer. Current minimums are only
 * raised, never lowered.
 */
using System.Configuration;
using System.Threading;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    public static class ThreadPoolHelper
    {
        private const int DefaultMinThreadLimit = 32;

        /// <summary>
        /// Max threads = 32767 hard limit
        /// </summary>
        /// <param name="minThreadLimit"></param>
        public static void SetMinThreads(int minThreadLimit = DefaultMinThreadLimit)
        {
            // Override if app setting is available
            if (int.TryParse(ConfigurationManager.AppSettings["MinThreadLimit"], out var configMinThreadLimit))
            {
                // A missing or non-numeric setting leaves the argument, or 32 by default, in
                // effect.
                minThreadLimit = configMinThreadLimit;
            }

            // Zero or a negative value from either source turns the method into a no-op.
            if (minThreadLimit <= 0)
            {
                return;
            }

            ThreadPool.GetMinThreads(out var workerThreads, out var ioPortThreads);

            var isSomeValueChanged = false;
            // Example: with current minimums of 8 worker and 8 I/O threads and a limit of 32, both
            // become 32. A current worker minimum of 64 would stay 64.
            if (workerThreads < minThreadLimit)
            {
                workerThreads = minThreadLimit;
                isSomeValueChanged = true;
            }

            if (ioPortThreads < minThreadLimit)
            {
                ioPortThreads = minThreadLimit;
                isSomeValueChanged = true;
            }

            if (isSomeValueChanged)
            {
                ThreadPool.SetMinThreads(workerThreads, ioPortThreads);
            }
        }
    }
}
