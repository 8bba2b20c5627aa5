/*
 * Maps an RtlsBadge entity to its data contract, converting its user, site and organization links
 * when present. Populate writes only the badge id back onto an entity.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class RtlsBadgeConverter
    {
        /// <summary>
        /// Simple method converting RtlsBadge to RtlsBadgeDataContract
        /// </summary>
        public static RtlsBadgeDataContract Convert(this RtlsBadge rtlsBadge)
        {
            // Each linked entity is optional; a missing user, site or organization gives a null
            // member rather than an exception.
            return new RtlsBadgeDataContract
            {
                Id = rtlsBadge.Id,
                Timestamp = rtlsBadge.Timestamp,
                User = rtlsBadge.User?.Convert(),
                Site = rtlsBadge.Site?.Convert(),
                BadgeId = rtlsBadge.BadgeId,
                Organization = rtlsBadge.Organization?.Convert(),
            };
        }

        /// <summary>
        /// Populate the RtlsBadge with the RtlsBadgeDataContract data
        /// </summary>
        public static void Populate(this RtlsBadge target, RtlsBadgeDataContract source)
        {
            // User, Site and Organization on the target are left untouched, so a badge cannot be
            // reassigned through Populate.
            target.BadgeId = source.BadgeId;
        }
    }
}
