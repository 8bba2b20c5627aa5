namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The group filter converter.
    /// </summary>
    public static class GroupFilterConverter
    {
        /// <summary>
        /// Converts the specified data contract <paramref name="routeNode" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted presentation model.</returns>
        public static GroupFilterModel Convert(this GroupFilterDataContract routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            // NumberOfTextRowsInAlarm, GroupFilterTimeLimit and both restart flags are copied with
            // no range checks. A null FilterEntries or Conditions list leaves the ?. chain null,
            // and that null becomes an empty ObservableCollection.
            var groupFilter = new GroupFilterModel
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                NumberOfTextRowsInAlarm = routeNode.NumberOfTextRowsInAlarm,
                GroupFilterTimeLimit = routeNode.GroupFilterTimeLimit,
                RestartOnAlarmTextChange = routeNode.RestartOnAlarmTextChange,
                RestartOnHigherPriority = routeNode.RestartOnHigherPriority,
                FilterEntries = new ObservableCollection<FilterEntryModel>(routeNode.FilterEntries?.Select(f => f.Convert()) ?? Enumerable.Empty<FilterEntryModel>()),
                Conditions = new ObservableCollection<RouteNodeConditionModel>(routeNode.Conditions?.Select(c => c.Convert()) ?? Enumerable.Empty<RouteNodeConditionModel>())
            };

            return groupFilter;
        }

        /// <summary>
        /// Converts the specified presentation model <paramref name="routeNode" /> to corresponding data contract object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted data contract.</returns>
        public static GroupFilterDataContract Convert(this GroupFilterModel routeNode)
        {
            // Entries go through ConvertGroup, not Convert, because FilterEntryModel is shared
            // with pass filters. The pass-filter Convert overload on the same type would produce
            // PassFilterEntryDataContract, which cannot go into this list.
            var groupFilter = new GroupFilterDataContract
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                NumberOfTextRowsInAlarm = routeNode.NumberOfTextRowsInAlarm,
                GroupFilterTimeLimit = routeNode.GroupFilterTimeLimit,
                RestartOnAlarmTextChange = routeNode.RestartOnAlarmTextChange,
                RestartOnHigherPriority = routeNode.RestartOnHigherPriority,
                FilterEntries = routeNode.FilterEntries?.Select(f => f.ConvertGroup()).ToList(),
                Conditions = routeNode.Conditions?.Select(
                    c =>
                    {
                        // A null condition is kept as a null element, so the list length and the
                        // order of conditions match the model. Skipping it here would shift
                        // indices.
                        if (c is null)
                        {
                            return null;
                        }

                        return c.Convert();
                    }).ToList()
            };

            // A null entry or condition list on the model stays null here rather than becoming an
            // empty list.
            return groupFilter;
        }
    }
}
