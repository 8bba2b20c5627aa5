/*
 * Holds a set of rooms and sends each assignment operation on to them. Rooms are kept sorted by
 * location kind and name as they are added, and each room holds event locations with their events.
 * Assign, remove and clear calls are forwarded to every room, while the Get and Calculate methods
 * merge the per-room results into totals or per-level views. SetUserAssignments rebuilds the state
 * from flat assignment records: it clears all rooms, merges the records per event, level, override
 * flag and location, and matches them to staff or teams. It then writes them into the matching
 * events' alarm chains, and Clone and Reset snapshot and restore the rooms by position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
   
    public class StaffAssignments
    {
        /// <summary>
        /// The sorted backing list for Rooms, replaced wholesale only by Clone.
        /// </summary>
        private List<Room> rooms = new List<Room>();

        public static StaffAssignments Create()
        {
            return new StaffAssignments();
        }
        #region Properties
        public IEnumerable<Room> Rooms
        {
            get { return rooms; }
        }
        #endregion
        /// <summary>
        /// Wraps the location in a new Room, then re-sorts the whole list so the order holds after
        /// every add. Locations of kind Room sort first, then Bed, then Unit, and any other kind
        /// last. For example, a Bed and a Unit compare as -1, so the bed comes first. Two kinds
        /// that are none of these compare as 0. Rooms of the same kind are ordered by
        /// NaturalSortComparer on their upper-cased names, so letter case has no effect on the
        /// order.
        /// </summary>
        public Room AddRoom(LocationModel room)
        {
            var newRoom = new Room(room);
            var comparer = new NaturalSortComparer();
            rooms.Add(newRoom);
            rooms.Sort(Comparison.With<Room>(
                           (x, y) =>
                           x.Location.Kind != y.Location.Kind
                               ? (x.Location.Kind == LocationKindModel.Room ? -1 : y.Location.Kind == LocationKindModel.Room ? 1 : x.Location.Kind == LocationKindModel.Bed ? -1 : y.Location.Kind == LocationKindModel.Bed ? 1 : x.Location.Kind == LocationKindModel.Unit ? -1 : y.Location.Kind == LocationKindModel.Unit ? 1 : 0)
                               : comparer.Compare(x.Name.ToUpper(), y.Name.ToUpper())));
            return newRoom;
        }
        public void PruneEmptyRooms()
        {
            // Loops over a copy because rooms.Remove inside the loop would change the list being
            // enumerated.
            var roomCopy = new List<Room>(rooms);
            foreach (var room in @roomCopy)
            {
                // Takes a snapshot of the event locations so that RemoveEventLocation can change
                // the room while this loop runs.
                var locations = room.EventLocations.ToList();
                if (locations.Any())
                {
                    foreach (EventLocation location in locations)
                    {
                        if (!@location.Events.Any())
                        {
                            room.RemoveEventLocation(location);
                        }
                    }
                }
                // A room is dropped once none of its event locations are left, including a room
                // that had none to begin with.
                if (!room.EventLocations.Any())
                {
                    rooms.Remove(room);
                }
            }
        }
        public void RemoveEvent(int eventId)
        {
            // Tries the removal in every event location of every room, so an event shown in
            // several locations leaves all of them.
            foreach (EventLocation eventLocation in Rooms.SelectMany(room => room.EventLocations))
            {
                eventLocation.RemoveEvent(eventId);
            }
        }
        /// <summary>
        /// The staff member or team and the level are passed unchanged to each room; nothing
        /// happens when there are no rooms.
        /// </summary>
        public void Assign(object staffOrTeamToAssign, int level)
        {
            foreach (var room in Rooms)
            {
                room.Assign(staffOrTeamToAssign, level);
            }
        }
        public void AssignOverride(object staffOrTeamToAssign, EventKindModel kind, int level)
        {
            foreach (var room in Rooms)
            {
                room.AssignOverride(staffOrTeamToAssign, kind, level);
            }
        }
        public void AssignToGroup(object staffOrTeamToAssign, int level)
        {
            foreach (var room in Rooms)
            {
                room.AssignToGroup(staffOrTeamToAssign, level);
            }
        }
        public void AssignOverrideToGroup(object staffOrTeamToAssign, EventKindModel kind, int level)
        {
            foreach (var room in Rooms)
            {
                room.AssignOverrideToGroup(staffOrTeamToAssign, kind, level);
            }
        }
        public void Clear()
        {
            foreach (var room in Rooms)
            {
                room.Clear();
            }
        }
        public bool Remove(int level)
        {
            var hasRemoved = false;
            // Calls every room rather than stopping at the first true, so each room removes the
            // level; the result is true if any room reported a removal.
            foreach (Room room in Rooms)
            {
                if (room.Remove(level))
                {
                    hasRemoved = true;
                }
            }
            return hasRemoved;
        }

        /// <summary>
        /// Same pattern as Remove, limited to the override for the given event kind.
        /// </summary>
        public bool RemoveOverride(int level, EventKindModel kind)
        {
            var hasRemoved = false;
            foreach (Room room in Rooms)
            {
                if (room.RemoveOverride(level, kind))
                {
                    hasRemoved = true;
                }
            }
            return hasRemoved;
        }

        /// <summary>
        /// Visits every room and reports whether at least one of them removed the staff member or
        /// team from its group at that level.
        /// </summary>
        public bool RemoveFromGroup(object staffOrTeamToRemove, int level)
        {
            bool hasRemovedStaff = false;
            foreach (Room room in Rooms)
            {
                if (room.RemoveFromGroup(staffOrTeamToRemove, level))
                {
                    hasRemovedStaff = true;
                }
            }
            return hasRemovedStaff;
        }
        public bool RemoveOverrideFromGroup(object staffOrTeam, int level, EventKindModel kind)
        {
            bool hasRemovedStaff = false;
            foreach (Room room in Rooms)
            {
                if (room.RemoveOverrideFromGroup(staffOrTeam, level, kind))
                {
                    hasRemovedStaff = true;
                }
            }
            return hasRemovedStaff;
        }

        /// <summary>
        /// Concatenates the records of all rooms for the work shift in room order, without merging
        /// duplicates.
        /// </summary>
        public IEnumerable<UserAssignmentLiteModel> GetUserAssignments(WorkShiftModel workShift)
        {
            var assignments = new List<UserAssignmentLiteModel>();
            foreach (var room in Rooms)
            {
                assignments.AddRange(room.GetUserAssignments(workShift));
            }
            return assignments;
        }

        /// <summary>
        /// Builds one merged view per level. The number of levels is the highest any room reports
        /// for the kind. A room contributes to level i only if its own array has more than i
        /// entries. For example, with room arrays of lengths 3 and 1, level 0 merges both rooms
        /// while levels 1 and 2 use only the first. A level is fully assigned only when every
        /// contributing room has someone assigned there and is fully assigned; if no room reaches
        /// that level, All on an empty set gives true.
        /// </summary>
        public IEnumerable<AssignmentView> GetAssignments(EventKindModel kind, bool bedMode = false)
        {
            int maxNumberOfAssignments = CalculateAssignableLevels(kind);
            var assignmentViews = AssignmentView.CreateEmptyAssignmentViews(maxNumberOfAssignments);

            AssignmentView[][] roomViews = (from room in Rooms select room.GetAssignments(kind, bedMode).ToArray()).ToArray();
            for (int i = 0; i < maxNumberOfAssignments; i++)
            {
                AssignmentView[][] roomViewsWithAssignment = (from view in roomViews
                                                              where view.Length > i
                                                              select view).ToArray();
                assignmentViews[i].IsFullyAssigned = roomViewsWithAssignment.All(vs => vs[i].NumberAssigned > 0 && vs[i].IsFullyAssigned);
                // A non-null kind marks the views as override views.
                assignmentViews[i].IsOverrideView = kind != null;
                assignmentViews[i].EventKind = roomViewsWithAssignment.Any(vs => (vs[i].EventKind != null && vs[i].EventKind.Equals(kind))) ? kind : null; //only set the eventkind if there is a match and this is the overridearea. Without exact match the l1 assign will look like an override :/
                // The staff from all contributing rooms is collected, and AddIfNotExists keeps
                // each one only once in the merged view.
                var distinctStaff = roomViewsWithAssignment.SelectMany(vs => vs[i].AssignedStaff).ToArray();
                assignmentViews[i].AddIfNotExists(distinctStaff);
            }
            return assignmentViews;
        }

        /// <summary>
        /// Merges flat assignment records into UserAssignment objects keyed by event id, level,
        /// override flag and location id. Several records with the same key end up as a group on
        /// one object.
        /// </summary>
        private List<UserAssignment> MatchUserAssignmentsAndWorkshiftAssignmentsAndTeams(IEnumerable<UserAssignmentLiteModel> assignments,
                                                                                         IEnumerable<WorkShiftAssignmentGuiModel> staff,
                                                                                         IEnumerable<TeamGuiModel> teams)
        {
            var userAssignments = assignments.ToList();
            var staffMembers = staff.ToList();
            var teamList = teams.ToList();
            var bedAssignments = new List<UserAssignment>();
            foreach (var userAssignmentModel in userAssignments)
            {
                var bedAssignment = bedAssignments.FirstOrDefault(ua => ua.Event.Id == userAssignmentModel.EventId && ua.Level == userAssignmentModel.Level && ua.IsOverride == userAssignmentModel.IsOverride && ua.Location.Id == userAssignmentModel.LocationId);
                // A new entry carries only ids, and the event kind is built from the record's
                // EventKind value.
                var bedAssignementToAddAssignment = bedAssignment ?? new UserAssignment
                {
                    Event = new EventModel { Id = userAssignmentModel.EventId, Kind = new EventKindModel { Id = userAssignmentModel.EventKind } },
                    Level = userAssignmentModel.Level,
                    IsOverride = userAssignmentModel.IsOverride,
                    Location = new LocationModel { Id = userAssignmentModel.LocationId }
                };
                if (bedAssignment == null)
                {
                    bedAssignments.Add(bedAssignementToAddAssignment);
                }
                // Work-shift staff is looked up by device address first and by user id second. A
                // record that matches neither is left out of the assignment.
                if (userAssignmentModel.TeamKind == TeamKind.WorkShift)
                {
                    var staffModel = staffMembers.FirstOrDefault(u => u.DeviceAddress?.Id == userAssignmentModel.DeviceAddressId)
                                     ?? staffMembers.FirstOrDefault(u => u.User.Id == userAssignmentModel.UserId);
                    if (staffModel != null)
                    {
                        bedAssignementToAddAssignment.Assign(staffModel);
                    }
                }
                else
                {
                    // A team missing from the current team list is still assigned through a
                    // placeholder built from the record's team id and kind.
                    var teamModel = teamList.FirstOrDefault(t => t.Team.Id == userAssignmentModel.TeamId);
                    if (teamModel != null)
                    {
                        bedAssignementToAddAssignment.Assign(teamModel);
                    }
                    else
                    {
                        bedAssignementToAddAssignment.Assign(new TeamGuiModel(new TeamModel { Id = userAssignmentModel.TeamId, Kind = userAssignmentModel.TeamKind }));
                    }
                }
            }
            return bedAssignments;
        }
        public IEnumerable<EventKindModel> GetDistinctEventKinds()
        {
            // Deduplicates event kinds by Id across all events in all event locations.
            return Rooms.SelectMany(room => room.EventLocations).SelectMany(bed => bed.Events).Select(e => e.EventKind)
                .Distinct(Equality.With<EventKindModel>((x, y) => x.Id == y.Id)).ToList();
        }
        public IEnumerable<Event> GetDistinctEvents()
        {
            // Deduplicates by EventState.Id, so an event shown in several locations is returned
            // once.
            return Rooms.SelectMany(room => room.EventLocations).SelectMany(bed => bed.Events)
                .Distinct(Equality.WithId<Event, int>(e => e.EventState.Id)).ToList();
        }
        public IEnumerable<EventKindModel> GetEventKindsWithOverrides()
        {
            // Merges each room's override kinds and keeps one per kind Id.
            return Rooms.SelectMany(room => room.GetEventKindsWithOverrides()).Distinct(Equality.WithId<EventKindModel, Guid>(kind => kind.Id));
        }
        /// <summary>
        /// Runs lazily through yield, so the rooms are checked when the result is enumerated. A
        /// kind is returned only if every room has an override for it at level 0. With no rooms
        /// there are no kinds, so the result is empty.
        /// </summary>
        public IEnumerable<EventKindModel> GetFullyAssignedEventKinds()
        {
            List<EventKindModel> eventKindList = GetDistinctEventKinds().ToList();
            foreach (var kind in eventKindList)
            {
                if (Rooms.All(room => room.HasOverrideForLevel(kind, 0)))
                {
                    yield return kind;
                }
            }
        }
        public int CalculateAssignableLevels(EventKindModel kind)
        {
            // Returns 0 for no rooms, since Max on an empty sequence would throw.
            return Rooms.Any() ? Rooms.Max(r => r.CalculateAssignableLevels(kind)) : 0;
        }
        /// <summary>
        /// Counts bed-level locations that still have unassigned events. A room's own location is
        /// counted only when it is the room's sole event location. For example, a room with its own
        /// location plus two beds contributes at most 2, while a room with only its own location
        /// contributes at most 1.
        /// </summary>
        public int CalculateEmptyLocations()
        {
            return Rooms.SelectMany(room => room.EventLocations).Where(ev => ev.Parent.EventLocations.Count() == 1 || !(ev.Parent.Location.Id == ev.Location.Id)).Count(bed => !bed.AllEventsAssigned);
        }
        /// <summary>
        /// Uses the same filter as CalculateEmptyLocations, but counts all such locations, whether
        /// or not their events are assigned.
        /// </summary>
        public int CalculateNumberOfEventLocations()
        {
            return Rooms.SelectMany(room => room.EventLocations).Count(loc => loc.Parent.EventLocations.Count() == 1 || !(loc.Location.Id == loc.Parent.Location.Id));
        }
        /// <summary>
        /// Sums the per-room counts by key, so a user assigned in two rooms with 2 and 3
        /// assignments gets 5.
        /// </summary>
        public IDictionary<int, int> CalculateAssignmentsPerUser(EventKindModel kind)
        {
            var assignments = new Dictionary<int, int>();
            foreach (Room room in Rooms)
            {
                foreach (var keyValuePair in room.CalculateAssignmentsPerUser(kind))
                {
                    if (assignments.ContainsKey(keyValuePair.Key))
                    {
                        assignments[keyValuePair.Key] += keyValuePair.Value;
                    }
                    else
                    {
                        assignments.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }
            return assignments;
        }
        /// <summary>
        /// Copies each room through Room.Clone into a new list, so changes to the rooms of one
        /// instance do not affect the other.
        /// </summary>
        public StaffAssignments Clone()
        {
            StaffAssignments clone = Create();
            clone.rooms = new List<Room>(rooms.Select(room => room.Clone()));
            return clone;
        }
        /// <summary>
        /// Pairs rooms by index, so the snapshot must still have at least as many rooms, in the
        /// same order. Otherwise the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public void Reset(StaffAssignments clone)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                rooms[i].Reset(clone.rooms[i]);
            }
        }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Rooms: {0}, empty beds: {1}, assigned kinds: {2}", Rooms.Count(), CalculateEmptyLocations(), GetFullyAssignedEventKinds().ToString(kind => kind.Name));
        }
        #region Staff Assignment Helper Functions
        /// <summary>
        /// Clear runs first so that only the given records remain afterwards. Each merged
        /// assignment is applied to the event, in the matching location, whose EventState.Id equals
        /// the record's event id. Records with no such event are skipped.
        /// </summary>
        public void SetUserAssignments(IEnumerable<UserAssignmentLiteModel> assignments, IEnumerable<WorkShiftAssignmentGuiModel> currentStaff, IEnumerable<TeamGuiModel> currentTeams)
        {
            Clear();
            var bedAssignments = MatchUserAssignmentsAndWorkshiftAssignmentsAndTeams(assignments, currentStaff, currentTeams);
            foreach (var eventLocation in Rooms.SelectMany(room => room.EventLocations))
            {
                foreach (var bedAssignment in bedAssignments.Where(assignment => assignment.Location.Id == eventLocation.Location.Id))
                {
                    var ev = eventLocation.Events.FirstOrDefault(e => e.EventState.Id == bedAssignment.Event.Id);
                    if (ev != null)
                    {
                        if (bedAssignment.IsGroup)
                        {
                            // For a group, each member is added to the alarm chain's group at that
                            // level.
                            foreach (var assignment in bedAssignment.Group.Assignments)
                            {
                                ev.AlarmChain.DirectAssignToGroup(assignment, bedAssignment.Level, bedAssignment.IsOverride);
                            }
                            continue;
                        }
                        else
                        {
                            // A single assignee is either the team or the staff member; a null one
                            // is not written.
                            object assignment = bedAssignment.IsTeam ? (object)bedAssignment.Team : bedAssignment.Staff;
                            if (assignment != null)
                            {
                                ev.AlarmChain.DirectAssign(assignment, bedAssignment.Level, bedAssignment.IsOverride);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        [Conditional("DEBUG")]
        public void ValidateAssignments()
        {
            foreach (var room in Rooms)
            {
                var normalEventLocations = room.EventLocations.Where(eloc => eloc!=room.RoomEventLocation).ToList(); 

                foreach (var eloc in normalEventLocations)
                {
                    var events = eloc.Events.ToList();
                    var l1 = events.ToList();
                }

                if (room.RoomEventLocation != null)
                {
                    var events = room.RoomEventLocation.Events.ToList();
                    var l1 = events.ToList();

                    var overridables =
                        room.RoomEventLocation.Events.ToList().Select(e => e.EventKind).Distinct().ToList();
                    foreach (var eloc in normalEventLocations)
                    {
                        var  assignments = eloc.GetAssignments(null).ToList();
                        for (int i = 0; i < assignments.Count(); i++)
                        {
                            foreach (var staff in assignments[i].ExpandedAssignments)
                            {

                            }
                        }
                        foreach (var overridable in overridables)
                        {
                           assignments = eloc.GetAssignments(overridable).ToList();
                            var roomAssignments = room.RoomEventLocation.GetAssignments(overridable).ToList();

                            for (int i = 0; i < assignments.Count(); i++)
                            {
                                foreach (var staff in assignments[i].ExpandedAssignments)
                                {

                                }
                            }
                        }
                    }
                }
            }
        }
        #region private
        private bool IsRoomLocationInNonEmptyRoom(int locationId)
        {
            var forLocation = Rooms.FirstOrDefault(r => r.Location.Id == locationId);
            if (forLocation != null && forLocation.EventLocations.Count() > 1)
            {
                return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Collects every assignee for one event, level, override flag and location while records
        /// are being merged.
        /// </summary>
        private class UserAssignment
        {
            public LocationModel Location { get; set; }
            public EventModel Event { get; set; }
            public int Level { get; set; }
            public bool IsOverride { get; set; }
            public WorkShiftAssignmentGuiModel Staff { get; set; }
            public TeamGuiModel Team { get; set; }
            public GroupAssignmentModel Group { get; set; }

            public bool IsTeam
            {
                get { return Team != null; }
            }

            public bool IsGroup
            {
                get { return Group != null; }
            }

            /// <summary>
            /// The first assignee becomes Staff if it is a work-shift staff member, and anything
            /// else is cast to TeamGuiModel. A second, different assignee turns the entry into a
            /// group holding both and clears the single field. After that, assignees are added to
            /// the group only if it does not already contain them. Passing the same team or staff
            /// object again leaves the entry unchanged.
            /// </summary>
            public void Assign(object assignment)
            {
                if (Staff == null && Team == null && Group == null)
                {
                    var staffMember = assignment as WorkShiftAssignmentGuiModel;
                    if (staffMember != null)
                        Staff = staffMember;
                    else
                        Team = (TeamGuiModel)assignment;
                }
                else if (IsGroup)
                {
                    if (!Group.ContainsStaff(assignment as WorkShiftAssignmentGuiModel) && !Group.Assignments.Contains(assignment))
                        Group.Add(assignment);
                }
                else if (IsTeam)
                {
                    if (Team != assignment)
                    {
                        Group = new GroupAssignmentModel();
                        Group.Add(Team);
                        Group.Add(assignment);
                        Team = null;
                    }
                }
                else if (Staff != assignment)
                {
                    Group = new GroupAssignmentModel();
                    Group.Add(Staff);
                    Group.Add(assignment);
                    Staff = null;
                }
            }

            public override string ToString()
            {
                return $"Level: {Level}, IsOverride: {IsOverride}, IsTeam: {IsTeam}, IsGroup: {IsGroup}, Event: {Event.Id}, Location: {Location.Id}, Staff: {(Staff != null ? Staff.ToString() : string.Empty)}";
            }
        }
    }

}
