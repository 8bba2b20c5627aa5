using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models.Rules;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Interface for the Rule Management Facade
    /// </summary>
    public interface IRuleManagementFacade
    {
        /// <summary>
        /// Gets the routes.
        /// </summary>
        /// <returns>Routes</returns>
        Task<IEnumerable<RouteModel>> GetRoutes();

        /// <summary>
        /// Same signature as on IFacadeBase, but this interface does not inherit that one.
        /// </summary>
        FacadeExceptionInformation CheckForKnownExceptions(System.Exception exception);

        /// <summary>
        /// Adds/updates route node.
        /// </summary>
        /// <param name="routeNode">The routeNode.</param>
        /// <returns>Updated route node</returns>
        Task<RouteNodeModel> UpdateRouteNode(RouteNodeModel routeNode);
    }
}
