using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;

using Ascom.Unite.Services.Commands;

namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// Bridges the missing covariance of Task{T}, which the static facades need to hand out typed
  /// results.
  /// </summary>
  public static class TaskExtensions
	{
		/// <summary>
		/// Casts a Task of TBase to TDerived
		/// </summary>
		/// <remarks>
		/// This is usefull in .NET 4.0 because Task{T} is not covariant
		/// </remarks>
		public static Task<TDerived> ToDerived<TDerived, TBase>(this Task<TBase> task)
				where TDerived : TBase
		{
			// The returned task completes only when one of the three continuations below runs, so
			// exactly one of them must match each outcome.
			var tcs = new TaskCompletionSource<TDerived>();

			// A result that is not a TDerived faults the returned task with the cast exception.
			task.ContinueWith(t =>
			{
				try { tcs.SetResult((TDerived)t.Result); }
				catch (InvalidCastException exception) { tcs.SetException(exception); }
			}, TaskContinuationOptions.OnlyOnRanToCompletion);
			// Passes the inner exceptions rather than the AggregateException so callers do not see
			// a doubly wrapped failure.
			task.ContinueWith(t => tcs.SetException(t.Exception.InnerExceptions), TaskContinuationOptions.OnlyOnFaulted);
			task.ContinueWith(t => tcs.SetCanceled(), TaskContinuationOptions.OnlyOnCanceled);

			return tcs.Task;
		}
	}

	/// <summary>
	/// This class provides access to the command service.
	/// </summary>
	public abstract class CommandFacade
	{
		#region Properties

		/// <summary>
		/// Gets or sets the command facade to use.
		/// </summary>
		public static ICommandFacade Instance
		{
			// Created lazily on first use without locking; two threads racing here may each build
			// a web facade, and the last write wins.
			get { return instance ?? (instance = new CommandFacadeWeb()); }
			// Assigning replaces the gateway for every later static call, which is how another
			// implementation or a test double is plugged in.
			set { instance = value; }
		}
		private static ICommandFacade instance;


		/// <summary>
		/// Gets or sets the command anonymous facade to use for anonymous queries
		/// </summary>
		public static ICommandAnonymousFacade InstanceAnonymous
		{
			// Kept separate from Instance so anonymous queries use their own endpoint even when
			// Instance has been replaced.
			get { return instanceAnonymous ?? (instanceAnonymous = new CommandAnonymousFacadeWeb()); }
			set{ instanceAnonymous = value; }
		}
		private static ICommandAnonymousFacade instanceAnonymous;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Casts the base QueryResult to TDerived; a result of another type faults the returned
		/// task.
		/// </summary>
		public static Task<TDerived> SendQuery<TDerived>(Query query, Func<Exception, bool> error = null, string operationName = null)
				where TDerived : QueryResult
		{
			return Instance.SendQuery(query, error, operationName).ToDerived<TDerived, QueryResult>();
		}

		/// <summary>
		/// Sends an Anonymous query to the CommandService and wait for result asynchronously.
		/// </summary>
		/// <param name="anonymousQuery">The anonymous query to send.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <returns>The result of the query.</returns>
		public static Task<TDerived> SendAnonymousQuery<TDerived>(AnonymousQuery anonymousQuery, Func<Exception, bool> error = null, string operationName = null)
				where TDerived : QueryResult
		{
			return InstanceAnonymous.SendAnonymousQuery(anonymousQuery, error, operationName).ToDerived<TDerived, QueryResult>();
		}

		/// <summary>
		/// Sends multiple queries to the CommandService and wait for results asynchronously.
		/// </summary>
		/// <param name="queries">The queries to send.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <returns>An array of result of the queries in the same order.</returns>
		public static Task<IEnumerable<TDerived>> SendQueries<TDerived>(IEnumerable<Query> queries, Func<Exception, bool> error = null, string operationName = null)
		   where TDerived : QueryResult
		{
			// The cast is on the whole sequence, so it only succeeds when the returned collection
			// object itself is an IEnumerable of TDerived.
			return Instance.SendQueries(queries, error, operationName).ToDerived<IEnumerable<TDerived>, IEnumerable<QueryResult>>();
		}

		#endregion Methods
	}
}
