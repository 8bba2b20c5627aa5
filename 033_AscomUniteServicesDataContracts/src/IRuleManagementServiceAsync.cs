/*
 * Declares the Begin/End form of the rule contract under the name IRuleManagementService. It
 * covers reading all routes or one route by id, adding, updating and deleting route nodes, and
 * adding and deleting routes. It extends IServiceBase directly rather than the supervision or
 * metadata async contracts.
 */
using Ascom.Unite.Services.DataContracts.Rules;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IRuleManagementService")]
    public interface IRuleManagementServiceAsync : IServiceBase
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRoutes(AsyncCallback callback, Object asyncState);
        IEnumerable<RouteDataContract> EndGetRoutes(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRoute(int routeId, AsyncCallback callback, Object asyncState);
        RouteDataContract EndGetRoute(IAsyncResult result);

        /// <summary>
        /// AddRouteNode takes the id of the route as well as the node, while DeleteRouteNode and
        /// DeleteRoute take only an id. The delete End methods return void, so success shows only
        /// as End returning without a fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddRouteNode(int routeId, RouteNodeBaseDataContract routeNode, AsyncCallback callback, Object asyncState);
        RouteNodeBaseDataContract EndAddRouteNode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteRouteNode(int id, AsyncCallback callback, Object asyncState);
        void EndDeleteRouteNode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateRouteNode(RouteNodeBaseDataContract routeNode, AsyncCallback callback, Object asyncState);
        RouteNodeBaseDataContract EndUpdateRouteNode(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddRoute(RouteDataContract route, AsyncCallback callback, Object asyncState);
        RouteDataContract EndAddRoute(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteRoute(int id, AsyncCallback callback, Object asyncState);
        void EndDeleteRoute(IAsyncResult result);
    }
}
