namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The delay filter converter.
    /// </summary>
    public static class DelayFilterConverter
    {
        /// <summary>
        /// Converts the specified data contract <paramref name="routeNode" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted presentation model.</returns>
        public static DelayFilterModel Convert(this DelayFilterDataContract routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            // A null Conditions or FilterEntries list yields an empty ObservableCollection on the
            // model. Each condition and entry is
            // converted with its own Convert extension. The model gets new collections, so edits
            // on screen do not change the contract's lists.
            var delayFilter = new DelayFilterModel
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                Conditions = new ObservableCollection<RouteNodeConditionModel>(routeNode.Conditions?.Select(c => c.Convert()) ?? Enumerable.Empty<RouteNodeConditionModel>()),
                FilterEntries = new ObservableCollection<DelayFilterEntryModel>(routeNode.FilterEntries?.Select(f => f.Convert()) ?? Enumerable.Empty<DelayFilterEntryModel>())
            };

            return delayFilter;
        }

        /// <summary>
        /// Converts the specified presentation model <paramref name="routeNode" /> to corresponding data contract object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted data contract.</returns>
        public static DelayFilterDataContract Convert(this DelayFilterModel routeNode)
        {
            // A null FilterEntries or Conditions list stays null on the contract rather than
            // becoming an empty list. A null condition element becomes a null entry, which keeps
            // positions aligned with the model. A null filter entry element makes the entry
            // converter throw ArgumentNullException.
            var delayFilter = new DelayFilterDataContract
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                FilterEntries = routeNode.FilterEntries?.Select(f => f.Convert()).ToList(),
                Conditions = routeNode.Conditions?.Select(c => c?.Convert()).ToList()
            };

            // Returns a new contract object. ToList has already copied the converted elements, so
            // later edits to the model's collections are not seen here.
            return delayFilter;
        }
    }
}
