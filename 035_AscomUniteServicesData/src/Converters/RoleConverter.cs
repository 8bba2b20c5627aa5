using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Extension class for converting a <see cref="Role"/> to from/to a data contract.
    /// </summary>
    internal static class RoleConverter
    {
        /// <summary>
        /// Converts this <see cref="Role"/> into a data contract.
        /// </summary>
        /// <returns>The role data contract</returns>
        public static RoleDataContract Convert(this Role item)
        {
            // Claims must not be null, because Select on a null collection throws. Locked is only
            // read here.
            return new RoleDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Claims = item.Claims.Select(claim => claim.Convert()).ToList(),
                Locked = item.Locked,
            };
        }

        /// <summary>
        /// Populates the role from the specified role data contract.
        /// </summary>
        /// <param name="target">The role.</param>
        /// <param name="source">The role data contract.</param>
        public static void Populate(this Role target, RoleDataContract source)
        {
            // Only the name is copied. Claims and Locked on the target stay unchanged.
            target.Name = source.Name;
        }
    }
}
