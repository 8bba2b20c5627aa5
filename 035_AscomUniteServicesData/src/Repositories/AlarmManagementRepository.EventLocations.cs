/*
 * Applies client edits to an integration's location conditions and keeps the event-to-location
 * links in line with them. Each method opens its own Entity Framework context on connectionString
 * and saves on its own, so the methods do not share a transaction. UpdateLocationConditions
 * validates the edits and uses each condition's byte timestamp to detect concurrent changes. It
 * syncs each condition's event kinds and returns the saved conditions with a map from location id
 * to event kind ids that should lose event locations there. The other methods add missing event
 * locations, remove stale ones through stored procedures, or renew the user assignment version of
 * work shifts at given locations.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
        #region Internal methods
        
        /// <summary>
        /// Every check below runs before the single SaveChanges, so any ArgumentException,
        /// UpdateConflictException or failed Single lookup leaves the database untouched.
        /// </summary>
        internal virtual Tuple<IEnumerable<LocationConditionDataContract>, Dictionary<int, IList<Guid>>>
            UpdateLocationConditions(IEnumerable<LocationConditionDataContract> locationConditions, int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                var addedLocationConditions = new List<LocationCondition>();

                // Materialized once so the several passes below do not re-enumerate the caller's
                // sequence.
                var updatedLocationsConditions = locationConditions.ToList();

                // Will happen if the client do something fishy. Both guarding at the client and server level.
                var integrationIds = updatedLocationsConditions.Select(_ => _.IntegrationId).Distinct().ToList();
                if (integrationIds.Count > 1)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The location conditions must have the same integration id. Location condition integration ids: {0}, integration id: {1}", string.Join(", ", integrationIds), integrationId), "locationConditions");
                }

                // With empty input both checks pass, but the integration lookup below still runs
                // and throws if the integration does not exist.
                if (integrationIds.Any() && integrationIds.First() != integrationId)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The location conditions must have the same integration id as the integrationId. Location condition integration id: {0}, integration id: {1}", integrationIds.First(), integrationId), "locationConditions");
                }

                int? integrationTimeoutSeconds = null;

                if (updatedLocationsConditions.Any())
                {
                    // This check might seem over the top, but it is here in the case we in a later version want support setting the timeout from the location conditions.
                    var integrationLocationConditionTimeoutSeconds = updatedLocationsConditions.Select(_ => _.EventTimeoutInSeconds).Distinct().ToList();
                    // Every condition must carry the same timeout; for example 30 and 60 give a
                    // count of 2 and throw.
                    if (integrationLocationConditionTimeoutSeconds.Count > 1)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The location conditions must have the same integration id. Location condition integration ids: {0}, integration id: {1}", string.Join(", ", integrationLocationConditionTimeoutSeconds), integrationId), "locationConditions");
                    }

                    // The shared value becomes the integration's timeout below; with empty input
                    // it stays null and the stored timeout is left as it is.
                    integrationTimeoutSeconds = integrationLocationConditionTimeoutSeconds.First();
                }

                // This dictionary contains the id of a location and the event kinds id that should be removed from the event locations list.
                // It is based on event kinds that has been turned off. The reason for this is that the event locations are modelled flat, i.e. not by event kind.
                // Event kinds are the level by which functionality are switched off.
                var eventKindIdsToRemoveAtLocation = new Dictionary<int, IList<Guid>>();

                // Single throws if no integration has this id.
                var integration = context.Integrations.Single(_ => _.Id == integrationId);

                if (integrationTimeoutSeconds.HasValue)
                {
                    integration.EventTimeoutInSeconds = integrationTimeoutSeconds.Value;
                }

                // Distinct kind ids of the integration's events: the allowed set for newly added
                // kinds, and the full set queued when a condition is disabled.
                var integrationEventIds = integration.Events.Select(_ => _.Kind.Id).Distinct().ToList();
                foreach (var locationCondition in updatedLocationsConditions)
                {
                    // The filter also requires this integration, so an id that is unknown or
                    // belongs to another integration throws instead of being updated.
                    var localLocationCondition =
                        context.LocationConditions.Single(
                            item => item.Id == locationCondition.Id && item.Integration.Id == integrationId);

                    // The entity framework is unable to deserialize the proto-buffer into the timestamp field, so we need to deserialize on the client instead.
                    // Therefore the series of bytes are sent in a different property, and is converted to a timestamp here.
                    // Check if the current version is the same as the one looked up in the database, indicates that the location condition have been updated or deleted since retrived.
                    // In that case, throw an exception that can be caugth at the client.
                    if (!localLocationCondition.Timestamp.SequenceEqual(locationCondition.Timestamp))
                    {
                        throw new UpdateConflictException(typeof(LocationCondition), locationCondition.Id, locationCondition.Timestamp, localLocationCondition.Timestamp);
                    }

                    // Runs only after the timestamp check, so a stale edit never reaches the
                    // tracked entity.
                    LocationConditionConverter.Populate(localLocationCondition, locationCondition);

                    var currentEventKindIds = localLocationCondition.EventKinds.Select(_ => _.Id).ToList();
                    // A null EventKinds list counts as empty, which removes every kind the
                    // condition currently has.
                    var updatedEventKindIds = (locationCondition.EventKinds ?? Enumerable.Empty<EventKindDataContract>()).Select(_ => _.Id).ToList();

                    // For example [A, A, B] has 2 distinct ids against 3 entries and is rejected.
                    if(updatedEventKindIds.Distinct().Count() != updatedEventKindIds.Count)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "A location condition can only have a single instance of every event kind. Location condition with id {0} have more than on instance of an event kind. Event kind ids: {1}.", locationCondition.Id, string.Join(", ", updatedEventKindIds)), "locationConditions"); 
                    }

                    // Add event kind.
                    foreach (var eventKindId in updatedEventKindIds.Except(currentEventKindIds))
                    {
                        // Only kinds being added are checked against the integration's events;
                        // kinds the condition already has are kept without this check.
                        if(!integrationEventIds.Contains(eventKindId))
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "A location condition can only have the event kinds of the existing events on the integration. Location condition with id {0} have an event kind that don't exist among the events on the integration. Event kind id {1} does not exist on integration with id {2}.", locationCondition.Id, eventKindId, integrationId), "locationConditions");
                        }

                        // The tracked EventKind entity is loaded so the new link points at the
                        // existing row.
                        var eventKind = context.EventKinds.Single(item => item.Id == eventKindId);
                        localLocationCondition.EventKinds.Add(eventKind);
                    }

                    // Remove event kind.
                    var eventKindIdsToRemove = currentEventKindIds.Except(updatedEventKindIds).ToList();
                    foreach (var eventKindId in eventKindIdsToRemove)
                    {
                        var eventKind = context.EventKinds.Single(item => item.Id == eventKindId);
                        localLocationCondition.EventKinds.Remove(eventKind);
                    }

                    // An enabled condition queues only the kinds just removed from it; a disabled
                    // one queues every kind of the integration's events. For example, current {A,
                    // B} and updated {B} queue {A} if enabled, and all integration kinds if
                    // disabled.
                    var eventKindIdsToQueue = locationCondition.IsEnabled ? eventKindIdsToRemove : integrationEventIds;
                    if (eventKindIdsToQueue.Any())
                    {
                        // Several conditions can share a location, so lists are merged without
                        // duplicates; an existing [A] plus a queue of [A, C] becomes [A, C].
                        if (!eventKindIdsToRemoveAtLocation.ContainsKey(localLocationCondition.Location.Id))
                        {
                            eventKindIdsToRemoveAtLocation.Add(localLocationCondition.Location.Id, new List<Guid>(eventKindIdsToQueue));
                        }
                        else
                        {
                            foreach (var eventKindId in eventKindIdsToQueue.Where(_ => !eventKindIdsToRemoveAtLocation[localLocationCondition.Location.Id].Contains(_)))
                            {
                                eventKindIdsToRemoveAtLocation[localLocationCondition.Location.Id].Add(eventKindId);
                            }
                        }
                    }

                    // Holds every updated condition, not just new ones, for conversion into the
                    // returned contracts.
                    addedLocationConditions.Add(localLocationCondition);
                }

                // One save covers the timeout change and all condition and event kind changes
                // together.
                context.SaveChanges();

                return new Tuple<IEnumerable<LocationConditionDataContract>, Dictionary<int, IList<Guid>>>(LocationConditionConverter.ConvertToContracts(addedLocationConditions.ToList()), eventKindIdsToRemoveAtLocation);
            }
        }

        /// <summary>
        /// Links each event of the integration whose AssignableLevels is above zero to the location
        /// of every enabled location condition that includes the event's kind, skipping locations
        /// the event already has.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed. Suppression is OK here.")]
        internal virtual void AddMissingEventLocationsForEnabledEventKinds(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                var eventsWithAssignableLevels = context.Events.Where(item => item.Integration.Id == integrationId && item.AssignableLevels > 0);
                // Materialized as plain ids so the membership tests below run in memory against a
                // snapshot of the current links.
                var eventsAndLocations = eventsWithAssignableLevels.Select(item => new { Id = item.Id, Locations = item.Locations.Select(b => b.Id), Kind = item.Kind.Id }).ToList();

                var locationConditions = context.LocationConditions.Where(item => item.Integration.Id == integrationId && item.IsEnabled);
                // The Location entity itself is projected so it can be added directly to an
                // event's Locations collection.
                var locationAndEventconditions = locationConditions.Select(item => new { Location = item.Location, EventKinds = item.EventKinds.Select(b => b.Id) }).ToList();

                // Stub events holding only Id are attached so that added locations are recorded as
                // new links on SaveChanges without loading the full events.
                var updatedEventIds = new Dictionary<int, Event>();
                foreach (var eventId in eventsAndLocations.Select(a => a.Id).Distinct())
                {
                    var @event = new Event { Id = eventId };
                    context.Events.Attach(@event);
                    updatedEventIds.Add(eventId, @event);
                }

                foreach (var locationCondition in locationAndEventconditions)
                {
                    // For example, a condition at location 5 with kinds {K1} and event 7 of kind
                    // K1 linked to {3} adds location 5 to event 7; an event already linked to 5 is
                    // skipped.
                    foreach (var eventLocation in eventsAndLocations.Where(a => locationCondition.EventKinds.Contains(a.Kind)))
                    {
                        if (!eventLocation.Locations.Contains(locationCondition.Location.Id))
                        {
                            updatedEventIds[eventLocation.Id].Locations.Add(locationCondition.Location);
                        }
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// All of the work happens in the stored procedure; this method only supplies a context for
        /// it.
        /// </summary>
        internal virtual void RemoveExistingEventLocationsForDisabledEventKinds(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                StoredProcedureHelper.RemoveExistingEventLocationsForDisabledEventKinds(integrationId, context);
            }
        }

        /// <summary>
        /// Like the method above, this only passes the integration id and a fresh context to the
        /// stored procedure helper.
        /// </summary>
        internal virtual void RemoveExistingEventLocationsForDisabledLocationConditions(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                StoredProcedureHelper.RemoveExistingEventLocationsForDisabledLocationConditions(integrationId, context);
            }
        }

        /// <summary>
        /// Gives every work shift with a user assignment at one of the locations a new
        /// UserAssignmentsVersion, and marks active shifts as changed.
        /// </summary>
        internal virtual void UpdateWorkShiftUserAssignmentVersionForDisabledEventKinds(IEnumerable<int> locationIds)
        {
            using (var context = new Context(this.connectionString))
            {
                var userAssignments = context.UserAssignments.Where(item => locationIds.Contains(item.Location.Id));
                // Shift ids are materialized first, so the next query filters on this list and
                // each shift is loaded once even if it has assignments at several locations.
                var workShiftIds = userAssignments.Select(item => item.WorkShift.Id).Distinct().ToList();

                var workShifts = context.WorkShifts.Where(item => workShiftIds.Contains(item.Id));
                foreach (var workShift in workShifts)
                {
                    // A fresh Guid per shift always differs from its previous version value.
                    workShift.UserAssignmentsVersion = Guid.NewGuid();

                    if (workShift.IsActive)
                    {
                        workShift.IsChanged = true;
                    }
                }
                
                // One save writes the new versions and flags for all affected shifts.
                context.SaveChanges();
            }
        }
        #endregion Internal methods
    }
}
