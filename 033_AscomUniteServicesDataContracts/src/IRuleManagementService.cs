/*
 * Declares the synchronous rule contract. Reading routes carries a RulesRead claim attribute, and
 * updating a route node carries a RulesUpdate one. UpdateRouteNode both takes and returns the base
 * node contract type, and GetStatus comes through IServiceSupervision.
 */
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.Rules;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IRuleManagementService : IServiceSupervision
    {
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "RulesRead", false)]
        IEnumerable<RouteDataContract> GetRoutes();

        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "RulesUpdate", false)]
        RouteNodeBaseDataContract UpdateRouteNode(RouteNodeBaseDataContract routeNode);
    }
}
