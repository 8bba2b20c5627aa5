/*
 * Groups the event locations of one room and keeps them sorted with room-kind locations first. The
 * location whose Id equals the room's own Id is tracked as RoomEventLocation. Assignment,
 * override, removal and counting calls are passed to each EventLocation and their results are
 * merged. Most assignment and counting paths skip RoomEventLocation when other locations exist,
 * while the AddRoomEvent and RemoveFromRoomEvent methods act on it alone. GetAssignments folds the
 * per-location views into one view per level.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;
using Ascom.Unite.Presentation.Facades;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
	public class Room
	{
		private readonly List<EventLocation> eventLocations = new List<EventLocation>();

		public Room(LocationModel roomLocation)
		{
			Location = roomLocation;
			// Name is copied once here; Reset later changes Location but not Name.
			Name = roomLocation.Name;
		}

		public IEnumerable<EventLocation> EventLocations => eventLocations;

		public LocationModel Location { get; private set; }

		public bool HasAnyOverride => EventLocations.Any(x => x.HasAnyOverride);

		public bool FirstAssignmentIsOverride => EventLocations.Any(x => x.FirstAssignmentIsOverride);

		public bool HasOverrideForLevel(EventKindModel kind, int level)
		{
			// Only locations holding the kind are checked, so a room where no location has the
			// kind returns true.
			return EventLocations.Where(eloc => eloc.ContainsEventKind(kind)).All(eloc => eloc.IsAssignedForLevel(kind, level));
		}

		public string Name { get; private set; }

		public EventLocation RoomEventLocation { get; private set; }

		public IEnumerable<Event> RoomUniqueEvents
		{
			get
			{
				var subLocations = EventLocations.Where(eloc => eloc != RoomEventLocation).ToList();

				if (RoomEventLocation != null)
				{
					foreach (Event @event in RoomEventLocation.Events)
					{
						// Lazily yields only the room-level events whose kind no sub-location also
						// has. For example, room events Call and Fire, with a bed that holds Call,
						// yield just Fire.
						if (!subLocations.Any(eloc => eloc.Events.Any(e => Equals(e.EventKind, @event.EventKind))))
						{
							yield return @event;
						}
					}
				}
			}
		}

		public EventLocation AddEventLocation(LocationModel eventLocation)
		{
			var newEventLocation = new EventLocation(eventLocation, this);

			// A location with the room's own Id becomes RoomEventLocation. Adding another location
			// with that Id replaces the reference but keeps both in the list.
			if (eventLocation.Id == Location.Id)
			{
				RoomEventLocation = newEventLocation;
			}

			var sortComparer = new NaturalSortComparer();

			eventLocations.Add(newEventLocation);
			// For locations of differing kinds, a Room-kind location sorts first and any other
			// pair of kinds compares equal. Locations of the same kind compare their upper-cased
			// names with NaturalSortComparer. For example, Room against Bed gives -1, so the room
			// comes first.
			eventLocations.Sort((x, y) => x.Location.Kind != y.Location.Kind
				? x.Location.Kind != LocationKindModel.Room
					? y.Location.Kind != LocationKindModel.Room
						? 0 : 1 : -1 : sortComparer.Compare(x.Location.Name.ToUpper(), y.Location.Name.ToUpper()));

			return newEventLocation;
		}

		public void RemoveEventLocation(EventLocation eventLocation)
		{
			eventLocations.Remove(eventLocation);

			if (eventLocation == RoomEventLocation)
			{
				RoomEventLocation = null;
			}
		}

		public void Assign(object staffOrTeamToAssign, int level)
		{
			var eventLocations = this.EventLocations;

			// With several locations, the room's own location is skipped so staff land on the
			// sub-locations. With only one location, that one is used even if it is the room
			// location.
			if (EventLocations.Count() > 1)
			{
				eventLocations = EventLocations.Where(ev => ev != RoomEventLocation);
			}

			foreach (var eventLocation in eventLocations.Where(eventLocation => eventLocation.CanAssign(staffOrTeamToAssign, null, level)))
			{
				eventLocation.Assign(staffOrTeamToAssign, level);
			}
		}

		public void AssignOverride(object staffOrTeamToAssign, EventKindModel kind, int level)
		{
			foreach (var eventLocation in EventLocations)
			{
				eventLocation.AssignOverride(staffOrTeamToAssign, kind, level);
			}
		}

		public void AssignToGroup(object staffOrTeam, int level)
		{
			var eventLocations = this.EventLocations;

			if (EventLocations.Count() > 1)
			{
				eventLocations = EventLocations.Where(ev => ev != RoomEventLocation);
			}

			foreach (var eventLocation in eventLocations.Where(eventLocation => eventLocation.CanAssign(staffOrTeam, null, level)))
			{
				eventLocation.AssignToGroup(staffOrTeam, level);
			}
		}

		public void AssignOverrideToGroup(object staffOrTeamToAssign, EventKindModel kind, int level)
		{
			foreach (var eventLocation in EventLocations)
			{
				eventLocation.AssignOverrideToGroup(staffOrTeamToAssign, kind, level);
			}
		}

		public void AddRoomEventAssignments(object staffOrTeam, int level)
		{
			if (RoomEventLocation != null)
			{
				// Clone all room staff to all events    
				RoomEventLocation.AssignToGroup(staffOrTeam, level);
			}
		}

		public void AddOverrideRoomEventAssignments(object staffOrTeam, EventKindModel kind, int level)
		{
			if (RoomEventLocation != null)
			{
				// Clone all room staff to all events    
				RoomEventLocation.AssignOverrideToGroup(staffOrTeam, kind, level);
			}
		}

		public IEnumerable<UserAssignmentLiteModel> GetUserAssignments(WorkShiftModel workShift)
		{
			List<UserAssignmentLiteModel> assignments = new List<UserAssignmentLiteModel>();

			foreach (var eventLocation in EventLocations)
			{
				assignments.AddRange(eventLocation.GetUserAssignments(workShift, false));
			}

			return assignments;
		}

		public void Clear()
		{
			foreach (var eventLocation in EventLocations)
			{
				eventLocation.Clear();
			}
		}

		public bool Remove(int level)
		{
			bool removed = false;

			foreach (var eventLocation in EventLocations)
			{
				if (eventLocation.Remove(level))
				{
					removed = true;
				}
			}

			return removed;
		}

		public bool RemoveOverride(int level, EventKindModel kind)
		{
			bool removed = false;

			foreach (var eventLocation in EventLocations)
			{
				if (eventLocation.RemoveOverride(level, kind))
				{
					removed = true;
				}
			}

			return removed;
		}

		public bool RemoveFromGroup(object staffOrTeam, int level)
		{
			bool removed = false;

			foreach (var eventLocation in EventLocations)
			{
				if (eventLocation.RemoveFromGroup(staffOrTeam, level))
				{
					removed = true;
				}
			}

			return removed;
		}

		public bool RemoveOverrideFromGroup(object staffOrTeam, int level, EventKindModel kind)
		{
			bool removed = false;

			foreach (var eventLocation in EventLocations)
			{
				if (eventLocation.RemoveOverrideFromGroup(staffOrTeam, level, kind))
				{
					removed = true;
				}
			}

			return removed;
		}

		public void RemoveFromRoomEventAssignments(object staffOrTeamOrGroup, int level, EventKindModel kind = null)
		{
			if (RoomEventLocation != null)
			{
				List<object> toRemove = new List<object>();

				// A group is expanded to its team members and direct staff so that each person is
				// removed individually. A non-null kind selects the override removal.
				if (staffOrTeamOrGroup is GroupAssignmentModel group)
				{
					toRemove.AddRange(group.ExpandedAssignments);
				}
				else
				{
					toRemove.Add(staffOrTeamOrGroup);
				}

				foreach (object person in toRemove)
				{
					if (kind != null)
					{
						RoomEventLocation.RemoveOverrideFromGroup(person, level, kind);
					}
					else
					{
						RoomEventLocation.RemoveFromGroup(person, level);
					}
				}
			}
		}

		public bool IsLastAssignmentOnRoom(object staffOrTeam, int level, EventKindModel kind = null)
		{
			// True only when exactly one location other than RoomEventLocation has the assignment;
			// zero, or two or more, give false.
			return EventLocations.Where(eloc => eloc != RoomEventLocation).Count(eloc => eloc.IsAssigned(staffOrTeam, level, kind)) == 1;
		}

		public IEnumerable<AssignmentView> GetAssignments(EventKindModel kind, bool bedMode = false)
		{
			// Enumerable.Max throws when the room has no event locations, so at least one location
			// is required.
			int levels = CalculateAssignableLevels(kind);
			IList<AssignmentView> assignmentViews = AssignmentView.CreateEmptyAssignmentViews(levels);

			// Exclude room event locations
			List<EventLocation> filteredEventLocations = EventLocations.Where(ev => ev.Location.Id != Location.Id).ToList();

			AssignmentView[][] assignmentsPerEvent = null;

			void SetEventLocationAssignmentViews()
			{
				assignmentsPerEvent = filteredEventLocations.Select(eloc => eloc.GetAssignments(kind, false).ToArray()).ToArray();
			}

			void SetRoomEventLocationAssignmentViews()
			{
				if (RoomEventLocation != null)
				{
					assignmentsPerEvent = new[] { RoomEventLocation.GetAssignments(kind, false).ToArray() };
				}
			}

			// Sub-locations are used when kind is null, or when they have the kind but
			// RoomEventLocation lacks it. If RoomEventLocation has the kind, or no sub-location
			// matches, only RoomEventLocation's views are used.
			if (filteredEventLocations.Any(eloc => kind == null || eloc.ContainsEventKind(kind)))
			{
				if (kind == null)
				{
					SetEventLocationAssignmentViews();
				}
				else
				{
					if (RoomEventLocation != null && RoomEventLocation.ContainsEventKind(kind))
					{
						SetRoomEventLocationAssignmentViews();
					}
					else
					{
						SetEventLocationAssignmentViews();
					}
				}
			}
			else
			{
				SetRoomEventLocationAssignmentViews();
			}

			if (assignmentsPerEvent != null)
			{
				for (int i = 0; i < levels; i++)
				{
					// Only locations with more than i levels contribute to level i.
					AssignmentView[][] viewsWithDesiredLevel = assignmentsPerEvent.Where(view => view.Length > i).ToArray();

					// A level is fully assigned only if every contributing view has someone
					// assigned and is full. With no contributing views, All returns true.
					assignmentViews[i].IsFullyAssigned = viewsWithDesiredLevel.All(vs => vs[i].NumberAssigned > 0 && vs[i].IsFullyAssigned);
					assignmentViews[i].IsOverrideView = kind != null;
					assignmentViews[i].EventKind = viewsWithDesiredLevel.Any(vs => Equals(vs[i].EventKind, kind)) ? kind : null;

					object[] staff = viewsWithDesiredLevel.SelectMany(vs => vs[i].AssignedStaff).ToArray();

					// Staff from all contributing views are merged into this level's view through
					// AddIfNotExists.
					assignmentViews[i].AddIfNotExists(staff);
				}
			}

			return assignmentViews;
		}

		public int CalculateAssignableLevels(EventKindModel kind)
		{
			// The room offers as many levels as its deepest event location; for example, locations
			// with 2 and 3 levels give 3.
			return EventLocations.Max(eventLocation => eventLocation.CalculateAssignableLevels(kind));
		}

		public IDictionary<int, int> CalculateAssignmentsPerUser(EventKindModel kind)
		{
			Dictionary<int, int> assignmentCount = new Dictionary<int, int>();

			var locations = this.EventLocations;

			if (EventLocations.Count() > 1)
			{
				// Exclude room event locations
				locations = EventLocations.Where(ev => ev != RoomEventLocation);
			}

			// Counts per key are summed across locations; for example, {5:1} and {5:2, 7:1} give
			// {5:3, 7:1}.
			foreach (var eventLocation in locations)
			{
				var eventLocationCounts = eventLocation.CalculateAssignmentsPerUser(kind);

				foreach (var kvp in eventLocationCounts)
				{
					if (assignmentCount.ContainsKey(kvp.Key))
						assignmentCount[kvp.Key] += kvp.Value;
					else
						assignmentCount.Add(kvp.Key, kvp.Value);
				}
			}

			return assignmentCount;
		}

		public Room Clone()
		{
			// Each event location is cloned through its own Clone into the new room's list,
			// keeping the same order.
			var room = new Room(Location);
			// Beware this won't set RoomEventLocation in the clone
			room.eventLocations.AddRange(EventLocations.Select(eventLocation => eventLocation.Clone()));
			return room;
		}

		public IEnumerable<EventKindModel> GetEventKindsWithOverrides()
		{
			// Kinds are de-duplicated by Id, so kinds from different locations that share an Id
			// appear once.
			return EventLocations.SelectMany(eloc => eloc.GetEventKindsWithOverrides()).Distinct(Equality.WithId<EventKindModel, Guid>(kind => kind.Id));
		}

		public void Reset(Room clone)
		{
			Location = clone.Location;

			// Locations are paired by position, so the clone must have at least as many locations,
			// in the same order, as Clone produces.
			for (var i = 0; i < this.eventLocations.Count; i++)
			{
				this.eventLocations[i].Reset(clone.eventLocations[i]);
			}
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Event locations: {0}, loc: {1}", EventLocations.Count(), Location);
		}

		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		private void ValidateUserAssignments(List<UserAssignmentLiteModel> assignments)
		{
			var list = assignments.ToList();
			foreach(var user in assignments)
			{

			}
		}
	}
}
