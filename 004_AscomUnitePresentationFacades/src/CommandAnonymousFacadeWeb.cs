using System;
using System.Threading.Tasks;

using Ascom.Unite.Services.Commands;

namespace Ascom.Unite.Presentation.Facades
{
	/// <summary>
	/// This class provides access to the command service by using the web protocol.
	/// </summary>
	public class CommandAnonymousFacadeWeb
		: FacadeWeb<ICommandAnonymousServiceAsync>, ICommandAnonymousFacade
	{
		#region Constructors

		/// <summary>
		/// Resolves the command service endpoint relative to the base address chosen by the base
		/// class, so no login context is attached here.
		/// </summary>
		public CommandAnonymousFacadeWeb()
			: base(new Uri("Services/CommandAnonymousServiceHost.svc", UriKind.Relative))
		{ }

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Sends an anonymous query to the CommandService and wait for result asynchronously.
		/// </summary>
		/// <param name="anonymousQuery">The anonymous query to send.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <returns>The result of the query.</returns>
		public Task<QueryResult> SendAnonymousQuery(AnonymousQuery anonymousQuery, Func<Exception, bool> error = null, string operationName = null)
		{
			// An operation name is derived only when the caller gives neither an error filter nor
			// a name; a caller-supplied filter leaves the name null.
			if (error == null && operationName == null)
				operationName = anonymousQuery.GetType().Name;

			// Goes through the anonymous variant of the base helper so the query can be sent
			// before any login.
			return FromAsyncAnonymous<QueryResult>(
				 (client, callback) => client.BeginSendAnonymousQuery(anonymousQuery, callback, null),
				 (client, asyncResult) => client.EndSendAnonymousQuery(asyncResult),
				 error, operationName);
		}

		#endregion Methods
	}
}
