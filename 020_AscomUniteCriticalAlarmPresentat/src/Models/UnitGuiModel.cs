/*
 * Holds the view state for one unit of an assignment screen: a list of room models, each with its
 * event locations, plus a unit-level alarm chain built from a shared staff-assignments object.
 * Reset has to run before most other members, because it installs the staff assignments, current
 * work shift, staff list and team list that SetAssignments, UpdateViewState and the assign/remove
 * methods read without null checks. Assignment edits are applied locally first and then sent
 * through the user assignment facade. The continuation runs on the UI synchronization context and
 * either stores the returned version or restores a clone taken before the edit. UpdateViewState is
 * the common refresh path: it calls the owner's callback, rebuilds the alarm chain, recounts empty
 * locations and per-staff bed counts, and raises notifications.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  /// <summary>
  /// Several getters (IsComplete, HasAnyOverride, BedsWithPatients, ShowOverrideTooltipIcon) are
  /// computed on every read, so code that changes the underlying data must raise their
  /// notifications itself, as UpdateViewState and UpdateAlarmChain do.
  /// </summary>
  public class UnitGuiModel : BindableBase, IAssignmentTarget
  {
    /// <summary>
    /// Callback from the owner, invoked first in UpdateViewState with the change kind; a null value
    /// is tolerated.
    /// </summary>
    Action<LocationTreeChangeKind> updateViewStateAction;
    private readonly IEventAggregator eventAggregator;
    /// <summary>
    /// Chooses room-level or bed-level display; it also sets the minimum room width in
    /// CalculateRoomWidth (318 vs 170) and is passed to GetAssignments when the chain is rebuilt.
    /// </summary>
    bool showBeds = false;
    /// <summary>
    /// Last width given to ResizeRooms, 1024 until the first resize; reused when ShowBeds changes
    /// and when AddRooms creates new room models.
    /// </summary>
    private int totalWidth = 1024;
    private bool enabled = true;
    private string unitName;
  
    /// <summary>
    /// Set only in Reset, and only when a different instance arrives, which also rebuilds Rooms;
    /// most methods dereference it, so it must be set by a Reset call first.
    /// </summary>
    private StaffAssignments staffAssignments;
    private AlarmChainModel alarmChain;
    private int unassignedBeds;
    /// <summary>
    /// Null means the general chain is being edited; a non-null kind makes assign and remove
    /// operate on overrides for that kind.
    /// </summary>
    private EventKindModel currentEventKind = null;

    /// <summary>
    /// Copies of the lists passed to Reset; staff entries receive AssignedBeds counts, and both
    /// lists are handed to SetUserAssignments.
    /// </summary>
    private List<WorkShiftAssignmentGuiModel> currentStaff;
    private List<TeamGuiModel> currentTeams;
    /// <summary>
    /// Set only by Reset when a work shift is given; each successful server write stores the
    /// returned UserAssignmentsVersion on it.
    /// </summary>
    private WorkShiftModel currentWorkShift;
    private bool showAssignmentMismatchWarningIcon;
    private bool patientInformationEnabled;
    private bool multiSelectedAssignmentsExist;

    /// <summary>
    /// Static, so shared by every unit; SetAssignments copies both values onto AssignmentModel's
    /// statics, and this flag also hides the clear-selection button.
    /// </summary>
    public static bool UserCanOnlyHandleItself { get; set; }
    public static int LoggedInUserId { get; set; }

    /// <summary>
    /// Rooms and Overrides are created here so bindings never see null; staffAssignments and the
    /// work shift stay null until Reset.
    /// </summary>
    public UnitGuiModel(Action<LocationTreeChangeKind> updateViewState, IEventAggregator eventAggregator)
    {
      Rooms = new ObservableCollection<RoomModel>();
      Overrides = new ObservableCollection<AssignmentModel>();

      updateViewStateAction = updateViewState;
      this.eventAggregator = eventAggregator;

      ClearMultiSelectedAssignmentsCommand = new DelegateCommand(OnClearMultiSelectedAssignments);
    }

    public DelegateCommand ClearMultiSelectedAssignmentsCommand { get; private set; }

    public ObservableCollection<RoomModel> Rooms { get; private set; }

    public bool ShowBeds
    {
      get { return showBeds; }
      set
      {
        if (showBeds != value)
        {
          showBeds = value;

          // Resize first, because CalculateRoomWidth reads ShowBeds: for the default 1024 width,
          // beds on gives 328 per room and beds off gives 196.
          ResizeRooms(totalWidth);

          // Clears multi-selection and, once an alarm chain exists, runs UpdateViewState, which
          // rebuilds the chain with the new ShowBeds value.
          ClearAllMultiAssignments();

          foreach (var room in Rooms)
          {
            room.ShowEventLocations = value;
            room.UpdateIsHidden();
          }

          OnPropertyChanged("ShowBeds");
        }
      }
    }

    public int UnassignedBeds
    {
      get { return unassignedBeds; }
      set
      {
        if (unassignedBeds != value)
        {
          unassignedBeds = value;

          OnPropertyChanged("UnassignedBeds");
          // IsComplete reads UnassignedBeds when patient information is off, so it is notified as
          // well.
          OnPropertyChanged("IsComplete");
        }
      }
    }

    public int NumberOfBeds { get; private set; }

    public string UnitName
    {
      get { return unitName; }
      set
      {
        if (unitName != value)
        {
          unitName = value;
          OnPropertyChanged("UnitName");
        }
      }
    }

    public bool IsEnabled
    {
      get { return enabled; }
      set
      {
        enabled = value;
        // No equality check, so every set raises a notification.
        OnPropertyChanged(() => IsEnabled);
      }
    }

    public bool ShowAssignmentMismatchWarningIcon
    {
      get { return showAssignmentMismatchWarningIcon; }
      set
      {
        showAssignmentMismatchWarningIcon = value;
        OnPropertyChanged(() => ShowAssignmentMismatchWarningIcon);
      }
    }

    /// <summary>
    /// Two modes. With patient information on and at least one visible patient bed, completion
    /// needs every bed that has a patient to report IsNotEmpty and every corridor or toilet
    /// location to have all events assigned. Otherwise it only needs UnassignedBeds to be zero. The
    /// bed count here does not exclude hidden patients, while BedsWithPatients does.
    /// </summary>
    public bool IsComplete
    {
      get
      {
        if (PatientInformationEnabled && BedsWithPatients > 0)
        {
          var numberOfEmptyBeds = Rooms.SelectMany(roomModel => roomModel.EventLocations).Where(loc => (loc.IsBed && !loc.Patient.IsEmpty)).Count(loc => !loc.IsNotEmpty);
          var numberOfEmptyCorridorsAndToilets = Rooms.SelectMany(roomModel => roomModel.EventLocations).Where(loc => loc.IsCorridor || loc.IsToilet).Count(loc => !loc.EventLocation.AllEventsAssigned);

          return numberOfEmptyBeds == 0 && numberOfEmptyCorridorsAndToilets == 0;
        }

        return UnassignedBeds == 0;
      }
    }

    public AlarmChainModel AlarmChain
    {
      get { return alarmChain; }
      set
      {
        if (alarmChain != value)
        {
          alarmChain = value;
          OnPropertyChanged("AlarmChain");
        }
      }
    }

    public ObservableCollection<AssignmentModel> Overrides { get; private set; }

    /// <summary>
    /// Recomputed on each read; UpdateAlarmChain raises its notification after rebuilding.
    /// </summary>
    public bool HasAnyOverride
    {
      get { return Rooms.Any(r => r.HasAnyOverride); }
    }

    public bool ShowOverrideTooltipIcon
    {
      get
      {
        // Only in the general view (no event kind selected) and only when some room shows the
        // icon.
        return CurrentEventKind == null && Rooms.Any(r => r.ShowOverrideTooltipIcon);
      }
    }

    public bool MultiSelectedAssignmentsExist
    {
      get { return multiSelectedAssignmentsExist; }
      set
      {
        multiSelectedAssignmentsExist = value;
        OnPropertyChanged(() => MultiSelectedAssignmentsExist);
        // ClearMultiSelectedAssignmentsVisible is derived from this field, so it is notified
        // together with it.
        OnPropertyChanged(() => ClearMultiSelectedAssignmentsVisible);
      }
    }

    public bool ClearMultiSelectedAssignmentsVisible
    {
      get
      {
        // Hidden for users limited to handling themselves, even when selections exist.
        return multiSelectedAssignmentsExist && !UserCanOnlyHandleItself;
      }
    }

    public EventKindModel CurrentEventKind
    {
      // Read-only here; it changes through SetCurrentEventType, which also pushes the kind to
      // every room and location.
      get { return currentEventKind; }
    }

    public WorkShiftModel CurrentWorkShift
    {
      get { return currentWorkShift; }
    }

    public bool PatientInformationEnabled
    {
      get { return patientInformationEnabled; }
      set
      {
        if (value != patientInformationEnabled)
        {
          patientInformationEnabled = value;

          // BedsWithPatients and PatientInformationAvailable depend on this flag, so both are
          // notified.
          OnPropertyChanged(() => PatientInformationEnabled);
          OnPropertyChanged(() => BedsWithPatients);
          OnPropertyChanged(() => PatientInformationAvailable);
        }
      }
    }

    public int BedsWithPatients
    {
      get
      {
        // Counts bed locations whose patient is neither empty nor hidden. For example, two beds,
        // one with a hidden patient and one with a visible one, give 1.
        return Rooms.SelectMany(roomModel => roomModel.EventLocations).Count(loc => loc.IsBed && !loc.Patient.IsEmpty && !loc.Patient.IsHidden);
      }
    }

    public bool PatientInformationAvailable => PatientInformationEnabled && BedsWithPatients > 0;

    /// <summary>
    /// Matches either a room's own location id or the location id of any of its event locations,
    /// returning on the first hit.
    /// </summary>
    public bool HasLocation(int locationId)
    {
      foreach (var roomModel in Rooms)
      {
        if (roomModel.Room.Location.Id == locationId)
          return true;

        if (roomModel.EventLocations.Any(el => el.EventLocation.Location.Id == locationId))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Stops at the first match. For a room only the model name changes; for an event location both
    /// the model name and the underlying Location name are written.
    /// </summary>
    public void UpdateLocationName(int locationId, string name)
    {
      foreach (var roomModel in Rooms)
      {
        if (roomModel.Room.Location.Id == locationId)
        {
          roomModel.Name = name;
          return;
        }

        var eventLocationModel = roomModel.EventLocations.FirstOrDefault(el => el.EventLocation.Location.Id == locationId);
        if (eventLocationModel != null)
        {
          eventLocationModel.Name = name;
          eventLocationModel.EventLocation.Location.Name = name;
          return;
        }
      }
    }

    /// <summary>
    /// Collects assignments from the unit chain, every room chain and every event location chain,
    /// plus the members of group assignments, and writes the image and initials onto those whose
    /// assignee is a work-shift assignment for the given user.
    /// </summary>
    public void ProjectUserUpdates(int userId, Uri imageUri, string initials)
    {
      var assignmentsFromChain = AlarmChain.Assignments.AsEnumerable();
      var roomAssignments = Rooms.SelectMany(item => item.AlarmChain.Assignments);
      var eventLocationAssignments = Rooms.SelectMany(item => item.EventLocations).SelectMany(item => item.AlarmChain.Assignments);

      // ToList materializes the combined sequence once, so the two Where passes below do not
      // rebuild it.
      var assignments = assignmentsFromChain.Concat(roomAssignments).Concat(eventLocationAssignments).ToList();

      var userAssignments = assignments.Where(item => item.Assignee != null);
      // Group assignments contribute their member assignments, not the group entry itself, and
      // only members that have an assignee.
      var groupAssignments = assignments.Where(item => item.GroupAssignments != null).SelectMany(item => item.GroupAssignments).Where(item => item.Assignee != null);

      var projectedAssignees = userAssignments.Concat(groupAssignments).Where(item => item.Assignee is WorkShiftAssignmentGuiModel &&
                                                                                       (item.Assignee as WorkShiftAssignmentGuiModel).User.Id == userId);
      foreach (var projectedAssignee in projectedAssignees)
      {
        projectedAssignee.ImageUri = imageUri;
        projectedAssignee.Initials = initials;
      }
    }

    /// <summary>
    /// Uses the same collection steps as ProjectUserUpdates, but matches on user id with a
    /// null-tolerant User and lets each matching assignment apply the connected or disconnected
    /// state.
    /// </summary>
    public void ProjectConnectedUser(UserModel user)
    {
      var assignmentsFromChain = AlarmChain.Assignments.AsEnumerable();
      var roomAssignments = Rooms.SelectMany(item => item.AlarmChain.Assignments);
      var eventLocationAssignments = Rooms.SelectMany(item => item.EventLocations).SelectMany(item => item.AlarmChain.Assignments);

      var assignments = assignmentsFromChain.Concat(roomAssignments).Concat(eventLocationAssignments).ToList();

      var userAssignments = assignments.Where(item => item.Assignee != null);
      var groupAssignments = assignments.Where(item => item.GroupAssignments != null).SelectMany(item => item.GroupAssignments).Where(item => item.Assignee != null);

      var projectedAssignees = userAssignments.Concat(groupAssignments).Where(item => item.Assignee is WorkShiftAssignmentGuiModel &&
                                                                                       (item.Assignee as WorkShiftAssignmentGuiModel).User?.Id == user.Id);
      foreach (var projectedAssignee in projectedAssignees)
      {
        projectedAssignee.ProjectConnectedOrDisconnectedUser(user);
      }
    }

    /// <summary>
    /// Uses the same collection steps, matching assignees by device address id instead of user id.
    /// </summary>
    public void ProjectConnectedDeviceAddress(DeviceAddressModel deviceAddress)
    {
      var assignmentsFromChain = AlarmChain.Assignments.AsEnumerable();
      var roomAssignments = Rooms.SelectMany(item => item.AlarmChain.Assignments);
      var eventLocationAssignments = Rooms.SelectMany(item => item.EventLocations).SelectMany(item => item.AlarmChain.Assignments);

      var assignments = assignmentsFromChain.Concat(roomAssignments).Concat(eventLocationAssignments).ToList();

      var userAssignments = assignments.Where(item => item.Assignee != null);
      var groupAssignments = assignments.Where(item => item.GroupAssignments != null).SelectMany(item => item.GroupAssignments).Where(item => item.Assignee != null);

      var projectedAssignees = userAssignments.Concat(groupAssignments).Where(item => item.Assignee is WorkShiftAssignmentGuiModel &&
                                                                                       (item.Assignee as WorkShiftAssignmentGuiModel).DeviceAddress?.Id == deviceAddress.Id);
      foreach (var projectedAssignee in projectedAssignees)
      {
        projectedAssignee.ProjectConnectedOrDisconnectedDeviceAddress(deviceAddress);
      }
    }

    public void SetAssignments(GetUserAssignmentsLiteResultModel getAssignmentsResult)
    {
      // The statics are copied before loading, so assignment models created during
      // SetUserAssignments see the current user settings.
      AssignmentModel.LoggedInUserId = LoggedInUserId;
      AssignmentModel.UserCanOnlyHandleItself = UserCanOnlyHandleItself;

      currentWorkShift.UserAssignmentsVersion = getAssignmentsResult.UserAssignmentsVersion;
      
      // Uses the staff and team lists stored by Reset, so Reset must have run first.
      staffAssignments.SetUserAssignments(getAssignmentsResult.Assignments, currentStaff, currentTeams);

      if (IsEnabled)
        UpdateAssignmentMismatches();

      UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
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
      // The unit accepts staff if at least one of its rooms accepts it at that level.
      return Rooms.Any(room => room.CanAssign(staff, level));
    }

    public bool CanAssignToGroup(object staff, int level)
    {
      return Rooms.Any(room => room.CanAssignToGroup(staff, level));
    }

    public void Remove(int level)
    {
      // A non-group removal works by level only, so no staff is passed.
      DoRemove(null, level, false);
    }

    public void RemoveFromGroup(object staff, int level)
    {
      DoRemove(staff, level, true);
    }

    /// <summary>
    /// FindRoomsWithAssignmentMismatches only ever raises these flags, so this method is how the
    /// unit, room and location warnings are cleared.
    /// </summary>
    public void ResetMismatchedIcons()
    {
      ShowAssignmentMismatchWarningIcon = false;

      foreach (var room in Rooms)
      {
        room.ShowAssignmentMismatchWarningIcon = false;

        foreach (var location in room.EventLocations)
          location.ShowAssignmentMismatchWarningIcon = false;
      }
    }

    public void ClearAssignments()
    {
      // Null checks let this run before the first Reset.
      if (AlarmChain != null)
        AlarmChain.Assignments.Clear();

      if (staffAssignments != null)
        staffAssignments.Clear();
    }

    public void Reset(StaffAssignments assignmentModel, IList<WorkShiftAssignmentGuiModel> staffOnShift, IEnumerable<TeamGuiModel> teamsOnShift, WorkShiftModel workShift, AssignmentAreaModel assignmentArea, IList<PatientDemographicsDataModel> patientInfoList)
    {
      // Editing starts disabled and is enabled only through the work-shift branch; without a work
      // shift it stays off and the previous currentWorkShift is kept.
      IsEnabled = false;
      ShowAssignmentMismatchWarningIcon = false;

      if (workShift != null)
      {
        currentWorkShift = workShift;
        // Enabled when the shift is active, is a standby shift, or has not passed; for example, a
        // passed, inactive, non-standby shift stays disabled.
        IsEnabled = workShift.IsActive || workShift.WorkShiftKind == WorkShiftKind.Standby || !workShift.IsPassed;
        // The Any() guard matters because All on an empty list is true; with no staff,
        // anyExternalOwner is false.
        var anyExternalOwner = staffOnShift.Any() && staffOnShift.All(staff => staff.HasExternalOwner);
        // Editing is further disabled when all staff have an external owner, when no assignment
        // area is given, or when the area is read-only.
        IsEnabled = IsEnabled && !anyExternalOwner && assignmentArea != null && !assignmentArea.IsReadOnly;
      }

      if (assignmentModel != null)
      {
        // Reference comparison: a new instance rebuilds the room models from scratch, while the
        // same instance only pushes the work shift down.
        if (staffAssignments != assignmentModel)
        {
          Rooms.Clear();

          staffAssignments = assignmentModel;
          AddRooms(assignmentModel.Rooms, currentWorkShift);
        }
        else
        {
          // Room(s) for current location was already loaded - update the staff model.
          foreach (var room in Rooms)
          {
            room.SetWorkShift(currentWorkShift);
            foreach (var eventLocation in room.EventLocations)
              eventLocation.SetWorkShift(currentWorkShift);
          }
        }
      }

      // New lists are built from the arguments, so later changes to the caller's lists do not
      // affect these; both arguments must be non-null.
      currentStaff = new List<WorkShiftAssignmentGuiModel>(staffOnShift);
      currentTeams = new List<TeamGuiModel>(teamsOnShift);

      if (patientInfoList != null)
        SetPatientInformationForBeds(patientInfoList);

      // Enabled whenever a list is given, even an empty one, although SetPatientInformationForBeds
      // returns early for an empty list.
      PatientInformationEnabled = patientInfoList != null;

      // Dereferences staffAssignments, so the first Reset must supply a model.
      NumberOfBeds = staffAssignments.CalculateNumberOfEventLocations();
    }

    /// <summary>
    /// Reuses the existing chain object through Reset when one exists and creates it on the first
    /// call. Room and location chains are refreshed only for SelfAndChildren.
    /// </summary>
    public void UpdateAlarmChain(LocationTreeChangeKind changeKind)
    {
      var assignments = staffAssignments.GetAssignments(currentEventKind, ShowBeds);
      if (AlarmChain != null)
        AlarmChain.Reset(assignments);
      else
        AlarmChain = new AlarmChainModel(assignments, this);

      // The override list is rebuilt only in the general view and only when some room shows the
      // override icon.
      if (currentEventKind == null && ShowOverrideTooltipIcon)
        ResetEventOverrides();

      OnPropertyChanged("HasAnyOverride");
      OnPropertyChanged("ShowOverrideTooltipIcon");

      if (changeKind == LocationTreeChangeKind.SelfAndChildren)
      {
        foreach (var room in Rooms)
        {
          room.UpdateAlarmChain();
          foreach (var loc in room.EventLocations)
            loc.UpdateAlarmChain();
        }
      }
    }

    /// <summary>
    /// The kind is stored first, so the refresh triggered by ClearAllMultiAssignments already uses
    /// it. Each room and location then gets the kind and rebuilds its chain, and UpdateIsHidden
    /// runs after the room's locations are updated. The final refresh uses Self because the
    /// children were already rebuilt.
    /// </summary>
    public void SetCurrentEventType(EventKindModel kind)
    {
      currentEventKind = kind;

      ClearAllMultiAssignments();

      foreach (var room in Rooms)
      {
        room.SetCurrentEventType(currentEventKind);
        room.UpdateAlarmChain();
        foreach (var loc in room.EventLocations)
        {
          loc.SetCurrentEventType(currentEventKind);
          loc.UpdateAlarmChain();
        }
        room.UpdateIsHidden();
      }

      UpdateViewState(LocationTreeChangeKind.Self);
    }

    public void ResizeRooms(int totalWidthAvailable)
    {
      // Stored so that later ShowBeds changes and new rooms use the same width.
      totalWidth = totalWidthAvailable;

      int roomWidth = CalculateRoomWidth(totalWidthAvailable);

      foreach (var room in Rooms)
        room.PixelWidth = roomWidth;
    }

    public void SelectLevelForMultiAssign(int level, bool isSelected, bool notifyParent)
    {
    }

    /// <summary>
    /// Order matters: the owner is notified first, the selection flag is recomputed only for
    /// MultiAssignSelectionChanged, and the chain is rebuilt with the same change kind. After that,
    /// the empty-location count and per-staff bed counts are refreshed and IsComplete is notified.
    /// </summary>
    public void UpdateViewState(LocationTreeChangeKind changeKind)
    {
      if (updateViewStateAction != null) { updateViewStateAction(changeKind); }
      if (changeKind == LocationTreeChangeKind.MultiAssignSelectionChanged)
        UpdateClearMultiSelectedAssignmentsExist();

      UpdateAlarmChain(changeKind);

      UnassignedBeds = staffAssignments.CalculateEmptyLocations();

      UpdateStaffAssignedBedsCount();

      OnPropertyChanged(() => IsComplete);
    }

    /// <summary>
    /// True if the unit chain, any room chain or any event location chain has a level selected for
    /// multi-assign.
    /// </summary>
    private void UpdateClearMultiSelectedAssignmentsExist()
    {
      MultiSelectedAssignmentsExist = AlarmChain.HasAssignmentsSelectedForMultiAssign()
        || Rooms.Any(r => r.AlarmChain.HasAssignmentsSelectedForMultiAssign()
        || r.EventLocations.Any(el => el.AlarmChain.HasAssignmentsSelectedForMultiAssign()));
    }

    public void ClearAllMultiAssignments()
    {
      // Returns early before the first alarm chain exists, so this is a no-op until
      // UpdateAlarmChain has run once.
      if (AlarmChain == null || Rooms == null)
        return;

      // The flag is lowered directly rather than recomputed. Every chain at unit, room and
      // location level then receives SetLevelSelectedForMultiAssign(0, false), and a full refresh
      // follows.
      MultiSelectedAssignmentsExist = false;
      AlarmChain.SetLevelSelectedForMultiAssign(0, false);
      foreach (var room in Rooms)
      {
        room.AlarmChain.SetLevelSelectedForMultiAssign(0, false);
        foreach (var locationInRoom in room.EventLocations)
          locationInRoom.AlarmChain.SetLevelSelectedForMultiAssign(0, false);
      }
      UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
    }
    
    public void SetPatientInformationForBeds(IList<PatientDemographicsDataModel> patientInfoList)
    {
      if (patientInfoList.IsNullOrEmpty())
        return;

      // Bed locations are indexed by location id; ToDictionary throws if two bed locations share
      // an id.
      var eventLocationsById = Rooms.SelectMany(room => room.EventLocations).Where(loc => loc.IsBed).ToDictionary(model => model.EventLocation.Location.Id);
      // Patients are grouped by admitted location id, and ids of zero or less are skipped. For
      // example, records at 12, 12 and 30, where 12 is a bed and 30 a room, give bed 12 two
      // patients and room 30 one. Groups matching neither are dropped.
      foreach (var patientInfoLocationGroup in patientInfoList.GroupBy(pi => pi.AdmittedLocationId))
      {
        if (patientInfoLocationGroup.Key > 0)
        {
          // Convert view event locations to hold patient information
          var patientGuiModels = patientInfoLocationGroup.Select(pi => new PatientDemographicsGuiModel(pi)).ToArray();
          EventLocationModel eventLocModel;

          if (eventLocationsById.TryGetValue(patientInfoLocationGroup.Key, out eventLocModel))
          {
            eventLocModel.SetPatientInformation(patientGuiModels);
          }
          else // General admission. No concrete bed information. Room numbers are handled correctly.
          {
            var roomModel = Rooms.FirstOrDefault(room => room.Room.Location.Id == patientInfoLocationGroup.Key);
            roomModel?.SetPatientInformation(patientGuiModels);
          }
        }
      }
      // Both derived properties depend on the patient data just set, then a full refresh updates
      // completion and counts.
      OnPropertyChanged(() => BedsWithPatients);
      OnPropertyChanged(() => PatientInformationAvailable);
      UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
    }

    private void AddRooms(IEnumerable<Room> rooms, WorkShiftModel workShift)
    {
      // Each new room gets UpdateViewState as its callback, so a room-level change refreshes the
      // whole unit; widths use the last known total width.
      Rooms.AddRange(rooms.Select(room => new RoomModel(room, UpdateViewState, ShowBeds, currentEventKind, workShift, CalculateRoomWidth(totalWidth), this)));
    }

    private void UpdateStaffAssignedBedsCount()
    {
      var assignmentCounts = staffAssignments.CalculateAssignmentsPerUser(currentEventKind);
      foreach(var staffModel in currentStaff)
      {
        int value;
        // Staff without an entry get 0, so counts from an earlier event kind or assignment state
        // do not linger.
        staffModel.AssignedBeds = assignmentCounts.TryGetValue(staffModel.Id, out value) ? value : 0;
      }
    }

    private void ResetEventOverrides()
    {
      // Rebuilt from scratch: one level-0 assignment for each distinct non-null event kind that
      // has a chain view matching that kind.
      Overrides.Clear();
      foreach (var kind in staffAssignments.GetDistinctEventKinds())
      {
        if (kind != null)
        {
          var alarmChainView = staffAssignments.GetAssignments(kind, true).FirstOrDefault(view => object.Equals(view.EventKind, kind));
          if (alarmChainView != null)
          {
            var availableLevel = 0;
            var overrideModel = new AssignmentModel(alarmChainView, availableLevel, null, null);
            Overrides.Add(overrideModel);
          }
        }
      }
    }

    private void UpdateAssignmentMismatches()
    {
      // Detecting mismatches also sets the warning icons. Gaps are then filled locally, and all
      // user assignments of the affected rooms are sent in one call.
      var roomsToAssign = FindRoomsWithAssignmentMismatches().ToList();
      if (roomsToAssign.Any())
      {
        AssignForMismatchedEvents(roomsToAssign);

        var projectedRoomAssignments = roomsToAssign.SelectMany(room => room.GetUserAssignments(currentWorkShift));
        var locationIds = roomsToAssign.SelectMany(room => room.EventLocations.Select(eloc => eloc.Location.Id).Distinct());

        UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, projectedRoomAssignments, locationIds)
          .ContinueWith(task =>
          {
            // On success the returned version is stored; on failure the locally filled assignments
            // stay and the version is unchanged.
            if (task.IsFaulted == false)
              currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
          }, TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    /// <summary>
    /// Only locations with at least one event whose chain is empty are touched. Common assignments
    /// are reapplied level by level, so [A, B] puts A at level 0 and B at level 1. Overrides are
    /// then reapplied for each distinct event kind that appears among the empty events.
    /// </summary>
    private void AssignForMismatchedEvents(IEnumerable<Room> roomsToAssign)
    {
      foreach (var roomToAssign in roomsToAssign)
      {
        foreach (var locationToAssign in roomToAssign.EventLocations)
        {
          var events = locationToAssign.Events.Where(ev => ev.AlarmChain.IsEmpty).ToList();
          if (events.Any())
          {
            var assignmentsForLocation = locationToAssign.CommonAssignments().ToArray();
            for (var level = 0; level < assignmentsForLocation.Length; level++)
              locationToAssign.AssignDirect(assignmentsForLocation[level], level);

            var overridesForLocation = events.Select(ev => ev.EventKind).Distinct();
            foreach (var eventKind in overridesForLocation)
            {
              var overridesForEventKind = locationToAssign.Assignments(eventKind).ToArray();
              for (var level = 0; level < overridesForEventKind.Length; level++)
                locationToAssign.AssignOverrideDirect(overridesForEventKind[level], eventKind, level);
            }
          }
        }
      }
    }

    /// <summary>
    /// For each event location, the smallest assignable level count among its events limits the
    /// compared range. A mismatch exists if some events have assignments in that range while others
    /// are empty there, or if, for one event kind, some events have overrides in the range and
    /// others do not. For example, with a minimum of 2, one event assigned at level 0 and another
    /// empty at levels 0 to 2 is a mismatch.
    /// </summary>
    private IEnumerable<Room> FindRoomsWithAssignmentMismatches()
    {
      var roomsToAssign = new List<Room>();

      foreach (var roomModel in Rooms)
      {
        foreach (var eventLocation in roomModel.Room.EventLocations)
        {
          var eventLocationModel = roomModel.EventLocations.FirstOrDefault(elm => elm.EventLocation == eventLocation);
          var minAssignableLevels = eventLocation.Events.Min(ev => ev.AlarmChain.AssignableLevels);
          var roomEventsAssigned = eventLocation.Events.Any(ev => !ev.AlarmChain.EmptyRange(0, minAssignableLevels));
          var eventsWithoutAssignment = eventLocation.Events.Any(ev => ev.AlarmChain.EmptyRange(0, minAssignableLevels));

          var alreadyFound = false;
          foreach (var eventKind in eventLocation.Events.Select(ev => ev.EventKind).Distinct())
          {
            var overridesAssigned = eventLocation.Events.Where(ev => object.Equals(ev.EventKind, eventKind)).Any(ev => !ev.AlarmChain.EmptyOverrideRange(0, minAssignableLevels));
            var overridesContainsEmpty = eventLocation.Events.Where(ev => object.Equals(ev.EventKind, eventKind)).Any(ev => ev.AlarmChain.EmptyOverrideRange(0, minAssignableLevels));
            if (overridesAssigned && overridesContainsEmpty)
            {
              alreadyFound = true;
              break;
            }
          }

          // Both flags are already computed, so the non-short-circuit & gives the same result as
          // &&.
          var hasMismatch = (roomEventsAssigned & eventsWithoutAssignment) || alreadyFound;
          if (hasMismatch)
          {
            // The location icon is set only for locations other than the room's own location and
            // only when a model exists; the room icon is set in both cases.
            if (eventLocation.Location.Id != roomModel.Room.Location.Id && eventLocationModel != null)
              eventLocationModel.ShowAssignmentMismatchWarningIcon = true;

            roomModel.ShowAssignmentMismatchWarningIcon = true;
            if (!roomsToAssign.Contains(roomModel.Room))
              roomsToAssign.Add(roomModel.Room);
          }
        }
      }

      // Derived from the rooms after the scan; flags raised earlier are kept until
      // ResetMismatchedIcons.
      ShowAssignmentMismatchWarningIcon = Rooms.Any(roomModel => roomModel.ShowAssignmentMismatchWarningIcon);

      return roomsToAssign;
    }

    private int CalculateRoomWidth(int actualWidth)
    {
      int availableWidth = actualWidth - 40; // Subtract width of ScrollViewer.

      int minRoomWidth = ShowBeds ? 318 : 170;

      // When the space is no larger than one minimum room, the minimum is returned; this also
      // covers widths of 40 or less, which go to zero or below.
      if (availableWidth <= minRoomWidth)
        return minRoomWidth;

      // As many minimum-width rooms as fit share the leftover pixels equally. For 1024 with beds:
      // 984 / 318 = 3 per row, remainder 30, so 30 / 3 + 318 = 328; integer division drops any
      // remaining pixels.
      int roomsPerRow = availableWidth / minRoomWidth;
      return ((availableWidth % minRoomWidth) / roomsPerRow) + minRoomWidth;
    }

    private void DoAssign(object staff, int level, bool doGroupAssignment)
    {
      // The busy indicator is raised before the edit and lowered in the continuation on both
      // success and failure.
      eventAggregator.GetEvent<IsBusyEvent>().Publish(true);

      // The clone is the rollback point if the server rejects the change.
      var prepAssignments = staffAssignments.Clone();
      if (currentEventKind == null)
      {
        if (doGroupAssignment)
          staffAssignments.AssignToGroup(staff, level);
        else
          staffAssignments.Assign(staff, level);
      }
      else
      {
        if (doGroupAssignment)
          staffAssignments.AssignOverrideToGroup(staff, currentEventKind, level);
        else
          staffAssignments.AssignOverride(staff, currentEventKind, level);
      }

      // All user assignments for all rooms are sent, not just the edited level.
      var assignments = staffAssignments.GetUserAssignments(currentWorkShift);
      var locationIds = staffAssignments.Rooms.SelectMany(r => r.EventLocations).Select(ev => ev.Location.Id);

      UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, assignments, locationIds)
        .ContinueWith((task) =>
        {
          if (task.IsFaulted)
          {
            // On failure the local state returns to the clone and a Reload refresh follows;
            // success stores the new version and refreshes children.
            staffAssignments.Reset(prepAssignments);
            UpdateViewState(LocationTreeChangeKind.Reload);
          }
          else
          {
            currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
            UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
          }
          eventAggregator.GetEvent<IsBusyEvent>().Publish(false);
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void DoRemove(object staff, int level, bool doGroupRemoval)
    {
      // Removal is tried locally first; when nothing was removed, the method returns without
      // raising busy or calling the server.
      var prepAssignments = staffAssignments.Clone();
      bool removed;

      if (currentEventKind == null)
      {
        removed = doGroupRemoval ? staffAssignments.RemoveFromGroup(staff, level) : staffAssignments.Remove(level);
      }
      else
      {
        removed = doGroupRemoval ? staffAssignments.RemoveOverrideFromGroup(staff, level, currentEventKind) : staffAssignments.RemoveOverride(level, currentEventKind);
      }

      if(!removed)
        return;

      eventAggregator.GetEvent<IsBusyEvent>().Publish(true);

      var getRemoveUserAssignmentEntitiesFromLevelResult = staffAssignments.GetUserAssignments(currentWorkShift);
      var locationIds = staffAssignments.Rooms.SelectMany(r => r.EventLocations).Select(ev => ev.Location.Id);
      UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, getRemoveUserAssignmentEntitiesFromLevelResult, locationIds)
         .ContinueWith((task) =>
         {
           if (task.IsFaulted)
           {
             staffAssignments.Reset(prepAssignments);
             UpdateViewState(LocationTreeChangeKind.Reload);
           }
           else
           {
             currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
             UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
           }
           eventAggregator.GetEvent<IsBusyEvent>().Publish(false);
         }, TaskScheduler.FromCurrentSynchronizationContext());
      // Runs right away, before the server replies, so the removal shows immediately; the
      // continuation refreshes again or rolls back.
      UpdateViewState(LocationTreeChangeKind.Self);
    }
    
    private void OnClearMultiSelectedAssignments()
    {
      // Only publishes when selections exist; subscribers of the event decide what to clear.
      if (MultiSelectedAssignmentsExist)
        eventAggregator.GetEvent<ClearMultiSelectedAssignmentsEvent>().Publish(true);
    }

    /// <summary>
    /// Each room or event location with a selected multi-assign level is cloned, assigned at its
    /// own selected level, and its user assignments are collected. Clones and live models are keyed
    /// by location id for rollback.
    /// </summary>
    public void DoMultiAssign(object staffOrTeam, int level, bool doGroupAssign)
    {
      var clonedModels = new Dictionary<int, object>();
      var updatedModels = new Dictionary<int, object>();
      var updatedUserAssignments = new List<UserAssignmentLiteModel>();

      // Assign the selected staff or team to the targets
      foreach (var roomModel in Rooms)
      {
        if (roomModel.AlarmChain.SelectedMultiAssignLevel != null)
        {
          var clonedRoom = roomModel.Room.Clone();
          clonedModels.Add(clonedRoom.Location.Id, clonedRoom);
          updatedModels.Add(roomModel.Room.Location.Id, roomModel.Room);
          roomModel.AssignCore(staffOrTeam, roomModel.AlarmChain.SelectedMultiAssignLevel.Value, doGroupAssign);
          updatedUserAssignments.AddRange(roomModel.Room.GetUserAssignments(currentWorkShift));
        }

        foreach (var eventLocationModel in roomModel.EventLocations)
        {
          if (eventLocationModel.AlarmChain.SelectedMultiAssignLevel != null)
          {
            var clonedLocation = eventLocationModel.EventLocation.Clone();
            clonedModels.Add(clonedLocation.Location.Id, clonedLocation);
            updatedModels.Add(eventLocationModel.EventLocation.Location.Id, eventLocationModel.EventLocation);
            eventLocationModel.AssignCore(staffOrTeam, eventLocationModel.AlarmChain.SelectedMultiAssignLevel.Value, doGroupAssign);
            updatedUserAssignments.AddRange(eventLocationModel.EventLocation.GetUserAssignments(currentWorkShift));
          }
        }
      }

      // Duplicates are removed because assignments gathered from rooms and locations can overlap.
      updatedUserAssignments = updatedUserAssignments.WithoutDuplicates().ToList();

      // Gather all rooms to which the assignments are made
      var updatedLocationIds = updatedUserAssignments.Select(ua => ua.LocationId).Distinct();

      UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, updatedUserAssignments, updatedLocationIds)
        .ContinueWith(task =>
        {
          if (task.IsFaulted)
          {
            // Treat the entire group of multi assigned locations as rejected
            foreach (var updatedModelKey in updatedModels.Keys)
            {
              // The runtime type picks which Reset is used; every touched room and location is
              // restored, so the group succeeds or fails as a whole.
              var updatedModel = updatedModels[updatedModelKey];
              if (updatedModel is Room)
                (updatedModel as Room).Reset(clonedModels[updatedModelKey] as Room);
              else
                (updatedModel as EventLocation).Reset(clonedModels[updatedModelKey] as EventLocation);
            }
            UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
          }
          else
          {
            currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
            // Success clears all multi-selections, which also triggers a full refresh.
            ClearAllMultiAssignments();
          }

          eventAggregator.GetEvent<IsBusyEvent>().Publish(false);
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// A room with a selected level is tried first; if the room removal succeeds, its event
    /// locations are marked updated and skipped through continue. Otherwise each selected location
    /// is tried on its own.
    /// </summary>
    public void DoMultiDelete(object staffOrTeam, bool doGroupRemoval = false)
    {
      var clonedModels = new Dictionary<int, object>();
      var updatedModels = new Dictionary<int, object>();
      var updatedUserAssignments = new List<UserAssignmentLiteModel>();

      // Remove as appropriate
      foreach (var roomModel in Rooms)
      {
        if (roomModel.AlarmChain.SelectedMultiAssignLevel != null)
        {
          var clonedRoom = roomModel.Room.Clone();
          if (roomModel.RemoveCore(staffOrTeam, roomModel.AlarmChain.SelectedMultiAssignLevel.Value, doGroupRemoval))
          {
            clonedModels.Add(clonedRoom.Location.Id, clonedRoom);
            updatedModels.Add(roomModel.Room.Location.Id, roomModel.Room);
            // These event locations are recorded as updated without clones, so the server receives
            // their ids, but rollback does not restore them separately.
            roomModel.EventLocations.ForEach(elm => updatedModels.Add(elm.EventLocation.Location.Id, elm.EventLocation));
            updatedUserAssignments.AddRange(roomModel.Room.GetUserAssignments(currentWorkShift));
            continue;
          }
        }

        var removedFromAtLeastOneLocation = false;
        foreach (var eventLocationModel in roomModel.EventLocations)
        {
          if (eventLocationModel.AlarmChain.SelectedMultiAssignLevel != null)
          {
            var clonedLocation = eventLocationModel.EventLocation.Clone();
            if (eventLocationModel.RemoveCore(staffOrTeam, eventLocationModel.AlarmChain.SelectedMultiAssignLevel.Value, doGroupRemoval))
            {
              removedFromAtLeastOneLocation = true;
              clonedModels.Add(clonedLocation.Location.Id, clonedLocation);
              updatedModels.Add(eventLocationModel.EventLocation.Location.Id, eventLocationModel.EventLocation);
              updatedUserAssignments.AddRange(eventLocationModel.EventLocation.GetUserAssignments(currentWorkShift, false));
            }
          }
        }

        // When any location in the room changed and the room has its own event location, that
        // location's assignments are sent too and the room is cloned for rollback.
        if (removedFromAtLeastOneLocation && roomModel.Room.RoomEventLocation != null)
        {
          var clonedRoom = roomModel.Room.Clone();
          updatedUserAssignments.AddRange(roomModel.Room.RoomEventLocation.GetUserAssignments(currentWorkShift, false));
          clonedModels.Add(clonedRoom.Location.Id, clonedRoom);
          updatedModels.Add(roomModel.Room.Location.Id, roomModel.Room);
        }
      }
      updatedUserAssignments = updatedUserAssignments.WithoutDuplicates().ToList();

      // Gather all rooms to which the assignments are made
      if (updatedModels.Any())
      {
        eventAggregator.GetEvent<IsBusyEvent>().Publish(true);
        var updatedLocationIds = updatedModels.Keys;
        UserAssignmentFacade.Instance.SetUserAssignments(currentWorkShift, updatedUserAssignments, updatedLocationIds)
          .ContinueWith(task =>
          {
            if (task.IsFaulted)
            {
              // Treat the entire group of multi assigned locations as rejected
              foreach (var modelKey in clonedModels.Keys)
              {
                // Iterates the clone keys, since updatedModels can hold event locations of a
                // removed room that have no clone.
                var updatedModel = updatedModels[modelKey];
                if (updatedModel is Room)
                  (updatedModel as Room).Reset(clonedModels[modelKey] as Room);
                else
                  (updatedModel as EventLocation).Reset(clonedModels[modelKey] as EventLocation);
              }
              UpdateViewState(LocationTreeChangeKind.SelfAndChildren);
            }
            else
            {
              currentWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
              ClearAllMultiAssignments();
            }
          eventAggregator.GetEvent<IsBusyEvent>().Publish(false);

        }, TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    /// <summary>
    /// Returns true at the first room or location whose selected level accepts the staff or team
    /// through the group check, and false when nothing is selected.
    /// </summary>
    public bool CanMultiAssign(object staffOrTeam)
    {
      foreach (var roomModel in Rooms)
      {
        if (roomModel.AlarmChain.SelectedMultiAssignLevel != null && roomModel.CanAssignToGroupCore(staffOrTeam, roomModel.AlarmChain.SelectedMultiAssignLevel.Value))
          return true;

        foreach (var locationModel in roomModel.EventLocations)
        {
          if (locationModel.AlarmChain.SelectedMultiAssignLevel != null && locationModel.CanAssignToGroupCore(staffOrTeam, locationModel.AlarmChain.SelectedMultiAssignLevel.Value))
            return true;
        }
      }
      return false;
    }

    [Conditional("DEBUG")]
    public void ValidateAssignments()
    {
    }
  }
}
