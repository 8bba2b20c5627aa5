// Stand-in for the central server's anonymous command service (Services/CommandAnonymousServiceHost.svc) on a loopback WCF ServiceHost, for tests; the real server is not available here.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.AnonymousQueries;
using Ascom.Unite.Services.Commands.QueryResults;

namespace CommandAnonymousService
{
    /// <summary>
    /// The operation of <see cref="ICommandAnonymousService"/> under its contract name. Mono's ServiceHost crashes on a
    /// service class whose contract inherits another contract (here IServiceSupervision), so the stand-in serves this one.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "ICommandAnonymousService")]
    public interface ICommandAnonymousEndpoint
    {
        [OperationContract]
        QueryResult SendAnonymousQuery(AnonymousQuery anonymousQuery);
    }

    /// <summary>
    /// Answers the credential pre-check against <see cref="Users"/> and the environment query with its own
    /// clock, over the plain HTTPS binding the client facades build.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class CommandAnonymousServiceStandIn : ICommandAnonymousEndpoint, IDisposable
    {
        private readonly ServiceHost host;

        /// <param name="baseAddress">Server root, e.g. https://127.0.0.1:port/ (the service lives under Services/).</param>
        public CommandAnonymousServiceStandIn(string baseAddress)
        {
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ICommandAnonymousEndpoint), new CustomBinding(new HttpsTransportBindingElement()), new Uri(new Uri(baseAddress), "Services/CommandAnonymousServiceHost.svc"));
            host.Open();
        }

        /// <summary>User name → password that the credential check accepts.</summary>
        public Dictionary<string, string> Users { get; } = new Dictionary<string, string>();

        public QueryResult SendAnonymousQuery(AnonymousQuery anonymousQuery)
        {
            switch (anonymousQuery)
            {
                case ServerCheckCredentialsAnonymousQuery check:
                    var valid = check.Username != null && Users.TryGetValue(check.Username, out var password) && password == check.Password;
                    return new ServerCheckCredentialsQueryResult
                    {
                        Status = valid ? OperationStatus.Success : OperationStatus.Error,
                        CredentialStatus = valid ? CredentialStatus.Ok : CredentialStatus.InvalidUserNameOrPassword,
                        ServerUtcDateTime = DateTime.UtcNow
                    };
                case ServerGetEnvironmentAnonymousQuery _:
                    return new ServerEnvironmentQueryResult { Status = OperationStatus.Success, UtcDateTime = DateTime.UtcNow };
                default:
                    return new QueryResult { Status = OperationStatus.Error };
            }
        }

        public void Dispose() => host.Close();
    }
}
