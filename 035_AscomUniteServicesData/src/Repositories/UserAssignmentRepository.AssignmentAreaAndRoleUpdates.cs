/*
 * Updates assignment areas and assignment roles, and reports user roles left without assignment
 * roles; each public method opens its own Context on the connection string. Both updates load the
 * stored entity and compare its Timestamp with the incoming one before changing anything, throwing
 * UpdateConflictException on a mismatch. A changed work shift strategy makes UpdateAssignmentArea
 * reset the area in a second context, then detach everything and reload. UpdateAssignmentRole
 * checks every event level's range, passes the stored levels to DeleteEventLevel, binds a user
 * role by name, saves, re-writes each incoming level, and reads the result back in a fresh
 * context.
 */
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;
using WorkShiftStrategyV2DataContract = Ascom.Unite.Services.DataContracts.WorkShiftStrategyV2DataContract;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// A repository handling crud operations for <see cref="AssignmentArea"/> and
    /// <see cref="AssignmentRole"/>.
    /// </summary>
    public partial class UserAssignmentRepository : Repository
    {
        /// <summary>
        /// Get ids for the user roles from <paramref name="userRoleIds"/> that are no longer used by any assignment role.
        /// </summary>
        /// <param name="userRoleIds">
        /// An collection of UserRole ids.
        /// </param>
        /// <returns>
        /// The users role ids that are no longer in use.
        /// </returns>
        public virtual int[] GetJustGottenUnusedUserRoles(params int[] userRoleIds)
        {
            using (var context = new Context(this.connectionString))
            {
                // Count() == 0 runs in the query, so the result holds only requested ids that
                // exist and have no assignment roles; an empty argument gives an empty array.
                return context.UserRoles.Where(ur => userRoleIds.Contains(ur.Id) && ur.AssignmentRoles.Count() == 0).Select(ur => ur.Id).ToArray();
            }
        }

        /// <summary>
        /// Add a new event level to an assignment role
        /// </summary>
        /// <param name="eventLevel">
        /// The event level to add.
        /// </param>
        /// <returns>
        /// The added <see cref="EventLevelDataContract"/>.
        /// </returns>
        public virtual EventLevelDataContract AddEventLevel(EventLevelDataContract eventLevel)
        {
            // The check runs first, so if it throws nothing is added.
            this.CheckThatEventLevelIsOk(eventLevel);

            return this.DoAddEventLevel(eventLevel);
        }


        /// <summary>
        /// Update an <see cref="AssignmentArea"/>.
        /// </summary>
        /// <param name="assignmentArea">
        /// The data contract to update.
        /// </param>
        /// <returns>
        /// The updated <see cref="AssignmentAreaDataContract"/>.
        /// </returns>
        public virtual AssignmentAreaDataContract UpdateAssignmentArea(AssignmentAreaDataContract assignmentArea)
        {
            using (var context = new Context(this.connectionString))
            {
                // Zones are only allowed for MobileFullTimeOnly or MobilePartTimeOnly; NullAsEmpty
                // makes null Zones pass for any strategy.
                if (assignmentArea.Zones.NullAsEmpty().Any() &&
                    !assignmentArea.WorkShiftStrategyV2.OneOf(
                        DataContracts.WorkShiftStrategyV2DataContract.MobileFullTimeOnly,
                        DataContracts.WorkShiftStrategyV2DataContract.MobilePartTimeOnly))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "You cannot add zones to an assignment area with work shift strategry {0}.", assignmentArea.WorkShiftStrategyV2), "assignmentArea.Zones");
                }

                // Zones and their locations are loaded eagerly so PopulateZones works on the full
                // graph.
                var assignmentAreaEntity = context.AssignmentAreas.Include(a => a.Zones.Select(zone => zone.ZoneLocations)).Single(item => item.Id == assignmentArea.Id);

                // Optimistic concurrency: the client's timestamp must match the stored bytes
                // exactly, otherwise nothing is saved.
                if (!assignmentAreaEntity.Timestamp.SequenceEqual(assignmentArea.Timestamp))
                {
                    throw new UpdateConflictException(typeof(AssignmentArea), assignmentArea.Id, assignmentArea.Timestamp, assignmentAreaEntity.Timestamp);
                }

                // The stored strategy is cast to the contract enum so the two values can be
                // compared directly.
                if ((WorkShiftStrategyV2DataContract)assignmentAreaEntity.WorkShiftStrategy != assignmentArea.WorkShiftStrategyV2)
                {
                    // The reset saves in its own context, so it is committed before this context's
                    // SaveChanges and stays if a later step throws.
                    this.ResetAssignmentArea(assignmentArea);
                    // ToList takes a snapshot because changing entry states alters the tracker;
                    // detaching drops the stale entity so the reload below sees the reset data.
                    foreach (var entry in context.ChangeTracker.Entries().ToList())
                    {
                        entry.State = EntityState.Detached;
                    }

                    assignmentAreaEntity = context.AssignmentAreas.Include(a => a.Zones.Select(zone => zone.ZoneLocations)).Single(item => item.Id == assignmentArea.Id);
                }
                else
                {
                    // Sync the AssignmentArea data DataContract -> Model.
                    AssignmentAreaConverter.Populate(assignmentAreaEntity, assignmentArea);
                }

                // Zones are synced in both branches, after any reload.
                this.PopulateZones(assignmentAreaEntity, assignmentArea, context);

                context.SaveChanges();
                // Converted after the save, so the returned contract reflects the saved entity.
                return AssignmentAreaConverter.Convert(assignmentAreaEntity);
            }
        }

        /// <summary>
        /// Resets an assignment area for a new work shift strategy: its work shifts (with their
        /// assignments), template items, shift activations and area settings are removed, and the
        /// area data of the given contract is written.
        /// </summary>
        private void ResetAssignmentArea(AssignmentAreaDataContract assignmentArea)
        {
            // No timestamp check here; the caller has already compared timestamps before calling
            // this.
            using (var context = new Context(this.connectionString))
            {
                var assignmentAreaEntity = context.AssignmentAreas.Single(item => item.Id == assignmentArea.Id);
                context.WorkShifts.RemoveRange(context.WorkShifts.Where(item => item.AssignmentArea.Id == assignmentArea.Id));
                context.WorkShiftTemplateItems.RemoveRange(context.WorkShiftTemplateItems.Where(item => item.AssignmentArea.Id == assignmentArea.Id));
                context.ShiftActivations.RemoveRange(context.ShiftActivations.Where(item => item.AssignmentArea.Id == assignmentArea.Id));
                StoredProcedureHelper.RemoveSettingsForAssignmentArea(assignmentArea.Id, context);
                AssignmentAreaConverter.Populate(assignmentAreaEntity, assignmentArea);
                // One SaveChanges commits the removals and the new area data together.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Update an <see cref="AssignmentRole"/>.
        /// </summary>
        /// <param name="assignmentRole">
        /// The <see cref="AssignmentRoleDataContract"/> to update.
        /// </param>
        /// <returns>
        /// The updated <see cref="AssignmentRoleDataContract"/>.
        /// </returns>
        public virtual AssignmentRoleDataContract UpdateAssignmentRole(AssignmentRoleDataContract assignmentRole)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws if the role's assignment area does not exist.
                var maxEscalationLevels = context.AssignmentAreas.Single(aa => aa.Id == assignmentRole.AssignmentAreaId).MaxEscalationLevels;
                // The list holds the same contract objects, so ids written below also show in
                // assignmentRole.EventLevels.
                var eventLevels = assignmentRole.EventLevels.ToList();

                // Every level whose Id is not positive gets a distinct negative id not used by
                // another level; e.g. ids [0, 0] become -1, then -1 is taken so -2.
                var nextAvailableFakeId = -1;
                foreach (var newEventLevel in eventLevels.Where(e => e.Id <= 0))
                {
                    while (assignmentRole.EventLevels.Any(el => el.Id == nextAvailableFakeId))
                    {
                        nextAvailableFakeId--;
                    }

                    newEventLevel.Id = nextAvailableFakeId;
                }

                foreach (var eventLevel in eventLevels)
                {
                    var e1 = eventLevel;

                    // Single throws if the referenced event is missing; e1 is the local captured
                    // by this query.
                    var assignableLevels = context.Events.Single(e => e.Id == e1.Event.Id).AssignableLevels;
                    // The valid range is bounded by the smaller limit: MaxEscalationLevels 3 and
                    // AssignableLevels 5 allow levels 0 to 2, so level 3 throws; a limit of 0
                    // rejects every level.
                    var assignableLevelsInTotal = Math.Min(maxEscalationLevels, assignableLevels);

                    if (eventLevel.Level < 0 || eventLevel.Level >= assignableLevelsInTotal)
                    {
                        throw new InvalidOperationException($"This EventLevel can only have a level between [0-{assignableLevelsInTotal - 1}], given level was: {eventLevel.Level}.");
                    }
                }

                // UserRole is included for the name comparison below.
                var assignmentRoleEntity = context.AssignmentRoles.Include(ar => ar.UserRole).Single(item => item.Id == assignmentRole.Id);
                if (!assignmentRoleEntity.Timestamp.SequenceEqual(assignmentRole.Timestamp))
                {
                    throw new UpdateConflictException(typeof(AssignmentRole), assignmentRole.Id, assignmentRole.Timestamp, assignmentRoleEntity.Timestamp);
                }

                // Range and timestamp checks come first, so a failing update leaves the stored
                // levels untouched; only positive ids are passed to DeleteEventLevel.
                foreach (var id in assignmentRoleEntity.EventLevels.Where(x => x.Id > 0).Select(x => x.Id))
                {
                    this.DeleteEventLevel(id);
                }

                if (assignmentRole.Name != assignmentRoleEntity.UserRole.Name)
                {
                    // The event ids are taken from the incoming levels, so every event the role
                    // refers to is matched.
                    var eventIds = assignmentRole.EventLevels.Select(el => el.Event.Id).ToList();

                    // Update all Event names
                    foreach (var evt in context.Events.Include(e => e.Kind).Where(e => eventIds.Contains(e.Id) && e.Kind.IconRef != Guid.Empty).ToList())
                    {
                        // Only events whose kind has a non-empty IconRef are renamed, e.g. kind
                        // "Alarm" with role "Nurse" gives "Alarm-Nurse".
                        evt.Name = evt.Kind.Name + "-" + assignmentRole.Name;
                    }
                }

                AssignmentRoleConverter.Populate(assignmentRoleEntity, assignmentRole);

                // A user role with the same name is reused, otherwise a new one is created; the
                // previous user role may be left with no assignment roles, which is the case
                // GetJustGottenUnusedUserRoles reports.
                var existingUserRole = context.UserRoles.FirstOrDefault(ur => ur.Name == assignmentRole.Name);

                if (existingUserRole == null)
                {
                    existingUserRole = new UserRole { Name = assignmentRole.Name };
                }

                assignmentRoleEntity.UserRole = existingUserRole;
                context.SaveChanges();
                // This runs after the context's only SaveChanges, so the cleared collection is not
                // written; it only empties the tracked entity, which the early return converts
                // without levels.
                assignmentRoleEntity.EventLevels.Clear();

                if (!assignmentRole.EventLevels.Any())
                {
                    return AssignmentRoleConverter.Convert(assignmentRoleEntity);
                }

                foreach (var eventLevel in assignmentRole.EventLevels)
                {
                    // Levels given negative ids above find no entity here and take the add branch.
                    var eventLevelEntity = context.EventLevels.SingleOrDefault(e => e.Id == eventLevel.Id);

                    if (eventLevelEntity != null)
                    {
                        // The role id is set on the contract before either call so the level is
                        // attached to this role.
                        eventLevel.AssignmentRoleId = assignmentRoleEntity.Id;
                        this.DoUpdateEventLevel(eventLevel);
                    }
                    else
                    {
                        eventLevel.AssignmentRoleId = assignmentRoleEntity.Id;
                        this.DoAddEventLevel(eventLevel);
                    }
                }
            }

            // A fresh context reads back the levels written by DoAddEventLevel and
            // DoUpdateEventLevel, with each event's kind.
            using (var context = new Context(this.connectionString))
            {
                return AssignmentRoleConverter.Convert(context.AssignmentRoles.Include(ar => ar.EventLevels.Select(el => el.Event.Kind)).Single(item => item.Id == assignmentRole.Id));
            }
        }
    }
}
