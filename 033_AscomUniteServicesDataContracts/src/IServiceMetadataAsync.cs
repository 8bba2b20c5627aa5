/*
 * Gives the Begin/End form of the metadata contract. nameof(IServiceMetadata) yields the same
 * contract name as the synchronous interface and stays in step if that interface is renamed. The
 * relational mapping and source topology async contracts extend it, so their proxies offer these
 * calls too.
 */
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = nameof(IServiceMetadata))]
    public interface IServiceMetadataAsync : IServiceBase
    {
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetVersions(ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);
        IEnumerable<VersionDataContract> EndGetVersions(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetEnvironment(ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);
        EnvironmentDataContract EndGetEnvironment(IAsyncResult result);
    }
}
