namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The route converter.
    /// </summary>
    public static class RouteConverter
    {
        /// <summary>
        /// Converts the specified data contract <paramref name="route" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="route">The <paramref name="route" /> to convert.</param>
        /// <returns>The converted presentation model.</returns>
        public static RouteModel Convert(this RouteDataContract route)
        {
            if (route is null)
            {
                throw new ArgumentNullException(nameof(route));
            }

            // RouteNodes must not be null, because Select throws ArgumentNullException on a null
            // source. Each node goes through the RouteNodeBaseDataContract Convert overload, and
            // the node order is preserved.
            var result = new RouteModel
            {
                Id = route.Id,
                RouteNodes = new ObservableCollection<RouteNodeModel>(
                    route.RouteNodes.Select(
                        r => r.Convert()))
            };

            return result;
        }

        /// <summary>
        /// Converts the specified presentation model object <paramref name="route" /> to corresponding data contract object.
        /// </summary>
        /// <param name="route">The <paramref name="route" /> to convert.</param>
        /// <returns>The converted data contract.</returns>
        public static RouteDataContract Convert(this RouteModel route)
        {
            if (route is null)
            {
                throw new ArgumentNullException(nameof(route));
            }

            // As with the reverse conversion, RouteNodes must be non-null. A new List is built so
            // the contract does not share the model's collection. Node order is kept.
            var result = new RouteDataContract
            {
                Id = route.Id,
                RouteNodes = new List<RouteNodeBaseDataContract>(
                    route.RouteNodes.Select(
                        r => r.Convert()))
            };

            // The contract receives the nodes in the same sequence as the model. Code that depends
            // on node order relies on this.
            return result;
        }
    }
}
