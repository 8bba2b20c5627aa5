/*
 * Presents one room of a unit's location tree for alarm assignment. It wraps a Room, builds a
 * child EventLocationModel for each of the room's other event locations, and keeps an alarm chain,
 * an override list and a patient list in step with the current event kind. Assign and remove
 * requests change the Room first, then save the work shift's user assignments through
 * UserAssignmentFacade, and either restore a cloned copy on failure or refresh. Change notices
 * flow through UpdateViewState: children call it, and it reports to the parent's handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  public class RoomModel : BindableBase, IAssignmentTarget
  {
    #region Constructors

    /// <summary>
    /// Children are built from room.EventLocations, skipping the entry whose location id equals the
    /// room's own, and each child gets UpdateViewState as its change callback. UpdateIsHidden runs
    /// last because it reads EventLocations, room and the event kind set above.
    /// </summary>
    public RoomModel(Room room, Action<LocationTreeChangeKind> changedHandler, bool showEventLocations, EventKindModel kind, WorkShiftModel workShift, int pixelWidth, UnitGuiModel unitModel)
    {
      EventLocations = new ObservableCollection<EventLocationModel>();
      EventLocations.AddRange(room.EventLocations.Where(loc => loc.Location.Id != room.Location.Id).Select(loc => new EventLocationModel(loc, UpdateViewState, kind, workShift, this)));
      this.room = room;
      this.showEventLocations = showEventLocations;
      this.changedHandler = changedHandler;
      this.pixelWidth = pixelWidth;
      UnitModel = unitModel;
      currentWorkShift = workShift;
      name = room.Name;
      currentEventKind = kind;
      alarmChain = new AlarmChainModel(room.GetAssignments(kind), this);
      Overrides = new ObservableCollection<AssignmentModel>();
      patientsOnRoom = new List<PatientDemographicsGuiModel>();
      Patients = new ObservableCollection<PatientDemographicsGuiModel>();
      UpdateIsHidden();
    }


    #endregion

    #region Properties (as in PROPERTIES)

    public UnitGuiModel UnitModel { get; private set; }

    public bool ShowEventLocations
    {
      get
      {
        return showEventLocations;
      }
      set
      {
        if (showEventLocations != value)
        {
          showEventLocations = value;
          OnPropertyChanged(nameof(ShowEventLocations));
          // ShowOverrideTooltipIcon depends on showEventLocations, so both changes are announced.
          OnPropertyChanged(nameof(ShowOverrideTooltipIcon));
        }
      }
    }


    public Room Room
    {
      get
      {
        return room;
      }
    }


    public ObservableCollection<EventLocationModel> EventLocations { get; private set; }


    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        if (name != value)
        {
          name = value;
          OnPropertyChanged(nameof(Name));
        }
      }
    }


    public int PixelWidth
    {
      get
      {
        return pixelWidth;
      }
      set
      {
        if (pixelWidth != value)
        {
          pixelWidth = value;
          OnPropertyChanged(() => PixelWidth);
        }
      }
    }


    public string TypeName
    {
      get
      {
        if (Room.Location == null)
        {
          return string.Empty;
        }
        return Room.Location.Kind.ToString();
      }
    }


    public bool IsRoom
    {
      get
      {
        if (Room.Location == null)
        {
          return false;
        }
        return Room.Location.Kind == LocationKindModel.Room;
      }
    }


    public bool IsCorridor
    {
      get
      {
        if (Room.Location == null)
        {
          return false;
        }
        return Room.Location.Kind == LocationKindModel.Corridor;
      }
    }


    public bool HasAnyOverride
    {
      get
      {
        return room.HasAnyOverride;
      }
    }


    public bool ShowOverrideTooltipIcon
    {
      get
      {
        // The override tooltip shows only in the general view (no event kind), when the room has
        // some override and child event locations are not listed.
        return (CurrentEventKind == null) && room.HasAnyOverride && !showEventLocations;
      }
    }


    public bool ShowAssignmentMismatchWarningIcon
    {
      get
      {
        return showAssignmentMismatchWarningIcon;
      }

      set
      {
        // Unlike the other setters, this raises a change notice even when the value is unchanged.
        showAssignmentMismatchWarningIcon =  value;
        OnPropertyChanged(() => ShowAssignmentMismatchWarningIcon);
      }
    }


    public bool IsNotEmpty
    {
      get
      {
        // With no event kind, every event location must report all events assigned; a room with no
        // event locations yields true, because All over nothing is true.
        if (CurrentEventKind == null)
        {
          return Room.EventLocations.All(eloc => eloc.AllEventsAssigned);
        }

        // For a kind, only event locations that contain it are checked, and each of their events
        // of that kind needs an alarm chain for which Empty(0) is false.
        return Room.EventLocations.Where(eloc => eloc.ContainsEventKind(CurrentEventKind)).All(eloc => eloc.Events.Where(e => Equals(e.EventKind, CurrentEventKind)).All(e => !e.AlarmChain.Empty(0)));
      }
    }


    public bool IsHidden
    {
      get
      {
        return isHidden;
      }
      set
      {
        if (isHidden != value)
        {
          isHidden = value;
          OnPropertyChanged(() => IsHidden);
        }
      }
    }


    public EventKindModel CurrentEventKind
    {
      get
      {
        return currentEventKind;
      }
    }


    public AlarmChainModel AlarmChain
    {
      get
      {
        return alarmChain;
      }
      set
      {
        if (alarmChain != value)
        {
          alarmChain = value;
          OnPropertyChanged(nameof(AlarmChain));
        }
      }
    }


    public ObservableCollection<AssignmentModel> Overrides { get; private set; }


    public ObservableCollection<PatientDemographicsGuiModel> Patients { get; private set; }

    #endregion

    #region Methods (as in METHODS)

    public void UpdateAlarmChain()
    {
      // Resetting the existing chain keeps the same AlarmChainModel object that the view is bound
      // to; a new one is created only when none exists.
      var alarmChain = room.GetAssignments(currentEventKind);

      if (AlarmChain != null)
      {
        AlarmChain.Reset(alarmChain);
      }
      else
      {
        AlarmChain = new AlarmChainModel(alarmChain, this);
      }

      // These derived values read room state that the new assignments may have changed, so
      // bindings are told to read them again.
      OnPropertyChanged(nameof(HasAnyOverride));
      OnPropertyChanged(nameof(IsNotEmpty));
      OnPropertyChanged(nameof(ShowOverrideTooltipIcon));
      // Patients is rebuilt here, so values stored by SetPatientInformation or changed on children
      // appear only after this call.
      ResetPatients();
      // Overrides is rebuilt only in the general view while the tooltip icon shows; otherwise it
      // keeps its previous contents.
      if ((currentEventKind == null) && ShowOverrideTooltipIcon)
      {
        ResetEventOverrides();
      }
    }


    public void UpdateIsHidden()
    {
      if (CurrentEventKind == null)
      {
        if (ShowEventLocations)
        {
          // Hidden when every child is the room's own event location, which includes the case of
          // no children at all.
          IsHidden = !EventLocations.Any(eloc => eloc.EventLocation != Room.RoomEventLocation);
        }
        else
        {
          // In the general view, when event locations are not listed, the room is always visible.
          IsHidden = false;
        }
      }
      else
      {
        // This is also true when there are no other children, because All over nothing is true.
        var otherEventLocationsHidden = EventLocations.Where(loc => loc.EventLocation != Room.RoomEventLocation).All(loc => loc.IsHidden);
        if (ShowEventLocations)
        {
          IsHidden = otherEventLocationsHidden;
        }
        else
        {
          // When event locations are not listed, the room stays visible if its own event location
          // has the current kind; a missing own event location counts as not having it.
          IsHidden = otherEventLocationsHidden && !(Room.RoomEventLocation?.ContainsEventKind(CurrentEventKind) ?? false);
        }
      }
    }


    public void Assign(object staff, int level)
    {
      DoAssign(staff, level, false);
    }


    public void AssignToGroup(object staff, int level)
    {
      DoAssign(staff, level, true);
    }


    public bool CanAssign(object staff, int level)
    {
      // On the level picked for multi-assign, the whole unit decides; other levels are checked
      // against this room's event locations.
      if (AlarmChain.SelectedMultiAssignLevel == level)
      {
        return UnitModel.CanMultiAssign(staff);
      }
      return CanAssignCore(staff, level);
    }


    public bool CanAssignToGroup(object staff, int level)
    {
      if (AlarmChain.SelectedMultiAssignLevel == level)
      {
        return UnitModel.CanMultiAssign(staff);
      }
      return CanAssignToGroupCore(staff, level);
    }


    public bool CanAssignCore(object staff, int level)
    {
      // In the general view with more than one event location, the room's own location is left
      // out. For example, with its own location plus two beds, only the beds are asked. Otherwise
      // every event location is asked, and one that accepts is enough.
      return
                ((CurrentEventKind == null) && Room.EventLocations.Count() > 1 ? Room.EventLocations.Where(eloc => eloc.Location.Id != Room.Location.Id) : Room.EventLocations)
                .Any(eloc => eloc.CanAssign(staff, currentEventKind, level));
    }


    public bool CanAssignToGroupCore(object staff, int level)
    {
      // Uses the same selection of event locations as CanAssignCore, but asks about group
      // assignment.
      return
                ((CurrentEventKind == null) && Room.EventLocations.Count() > 1 ? Room.EventLocations.Where(eloc => eloc.Location.Id != Room.Location.Id) : Room.EventLocations)
                .Any(eloc => eloc.CanAssignToGroup(staff, currentEventKind, level));
    }


    public void Remove(int level)
    {
      // Single removal passes no staff; the Room removes by level alone.
      DoRemove(null, level, false);
    }


    public void RemoveFromGroup(object staffOrTeam, int level)
    {
      DoRemove(staffOrTeam, level, true);
    }


    public void SetCurrentEventType(EventKindModel kind)
    {
      // Only stores the kind; nothing is recomputed or announced until UpdateAlarmChain or
      // UpdateIsHidden runs.
      currentEventKind = kind;
    }


    public void UpdateViewState(LocationTreeChangeKind changeKind)
    {
      // A multi-assign selection change is passed to the parent first, and this room is still
      // refreshed below.
      if (changeKind == LocationTreeChangeKind.MultiAssignSelectionChanged)
      { // It's not really a change in the underlaying data, just in how a unit is viewed
        // Time to go down and up the tree, letting all levels know about the change
        changedHandler(changeKind);
      }
      else if (changeKind == LocationTreeChangeKind.Reload)
      {
        // A reload is only passed upward, and nothing in this room is refreshed.
        changedHandler(changeKind);
        return;
      }

      // Every other kind, and a multi-assign change, rebuilds this room's chain first.
      UpdateAlarmChain();
      if (changeKind == LocationTreeChangeKind.SelfAndChildren)
      { // Notify all children that work shift has changed
        foreach (var location in EventLocations)
        {
          location.UpdateAlarmChain();
        }
      }
      {
        // The parent then receives Self whatever the incoming kind was; this step is skipped when
        // no handler was given.
        if (changedHandler != null)
        {
          changedHandler(LocationTreeChangeKind.Self);
        }
      }
    }


    public void SelectLevelForMultiAssign(int level, bool isSelected, bool notifyParent)
    {
      // Children get notifyParent false, so only this node reports the change, once, after all
      // levels below are marked.
      AlarmChain.SetLevelSelectedForMultiAssign(level, isSelected);
      foreach (var child in EventLocations)
      {
        child.SelectLevelForMultiAssign(level, isSelected, false);
      }

      if (notifyParent)
      {
        this.UpdateViewState(LocationTreeChangeKind.MultiAssignSelectionChanged);
      }
    }

    public void SetPatientInformation(params PatientDemographicsGuiModel[] patientModels)
    {
      // Replaces any earlier values, and entries with IsEmpty are dropped.
      patientsOnRoom.Clear();
      if (!patientModels.IsNullOrEmpty())
      {
        patientsOnRoom.AddRange(patientModels.Where(p=>!p.IsEmpty));
      }
    }

    #endregion

    #region Private & Protected Methods


    /// <summary>
    /// With no event kind, the Room's base assignment changes; with a kind, an override for that
    /// kind is set instead. Only the local Room changes here; saving is done by DoAssign.
    /// </summary>
    public void AssignCore(object staff, int level, bool doGroupAssignment = false)
    {
      if (CurrentEventKind == null)
      {
        if (doGroupAssignment)
        {
          Room.AssignToGroup(staff, level);
        }
        else
        {
          Room.Assign(staff, level);
        }
      }
      else
      {
        if (doGroupAssignment)
        {
          Room.AssignOverrideToGroup(staff, CurrentEventKind, level);
        }
        else
        {
          Room.AssignOverride(staff, CurrentEventKind, level);
        }
      }
    }


    public bool RemoveCore(object staffOrTeam, int level, bool doGroupRemoval = false)
    {
      // Chooses between base and override removal the same way AssignCore does, and returns the
      // Room's own report of whether anything was removed.
      bool wasRemoved;

      if (CurrentEventKind == null)
      {
        if (doGroupRemoval)
        {
          wasRemoved = Room.RemoveFromGroup(staffOrTeam, level);
        }
        else
        {
          wasRemoved = Room.Remove(level);
        }
      }
      else
      {
        if (doGroupRemoval)
        {
          wasRemoved = Room.RemoveOverrideFromGroup(staffOrTeam, level, CurrentEventKind);
        }
        else
        {
          wasRemoved = Room.RemoveOverride(level, CurrentEventKind);
        }
      }
      return wasRemoved;
    }


    internal void SetWorkShift(WorkShiftModel ws)
    {
      // Later saves use this work shift and write its new assignment version back into it.
      currentWorkShift = ws;
    }

    #endregion

    #region Private & Protected Methods


    private void ResetEventOverrides()
    {
      Overrides.Clear();
      // Each distinct event kind across all event locations gives at most one override entry,
      // taken from the first assignment view whose EventKind equals it; null kinds and kinds
      // without such a view add nothing.
      foreach (var kind in Room.EventLocations.SelectMany(eloc => eloc.Events.Select(e => e.EventKind)).Distinct())
      {
        if (kind != null)
        {
          var view = room.GetAssignments(kind).FirstOrDefault(assignmentView => Equals(assignmentView.EventKind, kind));

          if (view != null)
          {
            var model = new AssignmentModel(view, 0, null, null);
            Overrides.Add(model);
          }
        }
      }
    }

    private void ResetPatients()
    {
      // Room-level patients come first, followed by the non-empty patients of each child in child
      // order.
      var allPatients = EventLocations.SelectMany(loc => loc.Patients).Where(pi => !pi.IsEmpty).ToList();
      Patients.Clear();
      Patients.AddRange(patientsOnRoom);
      Patients.AddRange(allPatients);
    }

    private void DoAssign(object staff, int level, bool doGroupAssignment)
    {
      // On the multi-assign level, the unit does the work for all selected targets; if the staff
      // cannot be multi-assigned, nothing happens, and this room is not changed on its own.
      if (AlarmChain.SelectedMultiAssignLevel == level)
      {
        if (UnitModel.CanMultiAssign(staff))
        {
          UnitModel.DoMultiAssign(staff, level, doGroupAssignment);
        }
        return;
      }

      // A failed save restores the copy taken before the local change.
      var clonedRoom = Room.Clone();
      AssignCore(staff, level, doGroupAssignment);   // Do it to get an updated room to save

      // The save sends every user assignment of the room for the current work shift, together with
      // the distinct ids of all its event locations.
      var staffToResetOnLeft   = Room.GetUserAssignments(currentWorkShift).ToList();
      var locationsToResetView = Room.EventLocations.Select(eloc => eloc.Location.Id).Distinct();
      // The continuation runs on the synchronization context that is current at this call, so this
      // must be called where one exists, such as the UI thread; FromCurrentSynchronizationContext
      // throws otherwise.
      UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, staffToResetOnLeft, locationsToResetView)
        .ContinueWith(task =>
                      {
                        if (task.IsFaulted)
                        { // Failed - remove the update
                          Room.Reset(clonedRoom);
                          UpdateViewState(LocationTreeChangeKind.Reload);
                        }
                        else
                        { // All OK
                          // Keeps the work shift's version in step with the saved result, so the
                          // next save starts from it.
                          currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
                          // Self and children are refreshed because the saved assignments can
                          // change every child's chain.
                          UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
                        }
                      },
                      TaskScheduler.FromCurrentSynchronizationContext());
    }


    private void DoRemove(object staff, int level, bool doGroupRemoval)
    {
      if (AlarmChain.SelectedMultiAssignLevel == level)
      {
        // On the multi-assign level, the unit removes from all selected targets; the level is not
        // passed on.
        UnitModel.DoMultiDelete(staff, doGroupRemoval);
        return;
      }

      var clonedRoom = Room.Clone();

      // The save and refresh happen only when the Room reports a removal, so removing from an
      // empty level sends nothing.
      if (RemoveCore(staff, level, doGroupRemoval))
      { // Actually removed
        var staffToResetOnLeft = Room.GetUserAssignments(currentWorkShift);
        var locationsToResetView = Room.EventLocations.Select(ev => ev.Location.Id);
        UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, staffToResetOnLeft, locationsToResetView)
          .ContinueWith(task =>
                        {
                          if (task.IsFaulted)
                          { // Failed - remove the update
                            Room.Reset(clonedRoom);
                            UpdateViewState(LocationTreeChangeKind.Reload);
                          }
                          else
                          { // All OK
                            currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
                            UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
                          }
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Parent callback that receives the change kinds reported by UpdateViewState.
    /// </summary>
    private readonly Action<LocationTreeChangeKind> changedHandler;
    private readonly Room                           room;
    private WorkShiftModel currentWorkShift;
    private bool                                    showEventLocations;
    private string                     name;
    private AlarmChainModel            alarmChain;
    private EventKindModel currentEventKind;
    private          bool              showAssignmentMismatchWarningIcon;
    private          int               pixelWidth;
    private          bool              isHidden;
    /// <summary>
    /// Patients set directly on the room, kept apart from Patients so that ResetPatients can merge
    /// them with the children's patients again.
    /// </summary>
    private readonly List<PatientDemographicsGuiModel> patientsOnRoom;

    #endregion

    #region Other Members

    /// <summary>
    /// Returns name, hidden state, current event kind and number of patients
    /// </summary>
    public override string ToString()
    {
      return $"Name: {Name}, Hidden: {IsHidden}, CurrentEventKind: {CurrentEventKind}, Patients: {Patients.Count}";
    }

    #endregion
  }
}
