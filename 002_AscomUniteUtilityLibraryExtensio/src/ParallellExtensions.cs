using System;
using System.Threading.Tasks;


namespace Ascom.Unite.UtilityLibrary.Extensions
{
    /// <summary>
    /// Chains tasks without async/await, forwarding fault, cancellation and result to a single
    /// returned task.
    /// </summary>
    public static class ParallellExtensions
    {
        /// <summary>
        /// Chains a task continuation.
        /// </summary>
        /// <typeparam name="T1">Type of the result of <paramref name="first" />.</typeparam>
        /// <typeparam name="T2">Type of the result of <paramref name="next" />.</typeparam>
        /// <param name="first">The asynchronous task to do first.</param>
        /// <param name="next">The asynchronous task to do next.</param>
        /// <returns>A task that's completed once both parts have completed.</returns>
        public static Task<T2> Then<T1, T2>(this Task<T1> first, Func<T1, Task<T2>> next)
        {
            if (first == null) throw new ArgumentNullException("first");
            if (next == null) throw new ArgumentNullException("next");


            // The TaskCompletionSource is the returned task; every branch completes it, and Try*
            // avoids a throw if it is already set.
            TaskCompletionSource<T2> tcs = new TaskCompletionSource<T2>();
            first.ContinueWith(delegate
            {
                // Flattens the AggregateException so the returned task carries the original inner
                // exceptions.
                if (first.IsFaulted) tcs.TrySetException(first.Exception.InnerExceptions);
                else if (first.IsCanceled) tcs.TrySetCanceled();
                else
                {
                    try
                    {
                        var t = next(first.Result);
                        // A null task from next is treated as cancellation rather than a fault.
                        if (t == null) tcs.TrySetCanceled();
                        else t.ContinueWith(delegate
                        {
                            if (t.IsFaulted) tcs.TrySetException(t.Exception.InnerExceptions);
                            else if (t.IsCanceled) tcs.TrySetCanceled();
                            else tcs.TrySetResult(t.Result);
                        }, TaskContinuationOptions.ExecuteSynchronously);
                    }
                    catch (Exception exc) { tcs.TrySetException(exc); }
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
            return tcs.Task;
        }

        /// <summary>
        /// Chains a task continuation.
        /// </summary>
        /// <param name="first">The asynchronous task to do first.</param>
        /// <param name="next">The asynchronous task to do next.</param>
        /// <returns>A task that's completed once both parts have completed.</returns>
        public static Task Then(this Task first, Func<Task> next)
        {
            if (first == null) throw new ArgumentNullException("first");
            if (next == null) throw new ArgumentNullException("next");

            // The non-generic task is completed through a TaskCompletionSource<object> whose
            // result is always null.
            TaskCompletionSource<Object> tcs = new TaskCompletionSource<Object>();
            first.ContinueWith(delegate
            {
                if (first.IsFaulted) tcs.TrySetException(first.Exception.InnerExceptions);
                else if (first.IsCanceled) tcs.TrySetCanceled();
                else
                {
                    try
                    {
                        // An exception thrown synchronously by next faults the returned task
                        // instead of escaping the continuation.
                        var t = next();
                        if (t == null) tcs.TrySetCanceled();
                        else t.ContinueWith(delegate
                        {
                            if (t.IsFaulted) tcs.TrySetException(t.Exception.InnerExceptions);
                            else if (t.IsCanceled) tcs.TrySetCanceled();
                            else tcs.TrySetResult(null);
                        }, TaskContinuationOptions.ExecuteSynchronously);
                    }
                    catch (Exception exc) { tcs.TrySetException(exc); }
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
            return tcs.Task;
        }
    }
}
