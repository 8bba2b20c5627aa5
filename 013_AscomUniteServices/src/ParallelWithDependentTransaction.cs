using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// Parallel for-each loop with exception catch and the use of a dependent transaction so that it can run in parallel with an outer transaction.
    /// </summary>
    public static class ParallelWithDependentTransaction
    {
        /// <summary>
        /// Parallel for-each loop with exception catch and the use of a dependent transaction so that it can run in parallel with an outer transaction.
        /// </summary>
        /// <typeparam name="TSource">Type of elements in enumeration</typeparam>
        /// <param name="source">Enumeration collection</param>
        /// <param name="body">Executed method per element</param>
        public static void ForEachWithExceptionHandling<TSource>(IEnumerable<TSource> source, Action<TSource> body)
        {
            ConcurrentQueue<Exception> exceptions = new ConcurrentQueue<Exception>();
            // Needs an ambient Transaction.Current. BlockCommitUntilComplete makes the outer
            // transaction's commit wait until this clone is completed.
            using (var dependentTransaction = Transaction.Current.DependentClone(DependentCloneOption.BlockCommitUntilComplete))
            {
                Parallel.ForEach(source, item =>
                {
                    try
                    {
                        // Worker threads do not see the caller's ambient transaction, so each item
                        // opens its own scope over the shared clone to run inside the outer
                        // transaction.
                        using (var ts = new TransactionScope(dependentTransaction))
                        {
                            body(item);
                            ts.Complete();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are collected rather than rethrown, so the remaining items
                        // still run.
                        exceptions.Enqueue(ex);
                    }
                });
                dependentTransaction.Complete();
            }

            if (exceptions.Any())
            {
                // All item failures are raised together, only after every item has been tried.
                throw new AggregateException(exceptions);
            }
        }
    }
}
