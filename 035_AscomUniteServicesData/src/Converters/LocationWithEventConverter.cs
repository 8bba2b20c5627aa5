/*
 * Builds a LocationWithEventDataContract from a LocationDataContract. It recurses into Children so
 * the whole location tree is copied, and it reduces the primary and current organization objects
 * to their ids.
 */
using System.Linq;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class LocationWithEventConverter
    {
        /// <summary>
        /// Convert data contract to data contract
        /// </summary>
        public static LocationWithEventDataContract Convert(this LocationDataContract location)
        {
            // Each child is converted by calling this same method again. A null Children gives a
            // null Locations, and a null organization gives a null id. A null location argument is
            // not checked and fails at the first property read.
            return new LocationWithEventDataContract
            {
                Comment = location.Comment,
                Id = location.Id,
                Timestamp = location.Timestamp,
                Name = location.Name,
                ParentId = location.ParentId,
                Kind = location.Kind,
                Locations = location.Children?.Select(item => item.Convert()).ToList(),
                PrimaryOrganization = location.PrimaryOrganization?.Id,
                CurrentOrganization = location.CurrentOrganization?.Id
            };
        }
    }
}
