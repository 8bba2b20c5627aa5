/*
 * Maps route nodes between model and data contract forms. Subtypes go to their own Convert
 * extension method, found by reflection in this assembly; for the base type, Id, Name and
 * Conditions are copied here. Conditions pass through the condition converter in both directions.
 */
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Ascom.Unite.Services.DataContracts.Rules;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    [ExcludeFromCodeCoverage]
    public static class RouteNodeConverter
    {
        public static RouteNodeModel Convert(this RouteNodeBaseDataContract routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            Type routeNodeType = routeNode.GetType();
            // Any exception from the lookup or from the found converter is swallowed. The node is
            // then copied below as a plain RouteNodeModel, which keeps only Id, Name and
            // Conditions.
            try
            {
                Assembly facadesAssembly = Assembly.GetExecutingAssembly();
                return (RouteNodeModel)routeNodeType.GetExtensionMethod(facadesAssembly, "Convert", new Type[0], false).Invoke(routeNode, new object[] { routeNode });
            }
            catch (Exception)
            {
                // fall through to default
            }

            // A null Conditions list becomes an empty collection, but a null item inside it still
            // throws from the condition converter.
            return new RouteNodeModel
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                Conditions = new ObservableCollection<RouteNodeConditionModel>(
                    routeNode.Conditions?.Select(
                        c => c.Convert()
                    ) ?? Enumerable.Empty<RouteNodeConditionModel>()
                )
            };
        }

        public static RouteNodeBaseDataContract Convert(this RouteNodeModel routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            Type routeNodeType = routeNode.GetType();
            // Only the exact base model type is copied directly. Every derived model goes through
            // reflection with no fallback, so any exception from the lookup or the call reaches
            // the caller.
            if (routeNodeType == typeof(RouteNodeModel))
            {
                // Null Conditions stays null and null items map to null. A round trip therefore
                // turns a contract's null list into an empty one.
                RouteNodeBaseDataContract routeNodeBaseDataContract = new RouteNodeBaseDataContract
                {
                    Id = routeNode.Id,
                    Name = routeNode.Name,
                    Conditions = routeNode.Conditions?.Select(
                        c => c is null ? null : c.Convert()
                    ).ToList()
                };

                return routeNodeBaseDataContract;
            }

            Assembly facadesAssembly = Assembly.GetExecutingAssembly();
            return (RouteNodeBaseDataContract)routeNodeType.GetExtensionMethod(facadesAssembly, "Convert", new Type[0], false).Invoke(routeNode, new object[] { routeNode });
        }
    }
}
