namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The pass filter converter.
    /// </summary>
    public static class PassFilterConverter
    {
        /// <summary>
        /// Converts the specified data contract <paramref name="routeNode" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted presentation model.</returns>
        public static PassFilterModel Convert(this PassFilterDataContract routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            // Filter entries resolve to PassFilterEntryConverter.Convert by their contract type. A
            // null list yields an empty ObservableCollection.
            var passFilter = new PassFilterModel
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                FilterEntries = new ObservableCollection<FilterEntryModel>(routeNode.FilterEntries?.Select(f => f.Convert()) ?? Enumerable.Empty<FilterEntryModel>()),
                Conditions = new ObservableCollection<RouteNodeConditionModel>(routeNode.Conditions?.Select(c => c.Convert()) ?? Enumerable.Empty<RouteNodeConditionModel>())
            };

            return passFilter;
        }

        /// <summary>
        /// Converts the specified presentation model <paramref name="routeNode" /> to corresponding data contract object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted data contract.</returns>
        public static PassFilterDataContract Convert(this PassFilterModel routeNode)
        {
            // Here f.Convert on a FilterEntryModel binds to the pass-filter overload and yields
            // PassFilterEntryDataContract. A null element in FilterEntries makes it throw
            // ArgumentNullException.
            var passFilter = new PassFilterDataContract
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                FilterEntries = routeNode.FilterEntries?.Select(f => f.Convert()).ToList(),
                Conditions = routeNode.Conditions?.Select(
                    c =>
                    {
                        // Null conditions are kept as null placeholders so positions match the
                        // model.
                        if (c is null)
                        {
                            return null;
                        }

                        return c.Convert();
                    }).ToList()
            };

            // Null entry and condition lists on the model stay null on the contract.
            return passFilter;
        }
    }
}
