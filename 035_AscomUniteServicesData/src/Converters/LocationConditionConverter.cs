using System.Collections.Generic;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Maps location conditions to their contracts and copies back only the enable state and event
    /// value.
    /// </summary>
    internal static class LocationConditionConverter
    {
        /// <summary>
        /// Converts an <see cref="LocationCondition"/> logic item to a data contract type.
        /// </summary>
        /// <param name="item">The <see cref="LocationCondition"/> container type.</param>
        /// <returns>The converted data contract type.</returns>
        public static LocationConditionDataContract Convert(this LocationCondition item)
        {
            // A missing Location or Integration is reported as Id 0, and the organizations as
            // null. A null EventKinds stays null instead of becoming an empty list.
            return new LocationConditionDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                LocationId = item.Location?.Id ?? 0,
                EventValue = item.EventValue,
                IntegrationId = item.Integration?.Id ?? 0,
                IsEnabled = item.IsEnabled,
                EventKinds = item.EventKinds?.ToList().Select(eventKind => eventKind.Convert()).ToList(),
                PrimaryOrganization = item.Location?.PrimaryOrganization,
                CurrentOrganization = item.Location?.CurrentOrganization,
            };
        }

        public static IEnumerable<LocationConditionDataContract> ConvertToContracts(IEnumerable<LocationCondition> items)
        {
            return items.Select(item => item.Convert()).ToList();
        }

        /// <summary>
        /// Populates an <see cref="LocationCondition"/> with the contents of an <see cref="LocationConditionDataContract"/>.
        /// </summary>
        /// <param name="target">The <see cref="LocationCondition"/> container.</param>
        /// <param name="source">The <see cref="LocationConditionDataContract"/> container.</param>
        public static void Populate(this LocationCondition target, LocationConditionDataContract source)
        {
            // Location, Integration and EventKinds on the stored record stay unchanged. Neither
            // argument is null-checked.
            target.EventValue = source.EventValue;
            target.IsEnabled = source.IsEnabled;
        }
    }
}
