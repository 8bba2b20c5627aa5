/*
 * Converts location trees in both directions. From facade to UI, Project copies each node's values
 * and recursion adds its children; from UI to facade, each node is built in one initializer that
 * recurses into its children. Project alone copies one node's values into an existing UI model,
 * with an optional callback around the copy.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using System.Linq;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts location trees between <see cref="LocationExModel"/> and <see cref="LocationExUiModel"/>.
    /// </summary>
    public static class LocationExConverter
    {
        public static LocationExUiModel Convert(LocationExModel model)
        {
            // A null location converts to null, which also applies to a null child reached by the
            // recursion.
            if (model == null)
            {
                return null;
            }

            var location = new LocationExUiModel();
            Project(model, location);
            // A null child list is treated as empty, so no children are added.
            foreach (var child in model.Locations ?? Enumerable.Empty<LocationExModel>())
            {
                location.Locations.Add(Convert(child));
            }

            return location;
        }

        public static LocationExModel Convert(LocationExUiModel model)
        {
            if (model == null)
            {
                return null;
            }

            // ParentId comes from the UI parent's Id, and is 0 when there is no parent. The
            // organization list is copied into a new list, and the children are converted
            // recursively.
            return new LocationExModel
            {
                Id = model.Id,
                Name = model.Name,
                Comment = model.Comment,
                ExternalIdentifier = model.ExternalIdentifier,
                ShortName = model.ShortName,
                ParentId = model.Parent?.Id ?? 0,
                Site = model.Site,
                Kind = model.Kind,
                IsSyncedFromAup = model.IsSyncedFromAup,
                PrimaryOrganization = model.PrimaryOrganization,
                CurrentOrganization = model.CurrentOrganization,
                Organizations = model.Organizations.ToList(),
                CustomKind = model.CustomKind,
                Timestamp = model.Timestamp,
                Locations = model.Locations.Select(Convert).ToList(),
            };
        }

        /// <summary>
        /// Copies the values of one location, not its children, into the UI model.
        /// </summary>
        public static void Project(LocationExModel source, LocationExUiModel target, Action<bool> protect = null)
        {
            // The callback gets true before the first value is set and false in the finally, so it
            // is reset even if a copy throws.
            protect?.Invoke(true);
            try
            {
                target.Id = source.Id;
                target.Name = source.Name;
                target.Comment = source.Comment;
                target.ExternalIdentifier = source.ExternalIdentifier;
                target.ShortName = source.ShortName;
                target.Site = source.Site;
                target.Kind = source.Kind;
                target.IsSyncedFromAup = source.IsSyncedFromAup;
                target.PrimaryOrganization = source.PrimaryOrganization;
                target.CurrentOrganization = source.CurrentOrganization;
                target.CustomKind = source.CustomKind;
                target.Timestamp = source.Timestamp;
                // The organization list is emptied and refilled in place rather than replaced, and
                // a null source list leaves it empty.
                target.Organizations.Clear();
                foreach (var organization in source.Organizations ?? Enumerable.Empty<OrganizationModel>())
                {
                    target.Organizations.Add(organization);
                }
            }
            finally
            {
                protect?.Invoke(false);
            }
        }
    }
}
