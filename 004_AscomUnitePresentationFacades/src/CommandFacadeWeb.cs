using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ascom.Unite.Services.Commands;

namespace Ascom.Unite.Presentation.Facades
{
	/// <summary>
	/// This class provides access to the command service by using the web protocol.
	/// </summary>
	public class CommandFacadeWeb
		: FacadeWeb<ICommandServiceAsync>, ICommandFacade
	{
		#region Constructors

		/// <summary>
		/// Uses the default base address with the relative service path.
		/// </summary>
		public CommandFacadeWeb()
			: base(new Uri("Services/CommandServiceHost.svc", UriKind.Relative))
		{ }

		/// <summary>
		/// Targets an explicit server and port instead of the default base address, with the same
		/// relative service path.
		/// </summary>
		public CommandFacadeWeb(string serverUrl, int serverPort)
			: base(serverUrl, serverPort, new Uri("Services/CommandServiceHost.svc", UriKind.Relative))
		{ }

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Sends a command to the CommandService and wait for result asynchronously.
		/// </summary>
		/// <param name="command">The command to send.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <param name="sendTimeout">The specific timeout to use for the operation if specified.</param>
		/// <returns>The result of the command.</returns>
		public Task<CommandResult> SendCommand(Command command, Func<Exception, bool> error = null, string operationName = null, TimeSpan? sendTimeout = null)
		{
			// Falls back to the command type name for logging only when neither an error filter
			// nor a name is given.
			if (error == null && operationName == null)
				operationName = command.GetType().Name;

			// Unlike queries, commands always pass a timeout; without sendTimeout the class
			// default in minutes applies.
			return FromAsync(
				(client, callback) => client.BeginSendCommand(command, callback, null),
				(client, asyncResult) => client.EndSendCommand(asyncResult), 
				error,
				sendTimeout ?? TimeSpan.FromMinutes(defaultTimeoutInMinutes),
				operationName);
		}

		/// <summary>
		/// Sends a query to the CommandService and wait for result asynchronously.
		/// </summary>
		/// <param name="query">The query to send.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <returns>The result of the query.</returns>
		public Task<QueryResult> SendQuery(Query query, Func<Exception, bool> error = null, string operationName = null)
		{
			if (error == null && operationName == null)
				operationName = query.GetType().Name;

			return FromAsync(
				 (client, callback) => client.BeginSendQuery(query, callback, null),
				 (client, asyncResult) => client.EndSendQuery(asyncResult),
				 error, operationName);
		}

		/// <summary>
		/// Sends multiple commands to the CommandService and wait for results asynchronously.
		/// </summary>
		/// <param name="commands">The commands to send.</param>
		/// <param name="singleTransaction">If true, all the commands as well their results are sent as a single transaction, i.e. if one command fails none of the commands are committed, otherwise all commands are independend from each other. Note that this can have a great performance impact, the order is the order of the commands.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <returns>An array of result of the commands in the same order.</returns>
		public Task<IEnumerable<CommandResult>> SendCommands(IEnumerable<Command> commands, bool singleTransaction, Func<Exception, bool> error = null, string operationName = null)
		{
			// Materialised once so a lazy sequence is neither enumerated twice, for the name and
			// for the send, nor re-run if the call repeats; an array is reused as is.
			Command[] commandsArray = commands as Command[] ?? commands.ToArray();
			if (error == null && operationName == null)
				operationName = string.Join(",", commandsArray.Select(command => command.GetType().Name));

			// singleTransaction is forwarded as is; whether the batch commits as one unit is
			// decided by the service.
			return FromAsync(
				(client, callback) => client.BeginSendCommands(commandsArray, singleTransaction, callback, null),
				(client, asyncResult) => client.EndSendCommands(asyncResult),
				error, operationName);
		}
		/// <summary>
		/// Sends multiple queries to the CommandService and wait for results asynchronously.
		/// </summary>
		/// <param name="queries">The queries to send.</param>
		/// <param name="error">The error filter to use.</param>
		/// <param name="operationName">If not null, use this specific name for logging purposes.</param>
		/// <returns>An array of result of the queries in the same order.</returns>
		public Task<IEnumerable<QueryResult>> SendQueries(IEnumerable<Query> queries, Func<Exception, bool> error = null, string operationName = null)
		{
			// Materialised once for the same reason as the command batch.
			Query[] queriesArray = queries as Query[] ?? queries.ToArray();
			if (error == null && operationName == null)
				operationName = string.Join(",", queriesArray.Select(query => query.GetType().Name));

			return FromAsync(
				 (client, callback) => client.BeginSendQueries(queriesArray, callback, null),
				 (client, asyncResult) => client.EndSendQueries(asyncResult),
				 error, operationName);
		}

		#endregion Methods
	}
}
