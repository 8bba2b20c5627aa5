/*
 * Copies a route node condition between its model and data contract forms in both directions,
 * moving only Id and Condition. The route node and stop filter converters call these methods once
 * per condition in their lists.
 */
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Ascom.Unite.Services.DataContracts.Rules;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    [ExcludeFromCodeCoverage]
    internal static class RouteNodeConditionConverter
    {
        public static RouteNodeConditionDataContract Convert(this RouteNodeConditionModel routeNodeCondition)
        {
            // A null condition throws ArgumentNullException, so a null item in a condition list
            // fails the whole list mapping unless the caller checks for null first.
            if (routeNodeCondition is null)
            {
                throw new ArgumentNullException(nameof(routeNodeCondition));
            }

            return new RouteNodeConditionDataContract
            {
                Id = routeNodeCondition.Id,
                Condition = routeNodeCondition.Condition
            };
        }

        public static RouteNodeConditionModel Convert(this RouteNodeConditionDataContract routeNodeCondition)
        {
            if (routeNodeCondition is null)
            {
                throw new ArgumentNullException(nameof(routeNodeCondition));
            }

            return new RouteNodeConditionModel
            {
                Id = routeNodeCondition.Id,
                Condition = routeNodeCondition.Condition
            };
        }
    }
}
