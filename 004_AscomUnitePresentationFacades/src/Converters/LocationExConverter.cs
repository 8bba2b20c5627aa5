/*
 * Converts location trees both ways for two parallel type pairs, the extended location and the
 * plain location. Each Convert copies scalar fields by hand, converts the site and both
 * organizations, casts Kind, then recurses into every child, so one call converts a whole subtree.
 * Contract-to-model reads children from Children and writes them to the model's Locations.
 * Model-to-contract does the reverse, into a freshly created ObservableCollection. Null input
 * gives null output in all four methods.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System.Collections.Generic;
    using System.Linq;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Extensions;

    public static class LocationExConverter
    {
        /// <summary>
        /// The recursion is depth-first. A root with two children, one of which has a child of its
        /// own, makes four Convert calls, and the root's Locations ends with two entries. The
        /// Children graph must be a tree, because a node reachable from itself would recurse
        /// without end.
        /// </summary>
        public static LocationExModel Convert(this LocationExDataContract dataContract)
        {
            // Null maps to null, so a null child becomes a null entry in Locations instead of
            // raising an exception.
            if (dataContract == null)
            {
                return null;
            }

            // Site goes through its own Convert only when it is present. Kind is carried over by
            // an explicit cast, not by a converter. Both organizations are passed to
            // OrganizationConverter.Convert as is, even when null.
            var ret = new LocationExModel
                          {
                              Comment = dataContract.Comment,
                              ExternalIdentifier = dataContract.ExternalIdentifier,
                              Id = dataContract.Id,
                              Timestamp = dataContract.Timestamp,
                              Name = dataContract.Name,
                              ParentId = dataContract.ParentId,
                              Site = dataContract.Site?.Convert(),
                              Kind = (LocationKindModel)dataContract.Kind,
                              IsSyncedFromAup = dataContract.IsSyncedFromAup,
                              CustomKind = dataContract.CustomKind,
                              ShortName = dataContract.ShortName,
                              PrimaryOrganization = OrganizationConverter.Convert(dataContract.PrimaryOrganization),
                              CurrentOrganization = OrganizationConverter.Convert(dataContract.CurrentOrganization),
                              HasTaskSupport = dataContract.HasTaskSupport
                          };

            // Children is read through NullAsEmpty. Each converted child is appended to Locations,
            // which the new model must already hold.
            foreach (var location in dataContract.Children.NullAsEmpty())
            {
                ret.Locations.Add(location.Convert());
            }

            // Organizations are converted only when present; otherwise the model keeps its
            // constructed value.
            if (dataContract.Organizations != null)
            {
                ret.Organizations = dataContract.Organizations.Select(item => item.Convert()).ToList();
            }

            return ret;
        }

        /// <summary>
        /// The reverse of the method above, rebuilding Children from Locations. Organizations are
        /// not copied in this direction.
        /// </summary>
        public static LocationExDataContract Convert(this LocationExModel model)
        {
            if (model == null)
            {
                return null;
            }

            // Children is set to a new, empty ObservableCollection so the loop below has somewhere
            // to add the converted children.
            var ret = new LocationExDataContract
                          {
                              Comment = model.Comment,
                              ExternalIdentifier = model.ExternalIdentifier,
                              Id = model.Id,
                              Timestamp = model.Timestamp,
                              Name = model.Name,
                              ParentId = model.ParentId,
                              Site = model.Site?.Convert(),
                              Kind = (LocationKindDataContract)model.Kind,
                              IsSyncedFromAup = model.IsSyncedFromAup,
                              CustomKind = model.CustomKind,
                              Children = new System.Collections.ObjectModel.ObservableCollection<LocationExDataContract>(),
                              ShortName = model.ShortName,
                              PrimaryOrganization = OrganizationConverter.Convert(model.PrimaryOrganization),
                              CurrentOrganization = OrganizationConverter.Convert(model.CurrentOrganization),
                              HasTaskSupport = model.HasTaskSupport
                          };

            // Locations is iterated with no null check, so the model must hold a non-null
            // Locations. Children is reached through ICollection<T> to call Add, and the cast
            // holds because Children was just assigned an ObservableCollection.
            foreach (var location in model.Locations)
            {
                ((ICollection<LocationExDataContract>)ret.Children).Add(location.Convert());
            }

            return ret;
        }
    }

    /// <summary>
    /// Has the same shape as LocationExConverter but for the plain location types. CustomKind is
    /// not part of either conversion.
    /// </summary>
    public static class LocationConverter
    {
        /// <summary>
        /// Recurses through Children exactly as the extended version does, and null input gives
        /// null.
        /// </summary>
        public static LocationModel Convert(this LocationDataContract dataContract)
        {
            if (dataContract == null)
            {
                return null;
            }

            var ret = new LocationModel
                          {
                              Comment = dataContract.Comment,
                              ExternalIdentifier = dataContract.ExternalIdentifier,
                              Id = dataContract.Id,
                              Timestamp = dataContract.Timestamp,
                              Name = dataContract.Name,
                              ParentId = dataContract.ParentId,
                              Site = dataContract.Site?.Convert(),
                              Kind = (LocationKindModel)dataContract.Kind,
                              IsSyncedFromAup = dataContract.IsSyncedFromAup,
                              ShortName = dataContract.ShortName,
                              PrimaryOrganization = OrganizationConverter.Convert(dataContract.PrimaryOrganization),
                              CurrentOrganization = OrganizationConverter.Convert(dataContract.CurrentOrganization),
                              HasTaskSupport = dataContract.HasTaskSupport
                          };

            // Uses the same null-tolerant child walk as above. Each child converts its own subtree
            // before it is appended.
            foreach (var location in dataContract.Children.NullAsEmpty())
            {
                ret.Locations.Add(location.Convert());
            }

            if (dataContract.Organizations != null)
            {
                ret.Organizations = dataContract.Organizations.Select(item => item.Convert()).ToList();
            }

            return ret;
        }

        /// <summary>
        /// Organizations are not copied back. Children starts empty and is filled from Locations,
        /// which must be non-null.
        /// </summary>
        public static LocationDataContract Convert(this LocationModel model)
        {
            if (model == null)
            {
                return null;
            }

            var ret = new LocationDataContract
            {
                Comment = model.Comment,
                ExternalIdentifier = model.ExternalIdentifier,
                Id = model.Id,
                Timestamp = model.Timestamp,
                Name = model.Name,
                ParentId = model.ParentId,
                Site = model.Site?.Convert(),
                Kind = (LocationKindDataContract)model.Kind,
                IsSyncedFromAup = model.IsSyncedFromAup,
                Children = new System.Collections.ObjectModel.ObservableCollection<LocationDataContract>(),
                ShortName = model.ShortName,
                PrimaryOrganization = OrganizationConverter.Convert(model.PrimaryOrganization),
                CurrentOrganization = OrganizationConverter.Convert(model.CurrentOrganization),
                HasTaskSupport = model.HasTaskSupport
            };

            // The ICollection<T> cast is what exposes Add on Children. Each child is converted
            // recursively before it is added.
            foreach (var location in model.Locations)
            {
                ((ICollection<LocationDataContract>)ret.Children).Add(location.Convert());
            }

            return ret;
        }
    }
}
