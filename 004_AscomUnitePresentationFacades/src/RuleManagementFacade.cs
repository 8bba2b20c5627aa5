/*
 * Exposes rule-management routes and route nodes to the presentation layer as model objects. A
 * replaceable static accessor hands out an IRuleManagementFacade. The web implementation converts
 * models to service contracts before each Begin call and converts contracts back to models after
 * each End call.
 */
using Ascom.Unite.Presentation.Facades.Converters.Rules;
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    public class RuleManagementFacade
    {
        private static IRuleManagementFacade instance;

        public static IRuleManagementFacade Instance
        {
            get => instance ?? (instance = new RuleManagementFacadeWeb());
            // Assigning a value replaces what later reads return. Assigning null makes the next
            // read create a fresh RuleManagementFacadeWeb.
            set => instance = value;
        }
    }

    public class RuleManagementFacadeWeb : FacadeWeb<IRuleManagementServiceAsync>, IRuleManagementFacade
    {
        public RuleManagementFacadeWeb() : base(new System.Uri("Services/RuleManagementServiceHost.svc", System.UriKind.Relative)) {}

        /// <summary>
        /// Select is deferred, so RouteConverter runs when the caller enumerates the routes, not
        /// when the task completes.
        /// </summary>
        public virtual Task<IEnumerable<RouteModel>> GetRoutes() 
            => FromAsync(
                (client, callback) => client.BeginGetRoutes(callback, null),
                (client, asyncResult) => client.EndGetRoutes(asyncResult).Select(r => RouteConverter.Convert(r)));

        /// <summary>
        /// Converts in both directions: model to contract before the request starts, and the
        /// returned contract back to a model.
        /// </summary>
        public virtual Task<RouteNodeModel> UpdateRouteNode(RouteNodeModel routeNode) 
            => FromAsync(
                (client, callback) => client.BeginUpdateRouteNode(RouteNodeConverter.Convert(routeNode), callback, null),
                (client, asyncResult) => RouteNodeConverter.Convert(client.EndUpdateRouteNode(asyncResult)));
    }
}
