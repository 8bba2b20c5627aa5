/*
 * WCF contracts for the command service. They cover single and batch sends of commands and
 * queries, and each synchronous operation is marked RequireAuthentication. A second interface
 * shares the contract name ICommandService and declares the same four operations as Begin/End
 * pairs; its methods carry no RequireAuthentication attribute.
 */
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Authorization;
using System;
using System.Collections.Generic;
using System.ServiceModel;


namespace Ascom.Unite.Services.Commands
{
	[ServiceContract(Namespace = "http://ascom.com/Unite")]
	public interface ICommandService : IServiceSupervision
	{
		[OperationContract(AsyncPattern = false)]
		[RequireAuthentication]
		CommandResult SendCommand(Command command);

		[OperationContract(AsyncPattern = false)]
		[RequireAuthentication]
		QueryResult SendQuery(Query query);

		/// <summary>
		/// The batch travels together with the singleTransaction flag in one call, and the call
		/// returns one sequence of results.
		/// </summary>
		[OperationContract(AsyncPattern = false)]
		[RequireAuthentication]
		IEnumerable<CommandResult> SendCommands(IEnumerable<Command> commands, bool singleTransaction);

		[OperationContract(AsyncPattern = false)]
		[RequireAuthentication]
		IEnumerable<QueryResult> SendQueries(IEnumerable<Query> queries);
	}

	/// <summary>
	/// Unlike ICommandService, this interface does not extend IServiceSupervision, so it declares
	/// only the four Begin/End pairs.
	/// </summary>
	[ServiceContract(Namespace = "http://ascom.com/Unite", Name = "ICommandService")]
	public interface ICommandServiceAsync
	{
		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginSendCommand(Command command, AsyncCallback callback, Object asyncState);
		CommandResult EndSendCommand(IAsyncResult result);

		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginSendQuery(Query query, AsyncCallback callback, Object asyncState);
		QueryResult EndSendQuery(IAsyncResult result);

		/// <summary>
		/// Each End method takes the IAsyncResult returned by its matching Begin call and yields
		/// that operation's result; the asyncState passed to Begin comes back on that IAsyncResult.
		/// </summary>
		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginSendCommands(IEnumerable<Command> commands, bool singleTransaction, AsyncCallback callback, Object asyncState);
		IEnumerable<CommandResult> EndSendCommands(IAsyncResult result);

		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginSendQueries(IEnumerable<Query> queries, AsyncCallback callback, Object asyncState);
		IEnumerable<QueryResult> EndSendQueries(IAsyncResult result);
	}
}
