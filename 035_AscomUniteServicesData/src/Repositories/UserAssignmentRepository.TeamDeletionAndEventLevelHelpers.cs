/*
 * Reads and writes teams, zones, assignment areas, event levels and user assignments, each time
 * through a Context built from the shared connection string. Public methods open their own
 * context, load and validate entities, then commit with one SaveChanges call. PopulateZones and
 * GetUserAssignmentsLiteFromUserAssignments work on a context the caller passes in, so their
 * changes and queries join the caller's unit of work. Teams are guarded against concurrent edits
 * by a byte timestamp, and zones by a version GUID on the area. Event-level validation sits in
 * CheckThatEventLevelIsOk, which neither DoAddEventLevel nor DoUpdateEventLevel calls.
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


namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserAssignmentRepository : Repository
    {
        #region Team management

        /// <summary>
        /// Updates a team based on given data.
        /// </summary>
        /// <param name="team">The team data to update the database with.</param>
        /// <returns>The updated team.</returns>
        /// <exception cref="ArgumentException">Thrown if the team name doesn't have valid length or it
        /// already exists in the assignment area.</exception>
        /// <exception cref="UpdateConflictException">Thrown if given timestamp doesn't match the one in the database.</exception>
        public virtual TeamWithOptionalIconDataContract UpdateTeamWithOptionalIcon(TeamWithOptionalIconDataContract team)
        {
            // The name is checked before any context is opened, so a bad name costs no database
            // call; null, empty and names over 40 UTF-16 characters are all rejected.
            if (team.Name == null || team.Name.Length < 1 || team.Name.Length > 40)
            {
                throw new ArgumentException($"Team name must have 1-40 characters - '{team.Name}' is not OK.");
            }

            using (var context = new Context(this.connectionString))
            {
                // Single throws if no team has this id. The area is loaded for the duplicate-name
                // message, and the icon so it can be changed in place or replaced.
                var ent = context.Teams.Include(t => t.AssignmentArea).Include(t => t.UploadedIcon)
                    .Single(item => item.Id == team.Id);
                // Uniqueness is checked against the area id taken from the contract, so the
                // contract's AssignmentArea must be set. The team's own row is excluded, so saving
                // it with its current name passes.
                if (context.Teams.Any(item => item.AssignmentArea.Id == team.AssignmentArea.Id && item.Name == team.Name && item.Id != team.Id))
                {
                    throw new ArgumentException($"Team name '{team.Name}' already exists in assignment area '{ent.AssignmentArea.Name}' (id={ent.AssignmentArea.Id})");
                }

                // Optimistic concurrency check, byte by byte. It runs after the duplicate-name
                // check, so a duplicate name is reported even when the timestamp is also stale.
                if (!ent.Timestamp.SequenceEqual(team.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Team), team.Id, team.Timestamp, ent.Timestamp);
                }

                // Scalar fields are copied onto the entity first; the icon is handled separately
                // below.
                TeamConverter.Populate(ent, team);
                // A null or zero-length icon means "remove". A non-empty icon either overwrites
                // the existing TeamIcon row or creates a new row linked to this team.
                if (team.UploadedIcon != null && team.UploadedIcon.Length > 0)
                {
                    if (ent.UploadedIcon != null)
                    {
                        ent.UploadedIcon.Image = team.UploadedIcon;
                    }
                    else
                    {
                        ent.UploadedIcon = new TeamIcon { Team = ent, Image = team.UploadedIcon };
                    }
                }
                else
                {
                    // No icon given, remove it:
                    ent.UploadedIcon = null;
                }

                // One SaveChanges commits the field changes and the icon change together, so
                // either both are stored or neither is.
                context.SaveChanges();
                return TeamConverter.ConvertWithOptionalIcon(ent);
            }
        }

        /// <summary>
        /// Deletes the team.
        /// </summary>
        /// <param name="id">Unique identifier of the team to delete.</param>
        public virtual void DeleteTeam(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Just delete related relationships (if any) and not blobs related to the team.
                var team = context.Teams.Single(item => item.Id == id);
                // Combination rows are found by their Team_Id foreign key and marked deleted in
                // the same SaveChanges as the team itself.
                var combinations = context.WorkShiftAssignmentTeamRoleCombinations
                    .Where(item => item.Team_Id == id);
                foreach (var x in combinations)
                {
                    context.Entry(x).State = EntityState.Deleted;
                }
                context.Entry(team).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }
        #endregion
        #region Zone management
        /// <summary>
        /// Syncs the area's zones with the contract's list. Zones missing from the list are deleted
        /// along with their locations, Id 0 entries are added, and the rest are updated in place.
        /// Nothing is saved here; the caller's SaveChanges commits it. Example: the area has zones
        /// 1, 2 and 3, and the contract lists 2 plus a new zone with Id 0. Zones 1 and 3 are
        /// deleted, 2 is updated, one zone is added, and the version GUID is replaced.
        /// </summary>
        private void PopulateZones(AssignmentArea assignmentArea, AssignmentAreaDataContract assignmentAreaDataContract, Context context)
        {
            var hasModified = false;

            var updatedZones = assignmentAreaDataContract.Zones;
            // A stale version GUID throws before anything is changed, so a client must reload the
            // zones after any other edit to them.
            if (assignmentArea.ZonesVersionGuid != assignmentAreaDataContract.ZonesVersionGuid)
            {
                throw new UpdateConflictException($"{typeof(ZoneDataContract)} version GUID mismatch for assignment area {assignmentArea.Id}");
            }

            // Entities cannot be deleted just like that:
            var targetZones = assignmentArea.Zones.Where(z => !updatedZones.Any(uz => uz.Id == z.Id)).ToList();
            // Any deletion counts as a modification, so the GUID is bumped even when no remaining
            // zone changes.
            if (targetZones.Any())
            {
                hasModified = true;
                foreach (var z in targetZones)
                {
                    // The loop runs over a copied list, so marking locations deleted cannot change
                    // the collection while it is being enumerated.
                    foreach (var zl in z.ZoneLocations.ToList())
                    {
                        context.Entry(zl).State = EntityState.Deleted;
                    }

                    context.Entry(z).State = EntityState.Deleted;
                }
            }

            foreach (var updatedZone in updatedZones)
            {
                // Id 0 marks a new zone. Populate's result is OR-ed into hasModified, so once the
                // flag is true it stays true.
                if (updatedZone.Id == 0)
                {
                    // Brand new zone!
                    var newZone = new Zone();
                    hasModified |= ZoneConverter.Populate(newZone, updatedZone, context);
                    assignmentArea.Zones.Add(newZone);

                    continue;
                }

                // If we got this far, the zone already exists:
                var zone = assignmentArea.Zones.Single(z => z.Id == updatedZone.Id);
                // Single throws if the contract names a non-zero zone id that does not belong to
                // this area.
                hasModified |= ZoneConverter.Populate(zone, updatedZone, context);
            }

            // The GUID changes only when something changed, so resubmitting identical zones leaves
            // the version as it was.
            if (hasModified)
            {
                // Bump version!
                assignmentArea.ZonesVersionGuid = Guid.NewGuid();
            }
        }
        #endregion

        /// <summary>
        /// Checks whether or not a particular organization is used by an assignment area.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <returns>If the assignment area is in use <c>true</c>; <c>false</c> otherwise.</returns>
        public virtual bool CheckUnitUsesAssign(int organizationId)
        {
            using (var context = new Context(this.connectionString))
            {
                // SingleOrDefault throws if more than one area references the organization. The
                // method returns true only when exactly one area does.
                var found = context.AssignmentAreas
                    .SingleOrDefault(area => area.Organizations.Any(org => org.Id == organizationId));

                return (found != null);
            }
        }

        /// <summary>
        /// Gets all assignment areas with a given site.
        /// </summary>
        /// <param name="siteId">Site to fetch assignment areas for.</param>
        /// <param name="withTemplateItems">Whether or not to only return assignment areas, which has template items reference.</param>
        /// <returns>List of assignment areas.</returns>
        public virtual IEnumerable<AssignmentAreaDataContract> GetAssignmentAreasBySite(int siteId, bool withTemplateItems)
        {
            using (var context = new Context(this.connectionString))
            {
                // Organizations with their sites, teams, and zones with their locations are loaded
                // eagerly, so the converter can read them without going back to the database.
                var query = context.AssignmentAreas
                    .Include(a => a.Organizations)
                    .Include(a => a.Teams)
                    .Include(a => a.Organizations.Select(b => b.Site))
                    .Include(a => a.Zones.Select(z => z.ZoneLocations));

                // Both branches keep only areas that have at least one organization.
                // withTemplateItems also requires at least one work shift template item. ToList
                // runs the query while the context is still open.
                var areas = withTemplateItems
                    ? query.Where(area => area.WorkShiftTemplateItems.Any() && area.Organizations.Any()).ToList()
                    : query.Where(area => area.Organizations.Any()).ToList();

                // The converted list is built with ToList before the context is disposed, so
                // callers never enumerate over a closed context.
                return areas.Select((area) =>
                {
                    return AssignmentAreaConverter.Convert(area);
                }).ToList();
            }
        }

        #region Event Level Management
        /// <summary>
        /// Checks that the EventLevelDataContract has a legal configuration.
        /// </summary>
        /// <param name="eventLevel">The EventLevel that is to be checked for validity.</param>
        private void CheckThatEventLevelIsOk(EventLevelDataContract eventLevel)
        {
            using (var context = new Context(this.connectionString))
            {
                // Three Single lookups, each throwing if its row is missing: role to area, area to
                // MaxEscalationLevels, and event to AssignableLevels. eventLevel.Event must be
                // non-null.
                var assignmentAreaId = context.AssignmentRoles
                    .Single(ar => ar.Id == eventLevel.AssignmentRoleId).AssignmentAreaId;
                var maxEscalationLevels = context.AssignmentAreas
                    .Single(aa => aa.Id == assignmentAreaId).MaxEscalationLevels;
                var assignableLevels = context.Events
                    .Single(e => e.Id == eventLevel.Event.Id).AssignableLevels;

                // Example: MaxEscalationLevels 3 and AssignableLevels 5 give maxLegalLevel 3, so
                // only levels 0 to 2 are accepted and level 3 throws. If either value is 0, every
                // level is rejected.
                var maxLegalLevel = Math.Min(maxEscalationLevels, assignableLevels);
                if (eventLevel.Level < 0 || eventLevel.Level >= maxLegalLevel)
                {
                    throw new InvalidOperationException($"This EventLevel can only have a level between [0-{maxLegalLevel - 1}], given level was: {eventLevel.Level}.");
                }

                // Counts as a duplicate only when role, ForAllAssigned flag, event and level all
                // match. The record itself is excluded by Id, so an update that keeps its level
                // passes.
                var similars = context.EventLevels.Where(
                    el => el.Id != eventLevel.Id
                    && el.AssignmentRoleId == eventLevel.AssignmentRoleId
                    && el.ForAllAssigned == eventLevel.ForAllAssigned
                    && el.Event.Id == eventLevel.Event.Id
                    && el.Level == eventLevel.Level);
                if (similars.Any())
                {
                    throw new InvalidOperationException("There can only be one event level per assignable level and combination of assignment role and event, " +
                        $"this change would lead to multiple event levels on assignable level: {eventLevel.Level} " +
                        $"for the combination of the assignment role with id: {eventLevel.AssignmentRoleId} and event with id: {eventLevel.Event.Id}.");
                }

            }
        }

        /// <summary>
        /// Updates an EventLevel
        /// </summary>
        /// <param name="eventLevel">The EventLevel to be updated</param>
        private EventLevelDataContract DoUpdateEventLevel(EventLevelDataContract eventLevel)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws if the event level does not exist. Populate copies the fields, and
                // the event reference is resolved separately below.
                var entity = context.EventLevels.Single(item => item.Id == eventLevel.Id);
                EventLevelConverter.Populate(entity, eventLevel);

                // The event is reloaded only when its id changes. SingleOrDefault leaves Event
                // null instead of throwing when the id is not found.
                if (eventLevel.Event == null)
                {
                    entity.Event = null;
                }
                else if (entity.Event?.Id != eventLevel.Event.Id)
                {
                    entity.Event = context.Events.SingleOrDefault(e => e.Id == eventLevel.Event.Id);
                }

                context.SaveChanges();
                return EventLevelConverter.Convert(entity);
            }
        }

        /// <summary>
        /// Adds a new EventLevel.
        /// </summary>
        /// <param name="eventLevel">The EventLevel to be added</param>
        private EventLevelDataContract DoAddEventLevel(EventLevelDataContract eventLevel)
        {
            using (var context = new Context(this.connectionString))
            {
                var newEventLevel = new EventLevel();
                EventLevelConverter.Populate(newEventLevel, eventLevel);
                // As in the update, an unknown event id leaves the new level without an event
                // instead of failing.
                if (eventLevel.Event != null)
                {
                    newEventLevel.Event = context.Events
                        .SingleOrDefault(e => e.Id == eventLevel.Event.Id);
                }

                context.EventLevels.Add(newEventLevel);

                context.SaveChanges();
                return EventLevelConverter.Convert(newEventLevel);
            }
        }
        #endregion

        #region User Assignment
        /// <summary>
        /// Deserializes each assignment blob into lite contracts, then fills EventKind and TeamKind
        /// from two bulk queries. Any blob kind other than the protobuf list throws. With
        /// removeInvalid, assignments whose event no longer exists are dropped. A missing team
        /// always throws.
        /// </summary>
        private static IEnumerable<UserAssignmentLiteDataContract> GetUserAssignmentsLiteFromUserAssignments(IEnumerable<UserAssignment> userAssignments, Context context, bool removeInvalid = true)
        {
            var result = new List<UserAssignmentLiteDataContract>();

            foreach (var userAssignment in userAssignments)
            {
                if (userAssignment.AssignmentsBlobKind != AssignmentsBlobKind.AssignmentDataContractListProtobuf)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Serialization kind {0} for user assignment {1} is not supported.", userAssignment.AssignmentsBlobKind, userAssignment.Id));
                }

                // The Location and WorkShift navigations must be available on each entity, because
                // their ids are passed to the deserializer.
                result.AddRange(ProtobufSerializationHelper.DeserializeUserAssignments(userAssignment.AssignmentsBlob, userAssignment.Location.Id, userAssignment.WorkShift.Id));
            }

            // If all user assignments contain an assignment role id, there is nothing
            // more to fill in and we can just return.
            if (result.All(ua => ua.AssignmentRoleId > 0))
            {
                return result;
            }

            var eventIds = result.Select(item => item.EventId).Distinct().ToList();
            // TeamId 0 means no team, so those assignments are left out of the team lookup.
            var teamIds = result.Where(item => item.TeamId != 0).Select(item => item.TeamId).Distinct().ToList();

            // Retrieve events in bulk using one query to decide event kind for each user assignment.
            var events = context.Events
                .Where(item => eventIds.Contains(item.Id))
                .Select(item => new { item.Id, Kind = item.Kind.Id })
                .ToList();

            // Retrieve teams in bulk using one query to decide team kind for each user assignment.
            var teams = context.Teams
                .Where(item => teamIds.Contains(item.Id))
                .Select(item => new { item.Id, item.Kind })
                .ToList();

            // GroupBy buffers every group when iteration starts, so calling RemoveAll on result
            // inside the loop does not disturb the groups being walked. Without removeInvalid,
            // assignments whose event is missing stay in the list with EventKind unset.
            foreach (var group in result.GroupBy(item => item.EventId))
            {
                var evt = events.SingleOrDefault(item => item.Id == group.Key);
                if (evt == null)
                {
                    if (removeInvalid)
                    {
                        result.RemoveAll(a => { return (a.EventId == group.Key); });
                    }

                    continue;
                }

                foreach (var assignment in group)
                {
                    assignment.EventKind = evt.Kind;
                }
            }

            // The result is filtered again here, after the removals above, so assignments already
            // dropped for a missing event cannot raise a missing-team error.
            foreach (var group in result.Where(item => item.TeamId != 0).GroupBy(item => item.TeamId))
            {
                var team = teams.SingleOrDefault(item => item.Id == group.Key);
                if (team == null)
                {
                    var firstGroup = group.FirstOrDefault();
                    var workShiftId = (firstGroup != null) ? firstGroup.WorkShiftId : -1;

                    throw new InvalidUserAssignmentException(string.Format(CultureInfo.InvariantCulture, "Team {0} of a user assignment for workshift {1} does not exist.", group.Key, workShiftId));
                }

                foreach (var assignment in group)
                {
                    // The entity's team kind is cast to the contract enum by its underlying value.
                    assignment.TeamKind = (TeamKindDataContract)team.Kind;
                }
            }

            return result;
        }
        #endregion
    }
}
