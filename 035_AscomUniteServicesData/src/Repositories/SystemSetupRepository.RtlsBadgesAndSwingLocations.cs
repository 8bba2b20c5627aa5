/*
 * Handles RTLS badges, swing-location state, per-integration battery conditions and a few lookup
 * helpers for this repository. Most public methods open their own Context on connectionString and
 * save before returning. A swing location is a location with several organizations whose
 * CurrentOrganization can differ from its PrimaryOrganization. SetSwingLocation,
 * SetSwingLocationToOrganization and ClearSwingLocation update the chosen location and, when
 * cascading, hand each child to SetSwingLocationCascading, which walks the subtree with a fresh
 * context per node. Private helpers check lookups and walk location trees to gather organizations
 * or locations to delete.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LinqKit;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using System.Collections;
using System.Data.Entity;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Services.Data.Converters;
using System.Net.Sockets;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Recursively sets CurrentOrganization on a location and its descendants. A location
        /// changes only when its primary equals primaryOrganizationId and its Organizations include
        /// currentOrganizationId. Each level opens its own Context inside the parent's using block,
        /// so nested contexts stay open down the tree. Each node's save commits on its own, so a
        /// throw partway leaves earlier nodes changed.
        /// </summary>
        private void SetSwingLocationCascading(int locationId, int primaryOrganizationId, int currentOrganizationId)
        {
            using (var context = new Context(connectionString))
            {
                var parent = context.Locations.Single(l => l.Id == locationId);
                // Example: with primary 5 and target 9, a child whose primary is 7, or which lacks
                // organization 9, stays as it is, but its own children are still examined.
                if (parent.PrimaryOrganization == primaryOrganizationId && parent.Organizations.Any(o => o.Id == currentOrganizationId))
                {
                    parent.CurrentOrganization = currentOrganizationId;
                    context.SaveChanges();
                }

                // Children are visited whether or not this location changed; only ids are passed,
                // so each child is reloaded in its own context.
                foreach (var child in parent.Children)
                {
                    SetSwingLocationCascading(child.Id, primaryOrganizationId, currentOrganizationId);
                }
            }
        }

        /// <summary>
        /// Returns the module named by moduleRole.ModuleId. It throws ArgumentException if no
        /// module has that id, if the role key is not in AcceptedRoleKeys, or if that key's
        /// ModuleTypes do not include the module's kind.
        /// </summary>
        private static Module GetAndAssertModuleByModuleRole(Context context, ModuleRoleDataContract moduleRole)
        {
            var module = context.Modules.SingleOrDefault(item => item.Id == moduleRole.ModuleId);
            if (module == null)
            {
                throw new ArgumentException("Cannot find the module specified by ModuleRole.ModuleId=" + moduleRole.ModuleId, nameof(moduleRole));
            }

            // Make sure the role belongs to an accepted module of the same kind.
            var roleKey = ModuleRoleDataContract.RoleKeys.AcceptedRoleKeys.SingleOrDefault(item => item.Key == moduleRole.RoleKey.Key);
            // The module kind is compared after a cast to ModuleTypeDataContract, so the match
            // depends on the numeric value the two types share.
            if (roleKey == null || !roleKey.ModuleTypes.Contains((ModuleTypeDataContract)module.GetKind()))
            {
                throw new ArgumentException("The specified ModuleRole.RoleKey.ModuleType does not match the kind of module specified by ModuleRole.ModuleId=" + moduleRole.ModuleId, nameof(moduleRole));
            }
            return module;
        }

        /// <summary>
        /// SingleOrDefault still throws when more than one application has the identifier; only
        /// zero matches becomes the ArgumentException.
        /// </summary>
        private static Application GetAndAssertApplication(Guid applicationIdentifier, Context context)
        {
            var application = context.Applications.SingleOrDefault(a => a.ApplicationIdentifier == applicationIdentifier);
            if (application == null)
            {
                throw new ArgumentException("Cannot find the specified application", nameof(applicationIdentifier));
            }
            return application;
        }

        /// <summary>
        /// Gathers the distinct organizations of a location and its whole subtree, in depth-first
        /// order with each location's own organizations first. As a side effect, missing primary
        /// and current values are filled on every visited entity; nothing is saved here.
        /// </summary>
        private static IEnumerable<Organization> GetLocationOrganizations(Location location)
        {
            var organizations = new List<Organization>();
            AddLocationOrganizations(location, organizations);

            return organizations;
        }

        /// <summary>
        /// Duplicates are detected by Id with a scan of the list for each candidate, so the first
        /// occurrence of an organization keeps its place.
        /// </summary>
        private static void AddLocationOrganizations(Location location, ICollection<Organization> organizations)
        {
            foreach (var organization in location.Organizations.Where(organization => organizations.All(item => item.Id != organization.Id)))
            {
                organizations.Add(organization);
            }

            foreach (var child in location.Children)
            {
                AddLocationOrganizations(child, organizations);
            }

            // This runs after the children have been processed, so a location without its own
            // organizations takes the first one collected so far. Example: a parent with
            // organization 3 adds 3 first; its child has none and no primary, so the child's
            // primary becomes 3.
            if (!location.PrimaryOrganization.HasValue)
            {
                location.PrimaryOrganization = organizations.FirstOrDefault()?.Id;
            }

            // Current falls back to primary, which is still null when no organization was
            // collected at all.
            if (!location.CurrentOrganization.HasValue)
            {
                location.CurrentOrganization = location.PrimaryOrganization;
            }
        }


        /// <summary>
        /// The site must have a nonzero Id and exist, because Single throws otherwise. An
        /// organization id that matches nothing leaves Organization null rather than failing.
        /// </summary>
        public virtual RtlsBadgeDataContract AddRtlsBadge(RtlsBadgeDataContract rtlsBadge)
        {
            if (rtlsBadge.Site == null || rtlsBadge.Site.Id == 0)
            {
                throw new ArgumentException("RTLS Badge must specify a site", nameof(rtlsBadge));
            }
            // Naming both owners is rejected with a different exception type than a missing site.
            if (rtlsBadge.Organization != null && rtlsBadge.User != null)
            {
                throw new CommandArgumentException("Cannot add rtls badge to both user and organization");
            }

            using (var context = new Context(connectionString))
            {
                var model = new RtlsBadge();
                RtlsBadgeConverter.Populate(model, rtlsBadge);
                model.Site = context.Sites.Single(item => item.Id == rtlsBadge.Site.Id);
                if (rtlsBadge.Organization != null)
                {
                    model.Organization = context.Organizations.SingleOrDefault(item => item.Id == rtlsBadge.Organization.Id);
                }
                context.RtlsBadges.Add(model);
                context.SaveChanges();
                // Conversion runs after SaveChanges, so store-generated values are already on the
                // model.
                return RtlsBadgeConverter.Convert(model);
            }
        }

        /// <summary>
        /// A missing badge or user makes Single throw before anything is saved. An existing user
        /// link on the badge is replaced, not added to.
        /// </summary>
        public virtual void AddRtlsBadgeToUser(int rtlsBadgeId, int userId)
        {
            using (var context = new Context(connectionString))
            {
                var badge = context.RtlsBadges.Single(item => item.Id == rtlsBadgeId);
                var user = context.Users.Single(item => item.Id == userId);
                badge.User = user;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// As with users, both rows must exist, and any earlier organization on the badge is
        /// overwritten.
        /// </summary>
        public virtual void AddRtlsBadgeToOrganization(int rtlsBadgeId, int organizationId)
        {
            using (var context = new Context(connectionString))
            {
                var badge = context.RtlsBadges.Single(item => item.Id == rtlsBadgeId);
                var organization = context.Organizations.Single(item => item.Id == organizationId);
                badge.Organization = organization;
                context.SaveChanges();
            }
        }

        public virtual void RemoveRtlsBadgeFromUser(int rtlsBadgeId, int userId)
        {
            using (var context = new Context(connectionString))
            {

                var badge = context.RtlsBadges.Single(item => item.Id == rtlsBadgeId);
                var user = context.Users.Single(item => item.Id == userId);

                // Removing through the user's collection does nothing, without an error, when the
                // badge was not linked to that user.
                user.RtlsBadges.Remove(badge);
                context.SaveChanges();
            }
        }

        public virtual void RemoveRtlsBadgeFromOrganization(int rtlsBadgeId, int organizationId)
        {
            using (var context = new Context(connectionString))
            {

                // Filtering on Organization.Id makes Single throw when the badge is not linked to
                // this organization, unlike the user removal above.
                var badge = context.RtlsBadges.Include(u => u.Organization).Single(item => item.Id == rtlsBadgeId && item.Organization.Id == organizationId);
                badge.Organization = null;

                context.SaveChanges();
            }
        }

        public virtual RtlsBadgeDataContract UpdateRtlsBadge(RtlsBadgeDataContract badge)
        {
            using (var context = new Context(connectionString))
            {
                var model = context.RtlsBadges.Single(item => item.Id == badge.Id);
                // Optimistic concurrency: the caller's Timestamp must equal the stored one byte
                // for byte, otherwise the conflict exception carries both values and nothing is
                // written.
                if (!model.Timestamp.SequenceEqual(badge.Timestamp))
                {
                    throw new UpdateConflictException(typeof(RtlsBadge), badge.Id, badge.Timestamp, model.Timestamp);
                }
                RtlsBadgeConverter.Populate(model, badge);
                context.SaveChanges();
                return RtlsBadgeConverter.Convert(model);
            }
        }

        public virtual void DeleteRtlsBadge(int id)
        {
            using (var context = new Context(connectionString))
            {
                var badge = context.RtlsBadges.Single(item => item.Id == id);
                // Marking the entry Deleted removes the row on SaveChanges; a missing id already
                // throws at Single.
                context.Entry(badge).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        public virtual void DeleteAllRtlsBadges(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Every badge of the site is loaded into memory and deleted in one SaveChanges; an
                // unknown site deletes nothing.
                var itemsToDelete = context.RtlsBadges.Where(x => x.Site.Id.Equals(siteId)).ToList();

                foreach (var item in itemsToDelete)
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// For each site, flattens every returned location tree and reports each location with more
        /// than one organization. IsActive is true whenever current and primary differ, including
        /// when only one of them is null. Examples: primary 4 and current 7 is active, 4 and 4 is
        /// not, and null and null is not.
        /// </summary>
        public virtual IEnumerable<SwingStateDataContract> GetAllSwingLocations()
        {
            var swingLocations = new List<SwingStateDataContract>();

            foreach (var site in GetSiteIds())
            {
                var flatLocations = new List<LocationDataContract>();
                foreach (var location in GetLocations(site, 0, MaxBatchCount).Result)
                {
                    // NullAsEmpty lets the flattening pass leaves whose Children is null.
                    flatLocations.AddRange(location.FlattenHierarchy(item => item.Children.NullAsEmpty()));
                }

                swingLocations.AddRange(flatLocations
                    .Where(location => location.Organizations.Count() > 1)
                    .Select(location => new SwingStateDataContract
                    {
                        SiteId = site,
                        LocationId = location.Id,
                        CurrentOrganization = location.CurrentOrganization?.Id,
                        IsActive = !(location.PrimaryOrganization?.Id == location.CurrentOrganization?.Id)
                    }));
            }

            return swingLocations;
        }

        /// <summary>
        /// Moves a location to the given organization and returns the organization it now points
        /// at, or null when the location has no organizations. When the target equals the primary
        /// organization and the location already points there, nothing is written, but the value
        /// is still returned and cascading still runs.
        /// </summary>
        public virtual int? SetSwingLocationToOrganization(int locationId, int toOrganization, bool cascade)
        {
            // Stays null unless the early-out or the write sets it; the later branches test it to
            // decide whether to save and whether to cascade.
            int? currentOrganization = null;
            using (var context = new Context(connectionString))
            {
                var location = context.Locations.Single(l => l.Id == locationId);
                // Example: primary 2, current 2, target 2 sets the result to 2 here, so the save
                // below is skipped. Cascading still runs.
                if (toOrganization == location.PrimaryOrganization && location.CurrentOrganization == toOrganization)
                {
                    // If the selected organization is the primary and already current, no need to waste the server's time
                    currentOrganization = toOrganization;
                }

                // With no organizations the result is null and no cascade happens. Otherwise the
                // target is written as given, without being compared with the location's own
                // organization list.
                if (location.Organizations.Count < 1)
                {
                    currentOrganization = null;
                }
                else if (currentOrganization == null)
                {
                    // Set the selected organization
                    location.CurrentOrganization = toOrganization;
                    currentOrganization = location.CurrentOrganization;
                    context.SaveChanges();
                }

                // Children are filtered by the parent's primary, so only descendants that share it
                // and list toOrganization move.
                if (cascade && currentOrganization != null && location.PrimaryOrganization != null)
                {
                    // We intentionally use the definitive version of location.PrimaryOrganization instead of toOrganization,
                    // because activation is some sort of special case of this situation but we don't want to duplicate SetSwingLocationToOrganization() source.
                    foreach (var child in location.Children)
                    {
                        SetSwingLocationCascading(child.Id, location.PrimaryOrganization.Value, toOrganization);
                    }
                }

                return currentOrganization;
            }
        }


        /// <summary>
        /// Activates the swing state of a given location.
        /// </summary>
        /// <param name="locationId">Location that contains the organizations desired to swing.</param>
        /// <param name="cascade">True if you want changes to take place in child locations if applicable.</param>
        /// <returns>null if the operation fails. The organization id (differs from parent organization) if successful. </returns>
        public virtual int? SetSwingLocation(int locationId, bool cascade)
        {
            int? currentOrganization = null;
            using (var context = new Context(connectionString))
            {
                var location = context.Locations.Single(l => l.Id == locationId);
                // A current value that is set and differs from primary counts as already swung.
                // This includes a current set while primary is null.
                if (location.CurrentOrganization != null && location.CurrentOrganization != location.PrimaryOrganization)
                {
                    // The organization is already swung
                    currentOrganization = location.CurrentOrganization.Value;
                }

                // Fewer than two organizations means there is no second one to swing to. Null is
                // returned even if the location was already swung, and the cascade is skipped.
                if (location.Organizations.Count < 2)
                {
                    currentOrganization = null;
                }
                else if (currentOrganization == null)
                {
                    // Change the organization to the first that is not primary
                    var newCurrentOrganization = location.Organizations.First(o => o.Id != location.PrimaryOrganization);
                    // With at least two organizations of distinct Ids, at least one differs from
                    // primary, so First finds a match. Which one depends on the collection's
                    // order.
                    location.CurrentOrganization = newCurrentOrganization.Id;
                    currentOrganization = location.CurrentOrganization;
                    context.SaveChanges();
                }

                if (cascade && currentOrganization != null && location.PrimaryOrganization != null)
                {
                    foreach (var child in location.Children)
                    {
                        // CurrentOrganization is non-null here because both branches that leave
                        // currentOrganization set take it from that value.
                        SetSwingLocationCascading(child.Id, location.PrimaryOrganization.Value, location.CurrentOrganization.Value);
                    }
                }

                return currentOrganization;
            }
        }

        /// <summary>
        /// Resets current to primary and returns it. It returns early without saving only when the
        /// location is already at primary and no cascade is requested. With cascade it saves even
        /// if nothing changed, then pushes primary down to children whose primary matches and that
        /// list it.
        /// </summary>
        public virtual int? ClearSwingLocation(int locationId, bool cascade)
        {
            using (var context = new Context(connectionString))
            {
                var location = context.Locations.Single(l => l.Id == locationId);
                // Two nulls compare equal here, so a location with neither value set also takes
                // the early return.
                if (location.CurrentOrganization == location.PrimaryOrganization && !cascade)
                {
                    return location.CurrentOrganization;
                }

                location.CurrentOrganization = location.PrimaryOrganization;
                context.SaveChanges();

                if (cascade && location.PrimaryOrganization != null)
                {
                    foreach (var child in location.Children)
                    {
                        // Primary is both the filter and the target, so each matching descendant
                        // returns to its own primary.
                        SetSwingLocationCascading(child.Id, location.PrimaryOrganization.Value, location.PrimaryOrganization.Value);
                    }
                }

                return location.CurrentOrganization;
            }
        }




        /// <summary>
        /// Upsert keyed on integration id. An existing row is repopulated; otherwise a new row is
        /// attached to the integration, and Single throws if that integration does not exist.
        /// SingleOrDefault throws if two conditions share one integration.
        /// </summary>
        public virtual void SetRtlsBatteryCondition(BatteryConditionDataContract batteryConditionDataContract)
        {
            using (var context = new Context(connectionString))
            {
                var batteryCondition = context.BatteryConditions.SingleOrDefault(x => x.Integration.Id.Equals(batteryConditionDataContract.IntegrationId));
                if (batteryCondition != null)
                {
                    BatteryConditionConverter.Populate(batteryCondition, batteryConditionDataContract);
                }
                else
                {
                    var entity = new BatteryCondition();
                    BatteryConditionConverter.Populate(entity, batteryConditionDataContract);

                    entity.Integration = context.Integrations.Single(x => x.Id.Equals(batteryConditionDataContract.IntegrationId));
                    context.BatteryConditions.Add(entity);
                }

                context.SaveChanges();
            }
        }

        public virtual BatteryConditionDataContract GetRtlsBatteryCondition(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                var batteryCondition = context.BatteryConditions.SingleOrDefault(x => x.Integration.Id.Equals(integrationId));
                // A missing condition yields an empty contract rather than null, so callers cannot
                // tell absence from defaults by a null check.
                return batteryCondition == null
                    ? new BatteryConditionDataContract()
                    : BatteryConditionConverter.Convert(batteryCondition);
            }
        }

        /// <summary>
        /// Collects a location and its descendants depth-first into list, adding each location
        /// after its children, so children come before parents. It throws LocationInUseException as
        /// soon as any location in the subtree has an enabled condition with at least one event
        /// kind.
        /// </summary>
        private static void GetLocationsToDelete(Context context, ICollection<Location> list, int id)
        {
            var delete = context.Locations.Single(item => item.Id == id);
            var locationConditions =
                context.LocationConditions.Where(
                    item => item.Location.Id == delete.Id && item.IsEnabled && item.EventKinds.Any());

            if (locationConditions.Any())
            {
                // Clearing throws away locations already gathered from earlier siblings, so the
                // caller never keeps a partial list.
                list.Clear();
                throw new LocationInUseException(
                    LocationInUseReason.Reserved,
                    LocationInUseOperation.Delete,
                    locationConditions.Select(item => item.Id).ToList(),
                    locationConditions.Select(item => item.Location.Id).Distinct().ToList(),
                    locationConditions.Select(item => item.Integration.Id).Distinct().ToList(),
                    "The selected location tree is part of an integration and cannot be deleted.");
            }

            AssertIsMapped(context, id, MapKind.UnaMap);

            foreach (var child in delete.Children)
            {
                GetLocationsToDelete(context, list, child.Id);
            }

            list.Add(delete);
        }

        /// <summary>
        /// Get the IP (if any) of the UNA that coordinates the specified site.
        /// </summary>
        /// <returns>The IP of the active UNA or an empty string if there is no coordinator.</returns>
        public string GetUnaAddress(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // The site and module API user filters run in the query. ToList moves the rest
                // into memory, where ModuleConverter runs and the first Una or VoIP module is
                // taken in query order.
                var active = context.Modules.Where(item => item.Site.Id == siteId)
                    .Where(item => item.Capability.ModuleApi.User.Any())
                    .ToList()
                    .Select(a => ModuleConverter.Convert(a))
                    .Where(a => a.Kind == ModuleTypeDataContract.Una || a.Kind == ModuleTypeDataContract.VoIP)
                    .FirstOrDefault();

                // The matching module's Ip is returned as is. Only the absence of a match yields
                // string.Empty.
                if (active != null)
                {
                    return active.Ip;
                }
            }

            return string.Empty;
        }
    }
}
