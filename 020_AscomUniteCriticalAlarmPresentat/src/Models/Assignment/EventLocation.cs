using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
  /// <summary>
  /// One place inside a Room, holding the events raised there and their escalation chains. Every
  /// assignment call fans out over those events, and for any location other than the room's own
  /// event location it is also recorded on the parent room.
  /// </summary>
  public class EventLocation
  {
    private List<Event> events = new List<Event>();

    public EventLocation(LocationModel location, Room parent)
    {
      Location = location;
      Parent = parent;
    }

    /// <summary>
    /// Gets the events that are associated with this location.
    /// </summary>
    /// <value>
    /// The events.
    /// </value>
    public IEnumerable<Event> Events
    {
      get { return events; }
    }

    /// <summary>
    /// Gets the location.
    /// </summary>
    /// <value>
    /// The location.
    /// </value>
    public LocationModel Location { get; private set; }

    /// <summary>
    /// Gets the parent room.
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    public Room Parent { get; private set; }

    /// <summary>
    /// Gets the kind of location.
    /// </summary>
    /// <value>
    /// The kind.
    /// </value>
    public LocationKindModel LocationKind
    {
      get { return Location.Kind; }
    }

    /// <summary>
    /// Gets a value indicating whether all events has at least one staff or team assigned, to any level.
    /// </summary>
    /// <value>
    /// <c>true</c> if all events has at least one staff or team assigned; otherwise, <c>false</c>.
    /// </value>
    public bool AllEventsAssigned
    {
      get { return !Events.Any(ev => ev.AlarmChain.IsEmpty); }
    }

    /// <summary>
    /// Gets a value indicating whether any of the events has any overrides.
    /// </summary>
    public bool HasAnyOverride
    {
      get { return Events.Any(e => e.AlarmChain.HasOverrides); }
    }

    /// <summary>
    /// Gets a value indicating whether any of the events has first assignment level as override.
    /// </summary>
    public bool FirstAssignmentIsOverride
    {
      get { return Events.Any(e => e.AlarmChain.FirstAssignmentIsOverride); }
    }

    /// <summary>
    /// Adds a new event to the events list.
    /// </summary>
    /// <param name="eventModel">The event model.</param>
    /// <returns>The wrapped event.</returns>
    public Event AddEvent(EventLiteModel eventModel)
    {
      var constructedEvent = Event.Create(eventModel);
      events.Add(constructedEvent);

      return constructedEvent;
    }

    /// <summary>
    /// Removes the event with the specified identifier from the events list.
    /// </summary>
    /// <param name="eventId">The event identifier.</param>
    public void RemoveEvent(int eventId)
    {
      var evt = events.SingleOrDefault(e => e.EventState.Id == eventId);
      if (evt != null)
      {
        events.Remove(evt);
      }
    }

    /// <summary>
    /// Determines whether this location contains event of the specified kind(alarm or warning).
    /// </summary>
    /// <param name="kind">The kind.</param>
    /// <returns>True if this location contains event of the specified kind.</returns>
    public bool ContainsEventKind(EventKindModel kind)
    {
      return Events.Any(ev => Equals(ev.EventKind, kind));
    }

    /// <summary>
    /// Assigns the specified staff or team to the event at specified level.
    /// </summary>
    /// <param name="staffOrTeamToAssign">The staff or team to assign.</param>
    /// <param name="level">The assignment level.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void Assign(object staffOrTeamToAssign, int level)
    {
      foreach (var evt in Events)
      {
        evt.AlarmChain.Assign(staffOrTeamToAssign, level);
      }

      // Do nothing at room location.
      if (this != Parent.RoomEventLocation)
      {
        Parent.AddRoomEventAssignments(staffOrTeamToAssign, level);
      }
    }

    /// <summary>
    /// Assigns the specified staff or team to the event at specified level.(Add to group)
    /// </summary>
    /// <param name="staffOrTeamToAssign">The staff or team to assign.</param>
    /// <param name="level">The assignment level.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void AssignToGroup(object staffOrTeamToAssign, int level)
    {
      foreach (var evt in Events)
      {
        evt.AlarmChain.AssignToGroup(staffOrTeamToAssign, level);
      }

      // Do nothing at room location.
      if (this != Parent.RoomEventLocation)
      {
        Parent.AddRoomEventAssignments(staffOrTeamToAssign, level);
      }
    }

    /// <summary>
    /// Assigns the override to all events matching the specified event kind.
    /// </summary>
    /// <param name="staffOrTeamToAssign">The staff or team to assign.</param>
    /// <param name="kind">The kind.</param>
    /// <param name="level">The assignment level.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void AssignOverride(object staffOrTeamToAssign, EventKindModel kind, int level)
    {
      // Filter all events that has same the same kind as specified by the kind parameter.
      var eventsWithKind = Events.Where(e => Equals(e.EventKind, kind)).ToList();
      // Override the assignment at same level for all events containing the same kind (either alarm or warning).
      if (eventsWithKind.Any())
      {
        foreach (var evt in eventsWithKind)
        {
          evt.AlarmChain.Assign(staffOrTeamToAssign, level, true);
        }
      }

      // Do nothing at room location.
      if (this != Parent.RoomEventLocation)
      {
        Parent.AddOverrideRoomEventAssignments(staffOrTeamToAssign, kind, level);
      }
    }

    /// <summary>
    /// Assigns the override to all events matching the specified event kind.(Add to group)
    /// </summary>
    /// <param name="staffOrTeamToAssign">The staff or team to assign.</param>
    /// <param name="kind">The kind.</param>
    /// <param name="level">The assignment level.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void AssignOverrideToGroup(object staffOrTeamToAssign, EventKindModel kind, int level)
    {
      // Filter all events that has same the same kind as specified by the kind parameter.
      var eventsWithKind = Events.Where(e => Equals(e.EventKind, kind)).ToList();
      // Override the assignment at same level for all events containing the same kind (either alarm or warning).
      if (eventsWithKind.Any())
      {
        foreach (var evt in eventsWithKind)
        {
          evt.AlarmChain.AssignToGroup(staffOrTeamToAssign, level, true);
        }
      }

      // Do nothing at room location.
      if (this != Parent.RoomEventLocation)
      {
        Parent.AddOverrideRoomEventAssignments(staffOrTeamToAssign, kind, level);
      }
    }

    public void AssignDirect(object staffOrTeamToAssign, int level)
    {
      foreach (var evt in Events)
      {
        evt.AlarmChain.DirectAssign(staffOrTeamToAssign, level);
      }

      // Do nothing at room location.
      if (this != Parent.RoomEventLocation)
      {
        Parent.AddRoomEventAssignments(staffOrTeamToAssign, level);
      }
    }

    public void AssignOverrideDirect(object staffOrTeamToAssign, EventKindModel kind, int level)
    {
      // Filter all events that has same the same kind as specified by the kind parameter.
      var eventsWithKind = Events.Where(e => Equals(e.EventKind, kind)).ToList();
      // Override the assignment at same level for all events containing the same kind (either alarm or warning).
      if (eventsWithKind.Any())
      {
        foreach (var evt in eventsWithKind)
        {
          evt.AlarmChain.DirectAssign(staffOrTeamToAssign, level, true);
        }
      }

      // Do nothing at room location.
      if (this != Parent.RoomEventLocation)
      {
        Parent.AddOverrideRoomEventAssignments(staffOrTeamToAssign, kind, level);
      }
    }

    public bool IsAssigned(object staffOrTeamOrGroup, int level, EventKindModel kind = null)
    {
      var expandedStaffOrTeamOrGroup = new List<WorkShiftAssignmentGuiModel>();
      var expandedStaffOrTeams = new List<WorkShiftAssignmentGuiModel>();

      // Expand group assignments.
      var group = staffOrTeamOrGroup as GroupAssignmentModel;
      if (group != null)
      {
        expandedStaffOrTeamOrGroup.AddRange(group.ExpandedAssignments);
      }

      // Expand team assignments.
      var team = staffOrTeamOrGroup as TeamGuiModel;
      if (team != null)
      {
        expandedStaffOrTeamOrGroup.AddRange(team.WorkShiftAssignments);
      }

      // Expand user assignments.
      var user = staffOrTeamOrGroup as WorkShiftAssignmentGuiModel;
      if (user != null)
      {
        expandedStaffOrTeamOrGroup.Add(user);
      }

      var allChain = Assignments(kind).ToArray();
      // A level outside the chain counts as not assigned; it does not throw.
      if (allChain.Length <= level)
      {
        return false;
      }

      var staffOrTeamInStaffingList = allChain[level];

      // Expand group assignments in staff list.
      var groupInStaffList = staffOrTeamInStaffingList as GroupAssignmentModel;
      if (groupInStaffList != null)
      {
        expandedStaffOrTeams.AddRange(groupInStaffList.ExpandedAssignments);
      }

      // Expand team assignments in staff list.
      var teamInStaffList = staffOrTeamInStaffingList as TeamGuiModel;
      if (teamInStaffList != null)
      {
        expandedStaffOrTeams.AddRange(teamInStaffList.WorkShiftAssignments);
      }

      // Expand user assignments in staff list.
      user = staffOrTeamInStaffingList as WorkShiftAssignmentGuiModel;
      if (user != null)
      {
        expandedStaffOrTeams.Add(user);
      }

      // Helper linq for structural comparison.
      return expandedStaffOrTeamOrGroup.All(expandedStaffOrTeams.Contains);
    }

    public IEnumerable<UserAssignmentLiteModel> GetUserAssignments(WorkShiftModel workShift, bool includeRoomEvents = true)
    {
      var byLevel = new List<UserAssignmentLiteModel>();

      foreach (var evt in Events)
      {
        var flat = evt.AlarmChain.GetAssignments();
        var overrides = evt.AlarmChain.GetAssignments(true);

        for (var i = 0; i < flat.Length; i++)
        {
          if (flat[i] != null)
          {
            var assignments = MakeUserAssignments(evt, i, flat, false);
            byLevel.AddRange(assignments);
          }

          // Assumes the override array is at least as long as the default array. A shorter one
          // throws here.
          if (overrides[i] != null)
          {
            var overrideAssignments = MakeUserAssignments(evt, i, overrides, true);
            byLevel.AddRange(overrideAssignments);
          }
        }
      }

      // Delegate location include request to the proper location container.
      if (includeRoomEvents && Parent.RoomEventLocation != null)
      {
        // The room's own location is queried with includeRoomEvents false, so the recursion stops
        // after one step.
        byLevel.AddRange(Parent.RoomEventLocation.GetUserAssignments(workShift, false));
      }

      return byLevel;
    }

    /// <summary>
    /// Clears all assignments from all events, normal and overrides.
    /// </summary>
    public void Clear()
    {
      foreach (var ev in Events)
      {
        ev.AlarmChain.Clear();
      }
    }

    /// <summary>
    /// Removes assignment at specified level.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <returns>
    /// True on success. False means no assignments was found at specified level.
    /// </returns>
    public bool Remove(int level)
    {
      bool anyAssignment = false;
      // Find the object to be removed...
      var staffOrTeam = Assignments(null).ElementAtOrDefault(level);
      if (staffOrTeam != null)
      {
        // Perform cosmetic removal.
        RemoveFromRoomEventAssignments(staffOrTeam, level);

        // Perform actual removal.
        foreach (var ev in Events)
        {
          if (ev.AlarmChain.Remove(level))
          {
            anyAssignment = true;
          }
        }
      }

      return anyAssignment;
    }

    /// <summary>
    /// Removes the specified staff or team assignment at specified level.
    /// </summary>
    /// <param name="staffOrTeam">The staff or team.</param>
    /// <param name="level">The level.</param>
    /// <returns>
    /// True on success.
    /// </returns>
    public bool RemoveFromGroup(object staffOrTeam, int level)
    {
      bool anyAssignment = false;
      // Removal only runs when CanAssign reports the entry could not be assigned here, which is
      // taken to mean it is already present at that level.
      if (!CanAssign(staffOrTeam, null, level))
      {
        // Perform cosmetic removal.
        RemoveFromRoomEventAssignments(staffOrTeam, level);

        // Perform actual removal.
        foreach (var ev in Events)
        {
          if (ev.AlarmChain.RemoveFromGroup(staffOrTeam, level))
          {
            anyAssignment = true;
          }
        }
      }

      return anyAssignment;
    }

    /// <summary>
    /// Removes assignment with specified event kind override at specified level.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="kind">The kind.</param>
    /// <returns>True on success.</returns>
    public bool RemoveOverride(int level, EventKindModel kind)
    {
      bool anyAssignment = false;

      // Filter all events with specified kind (alarm or warning).
      var eventsWithKind = Events.Where(e => Equals(e.EventKind, kind)).ToList();
      // Remove override at specified level.
      if (eventsWithKind.Any() && level >= 0)
      {
        // Perform actual removal.
        // Note: Operate on overrides only.
        foreach (var evt in eventsWithKind)
        {
          // A level past this event's override array gives null, and AlarmChain.Remove then
          // reports nothing removed.
          var staffOrTeamOverride = evt.AlarmChain.GetAssignments(true).ElementAtOrDefault(level);
          // Perform cosmetic removal for room events as well.
          RemoveFromRoomEventAssignments(staffOrTeamOverride, level, kind);

          if (evt.AlarmChain.Remove(level, true))
          {
            anyAssignment = true;
          }
        }
      }

      return anyAssignment;
    }

    public bool RemoveOverrideFromGroup(object staffOrTeam, int level, EventKindModel kind)
    {
      var gotAnythingToRemove = false;

      // Filter all events with specified kind (alarm or warning).
      var eventsWithKind = Events.Where(e => Equals(e.EventKind, kind)).ToList();
      // Remove override assignment at specified level.
      if (eventsWithKind.Any() && level >= 0)
      {
        // Perform cosmetic removal for room events as well.
        RemoveFromRoomEventAssignments(staffOrTeam, level, kind);

        // Perform actual removal.
        foreach (var evt in eventsWithKind)
        {
          if (evt.AlarmChain.RemoveFromGroup(staffOrTeam, level, true))
          {
            gotAnythingToRemove = true;
          }
        }
      }

      return gotAnythingToRemove;
    }

    private void RemoveFromRoomEventAssignments(object staffOrTeam, int level, EventKindModel kind = null)
    {
      // Do nothing at room location.
      if (Parent.RoomEventLocation != this)
      {
        // Note: Must not call Expand on that room model!!
        if (staffOrTeam != null)
        {
          // Each expanded assignment is removed from the room only if this is its last use there
          // at this level and kind. This keeps room entries still needed by other locations.
          foreach (var assignment in staffOrTeam.ExpandAssignments())
          {
            if (Parent.IsLastAssignmentOnRoom(assignment, level, kind))
            {
              Parent.RemoveFromRoomEventAssignments(assignment, level, kind);
            }
          }
        }
      }
    }

    public IEnumerable<AssignmentView> GetAssignments(EventKindModel kind, bool strict = false)
    {
      // Calculate room Level.
      var maxLevels = CalculateAssignableLevels(kind);
      // No assignable levels gives an empty sequence. PopulateAssignmentViews would otherwise call
      // Max on the events list, which throws when the list is empty.
      if (maxLevels > 0)
      {
        var views = AssignmentView.CreateEmptyAssignmentViews(maxLevels);
        PopulateAssignmentViews(views, kind, strict);
        return views;
      }

      return Enumerable.Empty<AssignmentView>();
    }

    /// <summary>
    /// Gets the evaluated result of one level across all Events.
    /// </summary>
    /// <param name="kind">The EventKind of which assignments should be retrieved</param>
    /// <returns>A list of objects containing either a <see cref="TeamGuiModel"/> or 
    /// a <see cref="WorkShiftAssignmentGuiModel"/>
    /// </returns>
    public IEnumerable<object> Assignments(EventKindModel kind)
    {
      var maxLevels = CalculateAssignableLevels(kind);
      // Use the kind for overrides
      if (kind == null)
      {
        // Prefers the event with the most filled levels, but First throws if no event has exactly
        // maxLevels assignable levels. Since maxLevels is the maximum over all events, at least
        // one always matches.
        return Events.Any()
                 ? Events.OrderByDescending(e => e.AlarmChain.GetAssignments().Count(a => a != null))
                         .First(e => e.AlarmChain.AssignableLevels == maxLevels).AlarmChain.GetAssignments()
                 : new object[0];
      }
      // Get the latest assignments if any override
      var ev = Events.Where(e => e.AlarmChain.AssignableLevels == maxLevels)
                     .OrderByDescending(e => e.AlarmChain.GetAssignments(true).Count(a => a != null))
                     .FirstOrDefault(e => Equals(e.EventKind, kind));
      if (ev == null)
      {
        // No event of this kind at the widest level count yields an all-null array of maxLevels
        // entries, not an empty sequence. This keeps indexing by level valid.
        return new object[maxLevels];
      }

      return ev.AlarmChain.GetAssignments(true);
    }

    public IEnumerable<object> CommonAssignments()
    {
      var maxLevels = CalculateAssignableLevels(null);
      if (Events.Any(e => !e.AlarmChain.IsEmpty && e.AlarmChain.AssignableLevels == maxLevels))
      {
        return Events.Where(e => !e.AlarmChain.IsEmpty && e.AlarmChain.AssignableLevels == maxLevels)
                     .OrderByDescending(e => e.AlarmChain.GetAssignments().Count(a => a != null))
                     .First()
                     .AlarmChain.GetAssignments();
      }

      if (Events.Any(e => !e.AlarmChain.IsEmpty && e.AlarmChain.AssignableLevels < maxLevels))
      {
        return Events.Where(e => !e.AlarmChain.IsEmpty && e.AlarmChain.AssignableLevels < maxLevels)
                     .OrderByDescending(e => e.AlarmChain.GetAssignments().Count(a => a != null))
                     .First()
                     .AlarmChain.GetAssignments();
      }

      return new object[0];
    }

    public int CalculateAssignableLevels(EventKindModel kind)
    {
      // With kind null and no events, this falls through to the kind filter. Equals(EventKind,
      // null) then matches nothing, so the result is 0.
      if (kind == null && Events.Any())
      {
        return Events.Max(e => e.AlarmChain.AssignableLevels);
      }

      var eventsWithKind = Events.Where(e => Equals(e.EventKind, kind)).ToList();
      if (eventsWithKind.Any())
      {
        // Return the biggest number of assignable levels. Force overrides even if there are no assignables, if any events with EventKindModel exist.
        return eventsWithKind.Max(e => e.AlarmChain.AssignableLevels);
      }
      return 0;
    }

    public IDictionary<int, int> CalculateAssignmentsPerUser(EventKindModel kind)
    {
      var eventsAssignments = new Dictionary<int, int>();

      var evs = kind == null ? Events : Events.Where(e => Equals(e.EventKind, kind)).ToList();
      foreach (var ev in evs)
      {
        var assignments = ev.AlarmChain.GetAssignments(kind != null);
        if (assignments.FirstOrDefault() != null)
        {
          var assToAssign = new List<object>();
          var group = assignments[0] as GroupAssignmentModel;
          if (group != null)
          {
            assToAssign.AddRange(group.Assignments);
          }
          else
          {
            assToAssign.Add(assignments[0]);
          }

          foreach (var assignment in assToAssign)
          {
            var user = assignment as WorkShiftAssignmentGuiModel;
            // A user already counted is not incremented, unlike team members below. A user that is
            // already a key falls through to the team check, and as a user it is not a team, so
            // nothing happens.
            if (user != null && !eventsAssignments.ContainsKey(user.Id))
            {
              eventsAssignments.Add(user.Id, 1);
              continue;
            }
            var team = assignment as TeamGuiModel;
            if (team != null)
            {
              foreach (var userAssignment in team.WorkShiftAssignments)
              {
                if (!eventsAssignments.ContainsKey(userAssignment.Id))
                {
                  eventsAssignments.Add(userAssignment.Id, 1);
                }
                else
                {
                  eventsAssignments[userAssignment.Id]++;
                }
              }
            }
          }
          // All events will have the same chain assigned at level 0. Exit after first found events have been processed.
          break;
        }
      }

      return eventsAssignments;
    }

    public bool CanAssign(object staffOrTeamToAssign, EventKindModel kind, int level)
    {
      if (kind == null)
      {
        // Assign to all events without an override, if any assignable levels exists.
        var events = Events.Where(e => e.AlarmChain.AssignableLevels > level).ToList();
        // Only events long enough to have this level are considered. If none are, assignment is
        // refused rather than trivially allowed.
        return events.Count > 0 && events.All(e => e.AlarmChain.CanAssign(staffOrTeamToAssign, level));
      }

      // Only the first event of the kind is checked for override eligibility; the others are not
      // consulted.
      var ev = Events.FirstOrDefault(e => Equals(e.EventKind, kind));
      return ev != null && ev.AlarmChain.CanAssignOverride(staffOrTeamToAssign, level);
    }

    public bool CanAssignToGroup(object staffOrTeamToAssign, EventKindModel kind, int level)
    {
      if (kind == null)
      {
        // Assign to all events without an override, if any assignable levels exists.
        var events = Events.Where(e => e.AlarmChain.AssignableLevels > level).ToList();
        return events.Count > 0 && events.All(e => e.AlarmChain.CanAssignToGroup(staffOrTeamToAssign, level));
      }

      var ev = Events.FirstOrDefault(e => Equals(e.EventKind, kind));
      return ev != null && ev.AlarmChain.CanAssignOverrideToGroup(staffOrTeamToAssign, level);
    }

    /// <summary>
    /// Determines whether any event chains in this location are assigned for the given level and kind.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if at least one event chain in this location have an assignment for the given level and kind; otherwise, <c>false</c>.
    /// </returns>
    public bool IsAssignedForLevel(EventKindModel kind, int level)
    {
      if (kind != null)
      {
        var ev = Events.FirstOrDefault(e => Equals(e.EventKind, kind));
        if (ev != null)
        {
          return ev.AlarmChain.IsAssignedForLevel(level);
        }
      }

      // With a kind that has no matching event, this falls back to requiring the level on every
      // event. With no events at all it is vacuously true.
      return Events.All(e => e.AlarmChain.IsAssignedForLevel(level));
    }

    /// <summary>
    /// Gets the event kinds of the underlying events that has been assigned overridden staffing.
    /// </summary>
    public IEnumerable<EventKindModel> GetEventKindsWithOverrides()
    {
      foreach (var e in Events)
      {
        if (e.AlarmChain.HasOverrides)
        {
          yield return e.EventKind;
        }
      }
    }

    #region Reset Logic

    public EventLocation Clone()
    {
      // Events are deep-cloned through Event.Clone so the snapshot is unaffected by later edits.
      // Location and Parent are shared references.
      return new EventLocation(Location, Parent)
      {
        events = new List<Event>(Events.Select(e => e.Clone()))
      };
    }

    public void Reset(EventLocation clone)
    {
      Location = clone.Location;
      events.Clear();
      // Copies the snapshot's events, so later edits leave the snapshot as it was.
      events.AddRange(clone.Events.Select(e => e.Clone()));
    }

    #endregion

    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture, "Events: {0}, Loc: {1}", Events.Count(), Location);
    }

    #region Private Methods
    private IEnumerable<UserAssignmentLiteModel> MakeUserAssignments(Event locationEvent, int level, object[] assignments, bool areOverrides)
    {
      var toEnum = new List<object>();
      var group = assignments[level] as GroupAssignmentModel;
      if (group != null)
      {
        toEnum.AddRange(group.Assignments);
      }
      else
      {
        toEnum.Add(assignments[level]);
      }

      foreach (var assignment in toEnum)
      {
        var team = assignment as TeamGuiModel;
        if (team != null && team.WorkShiftAssignments.Any())
        {
          yield return new UserAssignmentLiteModel
          {
            EventId = locationEvent.EventState.Id,
            TeamId = team.Team.Id,
            TeamKind = team.Team.Kind,
            LocationId = Location.Id,
            WorkShiftId = team.WorkShiftAssignments[0].WorkShift.Id,
            Level = level,
            IsOverride = areOverrides
          };
        }

        if (team == null)
        {
          // Any non-team entry is cast to a user, so another type throws InvalidCastException. A
          // null entry inside a group gives a NullReferenceException when its User is read.
          var user = (WorkShiftAssignmentGuiModel)assignment;
          yield return new UserAssignmentLiteModel
          {
            EventId = locationEvent.EventState.Id,
            UserId = user.User.Id,
            LocationId = Location.Id,
            DeviceAddressId = user.DeviceAddress?.Id ?? 0,
            WorkShiftId = user.WorkShift.Id,
            Level = level,
            IsOverride = areOverrides
          };
        }
      }
    }

    private void PopulateAssignmentViews(IList<AssignmentView> views, EventKindModel kind, bool strict)
    {
      // Determine the number of assignable levels for the correct configuration.
      var defaultLevels = events.Max(ev => ev.AlarmChain.AssignableLevels);
      var astaff = new object[defaultLevels];
      for (int i = 0; i < defaultLevels; i++)
      {
        // Each level takes its default entry from the first event whose chain is long enough, so
        // the events are assumed to agree at each level.
        var ev = Events.FirstOrDefault(e => e.AlarmChain.AssignableLevels > i);
        if (ev != null)
        {
          astaff[i] = ev.AlarmChain.GetAssignments()[i];
        }
      }
      // Override.
      var oaltstaff = new object[0];
      if (kind != null)
      {
        var ev = Events.FirstOrDefault(e => Equals(e.EventKind, kind));
        if (ev != null && ev.AlarmChain.HasOverrides)
        {
          oaltstaff = ev.AlarmChain.GetAssignments(true);
        }
      }

      // Prioritize_Leader. Filter duplicates in assignments. User:Team row order.
      if (kind != null && kind.AssignmentRule == EventKindAssignmentRuleEnumModel.Prioritize_Leader)
      {
        // When exactly one level is set and that entry is a single user, the default chain is
        // blanked so no default rows show for this kind.
        if (HasOneLevelWithOneUserAssigned(astaff))
          astaff = new object[defaultLevels];
        else
        {
          var astaffundup = astaff.SelectWithIndex(Tuple.Create).Where(tpl => tpl.Item1 != null).ToList();
          if (astaffundup.Any()) // Shift forward Team:User row order.
          {
            var first = astaffundup[0];
            for (int j = 1; j < astaffundup.Count; j++)
              astaffundup[j - 1] = Tuple.Create(astaffundup[j].Item1, astaffundup[j - 1].Item2);

            astaffundup[astaffundup.Count - 1] = Tuple.Create(first.Item1, astaffundup[astaffundup.Count - 1].Item2);
          }
          astaff = new object[defaultLevels];
          foreach (var obj in astaffundup) // Unsort nulls.
            astaff[obj.Item2] = obj.Item1;
        }
      }

      SetViewsFromChain(views, astaff, oaltstaff, kind, strict);
      foreach (var view in views)
        view.IsFullyAssigned = view.NumberAssigned > 0;
    }

    private bool HasOneLevelWithOneUserAssigned(object[] allChain)
    {
      if (allChain.Count(staffOrTeam => staffOrTeam != null) == 1) // Only one level is assigned.
        return allChain.First(staffOrTeam => staffOrTeam != null) is WorkShiftAssignmentGuiModel;
      return false;
    }

    private void SetViewsFromChain(IList<AssignmentView> views, object[] allChain, object[] overrideChain, EventKindModel kind, bool strict)
    {
      // Set the corresponding chain according to Kind.
      if (kind == null || (overrideChain.IsNullOrEmpty() && !strict))
      {
        for (int i = 0; i < views.Count; i++)
        {
          if (allChain[i] != null)
          {
            // Kind != null means that there are overrides for the location.
            views[i].Set(allChain[i], null, kind != null);
          }
        }

        return;
      }

      for (int i = 0; i < views.Count; i++)
      {
        if (overrideChain.Length > i && overrideChain[i] != null)
        {
          views[i].Set(overrideChain[i], kind, true);
        }
      }
    }

    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    private void ValidateUserAssignments(List<UserAssignmentLiteModel> assignments)
    {
      var flat = assignments.ToList();

      foreach (var userAssignment in assignments)
      {
      }
    }
    #endregion
  }
}
