/*
 * Maps stop filters between model and data contract forms. Id and Name are copied, Conditions go
 * through the condition converter, and FilterEntries go through the stop filter entry converter.
 */
using Ascom.Unite.Presentation.Facades.Converters.Rules;
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Ascom.Unite.Services.DataContracts.Rules;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    [ExcludeFromCodeCoverage]
    public static class StopFilterConverter
    {
        public static StopFilterModel Convert(this StopFilterDataContract routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            // Null Conditions or FilterEntries lists become empty collections. A null item inside
            // either list throws ArgumentNullException from the item converter.
            StopFilterModel stopFilterModel = new StopFilterModel
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                Conditions = new ObservableCollection<RouteNodeConditionModel>(
                    routeNode.Conditions?.Select(
                        c => c.Convert()
                    ) ?? Enumerable.Empty<RouteNodeConditionModel>()
                ),
                FilterEntries = new ObservableCollection<FilterEntryModel>(
                    routeNode.FilterEntries?.Select(
                        f => f.Convert()
                    ) ?? Enumerable.Empty<FilterEntryModel>()
                )
            };

            return stopFilterModel;
        }

        public static StopFilterDataContract Convert(this StopFilterModel routeNode)
        {
            // Null lists stay null here. A null condition maps to null, but a null filter entry
            // throws from ConvertStop. For example, a FilterEntries list of 2 with one null fails
            // the whole call.
            StopFilterDataContract stopFilterDataContract = new StopFilterDataContract
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                FilterEntries = routeNode.FilterEntries?.Select(
                    f => f.ConvertStop()
                ).ToList(),
                Conditions = routeNode.Conditions?.Select(
                    c => c is null ? null : c.Convert()
                ).ToList()
            };

            return stopFilterDataContract;
        }
    }
}
