/*
 * Loads users, work shifts, locations and events for an alarm-management repository from an Entity
 * Framework context and converts them into data contracts. The internal and public methods each
 * open and dispose their own context. The private static helpers take the caller's context, so
 * their queries and entity changes share one unit of work. The integration helpers compare the
 * locations that an integration's template location kinds require with the location conditions the
 * integration already has, then wrap each location with its condition, hierarchy depth and
 * organization names. The population methods replace the many-to-many collections of a catch-net
 * procedure by clearing them and adding the entities again.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using Ascom.Unite.Services.Data.Converters;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Extensions;

    using DeviceAddress = Models.DeviceAddress;
    using EventManager = Models.EventManager;
    using Location = Models.Location;
    using LocationCondition = Models.LocationCondition;
    using MDA = Models.DeviceAddress;
    using MessagingGroup = Models.MessagingGroup;
    using Organization = Models.Organization;
    using TemplateLocationKind = Models.TemplateLocationKind;

    /// <summary>
    /// The alarm management repository.
    /// </summary>
    public partial class AlarmManagementRepository : Repository
    {
        #region Population of subordinate entities

        /// <summary>
        /// Gets the users of an organization.
        /// </summary>
        /// <param name="orgId"> The organization Id.</param>
        /// <returns> The List of users.</returns>
        internal virtual IEnumerable<UserDataContract> GetUsersByOrganization(int orgId)
        {
            // Single throws when no organization has this id. The first ToList loads the users
            // while the context is open. The last ToList is needed because enumerating after the
            // using block would run against a disposed context.
            using (var ctx = new Context(this.connectionString))
            {
                return ctx.Organizations.Single(org => org.Id == orgId)
                    .Users.ToList()
                    .Select(user => UserConverter.Convert(user))
                    .ToList();
            }
        }

        /// <summary>
        /// The result is an unexecuted query, so the caller must enumerate it before disposing the
        /// context. An assignment area matches when any of its organizations' ids appears in
        /// organizationIds.
        /// </summary>
        private static IQueryable<WorkShift> GetWorkShiftsByOrganizations(IEnumerable<int> organizationIds, Context context)
        {
            return context.AssignmentAreas.Where(item =>
                    item.Organizations.Select(org => org.Id).Intersect(organizationIds).Any())
                .SelectMany(item => item.WorkShifts);
        }

        /// <summary>
        /// Concatenates, in input order, what FlattenHierarchy yields over Children for each given
        /// location. No de-duplication is done.
        /// </summary>
        private static IEnumerable<LocationDataContract> GetFlattenedLocations(IEnumerable<LocationDataContract> locations)
        {
            var result = new List<LocationDataContract>();

            foreach (var location in locations)
            {
                result.AddRange(location.FlattenHierarchy(model => model.Children));
            }

            return result;
        }

        /// <summary>
        /// Returns every location id of the integration's organizations, then the ids that are
        /// required but have no condition, then the ids that have a condition but are not required.
        /// Example: organization locations {1,2,3}, where 1 and 2 have template kinds, and
        /// conditions exist for {2,5}. Needed is {1,2}, so the result is ({1,2,3}, {1}, {5}).
        /// </summary>
        private static Tuple<IEnumerable<int>, IEnumerable<int>, IEnumerable<int>> GetLocationsByIntegration(Integration integration, Context context, bool onlyPrimary = false)
        {
            var locationsResult = new List<LocationLiteDataContract>();

            // get locations from integration organizations
            foreach (var organizationId in integration.Organizations.Select(item => item.Id).ToList())
            {
                // A location that belongs to several of the integration's organizations is added
                // once per organization. This means the first tuple item can hold duplicates.
                locationsResult.AddRange(GetLocationsLiteWithoutChildrenByOrganization(organizationId, context, onlyPrimary));
            }

            // A location is needed when its kind, cast to int, equals the Kind of any location
            // kind on the integration's template.
            var correctKinds = integration.Template.LocationKinds.ToList();

            // locations that integration must contain
            var neededLocations = locationsResult
                .Where(item => correctKinds.Any(tlk => tlk.Kind == (int)item.Kind))
                .Select(item => item.Id).ToList();

            // locations that the integration contains
            var availableLocations = context.LocationConditions.Where(item => item.Integration.Id == integration.Id)
                .Select(item => item.Location.Id).ToList();

            // Except has set semantics, so the missing and extra sequences are distinct even when
            // the input lists repeat ids. They stay deferred, but only over lists that are already
            // in memory.
            var missingLocationIds = neededLocations.Except(availableLocations);
            var extraLocationIds = availableLocations.Except(neededLocations);

            return new Tuple<IEnumerable<int>, IEnumerable<int>, IEnumerable<int>>(
                locationsResult.Select(item => item.Id).ToList(),
                missingLocationIds,
                extraLocationIds);
        }

        private static IEnumerable<LocationLiteDataContract> GetLocationsLiteWithoutChildrenByOrganization(int organizationId, Context context, bool onlyPrimary = false)
        {
            // The filter is a delegate rather than an expression, so Where binds to
            // Enumerable.Where. The locations are read with their organizations and filtered in
            // memory. With onlyPrimary the organization must be the location's primary one;
            // without it, any membership is enough.
            var filter = onlyPrimary
                ? (Func<Location, bool>)(l => l.PrimaryOrganization == organizationId)
                : (l => l.Organizations.Any(o => o.Id == organizationId));

            return context.Locations.Include(l => l.Organizations)
                .Where(filter).ToList()
                .Select(location => LocationConverter.ConvertLite(location))
                .ToList();
        }

        /// <summary>
        /// Works like the lite variant but also includes Site, which ConvertSmallWithoutChildren
        /// reads, and takes the organization entity instead of its id.
        /// </summary>
        private static IEnumerable<LocationDataContract> GetLocationsSmallWithoutChildrenByOrganization(Organization organization, Context context, bool onlyPrimary = false)
        {
            var filter = onlyPrimary
                ? (Func<Location, bool>)(l => l.PrimaryOrganization == organization.Id)
                : (l => l.Organizations.Any(o => o.Id == organization.Id));

            return context.Locations.Include(location => location.Site).Include(location => location.Organizations)
                .Where(filter).ToList()
                .Select(location => LocationConverter.ConvertSmallWithoutChildren(location))
                .ToList();
        }

        /// <summary>
        /// Counts the ancestors above the location whose parent is parentId. Example: C's parent is
        /// B, B's parent is A, A has no parent. For C, GetLevel(B) finds A and recurses with level
        /// 2; A has no parent, so it returns 2. For B, the result is 1. A parent id that Find
        /// cannot resolve also ends the recursion at the current level.
        /// </summary>
        private static int GetLevel(int parentId, Context context, int level = 1)
        {
            var parent = context.Locations.Find(parentId);
            return parent == null || !parent.ParentId.HasValue ? level : GetLevel(parent.ParentId.Value, context, ++level);
        }

        private static IEnumerable<LocationCondition> GetLocationConditions(int integrationId, int organizationId, Context context)
        {
            // Single throws when the integration or organization id is missing or duplicated.
            var integration = context.Integrations.Single(item => item.Id == integrationId);
            var organization = context.Organizations.Single(item => item.Id == organizationId);

            if (integration == null || organization == null)
            {
                return null;
            }

            // Because && binds tighter than ||, a condition matches on any of three cases. The
            // location's primary organization is the given one, or its parent is a floor with that
            // primary organization, or it is a messaging device whose parent has that primary
            // organization.
            return context.LocationConditions
                .Include(lc => lc.Location).Include(lc => lc.Location.Organizations)
                .Include(lc => lc.EventKinds).Where(item => item.Integration.Id == integrationId)
                .Where(locationCondition => locationCondition.Location.PrimaryOrganization == organizationId ||
                                                            locationCondition.Location.Parent != null &&
                                                            locationCondition.Location.Parent.Kind ==
                                                            LocationKind.Floor &&
                                                            locationCondition.Location.Parent.PrimaryOrganization == organizationId ||
                                                            locationCondition.Location.Kind == LocationKind.MessagingDevice &&
                                                            locationCondition.Location.Parent != null &&
                                                            locationCondition.Location.Parent.PrimaryOrganization == organizationId)
                .ToList();
        }

        /// <summary>
        /// Resolves each id with Find. SingleOrDefault throws if the integration holds two
        /// conditions for one location. Locations without a parent get level 0.
        /// </summary>
        private static IEnumerable<LocationWithConditionDataContract> ConvertToLocationsWithCondition(IEnumerable<int> locationIds, Integration integration, Context context)
        {
            var locationsWithCondition = new List<LocationWithConditionDataContract>();

            foreach (var id in locationIds)
            {
                var location = context.Locations.Find(id);
                var locationCondition = integration.LocationConditions.SingleOrDefault(item => item.Location.Id == location.Id);
                var level = location.ParentId.HasValue ? GetLevel(location.ParentId.Value, context) : default(int);
                locationsWithCondition.Add(ConvertToLocationWithCondition(LocationConverter.ConvertSmallWithoutChildren(location), integration, locationCondition, level));
            }

            return locationsWithCondition;
        }

        /// <summary>
        /// ParentId is an int here, so 0 is treated as having no parent and gives level 0.
        /// </summary>
        private static IEnumerable<LocationWithConditionDataContract> ConvertToLocationsWithCondition(IEnumerable<LocationDataContract> locations, Integration integration, Context context)
        {
            var locationsWithCondition = new List<LocationWithConditionDataContract>();

            foreach (var location in locations)
            {
                var locationCondition = integration.LocationConditions.SingleOrDefault(item => item.Location.Id == location.Id);
                var level = location.ParentId != default(int) ? GetLevel(location.ParentId, context) : default(int);
                locationsWithCondition.Add(ConvertToLocationWithCondition(location, integration, locationCondition, level));
            }

            return locationsWithCondition;
        }

        private static LocationWithConditionDataContract ConvertToLocationWithCondition(
            LocationDataContract location,
            Integration integration,
            LocationCondition locationCondition,
            int level)
        {
            // Both organizations are looked up in the location's own Organizations list. When one
            // is not in that list, its id, name and parent name fall back to 0 and empty strings.
            var organization = location.Organizations.SingleOrDefault(o => o.Id == location.CurrentOrganization.Id);
            var primaryOrganization = location.Organizations.SingleOrDefault(o => o.Id == location.PrimaryOrganization.Id);

            return new LocationWithConditionDataContract
            {
                Id = location.Id,
                Kind = location.Kind,
                Level = level,
                Name = location.Name,
                ParentId = location.ParentId,
                IntegrationId = integration.Id,
                Condition = locationCondition != null ? LocationConditionConverter.Convert(locationCondition) : null,
                OrganizationId = organization?.Id ?? 0,
                OrganizationName = organization?.Name ?? string.Empty,
                OrganizationParentName = organization?.ParentName ?? string.Empty,
                PrimaryOrganizationId = primaryOrganization?.Id ?? 0,
                PrimaryOrganizationName = primaryOrganization?.Name ?? string.Empty,
                PrimaryOrganizationParentName = primaryOrganization?.ParentName ?? string.Empty,
            };
        }

        /// <summary>
        /// Loads the lite events linked to this location, then recurses into the nested Locations,
        /// so the whole tree is filled in. This costs one query per node.
        /// </summary>
        private static void AttachEvents(LocationWithEventDataContract locationWithEvent, Context context)
        {
            var events = context.Events.Where(@event => @event.Locations.Select(location => location.Id).Contains(locationWithEvent.Id));
            locationWithEvent.Events = events.ToList().Select(item => EventConverter.ConvertLite(item)).ToList();

            foreach (var location in locationWithEvent.Locations)
            {
                AttachEvents(location, context);
            }
        }

        /// <summary>
        /// Applies the recursive overload to each root in turn.
        /// </summary>
        private static void AttachEvents(IEnumerable<LocationWithEventDataContract> locationWithEvents, Context context)
        {
            foreach (var locationWithEvent in locationWithEvents)
            {
                AttachEvents(locationWithEvent, context);
            }
        }

        #endregion

        #region Population methods

        /// <summary>
        /// Replaces the procedure's device addresses and messaging groups with the entities this
        /// context tracks for the contract's ids. Ids with no matching row are dropped, and a null
        /// contract list leaves the collection empty. The converter's Populate runs last, after
        /// both associations are rebuilt.
        /// </summary>
        private static void UpdateCatchNetProc(CatchNetProcedureDataContract from, CatchNetProcedure to, Context context)
        {
            to.DeviceAddresses.Clear();
            if (from.DeviceAddresses != null)
            {
                // This stays a deferred sequence of ids, so Contains inside the next query is
                // translated into a database-side filter.
                var deviceAddressIds = from.DeviceAddresses.Select(da => da.Id);

                foreach (var deviceAddress in context.DeviceAddresses.Where(da => deviceAddressIds.Contains(da.Id)))
                {
                    to.DeviceAddresses.Add(deviceAddress);
                }
            }

            to.MessagingGroups.Clear();
            if (from.MessagingGroups != null)
            {
                var messagingGroupIds = from.MessagingGroups.Select(mg => mg.Id);

                foreach (var messagingGroup in context.MessagingGroups.Where(da => messagingGroupIds.Contains(da.Id)))
                {
                    to.MessagingGroups.Add(messagingGroup);
                }
            }

            CatchNetProcedureConverter.Populate(to, from);
        }

        /// <summary>
        /// Copies UsesAllOnShift and makes the target reference the same device address and
        /// messaging group entities as the source. Nothing is cloned. If both arguments are the
        /// same procedure, both collections end up empty, because Clear runs before the loop reads
        /// the source.
        /// </summary>
        private static void CopyCatchNetProcedure(
            CatchNetProcedure from,
            CatchNetProcedure to)
        {
            to.UsesAllOnShift = from.UsesAllOnShift;

            to.DeviceAddresses.Clear();
            foreach (var deviceAddress in from.DeviceAddresses)
            {
                to.DeviceAddresses.Add(deviceAddress);
            }

            to.MessagingGroups.Clear();
            foreach (var messagingGroup in from.MessagingGroups)
            {
                to.MessagingGroups.Add(messagingGroup);
            }
        }

        #endregion Population methods

        /// <summary>
        /// The get Integrations By Location.
        /// </summary>
        /// <param name="siteId"> The Site Id.</param>
        /// <param name="locationId"> The Location Id.</param>
        /// <returns> The <see cref="IEnumerable"/>.</returns>
        public virtual IEnumerable<IntegrationDataContract> GetIntegrationsByLocation(int siteId, int locationId)
        {
            using (var ctx = new Context(this.connectionString))
            {
                // Matches integrations at the site where any of their organizations owns the
                // location. EventManager is included so that the converter can read it after the
                // results are materialized.
                return ctx.Integrations.Include(i => i.EventManager).Where(item => item.Site.Id == siteId)
                    .Where(item => item.Organizations.Any(org => org.Locations.Any(l => l.Id == locationId)))
                    .ToList()
                    .Select(item => IntegrationConverter.Convert(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Gets the locations by integration id.
        /// </summary>
        /// <param name="integrationId"> The integrationId.</param>
        /// <returns> The <see cref="List{int}"/>.</returns>
        public virtual List<int> GetLocationIdsInIntegration(int integrationId)
        {
            // Single throws when the integration id is missing. Distinct applies only within each
            // organization, so a location shared by two organizations of the integration appears
            // twice in the list.
            var list = new List<int>();
            using (var ctx = new Context(this.connectionString))
            {
                var organizations = ctx.Integrations.Single(item => item.Id == integrationId).Organizations;

                foreach (var organization in organizations)
                {
                    list.AddRange(organization.Locations.Select(a => a.Id).Distinct());
                }
            }

            return list;
        }
    }
}
