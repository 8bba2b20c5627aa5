/*
 * Builds an extended organization contract that includes the whole subtree of child organizations,
 * and copies comment, name and external identifier back.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class OrganizationExConverter
    {
        public static OrganizationExDataContract ConvertEx(this Organization organization)
        {
            // Recurses into each child, so the entire descendant tree must be loaded. Children and
            // Site are dereferenced without null checks.
            var convertedChildren = organization.Children.Select(item => item.ConvertEx());

            return new OrganizationExDataContract
            {
                Comment = organization.Comment,
                Id = organization.Id,
                Timestamp = organization.Timestamp,
                Name = organization.Name,
                ParentId = organization.ParentId.GetValueOrDefault(),
                ParentName = organization.Parent != null ? organization.Parent.Name : string.Empty,
                Site = organization.Site.Convert(),
                Kind = (OrganizationKindDataContract) organization.Kind,
                CustomKind = organization.CustomKind?.Name,
                ExternalIdentifier = organization.ExternalIdentifier,
                Children = convertedChildren.ToList(),
            };
        }

        public static void Populate(this Organization target, OrganizationExDataContract source)
        {
            target.Comment = source.Comment;
            target.Name = source.Name;
            target.ExternalIdentifier = source.ExternalIdentifier;
        }
    }
}
