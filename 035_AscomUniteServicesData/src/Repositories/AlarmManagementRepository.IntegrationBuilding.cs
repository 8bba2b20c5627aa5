/*
 * Builds and maintains the alarm-management setup of one integration: which organizations it
 * serves, its location conditions, and its events with their locations and event kinds. Each
 * method opens its own Context on connectionString, loads the integration or event by id with
 * Single, so a missing id throws, changes the tracked entities, and calls SaveChanges once at the
 * end. A throw before that point leaves the database unchanged for that call. Three of the methods
 * keep event locations and location-condition event kinds in line with each event's
 * AssignableLevels, where zero means the event is treated as non-assignable.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Integration = Ascom.Unite.Services.Data.Models.Integration;
using LocationCondition = Ascom.Unite.Services.Data.Models.LocationCondition;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Repository for alarm management related operations
    /// </summary>
    public partial class AlarmManagementRepository : Repository
    {
        /// <summary>
        /// Adds organization to integration
        /// </summary>
        /// <param name="organizationIds">organization id's</param>
        /// <param name="integrationId">Integration id</param>
        internal virtual void AddOrganizationToIntegration(IEnumerable<int> organizationIds, int integrationId)
        {
            // One context per call, disposed when the block ends, so entities loaded here are not
            // reused across calls.
            using (var context = new Context(connectionString))
            {
                // Materialized once because the ids are used three times: in Intersect, in the
                // Contains inside the database query, and in the count comparison.
                var organizationIdList = organizationIds.ToList();
                var integration = context.Integrations.Single(item => item.Id == integrationId);
                // Rejects the whole request if any id is already linked. For example, with linked
                // {3, 5} and requested {5, 8}, the call throws and 8 is not added either.
                if (integration.Organizations.Select(item => item.Id).ToList().Intersect(organizationIdList).Any())
                {
                    throw new ArgumentException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "One or more of the provided organizations already exist on the integration."),
                        nameof(organizationIds));
                }

                if (integration.Module != null)
                {
                    // True when at least one Assignment API entry of the module has Version above
                    // 1; only then may the integration hold more than one organization.
                    var isVersion1Compatible =
                        integration.Module.Capability.ModuleApi.Assignment.Any(
                            api => api.Version > 1);
                    // When the flag is false, only one organization may ever be linked. No linked
                    // organizations and one requested passes; one linked and one more requested
                    // throws; none linked and two requested also throws.
                    if (!isVersion1Compatible && (integration.Organizations.Count > 0 || organizationIdList.Count() > 1))
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Module {0} does not support an assignment API version higher than 1."
                                + " Assignment API version 1 only supports a single organization connected to the integration ({1}) of the module.",
                                integration.Module.Id,
                                integration.Id));
                    }
                }

                // Contains becomes a set filter in the query, so unknown ids simply produce no row
                // instead of an error here.
                var updatedOrganizations = context.Organizations.Where(
                    item => 
                        organizationIdList.Contains(item.Id)).ToList();
                // The count mismatch catches both unknown ids and repeated ids: requesting {4, 4}
                // finds one organization against a count of two and throws.
                if (organizationIdList.Count() != updatedOrganizations.Count())
                {
                    throw new ArgumentException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "One or more of the provided organizations does not exist in the system."),
                        nameof(organizationIds));
                }

                // Organizations of a kind other than Unit are allowed only if
                // IsIntegrationNurseCall returns true. Because of short-circuiting, that check
                // runs only when such an organization is present.
                if (updatedOrganizations.Any(item => item.Kind != (int)OrganizationKind.Unit)
                    && !IsIntegrationNurseCall(integrationId))
                {
                    throw new ArgumentException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "One or more of the provided organizations are not of kind 'Unit'."),
                        nameof(organizationIds));
                }

                foreach (var item in updatedOrganizations)
                {
                    integration.Organizations.Add(item);
                }

                // All checks above run before the first change to the integration, so any
                // exception leaves its organizations as they were.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Adds default location conditions of the template.
        /// </summary>
        /// <param name="integrationId">Integration id to create condition for</param>
        /// <param name="organizationId">Organization id (should already exist on the integration)</param>
        internal virtual void AddLocationConditions(int integrationId, int organizationId)
        {
            using (var context = new Context(connectionString))
            {
                var integration = context.Integrations.Single(item => item.Id == integrationId);
                // Eager-loads the organization's locations, their children and their
                // organizations, which the conversion and filtering on the next line read.
                var organization = context.Organizations.Include(o => o.Locations).Include(o => o.Locations.Select(l => l.Children)).Include(o => o.Locations.Select(l => l.Organizations)).Single(item => item.Id == organizationId);
                // The converted locations are filtered by organization with the flag true and
                // passed to GetFlattenedLocations. The result is then narrowed to locations whose
                // Kind, cast to int, appears among the template's LocationKinds.
                var flattenedLocations = GetFlattenedLocations(LocationHelper.FilterLocationsByOrganization(organization.Locations.Select(LocationConverter.Convert).ToList(), OrganizationConverter.Convert(organization), true).ToList()).Where(l => integration.Template.LocationKinds.Select(k => k.Kind).Contains((int)l.Kind));
                // Only locations without children get a condition. A matching location that has
                // children is skipped even if its kind is listed in the template.
                foreach (var id in flattenedLocations.Where(l => l.Children == null || !l.Children.Any()).Select(l => l.Id))
                {
                    // With UseUniteIdForLocationCondition, EventValue is the location id as text,
                    // for example "27"; otherwise it is an empty string.
                    var locationCondition = new LocationCondition
                    {
                        IsEnabled = true,
                        EventValue = integration.Template.UseUniteIdForLocationCondition ? id.ToString() : string.Empty,
                        Location = context.Locations.Find(id)
                    };
                    integration.LocationConditions.Add(locationCondition);
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Adds location conditions to the given integration.
        /// </summary>
        /// <param name="integrationId">Integration id to add conditions to.</param>
        /// <param name="conditions">The conditions.</param>
        internal virtual void AddLocationConditionsToIntegration(int integrationId, IEnumerable<LocationConditionDataContract> conditions)
        {
            using (var context = new Context(connectionString))
            {
                var integration = context.Integrations.Single(item => item.Id == integrationId);
                // Deferred projection over the caller's conditions. The query below turns it into
                // a set filter, so all referenced locations are loaded in one round trip.
                var locationIds = conditions.Select(a => a.LocationId);
                var locations = context.Locations.Where(a => locationIds.Contains(a.Id)).ToList();
                // All event kinds are loaded once, so the inner loop matches them in memory
                // instead of querying per condition.
                var eventKinds = context.EventKinds.ToList();
                foreach (var condition in conditions)
                {
                    var locationCondition = new LocationCondition();
                    // Populate copies the contract's own values. The navigation properties are set
                    // separately below from entities tracked by this context.
                    locationCondition.Populate(condition);
                    locationCondition.Integration = integration;
                    // Single throws if a condition names a location id that was not found. Since
                    // nothing is saved until the end, no condition from the batch is stored in
                    // that case.
                    locationCondition.Location = locations.Single(a => a.Id == condition.LocationId);
                    foreach (var eventKind in condition.EventKinds)
                    {
                        // An unknown or repeated event kind id in the full list also makes Single
                        // throw and aborts the whole batch.
                        locationCondition.EventKinds.Add(eventKinds.Single(a => a.Id.Equals(eventKind.Id)));
                    }

                    integration.LocationConditions.Add(locationCondition);
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Updates an event and its assignable levels
        /// </summary>
        /// <param name="event">Event to update</param>
        /// <returns>Updated event</returns>
        internal virtual EventDataContract UpdateEventAndAssignableLevels(EventDataContract @event)
        {
            using (var context = new Context(connectionString))
            {
                var eventToUpdate = context.Events.Single(item => item.Id == @event.Id);
                // Optimistic concurrency check: the stored timestamp is compared element by
                // element with the one the caller read. On any difference the update is refused
                // and both values are reported.
                if (!eventToUpdate.Timestamp.SequenceEqual(@event.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Event), @event.Id, @event.Timestamp, eventToUpdate.Timestamp);
                }

                eventToUpdate.Populate(@event);
                // AssignableLevels is assigned explicitly after Populate.
                eventToUpdate.AssignableLevels = @event.AssignableLevels;
                context.SaveChanges();
                // The entity is converted only after SaveChanges, so the caller receives the saved
                // state.
                return eventToUpdate.Convert(false);
            }
        }

        /// <summary>
        /// Remove existing event locations for non-assignable events.
        /// </summary>
        /// <param name="integrationId">Integration id</param>
        internal virtual
        void RemoveExistingEventLocationsForNonAssignableEvents(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                var integration = context.Integrations.Single(item => item.Id == integrationId);
                var locationConditions = integration.LocationConditions;
                // Non-assignable events are those with AssignableLevels equal to zero; the list is
                // materialized before the loops.
                var events = integration.Events.Where(item => item.AssignableLevels == 0).ToList();

                foreach (var locationCondition in locationConditions)
                {
                    foreach (var nonAssignableEvent in events)
                    {
                        // Each location covered by a condition is removed from every
                        // non-assignable event that has it. An event with locations {12, 15} and a
                        // condition on 12 ends with {15}. Location 15 stays if no condition points
                        // to it.
                        if (nonAssignableEvent.Locations.Select(item => item.Id).Contains(locationCondition.Location.Id))
                        {
                            nonAssignableEvent.Locations.Remove(locationCondition.Location);
                        }
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Remove missing event kinds from integration's location conditions.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        internal virtual void RemoveMissingEventKindsFromLocationConditions(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                var integration = context.Integrations.Single(item => item.Id == integrationId);
                var locationConditions = integration.LocationConditions;
                // Distinct kinds of the integration's assignable events, deduplicated by Kind.Id
                // with the first event of each group supplying the kind.
                var eventKinds = integration
                    .Events.Where(item => item.AssignableLevels > 0)
                    .GroupBy(item => item.Kind.Id)
                    .Select(group => group.First())
                    .Select(item => item.Kind).ToList();

                foreach (var locationCondition in locationConditions)
                {
                    // ToList takes a copy because the loop removes items from the same EventKinds
                    // collection, which cannot change while it is being enumerated. Conditions
                    // with kinds {2, 3}, when assignable events use kinds {2, 7}, keep only 2.
                    foreach (var eventKind in locationCondition.EventKinds.Where(
                        eventKind => !eventKinds.Select(item => item.Id).Contains(eventKind.Id)).ToList())
                    {
                        locationCondition.EventKinds.Remove(eventKind);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Add missing event locations for assignable event.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="eventId">Event id.</param>
        internal virtual
        void AddMissingEventLocationsForAssignableEvent(int integrationId, int eventId)
        {
            using (var context = new Context(connectionString))
            {
                // Eager-loads the conditions with their event kinds, and the events with their
                // locations, which the loop below reads.
                var integration = context.Integrations
                                       .Include(a => a.LocationConditions)
                                       .Include(a => a.LocationConditions.Select(b => b.EventKinds))
                                       .Include(a => a.Events)
                                       .Include(a => a.Events.Select(b => b.Locations))
                                       .Single(item => item.Id == integrationId);
                // Disabled conditions never contribute locations.
                var locationConditions = integration.LocationConditions.Where(item => item.IsEnabled);
                // Single throws if the event does not belong to this integration.
                var eventToUpdate = integration.Events.Single(item => item.Id == eventId);

                // Non-assignable events get no locations here, and nothing is saved.
                if (eventToUpdate.AssignableLevels == 0)
                {
                    return;
                }

                foreach (var locationCondition in locationConditions)
                {
                    // A condition's location is added when the condition lists the event's kind
                    // and the event lacks that location. Repeated calls therefore do not create
                    // duplicates. An event of kind 4 gains location 9 from an enabled condition
                    // {location 9, kinds 4, 6}.
                    if (locationCondition.EventKinds.Any(a => a.Id == eventToUpdate.Kind.Id) && !eventToUpdate.Locations.Any(a => a.Id == locationCondition.Location.Id))
                    {
                         eventToUpdate.Locations.Add(locationCondition.Location);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Adds an Event to a given Integration
        /// </summary>
        /// <param name="event">Integration id and information of the Event to add</param>
        /// <returns>Resulting Integration id and newly created Event database id</returns>
        internal virtual EventDataContract AddEvent(EventDataContract @event)
        {
            using (var context = new Context(connectionString))
            {
                var eventToCreate = new Event();
                eventToCreate.Populate(@event);
                // The kind must exist; Single throws otherwise before anything is added.
                var eventKind = context.EventKinds.Single(item => item.Id == @event.Kind.Id);
                eventToCreate.Kind = eventKind;
                eventToCreate.AssignableLevels = @event.AssignableLevels;
                eventToCreate.ShowInView = @event.ShowInView;
                eventToCreate.Dispatchable = @event.Dispatchable;
                eventToCreate.OperatorMode = @event.OperatorMode;
                eventToCreate.RunMessagingEscalation = @event.RunMessagingEscalation;
                eventToCreate.ExternalClear = @event.ExternalClear;
                eventToCreate.ShowInMapping = @event.ShowInMapping;
                eventToCreate.AllowMapping = @event.AllowMapping;
                eventToCreate.Integration = context.Integrations.Single(item => item.Id == @event.Integration.Id);

                // A positive ModuleEventId from the caller is kept as given; zero or negative
                // triggers generation.
                if (@event.ModuleEventId > 0)
                {
                    eventToCreate.ModuleEventId = @event.ModuleEventId;
                }
                else
                {
                    // Uses the highest ModuleEventId across all events in the table, not only this
                    // integration's, plus one. The nullable cast makes an empty table yield 0 + 1
                    // = 1; a maximum of 41 yields 42.
                    eventToCreate.ModuleEventId = context.Events.Max(a => (int?)a.ModuleEventId).GetValueOrDefault() + 1;
                }

                // IconRef is set to the kind's id.
                eventToCreate.IconRef = @event.Kind.Id;
                // A missing or empty UniteId is replaced by a new GUID string.
                eventToCreate.UniteId = !string.IsNullOrEmpty(@event.UniteId)
                    ? @event.UniteId
                    : Guid.NewGuid().ToString();
                eventToCreate.TemplateId = @event.TemplateId;

                // Each static value is tied to the event's integration and matched to the
                // integration's EventElement with the same TemplateId. Values with no match are
                // not added. More than one match makes SingleOrDefault throw.
                if (@event.StaticEventElementValues != null)
                {
                    eventToCreate.StaticEventElementValues = new List<StaticEventElementValue>();
                    foreach (var element in @event.StaticEventElementValues)
                    {
                        StaticEventElementValue staticEventElementValue = StaticEventElementValueConverter.Convert(element);
                        staticEventElementValue.Integration = eventToCreate.Integration;
                        EventElement itemToUpdate = context.EventElements.SingleOrDefault(
                            item =>
                                item.TemplateId == staticEventElementValue.EventElement.TemplateId &&
                                item.Integration.Id == eventToCreate.Integration.Id);
                        if (itemToUpdate != null)
                        {
                            staticEventElementValue.EventElement = itemToUpdate;
                            eventToCreate.StaticEventElementValues.Add(staticEventElementValue);
                        }
                    }
                }

                context.Events.Add(eventToCreate);
                // Saving assigns the new event's id, which the converted result below then
                // carries.
                context.SaveChanges();

                return eventToCreate.Convert(false);
            }
        }

        /// <summary>
        /// Deletes an Event from a given Integration
        /// </summary>
        /// <param name="eventId">Event id</param>
        /// <param name="integrationId">Integration Id</param>
        internal virtual
        void DeleteEvent(int eventId, int integrationId)
        {
            // Runs first, so if it throws, none of the deletions below take place.
            new DataLinkRepository().AssertAndEffectuateDataLink<EventDataContract>(eventId);

            // The version update and the deletion of assignments and static values for this event
            // all happen before the event row itself is removed.
            UpdateWorkShiftUserAssignmentVersionForIntegration(integrationId);
            DeleteUserAssignmentsForEvent(eventId, integrationId);
            DeleteStaticEventElementValues(eventId);
            using (var context = new Context(connectionString))
            {
                var itemToDelete = context.Events.Single(item => item.Id == eventId);
                // Marking the entry Deleted removes the event row when changes are saved.
                context.Entry(itemToDelete).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }
    }
}
