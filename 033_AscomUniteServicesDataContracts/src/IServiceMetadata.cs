/*
 * Declares the two metadata reads inherited by the service contracts that extend it: the version
 * list and the environment for a given server endpoint. Both carry a Metadata claim attribute and
 * may return an EndpointNotFoundServiceFault.
 */
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IServiceMetadata : IServiceBase
    {
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "Metadata", false)]
        IEnumerable<VersionDataContract> GetVersions(ServerEndpointDataContract endpoint);

        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "Metadata", false)]
        EnvironmentDataContract GetEnvironment(ServerEndpointDataContract endpoint);
    }
}
