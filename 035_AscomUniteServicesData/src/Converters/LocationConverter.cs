/*
 * Maps Location data models to LocationDataContract objects at several levels of detail, and
 * copies editable fields from a contract back onto a model. The converters that include children
 * call themselves on each child (Convert, ConvertMinimal, ConvertSmall), so converting a root
 * builds its whole subtree. ConvertWithoutChildren and ConvertSmallWithoutChildren stop at one
 * level. All converters except ConvertLite turn a null ParentId into 0. They also reduce
 * PrimaryOrganization and CurrentOrganization ids to an OrganizationDataContract with only Id set.
 */
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Location = Ascom.Unite.Services.Data.Models.Location;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Static class which contains the extension routines to do the conversion.
    /// </summary>
    internal static class LocationConverter
    {
        /// <summary>
        /// Convert the <see cref="Location"/> data model to <see cref="LocationDataContract"/>.
        /// </summary>
        /// <param name="location">The location data model.</param>
        /// <returns>The location data contract.</returns>
        public static LocationDataContract Convert(this Location location)
        {
            // Full conversion: Children is rebuilt by calling Convert on every child, so depth
            // follows the loaded tree. A null Children or Organizations collection stays null
            // rather than becoming an empty list. A root location with no parent comes out with
            // ParentId 0. Kind is a numeric cast, so the two enums must keep matching values.
            return new LocationDataContract
            {
                Comment = location.Comment,
                ExternalIdentifier = location.ExternalIdentifier,
                Id = location.Id,
                Timestamp = location.Timestamp,
                Name = location.Name,
                ParentId = location.ParentId == null ? 0 : location.ParentId.Value,
                Site = location.Site == null ? null : location.Site.Convert(),
                Kind = (LocationKindDataContract)location.Kind,
                Children = location.Children?.ToList().Select(item => item.Convert()).ToList(),
                Organizations = location.Organizations?.ToList().Select(item => item.Convert()).ToList(),
                ShortName = location.ShortDescription,
                PrimaryOrganization = location.PrimaryOrganization == null ? null : new OrganizationDataContract { Id = location.PrimaryOrganization.Value },
                CurrentOrganization = location.CurrentOrganization == null ? null : new OrganizationDataContract { Id = location.CurrentOrganization.Value },
            };
        }

        /// <summary>
        /// Same field set as Convert, but Children is never assigned, so no recursion happens and
        /// the child collection is not touched.
        /// </summary>
        public static LocationDataContract ConvertWithoutChildren(this Location location)
        {
            // ToList snapshots each collection before Select projects it, and the second ToList
            // gives the contract its own list.
            return new LocationDataContract
            {
                Comment = location.Comment,
                ExternalIdentifier = location.ExternalIdentifier,
                Id = location.Id,
                Timestamp = location.Timestamp,
                Name = location.Name,
                ParentId = location.ParentId == null ? 0 : location.ParentId.Value,
                Site = location.Site == null ? null : location.Site.Convert(),
                Kind = (LocationKindDataContract)location.Kind,
                Organizations = location.Organizations?.ToList().Select(item => item.Convert()).ToList(),
                ShortName = location.ShortDescription,
                PrimaryOrganization = location.PrimaryOrganization == null ? null : new OrganizationDataContract { Id = location.PrimaryOrganization.Value },
                CurrentOrganization = location.CurrentOrganization == null ? null : new OrganizationDataContract { Id = location.CurrentOrganization.Value },
            };
        }

        /// <summary>
        /// Carries only the identity, hierarchy and organization fields; Name, Comment, Timestamp,
        /// Site and ShortName are not set.
        /// </summary>
        public static LocationDataContract ConvertMinimal(this Location location)
        {
            // Children are ordered by Name with NaturalSortComparer before each is converted with
            // ConvertMinimal. That ordering is applied again at every level of the subtree.
            return new LocationDataContract
            {
                Id = location.Id,
                ParentId = location.ParentId == null ? 0 : location.ParentId.Value,
                Kind = (LocationKindDataContract)location.Kind,
                Children = location.Children?.ToList().OrderBy(item => item.Name, new Unite.UtilityLibrary.Comparers.NaturalSortComparer()).Select(item => item.ConvertMinimal()).ToList(),
                Organizations = location.Organizations?.ToList().Select(item => item.ConvertIdNameParent()).ToList(),
                PrimaryOrganization = location.PrimaryOrganization == null ? null : new OrganizationDataContract { Id = location.PrimaryOrganization.Value },
                CurrentOrganization = location.CurrentOrganization == null ? null : new OrganizationDataContract { Id = location.CurrentOrganization.Value },
            };
        }

        /// <summary>
        /// Smallest form: only Id and Kind go into a LocationLiteDataContract, with no parent,
        /// children or organizations.
        /// </summary>
        public static LocationLiteDataContract ConvertLite(this Location location)
        {
            return new LocationLiteDataContract
            {
                Id = location.Id,
                Kind = (LocationKindDataContract)location.Kind,
            };
        }

        /// <summary>
        /// Converts the <see cref="Location"/> data model to <see cref="LocationDataContract"/>.
        /// </summary>
        public static LocationDataContract ConvertSmall(this Location location)
        {
            // Differs from Convert in leaving out ExternalIdentifier and converting organizations
            // with ConvertIdNameParent. Children recurse through ConvertSmall in their stored
            // order, unsorted, unlike ConvertMinimal.
            return new LocationDataContract
            {
                Comment = location.Comment,
                Id = location.Id,
                Timestamp = location.Timestamp,
                Name = location.Name,
                ParentId = location.ParentId == null ? 0 : location.ParentId.Value,
                Site = location.Site == null ? null : location.Site.Convert(),
                Kind = (LocationKindDataContract)location.Kind,
                Children = location.Children?.ToList().Select(item => item.ConvertSmall()).ToList(),
                Organizations = location.Organizations?.ToList().Select(item => item.ConvertIdNameParent()).ToList(),
                PrimaryOrganization = location.PrimaryOrganization == null ? null : new OrganizationDataContract { Id = location.PrimaryOrganization.Value },
                CurrentOrganization = location.CurrentOrganization == null ? null : new OrganizationDataContract { Id = location.CurrentOrganization.Value },
                ShortName = location.ShortDescription,
            };
        }

        /// <summary>
        /// ConvertSmall without the Children assignment, so only the given location is converted.
        /// </summary>
        public static LocationDataContract ConvertSmallWithoutChildren(this Location location)
        {
            // Organizations still use ConvertIdNameParent here, matching ConvertSmall rather than
            // Convert.
            return new LocationDataContract
            {
                Comment = location.Comment,
                Id = location.Id,
                Timestamp = location.Timestamp,
                Name = location.Name,
                ParentId = location.ParentId == null ? 0 : location.ParentId.Value,
                Site = location.Site == null ? null : location.Site.Convert(),
                Kind = (LocationKindDataContract)location.Kind,
                Organizations = location.Organizations?.ToList().Select(item => item.ConvertIdNameParent()).ToList(),
                PrimaryOrganization = location.PrimaryOrganization == null ? null : new OrganizationDataContract { Id = location.PrimaryOrganization.Value },
                CurrentOrganization = location.CurrentOrganization == null ? null : new OrganizationDataContract { Id = location.CurrentOrganization.Value },
                ShortName = location.ShortDescription,
            };
        }

        /// <summary>
        /// Populate a <see cref="Location"/> from a <see cref="LocationDataContract"/>
        /// </summary>
        /// <param name="location">The location to populate.</param>
        /// <param name="dataContract">The data contract from which to populate.</param>
        public static void Populate(this Location location, LocationDataContract dataContract)
        {
            // Only these six fields are written back. Id, Timestamp, ParentId, Kind, Site,
            // Children and Organizations on the model stay as they were.
            location.Comment = dataContract.Comment;
            location.ExternalIdentifier = dataContract.ExternalIdentifier;
            location.Name = dataContract.Name;
            // ShortName maps back to ShortDescription, mirroring the converters above.
            location.ShortDescription = dataContract.ShortName;
            // The null-conditional yields null when the contract has no organization, so a missing
            // PrimaryOrganization clears the stored id instead of keeping the old one.
            location.PrimaryOrganization = dataContract.PrimaryOrganization?.Id;
            // CurrentOrganization follows the same rule: no contract organization means the
            // model's value becomes null.
            location.CurrentOrganization = dataContract.CurrentOrganization?.Id;
        }
    }
}
