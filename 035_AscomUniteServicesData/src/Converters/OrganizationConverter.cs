/*
 * Maps organization entities to data contracts at several levels of detail, and copies editable
 * contract fields back onto an entity. The full conversion builds a whole subtree: Convert hands
 * off to ConvertWithoutDeviceAddress, which calls Convert on every child, so one call on a root
 * converts all its descendants depth-first. The lighter variants copy only ids and names and never
 * read Children or Site.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class OrganizationConverter
    {
        /// <summary>
        /// Gives the same result as ConvertWithoutDeviceAddress, including the recursive conversion
        /// of the children.
        /// </summary>
        public static OrganizationDataContract Convert(this Organization organization)
        {
            return organization.ConvertWithoutDeviceAddress();
        }

        public static OrganizationDataContract ConvertIdOnly(this Organization organization)
        {
            return new OrganizationDataContract { Id = organization.Id };
        }

        public static OrganizationDataContract ConvertIdNameOnly(this Organization organization)
        {
            return new OrganizationDataContract { Id = organization.Id, Name = organization.Name };
        }

        /// <summary>
        /// ParentName is null when Parent is null, and ParentId falls back to the default of its
        /// type, so an unloaded Parent still yields the real ParentId but no name.
        /// </summary>
        public static OrganizationDataContract ConvertIdNameParent(this Organization organization)
        {
            return new OrganizationDataContract
            {
                Id = organization.Id,
                Name = organization.Name,
                ParentId = organization.ParentId.GetValueOrDefault(),
                ParentName = organization.Parent?.Name
            };
        }

        public static OrganizationDataContract ConvertWithoutDeviceAddress(this Organization organization)
        {
            // Select is lazy, so the recursive Convert calls run when ToList materializes the list
            // below, and the call depth follows the depth of the hierarchy.
            IEnumerable<OrganizationDataContract> children = organization.Children.Select(item => item.Convert());

            return new OrganizationDataContract
            {
                Comment = organization.Comment,
                Id = organization.Id,
                Timestamp = organization.Timestamp,
                Name = organization.Name,
                ParentId = organization.ParentId.GetValueOrDefault(),
                ParentName = organization.Parent?.Name,
                Site = organization.Site.Convert(),
                Kind = (DataContracts.OrganizationKindDataContract)organization.Kind,
                Children = children.ToList()
            };
        }

        public static OrganizationWithParentLightDataContract ConvertWithParentLight(this Organization organization)
        {
            return new OrganizationWithParentLightDataContract
            {
                Id = organization.Id,
                Name = organization.Name,
                ParentId = organization.ParentId.GetValueOrDefault(),
                ParentName = organization.Parent?.Name
            };
        }

        /// <summary>
        /// Only Comment and Name come from the contract; Id, parent, site, kind and children stay
        /// unchanged.
        /// </summary>
        public static void Populate(this Organization organization, OrganizationDataContract dataContract)
        {
            organization.Comment = dataContract.Comment;
            organization.Name = dataContract.Name;
        }
    }
}
