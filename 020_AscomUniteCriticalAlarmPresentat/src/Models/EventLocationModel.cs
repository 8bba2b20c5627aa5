using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.UtilityLibrary.Extensions;

using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    /// <summary>
    /// Location model class.
    /// </summary>
    public class EventLocationModel : BindableBase, IAssignmentTarget
    {
        #region Members
        /// <summary>
        /// The changed event's action.
        /// </summary>
        private readonly Action<LocationTreeChangeKind> changedHandler;

        /// <summary>
        /// The location.
        /// </summary>
        private readonly EventLocation eventLocation;

        /// <summary>
        /// Current work-shift.
        /// </summary>
        private WorkShiftModel currentWorkShift;

        /// <summary>
        /// Current event type.
        /// </summary>
        private EventKindModel currentEventKind;

        /// <summary>
        /// Alarm chain to the current event kind.
        /// </summary>
        private AlarmChainModel alarmChain;

        /// <summary>
        /// The current patient demographics model
        /// </summary>
        private PatientDemographicsGuiModel currentPatient;

        /// <summary>
        /// The patients could be assigned to the location model
        /// </summary>
        private ObservableCollection<PatientDemographicsGuiModel> patients;

        /// <summary>
        /// Hidden.
        /// </summary>
        private bool isHidden;

        /// <summary>
        /// Show warning icon if assignment mismatch.
        /// </summary>
        private bool showAssignmentMismatchWarningIcon;

        /// <summary>
        /// Parent room model.
        /// </summary>
        private RoomModel parentRoomModel;

        // string backing store for the Name property
        private string name;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLocationModel"/> class.
        /// </summary>
        /// <param name="eventLocation">The event location object.</param>
        /// <param name="changedHandler">Tree's changed event's action.</param>
        /// <param name="kind">Current kind.</param>
        /// <param name="workShift">Work shift.</param>
        /// <param name="parentRoomModel">Parent room model.</param>
        public EventLocationModel(EventLocation eventLocation, Action<LocationTreeChangeKind> changedHandler, EventKindModel kind, WorkShiftModel workShift, RoomModel parentRoomModel)
        {
            // The event location is the single source of assignment state; this model only
            // reflects it and asks it to change.
            this.eventLocation = eventLocation;
            this.changedHandler = changedHandler;
            this.currentEventKind = kind;
            this.currentWorkShift = workShift;
            this.parentRoomModel = parentRoomModel;

            // Built only from non-override assignments for the given kind; UpdateAlarmChain later
            // reloads it using the kind's default lookup.
            this.alarmChain = new AlarmChainModel(eventLocation.GetAssignments(kind, false), this);

            this.Overrides = new ObservableCollection<AssignmentModel>();

            // Must exist before SetPatientInformation, which clears and fills it.
            this.patients = new ObservableCollection<PatientDemographicsGuiModel>();

            // A location without a Location object shows an empty name instead of throwing.
            this.Name = eventLocation.Location != null ? eventLocation.Location.Name : string.Empty;

            // With no arguments this adds one placeholder patient, so Patients is never empty
            // after construction.
            this.SetPatientInformation();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance has any override.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has any override; otherwise, <c>false</c>.
        /// </value>
        public bool HasAnyOverride => eventLocation.HasAnyOverride;

        /// <summary>
        /// Gets a value indicating whether this instance has any event type override.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has any override; otherwise, <c>false</c>.
        /// </value>
        public bool ShowOverrideTooltipIcon => this.CurrentEventKind == null && eventLocation.FirstAssignmentIsOverride;

        /// <summary>
        /// Gets the current event type.
        /// </summary>
        /// <value>
        /// The current event type.
        /// </value>
        public EventKindModel CurrentEventKind => this.currentEventKind;

        /// <summary>
        /// Gets or sets the alarm chain.
        /// </summary>
        /// <value>
        /// The alarm chain.
        /// </value>
        public AlarmChainModel AlarmChain
        {
            get => this.alarmChain;
            set
            {
                if (this.alarmChain != value)
                {
                    this.alarmChain = value;
                    this.OnPropertyChanged(nameof(this.AlarmChain));
                }
            }
        }

        /// <summary>
        /// Gets the demographics model.
        /// </summary>
        public PatientDemographicsGuiModel Patient => this.currentPatient;

        /// <summary>
        /// Gets the associated patients
        /// </summary>
        public ObservableCollection<PatientDemographicsGuiModel> Patients => this.patients;

        /// <summary>
        /// Gets the event overrides.
        /// </summary>
        public ObservableCollection<AssignmentModel> Overrides { get; private set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get => this.name;
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged(nameof(this.Name));
                }
            }
        }

        /// <summary>
        /// Gets the underlying location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public EventLocation EventLocation => this.eventLocation;

        /// <summary>
        /// Gets or sets a value indicating whether the location should be hidden.
        /// </summary>
        /// <value>
        /// <c>true</c> if hidden; otherwise, <c>false</c>.
        /// </value>
        public bool IsHidden
        {
            get => this.isHidden;
            set
            {
                this.isHidden = value;

                // Raised on every set, even when the value is unchanged, unlike Name and
                // AlarmChain.
                this.OnPropertyChanged(() => this.IsHidden);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a 'bed'.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a bed; otherwise, <c>false</c>.
        /// </value>
        public bool IsBed => this.EventLocation.LocationKind == LocationKindModel.Bed;

        /// <summary>
        /// Gets a value indicating whether this instance is a toilet.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a toilet; otherwise, <c>false</c>.
        /// </value>
        public bool IsToilet => this.EventLocation.LocationKind == LocationKindModel.Toilet;

        /// <summary>
        /// Gets a value indicating whether this instance is a 'room'.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a room; otherwise, <c>false</c>.
        /// </value>
        public bool IsRoom => this.EventLocation.LocationKind == LocationKindModel.Room;

        /// <summary>
        /// Gets a value indicating whether this instance is a 'corridor'.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a corridor; otherwise, <c>false</c>.
        /// </value>
        public bool IsCorridor => this.EventLocation.LocationKind == LocationKindModel.Corridor;

        /// <summary>
        /// Gets a value indicating whether all event types are assigned (excluding PatientMonitor alarm type).
        /// </summary>
        /// <value>
        /// <c>true</c> if all alarm types are assigned; otherwise, <c>false</c>.
        /// </value>
        public bool IsNotEmpty => this.CurrentEventKind == null
            ? this.eventLocation.AllEventsAssigned
            : this.EventLocation.Events.Where(x => Equals(x.EventKind, this.CurrentEventKind)).Count() > 0
                ? this.EventLocation.Events.Where(e => Equals(e.EventKind, this.CurrentEventKind)).All(e => !e.AlarmChain.IsEmpty)
                : this.EventLocation?.Parent?.RoomUniqueEvents?.Where(x => x.EventKind.Id == this.CurrentEventKind.Id)?.All(e => !e.AlarmChain.IsEmpty) ?? false;

        /// <summary>
        /// Gets a value indicating whether there are no associated <see cref="PatientDemographicsModel" />s
        /// </summary>
        public bool HasNoPatients => this.patients.Count(p => !p.IsEmpty) == 0;

        /// <summary>
        /// Gets a value indicating whether if there is one, and only one associated <see cref="PatientDemographicsModel" />s
        /// </summary>
        public bool HasOnePatient => this.patients.Count(p => !p.IsEmpty) == 1;

        /// <summary>
        /// Gets a value indicating whether if there are multiple associated <see cref="PatientDemographicsModel" />s
        /// </summary>
        public bool HasMultiplePatients => this.patients.Count(p => p.IsEmpty == false && p.IsHidden == false) > 1;

        /// <summary>
        /// Gets or sets whether the main location will show the mismatch warning icon.
        /// </summary>
        public bool ShowAssignmentMismatchWarningIcon
        {
            get => this.showAssignmentMismatchWarningIcon;
            set
            {
                this.showAssignmentMismatchWarningIcon = value;
                this.OnPropertyChanged(() => this.ShowAssignmentMismatchWarningIcon);
            }
        }

        #endregion Properties

        /// <summary>
        /// Update the model according to the location <see cref="EventLocation"/>.
        /// </summary>
        public void UpdateAlarmChain()
        {
            // Materialized once because the list is used both to reset the chain and to decide
            // IsHidden.
            List<AssignmentView> assignments = this.eventLocation.GetAssignments(this.currentEventKind).ToList();
            if (this.AlarmChain != null)
            {
                this.AlarmChain.Reset(assignments);
            }
            else
            {
                this.AlarmChain = new AlarmChainModel(assignments, this);
            }

            // A location with no assignments for the current kind is hidden.
            this.IsHidden = !assignments.Any();

            // Computed properties raise no change notifications of their own, so they are raised
            // here after the chain changes.
            this.OnPropertyChanged(nameof(this.IsNotEmpty));

            // Update event type overrides visibility.
            this.OnPropertyChanged(nameof(this.HasAnyOverride));
            this.OnPropertyChanged(nameof(this.ShowOverrideTooltipIcon));

            // Update overrides.
            if (this.currentEventKind == null && this.ShowOverrideTooltipIcon)
            {
                this.ResetEventOverrides();
            }
        }

        /// <summary>
        /// Assign a user to a location by using user instance or user cuid.
        /// </summary>
        /// <param name="staff">User or user CUID.</param>
        /// <param name="level">Alarm chain level.</param>
        public void Assign(object staff, int level)
        {
            this.DoAssign(staff, level);
        }

        /// <summary>
        /// Assigns the staff to group.
        /// </summary>
        /// <param name="staff">Staff or team.</param>
        /// <param name="level">The level.</param>
        public void AssignToGroup(object staff, int level)
        {
            this.DoAssign(staff, level, true);
        }

        public bool CanAssign(object staff, int level)
        {
            // When this level is selected for multi-assign, the unit's rule replaces the
            // per-location rule for the whole selection.
            if (this.AlarmChain.SelectedMultiAssignLevel == level)
            {
                return this.parentRoomModel.UnitModel.CanMultiAssign(staff);
            }

            return this.CanAssignCore(staff, level);
        }

        public bool CanAssignToGroup(object staff, int level)
        {
            if (this.AlarmChain.SelectedMultiAssignLevel == level)
            {
                return this.parentRoomModel.UnitModel.CanMultiAssign(staff);
            }

            return this.CanAssignToGroupCore(staff, level);
        }

        public bool CanAssignCore(object staff, int level)
        {
            return this.eventLocation.CanAssign(staff, this.currentEventKind, level);
        }

        public bool CanAssignToGroupCore(object staff, int level)
        {
            return this.eventLocation.CanAssignToGroup(staff, this.currentEventKind, level);
        }

        /// <summary>
        /// Removes a user to a location by using user instance.
        /// </summary>
        /// <param name="level">Alarm chain level.</param>
        public void Remove(int level)
        {
            this.DoRemove(null, level);
        }

        /// <summary>
        /// Removes the staff or team from its group.
        /// </summary>
        /// <param name="staffOrTeam">Staff or team.</param>
        /// <param name="level">The level.</param>
        public void RemoveFromGroup(object staffOrTeam, int level)
        {
            this.DoRemove(staffOrTeam, level, true);
        }

        /// <summary>
        /// Sets the current event type.
        /// </summary>
        /// <param name="kind">New event type. Might be null.</param>
        public void SetCurrentEventType(EventKindModel kind)
        {
            this.currentEventKind = kind;
        }

        /// <summary>
        /// Selects the level for multi assign.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="isSelected">Is selected or not.</param>
        /// <param name="notifyParent">Should notify parents or not.</param>
        public void SelectLevelForMultiAssign(int level, bool isSelected, bool notifyParent)
        {
            this.AlarmChain.SetLevelSelectedForMultiAssign(level, isSelected);
            if (notifyParent)
            {
                this.UpdateViewState(LocationTreeChangeKind.MultiAssignSelectionChanged);
            }
        }

        /// <summary>
        /// Sets the patient.
        /// </summary>
        /// <param name="patientModels">The patient models.</param>
        public void SetPatientInformation(params PatientDemographicsGuiModel[] patientModels)
        {
            // Clears first so repeated calls replace the patients instead of appending to them.
            this.patients.Clear();

            // A null or empty argument puts in a placeholder patient in normal state, so Patient
            // is never null.
            if (patientModels.IsNullOrEmpty())
            {
                this.currentPatient = new PatientDemographicsGuiModel(new PatientDemographicsDataModel
                {
                    State = PatientInformationStateEnumModel.Admitted,
                    Status = PatientInformationStatusTypeModel.Occupied
                });

                this.patients.Add(this.currentPatient);
            }
            else
            {
                this.patients.AddRange(patientModels);
                // With several patients, the first one supplied becomes the shown Patient.
                this.currentPatient = this.patients.First();
            }

            this.OnPropertyChanged(() => this.Patient);
            this.OnPropertyChanged(() => this.HasMultiplePatients);
            this.OnPropertyChanged(() => this.HasNoPatients);
            this.OnPropertyChanged(() => this.HasOnePatient);
        }

        /// <summary>
        /// Assigns the core.
        /// </summary>
        /// <param name="staffOrTeam">Staff or team.</param>
        /// <param name="level">The level.</param>
        /// <param name="doGroupAssignment">if set to <c>true</c> [do group assignment].</param>
        public void AssignCore(object staffOrTeam, int level, bool doGroupAssignment = false)
        {
            // A null kind changes the location's main chain; a set kind changes only that kind's
            // override.
            if (this.currentEventKind == null)
            {
                if (doGroupAssignment)
                {
                    this.eventLocation.AssignToGroup(staffOrTeam, level);
                }
                else
                {
                    this.eventLocation.Assign(staffOrTeam, level);
                }
            }
            else
            {
                if (doGroupAssignment)
                {
                    this.eventLocation.AssignOverrideToGroup(staffOrTeam, this.currentEventKind, level);
                }
                else
                {
                    this.eventLocation.AssignOverride(staffOrTeam, this.currentEventKind, level);
                }
            }
        }

        /// <summary>
        /// Removes the core.
        /// </summary>
        /// <param name="staffOrTeam">Staff or team.</param>
        /// <param name="level">The level.</param>
        /// <param name="doGroupRemoval">if set to <c>true</c> [do group removal].</param>
        /// <returns><c>true</c> if the removal was successful; otherwise <c>false</c>.</returns>
        public bool RemoveCore(object staffOrTeam, int level, bool doGroupRemoval = false)
        {
            bool result;
            if (this.currentEventKind == null)
            {
                if (doGroupRemoval)
                {
                    result = this.eventLocation.RemoveFromGroup(staffOrTeam, level);
                }
                else
                {
                    // A plain removal clears the whole level and needs no staff argument; only
                    // group removal uses staffOrTeam.
                    result = this.eventLocation.Remove(level);
                }
            }
            else
            {
                if (doGroupRemoval)
                {
                    result = this.eventLocation.RemoveOverrideFromGroup(staffOrTeam, level, this.currentEventKind);
                }
                else
                {
                    result = this.eventLocation.RemoveOverride(level, this.currentEventKind);
                }
            }

            return result;
        }

        internal void SetWorkShift(WorkShiftModel ws)
        {
            this.currentWorkShift = ws;
        }

        /// <summary>
        /// Create assignment for staff/team. It can be for a main location or for an override.
        /// </summary>
        /// <param name="staffOrTeam">Staff or team.</param>
        /// <param name="level">The level.</param>
        /// <param name="doGroupAssignment">if set to <c>true</c> [do group assignment].</param>
        private void DoAssign(object staffOrTeam, int level, bool doGroupAssignment = false)
        {
            // At the selected multi-assign level, the unit takes over the whole assignment and
            // returns. If the unit rejects the staff, nothing happens and no server call is made.
            if (this.AlarmChain.SelectedMultiAssignLevel == level)
            {
                if (this.parentRoomModel.UnitModel.CanMultiAssign(staffOrTeam))
                {
                    this.parentRoomModel.UnitModel.DoMultiAssign(staffOrTeam, level, doGroupAssignment);
                }

                return;
            }

            // Snapshot taken before the local change so that a failed save can put the location
            // back.
            EventLocation clonedEventLocation = this.eventLocation.Clone();

            // The change is applied locally first; the server call then sends the resulting full
            // assignment list.
            this.AssignCore(staffOrTeam, level, doGroupAssignment);

            // The list is materialized because it is enumerated twice: once as the payload and
            // once for the affected location ids.
            List<UserAssignmentLiteModel> modelAssignments = this.eventLocation.GetUserAssignments(this.currentWorkShift, true).ToList();

            UserAssignmentFacade.Instance
                .SetUserAssignments(
                    this.currentWorkShift,
                    modelAssignments,
                    modelAssignments.Select(x => x.LocationId).Distinct())
                .ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        // If the save fails, the snapshot is restored and the whole tree is asked
                        // to reload rather than just this node.
                        this.eventLocation.Reset(clonedEventLocation);
                        this.UpdateViewState(LocationTreeChangeKind.Reload);
                    }
                    else
                    {
                        // Stores the server's new assignments version on the shift, which later
                        // saves for the same shift use.
                        this.currentWorkShift.UserAssignmentsVersion = (task.Result as SetUserAssignmentsResultModel).UserAssignmentsVersion;
                        this.UpdateViewState(LocationTreeChangeKind.Self);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Deletes the specified user or team. It can be a deletion from a main location or from an override.
        /// </summary>
        /// <param name="staffOrTeam">Staff or team.</param>
        /// <param name="level">The level.</param>
        /// <param name="doGroupRemoval">if set to <c>true</c> [do group removal].</param>
        private void DoRemove(object staffOrTeam, int level, bool doGroupRemoval = false)
        {
            if (this.AlarmChain.SelectedMultiAssignLevel == level)
            {
                // Multi-delete does not check first the way multi-assign does; the unit decides
                // what to remove.
                this.parentRoomModel.UnitModel.DoMultiDelete(staffOrTeam, doGroupRemoval);
                return;
            }

            EventLocation clonedEventLocation = this.eventLocation.Clone();

            // The server is called only if the local removal did something. A no-op removal sends
            // nothing and refreshes nothing.
            if (this.RemoveCore(staffOrTeam, level, doGroupRemoval))
            {
                IEnumerable<UserAssignmentLiteModel> modelAssignments = this.eventLocation.GetUserAssignments(this.currentWorkShift, true);

                UserAssignmentFacade.Instance
                    .SetUserAssignments(
                        this.currentWorkShift,
                        modelAssignments,
                        new[] { this.eventLocation.Location.Id, this.EventLocation.Parent.Location.Id }.Distinct())
                    .ContinueWith(task =>
                    {
                        if (task.IsFaulted)
                        {
                            this.eventLocation.Reset(clonedEventLocation);
                            this.UpdateViewState(LocationTreeChangeKind.Reload);
                        }
                        else
                        {
                            this.currentWorkShift.UserAssignmentsVersion = (task.Result as SetUserAssignmentsResultModel).UserAssignmentsVersion;
                            this.UpdateViewState(LocationTreeChangeKind.Self);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Resets the event overrides.
        /// </summary>
        private void ResetEventOverrides()
        {
            this.Overrides.Clear();

            // Gives one override entry per distinct kind. Null kinds are skipped and only the
            // first matching assignment view is used.
            foreach (EventKindModel kind in this.eventLocation.Events.Select(e => e.EventKind).Distinct())
            {
                if (kind != null)
                {
                    AssignmentView overrideView = this.eventLocation.GetAssignments(kind).FirstOrDefault(view => Equals(view.EventKind, kind));
                    if (overrideView != null)
                    {
                        // Overrides are shown at level 0.
                        AssignmentModel model = new AssignmentModel(overrideView, 0, null, null);
                        this.Overrides.Add(model);
                    }
                }
            }
        }

        private void UpdateViewState(LocationTreeChangeKind changeKind)
        {
            if (changeKind == LocationTreeChangeKind.MultiAssignSelectionChanged)
            {
                // A selection change only informs the tree; it does not reload the chain because
                // no assignment has changed.
                this.changedHandler?.Invoke(changeKind);
                return;
            }

            if(changeKind == LocationTreeChangeKind.Reload)
            {
                // A reload passes straight to the handler, since the whole tree will be rebuilt
                // from the restored state.
                this.changedHandler.Invoke(changeKind);
                return;
            }

            // Other change kinds refresh this node from its location before telling the tree that
            // only this node changed.
            this.UpdateAlarmChain();
            this.changedHandler?.Invoke(LocationTreeChangeKind.Self);
        }


        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return $"Name: {this.Name}, Loc: [{this.EventLocation.Location}], Hidden: {this.IsHidden}, CurrentEventKind: {this.CurrentEventKind}, Patients: {this.Patients.Count}";
        }
    }
}
