/*
 * Converts organization trees in both directions. From facade to UI, Project copies each node's
 * values and then the children are converted recursively; from UI to facade, each node is built in
 * one initializer that recurses likewise. Project copies one node's values, never its children,
 * under an optional callback.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts organization trees between <see cref="OrganizationExModel"/> and <see cref="OrganizationExUiModel"/>.
    /// </summary>
    public static class OrganizationExConverter
    {
        public static OrganizationExUiModel Convert(OrganizationExModel model)
        {
            // A null organization converts to null, which also applies to a null child.
            if (model == null)
            {
                return null;
            }

            var organization = new OrganizationExUiModel();
            Project(model, organization);
            // A null child list is treated as empty.
            foreach (var child in model.Organizations ?? Enumerable.Empty<OrganizationExModel>())
            {
                organization.Organizations.Add(Convert(child));
            }

            return organization;
        }

        public static OrganizationExModel Convert(OrganizationExUiModel model)
        {
            if (model == null)
            {
                return null;
            }

            // Both parent fields come from the UI parent. With no parent, ParentId is 0 and
            // ParentName is null; a parent with Id 7 gives ParentId 7.
            return new OrganizationExModel
            {
                Id = model.Id,
                Name = model.Name,
                Comment = model.Comment,
                ParentId = model.Parent?.Id ?? 0,
                ParentName = model.Parent?.Name,
                Site = model.Site,
                Kind = model.Kind,
                IsSyncedFromAup = model.IsSyncedFromAup,
                Level = model.Level,
                CustomKindId = model.CustomKindId,
                CustomKind = model.CustomKind,
                ExternalIdentifier = model.ExternalIdentifier,
                Timestamp = model.Timestamp,
                Organizations = model.Organizations.Select(Convert).ToList(),
            };
        }

        /// <summary>
        /// Copies the values of one organization, not its children, into the UI model.
        /// </summary>
        public static void Project(OrganizationExModel source, OrganizationExUiModel target, Action<bool> protect = null)
        {
            // True is reported before the first value is copied and false in the finally, so the
            // callback is reset even when a copy throws.
            protect?.Invoke(true);
            try
            {
                target.Id = source.Id;
                target.Name = source.Name;
                target.Comment = source.Comment;
                target.Site = source.Site;
                target.Kind = source.Kind;
                target.IsSyncedFromAup = source.IsSyncedFromAup;
                target.Level = source.Level;
                target.CustomKindId = source.CustomKindId;
                target.CustomKind = source.CustomKind;
                target.ExternalIdentifier = source.ExternalIdentifier;
                // Unlike the location Project, no list is copied here; the UI model's child
                // organizations are left as they are.
                target.Timestamp = source.Timestamp;
            }
            finally
            {
                protect?.Invoke(false);
            }
        }
    }
}
