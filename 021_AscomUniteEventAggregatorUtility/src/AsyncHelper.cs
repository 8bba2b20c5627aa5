using System.Threading;
using System.Threading.Tasks;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	/// <summary>
	/// Static helper class for synchronous and asynchronous methods. Usage of these methods may prevent deadlocks when
	/// running tasks on another thread or task.
	/// </summary>
	public static class AsyncHelper
	{
		/// <summary>
		/// Synchronous execution of an asynchronous task without suspending the calling thread or task.
		/// </summary>
		/// <typeparam name="TResult">Type to be provided as a result from the task.</typeparam>
		/// <param name="func">Task function to be executed; function shall take no input parameters and give a task of TResult as result.</param>
		/// <returns>The result of the executed task according to the <see cref="TResult"/>-type.</returns>
		public static TResult RunSync<TResult>(System.Func<Task<TResult>> func)
		{
			// Starting the delegate on the default scheduler runs it without the caller's
			// synchronization context, so its awaits do not need the thread that is blocked here.
			// Unwrap yields the inner task, and GetResult rethrows its exception directly rather
			// than as an AggregateException.
			return _myTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
		}

		/// <summary>
		/// Synchronous execution of an asynchronous task without suspending the calling thread or task.
		/// </summary>
		/// <param name="func">Task function to be executed; function shall take no input parameters and give a task as result.</param>
		/// <returns>No result is given after execution.</returns>
		public static void RunSync(System.Func<Task> func)
		{
			_myTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
		}

		/// <summary>
		/// Creates a task which completes once cancellation is requested on the given token.
		/// </summary>
		/// <param name="cancellationToken">If given, cancellation signal will await the user-defined cancelling.</param>
		/// <returns>Task status of delayed operation.</returns>
		public static Task UntilCancelled(CancellationToken cancellationToken)
		{
			// The infinite delay can only end through cancellation. The OnlyOnCanceled
			// continuation turns that cancellation into normal completion. If the token is never
			// cancelled, the returned task never completes.
			return Task.Delay(Timeout.Infinite, cancellationToken)
				.ContinueWith(task => { }, TaskContinuationOptions.OnlyOnCanceled);
		}

		/// <summary>
		/// The scheduler is pinned to TaskScheduler.Default, so StartNew ignores any
		/// TaskScheduler.Current of the caller.
		/// </summary>
		private static readonly TaskFactory _myTaskFactory = new TaskFactory(CancellationToken.None,
			TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
	}
}
