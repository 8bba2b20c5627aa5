using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Maps access-right groups to their contracts and back. Only the name goes in the reverse
    /// direction.
    /// </summary>
    internal static class AccessRightGroupConverter
    {
        /// <summary>
        /// Converts an <see cref="AccessRightGroup"/> logic item to a data contract type.
        /// </summary>
        /// <param name="item">The <see cref="AccessRightGroup"/> container type.</param>
        /// <returns>The converted data contract type.</returns>
        public static AccessRightGroupDataContract Convert(this AccessRightGroup item)
        {
            // RoleAssociations is enumerated without a null check, so it must be loaded.
            return new AccessRightGroupDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                RoleAssociations = (from roleAssociation in item.RoleAssociations select roleAssociation.Convert()).ToList()
            };
        }

        /// <summary>
        /// Populates an <see cref="AccessRightGroup"/> with the contents of an <see cref="AccessRightGroupDataContract"/>.
        /// </summary>
        /// <param name="target">The <see cref="AccessRightGroup"/> container.</param>
        /// <param name="source">The <see cref="AccessRightGroupDataContract"/> container.</param>
        public static void Populate(this AccessRightGroup target, AccessRightGroupDataContract source)
        {
            // Role associations are not written back from the contract and must be changed some
            // other way. Neither argument is checked, so a null value throws
            // NullReferenceException.
            target.Name = source.Name;
        }
    }
}
