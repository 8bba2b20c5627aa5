/*
 * WCF service contracts for sending an AnonymousQuery and receiving a QueryResult. One interface
 * exposes the call synchronously. A second interface declares the same contract name and namespace
 * and exposes the call as a Begin/End pair, so both describe a single operation.
 */
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts;
using System;
using System.ServiceModel;


namespace Ascom.Unite.Services.Commands
{
	[ServiceContract(Namespace = "http://ascom.com/Unite")]
	public interface ICommandAnonymousService : IServiceSupervision
	{
		[OperationContract(AsyncPattern = false)]
		QueryResult SendAnonymousQuery(AnonymousQuery anonymousQuery);
	}

	[ServiceContract(Namespace = "http://ascom.com/Unite", Name = "ICommandAnonymousService")]
	public interface ICommandAnonymousServiceAsync
	{
		/// <summary>
		/// Under the asynchronous pattern, EndSendAnonymousQuery carries no OperationContract of
		/// its own and is paired with this Begin method by name.
		/// </summary>
		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginSendAnonymousQuery(AnonymousQuery anonymousQuery, AsyncCallback callback, Object asyncState);
		QueryResult EndSendAnonymousQuery(IAsyncResult result);
	}
}
