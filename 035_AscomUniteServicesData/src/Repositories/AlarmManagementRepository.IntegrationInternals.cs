/*
 * Internal maintenance operations for integrations: gathering location conditions across
 * organizations, unlinking organizations, and pruning user assignments that refer to given events.
 * It also bumps work-shift assignment versions, reconciles location conditions against the
 * integration's locations, and resets or deletes an integration. User assignments are stored as
 * one protobuf blob per location and work shift, so removing an event means deserializing,
 * filtering, then rewriting or deleting the row. Most methods open their own Context on
 * connectionString and call SaveChanges once at the end. Helpers that receive a Context leave
 * saving to their caller, and several steps are delegated to StoredProcedureHelper.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using EntityState = System.Data.Entity.EntityState;

using Ascom.Unite.Services;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
        /// <summary>
        /// Concatenates the single-organization overload's results in the order the ids are given,
        /// so an empty id sequence yields an empty list and a repeated id yields its conditions
        /// twice.
        /// </summary>
        internal virtual IEnumerable<LocationConditionDataContract> GetLocationConditions(
          int integrationId, IEnumerable<int> organizationIds)
        {
            List<LocationConditionDataContract> result = new List<LocationConditionDataContract>();
            foreach (int organizationId in organizationIds)
            {
                result.AddRange(this.GetLocationConditions(integrationId, organizationId));
            }
            return result;
        }

        internal virtual void RemoveAllEventLocationsForLocationConditionsToBeDeleted(
          IEnumerable<int> locationConditionIds, int integrationId)
        {
            // The id sequence is materialized to a list before being handed to the stored
            // procedure helper along with this context.
            using (Context context = new Context(connectionString))
            {
                StoredProcedureHelper.RemoveAllEventLocationsForLocationConditionsToBeDeleted(
                    locationConditionIds.ToList(), integrationId, context);
            }
        }

        /// <summary>
        /// Only organizations currently linked to the integration are unlinked; requested ids that
        /// are not linked are skipped silently. Single throws if the integration id does not exist,
        /// and nothing is saved in that case.
        /// </summary>
        internal virtual void RemoveOrganizationFromIntegration(
          IEnumerable<int> organizationIds, int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                List<int> requestedOrganizationIds = organizationIds.ToList();
                Integration integration = context.Integrations.Single(item => item.Id == integrationId);
                List<int> linkedOrganizationIds = integration.Organizations.Select(item => item.Id).ToList();
                List<Organization> organizationsToRemove = new List<Organization>();
                foreach (int organizationId in requestedOrganizationIds)
                {
                    if (linkedOrganizationIds.Contains(organizationId))
                        organizationsToRemove.Add(context.Organizations.Single(item => item.Id == organizationId));
                }
                foreach (Organization organization in organizationsToRemove)
                    integration.Organizations.Remove(organization);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Resolves the work shifts of the given organizations and passes only their ids to a
        /// stored procedure, so the assignments are removed in the database rather than loaded as
        /// entities.
        /// </summary>
        internal virtual void DeleteUserAssignmentsForOrganizations(
          IEnumerable<int> organizationIds)
        {
            this.UsingContextWithoutDetectChanges(context => StoredProcedureHelper.DeleteUserAssignmentsForOrganizations(GetWorkShiftsByOrganizations(organizationIds, context).Select(item => item.Id).ToList<int>(), context));
        }

        /// <summary>
        /// Each key is used as a location id and its list as event kind ids; the events of all
        /// listed kinds in the integration are gathered and removed from that location's
        /// assignments. Every location is processed in its own context and saved separately.
        /// </summary>
        internal virtual void DeleteUserAssignmentsForEventKind(
          Dictionary<int, IList<Guid>> dict,
          int integrationId)
        {
            foreach (int key in dict.Keys)
            {
                List<int> eventIds = new List<int>();
                foreach (Guid eventKindId in dict[key].ToList())
                    eventIds.AddRange(this.GetEventIds(eventKindId, integrationId));
                this.DeleteUserAssignmentsForEventsAtLocation(eventIds, key, integrationId);
            }
        }

        internal void DeleteUserAssignmentsForEventsAtLocation(
          IList<int> eventIds,
          int locationId,
          int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                // The query is limited to assignments at this one location, so the same events at
                // other locations are left in place.
                IQueryable<UserAssignment> userAssignments = context.UserAssignments
                    .Where(a => a.Location.Id == locationId);
                DeleteUserAssignmentsForEvent(context, userAssignments, eventIds);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Rewrites each assignment row without the given events; the caller must call SaveChanges.
        /// Example: a blob holding events 5 and 7 with eventIds {7} is reserialized holding only 5,
        /// while eventIds {5, 7} empties it and the row is marked Deleted.
        /// </summary>
        internal void DeleteUserAssignmentsForEvent(
          Context context,
          IQueryable<UserAssignment> userAssignments,
          IEnumerable<int> eventIds)
        {
            foreach (UserAssignment ua in userAssignments)
            {
                List<UserAssignmentLiteDataContract> list = ProtobufSerializationHelper.DeserializeUserAssignments(
                    ua.AssignmentsBlob, ua.Location.Id, ua.WorkShift.Id)
                    .ToList();
                // Skips the row only when nothing was removed and entries remain, so an untouched
                // blob is never reserialized.
                if (list.RemoveAll(
                        a => eventIds.Contains(a.EventId)) <= 0
                    && list.Any())
                    continue;
                // Reached also when the blob was empty before filtering, so rows with no entries
                // are deleted even if none of the events appeared in them.
                if (!list.Any())
                {
                    context.Entry(ua).State = EntityState.Deleted;
                    continue;
                }
                ua.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(
                    list);
            }
        }

        /// <summary>
        /// Removes one event from every assignment in the work shifts of the integration's
        /// organizations, using a single-element id array.
        /// </summary>
        internal void DeleteUserAssignmentsForEvent(int eventId, int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                IQueryable<UserAssignment> userAssignmentsForIntegration = 
                    this.GetUserAssignmentsForIntegration(integrationId, context);
                DeleteUserAssignmentsForEvent(context, userAssignmentsForIntegration, new int[1]
                {
          eventId
                });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns a deferred query; the work shift ids are loaded into memory first and sent to
        /// the database as a Contains list. Single throws when the integration does not exist.
        /// </summary>
        internal IQueryable<UserAssignment> GetUserAssignmentsForIntegration(
          int integrationId,Context context)
        {
            List<int> organizationIds = (from item in context.Integrations.Single(item => item.Id == integrationId).Organizations
                                         select item.Id).ToList<int>();
            List<int> workShiftIds = GetWorkShiftsByOrganizations(organizationIds, context)
                .Select(a => a.Id).ToList<int>();
            return context.UserAssignments.Where(a => workShiftIds.Contains(a.WorkShift.Id));
        }

        /// <summary>
        /// Returns how many assignment entries reference the event across the integration's blobs,
        /// counting entries rather than rows. As a side effect it appends to the caller's
        /// workShiftIds each work shift whose blob contains the event, without duplicates. Example:
        /// two blobs of shift 3 containing the event twice and once return 3 and add 3 once.
        /// </summary>
        internal int GetEventUseCount(
          int eventId, int integrationId, Context context, List<int> workShiftIds)
        {
            int useCount = 0;
            foreach (UserAssignment userAssignment in this.GetUserAssignmentsForIntegration(
                integrationId, context))
            {
                List<UserAssignmentLiteDataContract> list = ProtobufSerializationHelper.DeserializeUserAssignments(
                    userAssignment.AssignmentsBlob,
                    userAssignment.Location.Id,
                    userAssignment.WorkShift.Id)
                    .ToList();
                int count = list.Count((a => a.EventId == eventId));
                if (count > 0)
                {
                    // The list is non-empty here because count is positive, so First cannot throw;
                    // the shift id is taken from the deserialized entry.
                    int workShiftId = list.First().WorkShiftId;
                    if (workShiftIds.All(id => id != workShiftId))
                        workShiftIds.Add(workShiftId);
                    useCount += count;
                }
            }
            return useCount;
        }

        internal void DeleteUserAssignmentsForIntegration(int integrationId)
        {
            List<int> organizationIds;
            // The organization ids are read in a short-lived context that is closed before the
            // deletion, which opens its own.
            using (Context context = new Context(connectionString))
                organizationIds = (from item in context.Integrations.Single(item => item.Id == integrationId).Organizations
                                   select item.Id).ToList<int>();
            this.DeleteUserAssignmentsForOrganizations(organizationIds);
        }

        internal virtual void UpdateWorkShiftUserAssignmentVersionForOrganizations(
          IEnumerable<int> organizationIds)
        {
            // Only shifts that have at least one assignment get a new version Guid, and only
            // active ones among them are flagged as changed.
            this.UsingContextWithSaveWithoutDetectChanges(context =>
            {
                foreach (WorkShift workShift in GetWorkShiftsByOrganizations(organizationIds, context))
                {
                    if (workShift.UserAssignments.Any())
                    {
                        workShift.UserAssignmentsVersion = Guid.NewGuid();
                        if (workShift.IsActive)
                            workShift.IsChanged = true;
                    }
                }
            });
        }

        /// <summary>
        /// Adds an enabled location condition for each location in the second tuple item returned
        /// with the flag set to true. EventValue is the location id as text when the template's
        /// UseUniteIdForLocationCondition is set, otherwise empty; for example, location 42 gives
        /// "42".
        /// </summary>
        internal virtual void AddMissingLocationConditions(int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                Integration integration = context.Integrations.Single(item => item.Id == integrationId);
                // The enumerator is disposed by the using block even if a lookup of a location
                // throws midway.
                using (IEnumerator<int> enumerator = GetLocationsByIntegration(
                    integration, context, true).Item2
                    .GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        int locationId = enumerator.Current;
                        integration.LocationConditions.Add(new LocationCondition()
                        {
                            IsEnabled = true,
                            EventValue = integration.Template.UseUniteIdForLocationCondition ?
                            locationId.ToString() : string.Empty,
                            Location = context.Locations.Single(item => item.Id == locationId)
                        });
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Bumps the version of every work shift that has an assignment at a location in the third
        /// tuple item, computed with the flag set to false. Active shifts are also flagged as
        /// changed.
        /// </summary>
        internal virtual void UpdateWorkShiftUserAssignmentVersionForErroneousLocationConditions(
  int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                Tuple<IEnumerable<int>, IEnumerable<int>,
                    IEnumerable<int>> locationsByIntegration =
                    GetLocationsByIntegration(context.Integrations.Single(item => item.Id == integrationId),
                    context, false);
                IEnumerable<int> erroneousLocationIds = locationsByIntegration.Item3;
                IQueryable<UserAssignment> queryable = context.UserAssignments.Where(item => erroneousLocationIds.Contains(item.Location.Id));
                // Distinct ensures that a shift with assignments at several erroneous locations
                // gets one new version, not several.
                List<int> workShiftIds = queryable.Select(item => item.WorkShift.Id).Distinct().ToList();
                IQueryable<WorkShift> source = context.WorkShifts.Where(item => workShiftIds.Contains(item.Id));
                foreach (WorkShift workShift in source)
                {
                    workShift.UserAssignmentsVersion = Guid.NewGuid();
                    if (workShift.IsActive)
                        workShift.IsChanged = true;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes whole assignment rows at the erroneous locations rather than individual blob
        /// entries. It uses the same call to GetLocationsByIntegration as the version update above.
        /// </summary>
        internal virtual void DeleteUserAssignmentsForErroneousLocationConditions(
  int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                Tuple<IEnumerable<int>, IEnumerable<int>,
                    IEnumerable<int>> locationsByIntegration =
                    GetLocationsByIntegration(context.Integrations.Single(item => item.Id == integrationId),
                    context, false);
                IEnumerable<int> erroneousLocationIds = locationsByIntegration.Item3;
                foreach (UserAssignment userAssignment in context.UserAssignments
                    .Where(item => erroneousLocationIds.Contains(item.Location.Id)))
                {
                    context.Entry(userAssignment).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Detaches each erroneous location from every event of the integration, then marks that
        /// location's condition as deleted, all in one save. Unlike the two methods above, it calls
        /// GetLocationsByIntegration with the flag set to true.
        /// </summary>
        internal virtual void DeleteErroneousLocationConditions(int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                Integration integration = context.Integrations.Single(item => item.Id == integrationId);
                Tuple<IEnumerable<int>, IEnumerable<int>,
                    IEnumerable<int>> locationsByIntegration =
                    GetLocationsByIntegration(integration, context, true);
                // The location ids are materialized once so the enumerable is not evaluated again
                // for each event.
                IList<int> list = locationsByIntegration.Item3 as
                    IList<int> ?? locationsByIntegration.Item3.ToList();
                foreach (Event @event in integration.Events)
                {
                    foreach (int locationId in list)
                    {
                        // Removal happens only for events actually linked to the location, so the
                        // Location lookup runs only when needed.
                        if (@event.Locations.Select(item => item.Id).Contains(locationId))
                        {
                            Location entity = context.Locations.Single(item => item.Id == locationId);
                            @event.Locations.Remove(entity);
                        }
                    }
                }
                foreach (int locationId in list)
                {
                    // Single throws if a location has no condition or more than one in this
                    // integration, leaving nothing saved.
                    LocationCondition entity = integration.LocationConditions.Single(item => item.Location.Id == locationId);
                    context.Entry(entity).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Attaches to the condition whichever EventKind the query returns first.
        /// </summary>
        internal void EnableEvent(int locationconditionId)
        {
            using (Context context = new Context(connectionString))
            {
                LocationCondition locationCondition = context.LocationConditions.Single(item => item.Id == locationconditionId);
                EventKind entity = context.EventKinds.First();
                locationCondition.EventKinds.Add(entity);
                context.SaveChanges();
            }
        }

        internal virtual void DeleteIntegrationInternal(int id)
        {
            using (Context context = new Context(connectionString))
            {
                // The integration's user assignments are cleared through the stored procedure
                // before the integration row itself is marked deleted and saved.
                StoredProcedureHelper.ResetIntegrationDeleteUserAssignments(id, context);
                Integration entity = context.Integrations.Single(item => item.Id == id);
                context.Entry(entity).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        internal virtual void UpdateWorkShiftUserAssignmentVersionForIntegration(
          int integrationId)
        {
            using (Context context = new Context(connectionString))
            {
                StoredProcedureHelper.UpdateWorkShiftUserAssignmentVersionForIntegration(
                    integrationId, context);
            }
        }

        /// <summary>
        /// Resets an integration in order: checks data links for its events, removes event
        /// translation maps, and runs the reset procedures for assignments, static elements and
        /// events. It then clears location condition event kinds, clears EHR data when present,
        /// reverts the event manager, saves, and returns the reloaded integration converted to a
        /// contract.
        /// </summary>
        internal virtual IntegrationDataContract ResetIntegrationInternal(int id)
        {
            using (Context context = new Context(connectionString))
            {
                // Ids are projected as strings because they are compared with
                // RelationalMap.AscomId below. The query is deferred and is enumerated again
                // inside that filter.
                var eventIds = context.Events.Where(a => a.Integration.Id == id).Select(a => a.Id.ToString());
                var repository = new DataLinkRepository();
                // Each string id is parsed back to an int for the data link check of its event.
                eventIds?.ForEach(e => repository.AssertAndEffectuateDataLink<EventDataContract>(int.Parse(e)));
                // ToList loads the matching maps before any state change, so marking them deleted
                // does not affect the query being enumerated.
                foreach (RelationalMap relationalMap in context.RelationalMaps.Where(
                    a => a.Kind == MapKind.EventTranslation
                    && eventIds.Contains(a.AscomId)).ToList())
                {
                    context.Entry(relationalMap).State = EntityState.Deleted;
                }
                StoredProcedureHelper.ResetIntegrationDeleteUserAssignments(id, context);
                StoredProcedureHelper.ResetIntegrationDeleteEventAssignments(id, context);
                StoredProcedureHelper.ResetIntegrationDeleteStaticEventElements(id, context);
                StoredProcedureHelper.ResetIntegrationDeleteEvents(id, context);
                StoredProcedureHelper.ResetIntegrationClearLocationConditionEventKinds(id, context);
                // EHR cleanup is keyed by the EhrIntegration's own id, not the integration id, and
                // is skipped when no EHR integration references this integration.
                EhrIntegration ehrIntegration = context.EhrIntegrations.FirstOrDefault
                    <EhrIntegration>(x => x.Integration.Id.Equals(id));
                if (ehrIntegration != null)
                {
                    StoredProcedureHelper.ResetIntegrationDeleteEhrElements(ehrIntegration.Id, context);
                    StoredProcedureHelper.ResetIntegrationDeleteEhrCategories(ehrIntegration.Id, context);
                    StoredProcedureHelper.ResetIntegrationDeleteEhrTranslationTables(ehrIntegration.Id, context);
                    StoredProcedureHelper.ResetIntegrationDeleteEhrMessageFields(ehrIntegration.Id, context);
                }
                // Runs before SaveChanges so the event manager change is persisted in the same
                // save as the deleted maps.
                this.ResetIntegrationEventManager(id, context);
                context.SaveChanges();
                return IntegrationConverter.Convert
                    (context.Integrations.Single(item => item.Id == id));
            }
        }

        internal void ResetIntegrationEventManager(int id, Context context)
        {
            // EventManager is loaded eagerly with Include. The null-conditional leaves the method
            // a no-op when the integration or its manager is missing, and the caller must save.
            var eventManager = context.Integrations.Include(nameof(Integration.EventManager)).FirstOrDefault(i => i.Id == id)?.EventManager;
            if (eventManager != null)
            {
                eventManager.CurrentDb = eventManager.FactoryDb;
            }
        }
    }
}
