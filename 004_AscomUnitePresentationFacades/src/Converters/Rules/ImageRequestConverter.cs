namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The image request converter.
    /// </summary>
    public static class ImageRequestConverter
    {
        /// <summary>
        /// Converts the specified data contract <paramref name="routeNode" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted presentation model.</returns>
        public static ImageRequestModel Convert(this ImageRequestDataContract routeNode)
        {
            if (routeNode is null)
            {
                throw new ArgumentNullException(nameof(routeNode));
            }

            // ServerIp on the contract maps to IPAddressIPS on the model. The value is copied as
            // is, with no parsing or address validation. Timeout and Lead are also copied
            // unchanged.
            var imageRequest = new ImageRequestModel
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                IPAddressIPS = routeNode.ServerIp,
                Timeout = routeNode.Timeout,
                Lead = routeNode.Lead,
                Conditions = new ObservableCollection<RouteNodeConditionModel>(routeNode.Conditions?.Select(c => c.Convert()) ?? Enumerable.Empty<RouteNodeConditionModel>())
            };

            return imageRequest;
        }

        /// <summary>
        /// Converts the specified presentation model <paramref name="routeNode" /> to corresponding data contract object.
        /// </summary>
        /// <param name="routeNode">The <paramref name="routeNode" /> to convert.</param>
        /// <returns>The converted data contract.</returns>
        public static ImageRequestDataContract Convert(this ImageRequestModel routeNode)
        {
            // These field names must stay paired with the reverse conversion. Swapping ServerIp
            // and IPAddressIPS here or above would lose the address on a round trip.
            var imageRequest = new ImageRequestDataContract
            {
                Id = routeNode.Id,
                Name = routeNode.Name,
                ServerIp = routeNode.IPAddressIPS,
                Lead = routeNode.Lead,
                Timeout = routeNode.Timeout,
                Conditions = routeNode.Conditions?.Select(
                    c =>
                    {
                        // A null condition becomes a null element, which keeps the condition list
                        // the same length and order as the model.
                        if (c is null)
                        {
                            return null;
                        }

                        return c.Convert();
                    }).ToList()
            };

            // A null Conditions list on the model yields a null list on the contract, not an empty
            // one.
            return imageRequest;
        }
    }
}
