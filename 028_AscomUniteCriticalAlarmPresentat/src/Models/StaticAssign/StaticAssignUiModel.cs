/*
 * Backs a static-assignment editing screen for one organization unit: it loads a base work shift,
 * its teams, the unit's locations with their events, and the stored user and work-shift
 * assignments, then builds event-level and location-level row models from them. Reload chains two
 * rounds of parallel facade calls, marshals results onto the dispatcher, and fills shared lists
 * and lookup tables that the merge, copy and delete methods later read. Edits are kept in the
 * staticAssignments list and sent through SaveAssignmentSet, which on success stores the new
 * assignments version and refreshes the per-unit feedback. Apply first saves hidden-location
 * changes and then activates, and publish/subscribe handlers react to work-shift and
 * hidden-location notifications with dialogs or reloads.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    using Ascom.Unite.CriticalAlarm.Presentation.Common.Resources;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Controls.Models;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using Ascom.Unite.UtilityLibrary.Extensions;

    using Prism.Commands;
    using Prism.Mvvm;

    /// <summary>
    /// Bindable model whose state is replaced as a whole by Reload; the merge methods, commands and
    /// notification handlers all assume a Reload has completed, since they index the lookup tables
    /// and use baseWorkShift and Feedback without loading anything themselves.
    /// </summary>
    public class StaticAssignUiModel : BindableBase
    {
        #region Constants and Fields

        /// <summary>
        /// Number of levels each row model is created with, and the loop bound when call ids are
        /// placed into rows; MaxAssignmentLevelsForEvent also falls back to it when no assignment
        /// area is set.
        /// </summary>
        private const int MaxLevels = 3;

        /// <summary>
        /// Distinct events (by Id) gathered from every loaded location; feeds MaxEventLevels, the
        /// sorted Events view and one event row each in SetupEventAssignments.
        /// </summary>
        private readonly List<EventLiteModel> events = new List<EventLiteModel>();

        /// <summary>
        /// Flattened list of every location in the hierarchy, in the order the flattening produced;
        /// used for membership tests and for the order in which location rows are added.
        /// </summary>
        private readonly List<LocationModel> locations = new List<LocationModel>();

        private OrganizationModel selectedUnitToCopy;

        /// <summary>
        /// Null until the first Reload gets past its first round of calls; Errors,
        /// CanExecuteActivate, Activate and the work-shift handlers check it before use, while
        /// SaveAssignmentSet reads its Id and version unconditionally.
        /// </summary>
        private WorkShiftModel baseWorkShift;

        /// <summary>
        /// Team with Kind None from the assignment area's teams; when none is found Reload shows a
        /// dialog but keeps going.
        /// </summary>
        private TeamModel noneTeam;

        /// <summary>
        /// Location ids the server reports as hidden; compared against the rows' IsHiddenInAssign
        /// flags to find pending hide changes, and replaced by a new set after each fetch instead
        /// of being edited in place.
        /// </summary>
        private HashSet<int> hiddenLocations = new HashSet<int>();

        /// <summary>
        /// Event id to the ids of the locations that carry it, one entry per occurrence;
        /// GetLocationsForEvent uses the indexer, so an event id that is not loaded throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, List<int>> eventToLocationsTable = new Dictionary<int, List<int>>();

        /// <summary>
        /// Location id to that location's events; it is built from the same flattened list as
        /// locations, so every loaded location has a key here.
        /// </summary>
        private readonly Dictionary<int, List<EventLiteModel>> locationToEventsTable =
            new Dictionary<int, List<EventLiteModel>>();

        /// <summary>
        /// Feedback objects cached per organization id and never cleared, so moving back to a unit
        /// reuses its earlier feedback instance and message.
        /// </summary>
        private readonly Dictionary<int, UnitFeedback> unitFeedbackStates = new Dictionary<int, UnitFeedback>();

        /// <summary>
        /// At most one entry per LocationId is kept by UpdateStaticAssignments; Reload replaces the
        /// whole list, and other code clears it or swaps single entries.
        /// </summary>
        private List<StaticAssignmentLocationModel> staticAssignments = new List<StaticAssignmentLocationModel>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Feedback stays null here and is only set by InitializeFeedBackStateForUnit inside
        /// Reload. The CanExecute delegates are evaluated lazily, so they read the collections and
        /// fields as they are when queried, not as they are at construction.
        /// </summary>
        public StaticAssignUiModel(WorkShiftSettingsShellViewModel parent)
        {
            LocationAssignments = new ObservableCollection<LocationAssignmentUiModel>();
            EventAssignments = new ObservableCollection<EventAssignmentUiModel>();

            Parent = parent;
            Units = new ObservableCollection<OrganizationModel>();
            OnPropertyChanged("Units");

            // Enabled only while a unit to copy from is selected; the SelectedUnitToCopy setter
            // raises CanExecuteChanged so the button follows the selection.
            CopyFromUnitCommand = new DelegateCommand(
                () => CopyFromUnit(SelectedUnitToCopy),
                () => SelectedUnitToCopy != null);

            // Enabled while hidden-location edits are pending or the work shift needs activation
            // without row errors. The code calls RaiseCanExecuteChanged after each state change
            // because a Prism DelegateCommand does not requery by itself.
            ApplyCommand = new DelegateCommand(
                () => Apply(),
                () => CanExecuteSaveHiddenLocations() || CanExecuteActivate());

            DeleteLocationAssignmentsCommand = new DelegateCommand(DeleteLocationAssignments);
            DeleteEventAssignmentsCommand = new DelegateCommand(DeleteEventAssignments);
            ShowPartialActivationInfoCommand = new DelegateCommand(ShowPartialActivationInfo);

            // The topic strings are passed to the facade as they are. OnWorkshiftChanged is
            // subscribed to two topics, and each handler checks the notification against the
            // loaded work shift or assignment area before acting.
            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftActivated B1DBCF42-B3E1-45BE-A83A-C48F7DAD2BB5",
                OnWorkshiftActivated,
                false);
            PublishSubscribeFacade.Instance.Subscribe(
                "ActiveWorkShiftChanged 6BD609C4-4A28-4037-B6CF-0DB7C4626060",
                OnWorkshiftChanged,
                false);
            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftChanged 6C8E16F5-D84F-4FF6-8B7D-7F48068A1122",
                OnWorkshiftChanged,
                false);
            PublishSubscribeFacade.Instance.Subscribe(
                "HiddenLocationsUpdated 3B21B858-10FD-476D-AA4E-8762A4F06B15",
                OnHiddenLocationsChanged,
                false);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Receives MaxEventLevels when FireAssignableLevelsChanged is called.
        /// </summary>
        public delegate void AssignableLevelsChangedHandler(int levels);

        public event AssignableLevelsChangedHandler AssignableLevelsChanged;

        /// <summary>
        /// Relayed by ModelsChange with an error flag and the updater that raised it.
        /// </summary>
        public delegate void ModelsUpdated(bool error, IDoAssignmentUpdates updater);

        public event ModelsUpdated ModelsUpdatedEvent;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each value maps to exactly one feedback type and message in GetFeedback; a new value
        /// needs a case there, or GetFeedback throws ArgumentOutOfRangeException.
        /// </summary>
        public enum FeedbackState
        {
            Initial,
            NotActive,
            ChangedUnapplied,
            ChangedFailedToapply,
            PartiallyApplied,
            AutoAssignedUnapplied,
        }

        /// <summary>
        /// Status shown for one organization. Separate event and location properties exist, but
        /// SetFeedback always writes both to the same state, type and message.
        /// </summary>
        public class UnitFeedback : BindableBase
        {
            #region Constants and Fields

            private FeedbackType feedbackTypeEventAssign;

            private FeedbackType feedbackTypeLocationAssign;

            private string feedBackMessageEventAssign;

            private string feedBackMessageLocationAssign;

            private bool isPartiallyActivated;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// A new unit starts in Initial, showing the information message about no pending
            /// changes.
            /// </summary>
            public UnitFeedback(int orgId)
            {
                OrganizationId = orgId;
                SetFeedback(FeedbackState.Initial);
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Plain auto-properties with no change notification, unlike the type, message and
            /// IsPartiallyActivated properties below.
            /// </summary>
            public FeedbackState LocationAssignmentState { get; set; }

            public FeedbackState EventAssignmentState { get; set; }

            public int OrganizationId { get; set; }

            public FeedbackType FeedbackTypeEventAssign
            {
                get
                {
                    return this.feedbackTypeEventAssign;
                }

                set
                {
                    this.feedbackTypeEventAssign = value;
                    this.OnPropertyChanged(() => this.FeedbackTypeEventAssign);
                }
            }

            public FeedbackType FeedbackTypeLocationAssign
            {
                get
                {
                    return this.feedbackTypeLocationAssign;
                }

                set
                {
                    this.feedbackTypeLocationAssign = value;
                    this.OnPropertyChanged(() => this.FeedbackTypeLocationAssign);
                }
            }

            public string FeedbackMessageEventAssign
            {
                get
                {
                    return this.feedBackMessageEventAssign;
                }

                set
                {
                    this.feedBackMessageEventAssign = value;
                    this.OnPropertyChanged(() => this.FeedbackMessageEventAssign);
                }
            }

            public string FeedbackMessageLocationAssign
            {
                get
                {
                    return this.feedBackMessageLocationAssign;
                }

                set
                {
                    this.feedBackMessageLocationAssign = value;
                    this.OnPropertyChanged(() => this.FeedbackMessageLocationAssign);
                }
            }

            public bool IsPartiallyActivated
            {
                get
                {
                    return this.isPartiallyActivated;
                }

                set
                {
                    this.isPartiallyActivated = value;
                    this.OnPropertyChanged(() => this.IsPartiallyActivated);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Sets both tracks from one state. For example, ChangedUnapplied gives Warning with
            /// "Assignment changes not applied" on the event and the location side, and
            /// IsPartiallyActivated becomes true only for PartiallyApplied.
            /// </summary>
            public void SetFeedback(FeedbackState state)
            {
                var feedback = this.GetFeedback(state);

                this.IsPartiallyActivated = state == FeedbackState.PartiallyApplied;
                this.EventAssignmentState = state;
                this.LocationAssignmentState = state;

                this.FeedbackTypeEventAssign = feedback.Item1;
                this.FeedbackTypeLocationAssign = feedback.Item1;
                this.FeedbackMessageEventAssign = feedback.Item2;
                this.FeedbackMessageLocationAssign = feedback.Item2;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Decides the state by priority: inactive beats partially activated, which beats
            /// changed. An inactive shift that also has IsPartiallyActivated set still shows
            /// NotActive. The work shift must not be null.
            /// </summary>
            internal void FeedbackFromWorkShift(WorkShiftModel selectedWorkShift)
            {
                if (!selectedWorkShift.IsActive)
                {
                    this.SetFeedback(FeedbackState.NotActive);
                    return;
                }

                if (selectedWorkShift.IsPartiallyActivated)
                {
                    this.SetFeedback(FeedbackState.PartiallyApplied);
                    return;
                }

                this.SetFeedback(
                    selectedWorkShift.IsChanged ? FeedbackState.ChangedUnapplied : FeedbackState.Initial);
            }

            /// <summary>
            /// Pure lookup from state to a feedback type and fixed message; unknown enum values
            /// throw instead of falling back to a default.
            /// </summary>
            protected Tuple<FeedbackType, string> GetFeedback(FeedbackState state)
            {
                switch (state)
                {
                    case FeedbackState.Initial:
                        return new Tuple<FeedbackType, string>(FeedbackType.Information, "No assignment changes to apply");
                    case FeedbackState.NotActive:
                        return new Tuple<FeedbackType, string>(FeedbackType.Information, "Not active");
                    case FeedbackState.ChangedUnapplied:
                        return new Tuple<FeedbackType, string>(FeedbackType.Warning, "Assignment changes not applied");
                    case FeedbackState.ChangedFailedToapply:
                        return new Tuple<FeedbackType, string>(FeedbackType.Error, "Assignment changes could not be applied");
                    case FeedbackState.PartiallyApplied:
                        return new Tuple<FeedbackType, string>(FeedbackType.Error, "Assignment changes just partially applied");
                    case FeedbackState.AutoAssignedUnapplied:
                        return new Tuple<FeedbackType, string>(FeedbackType.Warning, "Events have been automatically assigned, but not applied");
                    default:
                        throw new ArgumentOutOfRangeException(nameof(state));
                }
            }

            #endregion
        }

        public DelegateCommand CopyFromUnitCommand { get; private set; }

        public DelegateCommand ApplyCommand { get; private set; }

        public DelegateCommand DeleteLocationAssignmentsCommand { get; private set; }

        public DelegateCommand DeleteEventAssignmentsCommand { get; private set; }

        public DelegateCommand ShowPartialActivationInfoCommand { get; private set; }

        public WorkShiftSettingsShellViewModel Parent { get; private set; }

        /// <summary>
        /// Highest per-event level cap, or 0 with no events. With an area limit of 2 and events
        /// allowing 3 and 1 levels, the caps are min(2,3)=2 and min(2,1)=1, so the result is 2.
        /// </summary>
        public int MaxEventLevels => this.MaxAssignmentLevelsForEvents(this.events);

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Parent.Errors is only updated when someone subscribes to ModelsUpdatedEvent; the Apply
        /// command is requeried either way, since row errors affect CanExecuteActivate.
        /// </summary>
        public void ModelsChange(bool error, IDoAssignmentUpdates updater)
        {
            if (this.ModelsUpdatedEvent != null)
            {
                this.ModelsUpdatedEvent.Invoke(error, updater);
                this.Parent.Errors = error;
            }

            this.ApplyCommand.RaiseCanExecuteChanged();
        }

        public void FireAssignableLevelsChanged()
        {
            this.AssignableLevelsChanged?.Invoke(this.MaxEventLevels);
        }

        /// <summary>
        /// Clears state and sets the busy key at once, then fetches the base work shift and teams
        /// in parallel. The second round (locations with events, user assignments, work-shift
        /// assignments) needs the work shift id, so it starts only after the first round. The
        /// rebuild runs on the dispatcher: lookup tables, static assignments, cleanup of moved
        /// locations, row models, then automatic correction of mismatched events. Every exit path
        /// clears the busy key built from the class and method names.
        /// </summary>
        public void Reload(int orgId, AssignmentAreaModel currentAssignmentAreaForUnit)
        {
            this.Clear();
            this.RebuildUnitsToCopyCollection();
            this.InitializeFeedBackStateForUnit(orgId);
            this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Reload));

            Task<WorkShiftModel> getWorkShiftTask =
                WorkShiftFacade.Instance.GetBaseWorkShiftByAssignmentArea(currentAssignmentAreaForUnit.Id);
            Task<IEnumerable<TeamModel>> getTeamsTask =
                UserAssignmentFacade.Instance.GetTeamsByAssignmentArea(currentAssignmentAreaForUnit.Id);

            // ContinueWhenAll runs its callback off the UI thread, so all UI-bound work below is
            // wrapped in Dispatcher.BeginInvoke.
            Task.Factory.ContinueWhenAll(
                new Task[] { getWorkShiftTask, getTeamsTask },
                tasks =>
                {
                    Dispatcher.BeginInvoke(
                        () =>
                        {
                            // On a failure of either call only the busy state is reset; the Clear
                            // at the top has already emptied the collections, so the screen is
                            // left empty until the next Reload.
                            if (getWorkShiftTask.IsFaulted || getTeamsTask.IsFaulted)
                            {
                                this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Reload), false);
                                return;
                            }

                            this.baseWorkShift = getWorkShiftTask.Result;
                            this.noneTeam = getTeamsTask.Result.FirstOrDefault(t => t.Kind == TeamKind.None);
                            if (this.noneTeam == null)
                            {
                                // After the dialog and the busy reset are queued, execution still
                                // falls through to the second round of requests.
                                CommonDialogHelpers.ShowInformationDialog(() => "Reload error", () => "Could not find 'none team'!", ModalDialogIconType.Information);
                                Dispatcher.BeginInvoke(() => this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Reload), false));
                            }

                            // The user and work-shift assignments are both fetched by the base
                            // work shift id, so they describe the same shift the save and activate
                            // calls later use.
                            Task<IEnumerable<LocationWithEventModel>> getLocationWithEventsTask =
                                AlarmManagementFacade.Instance.GetLocationWithEventsByOrganization(orgId);
                            Task<GetUserAssignmentsLiteResultModel> getUserAssignmentsTask =
                                UserAssignmentFacade.Instance.GetUserAssignmentsLiteByWorkShift(
                                    this.baseWorkShift.Id);
                            Task<IEnumerable<WorkShiftAssignmentSmallModel>> getWorkShiftAssignmentsTask =
                                WorkShiftFacade.Instance.GetWorkShiftAssignmentsSmallByWorkShift(
                                    this.baseWorkShift.Id);

                            Task.Factory.ContinueWhenAll(
                                new Task[] { getLocationWithEventsTask, getUserAssignmentsTask, getWorkShiftAssignmentsTask },
                                moreTasks =>
                                {
                                    // This check runs on the pool thread, so the busy reset is
                                    // marshalled to the dispatcher as well.
                                    if (getLocationWithEventsTask.IsFaulted || getUserAssignmentsTask.IsFaulted
                                                                             || getWorkShiftAssignmentsTask.IsFaulted)
                                    {
                                        Dispatcher.BeginInvoke(
                                            () => this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Reload), false));
                                        return;
                                    }

                                    Dispatcher.BeginInvoke(
                                        () =>
                                        {
                                            // Clears and reinitializes again just before
                                            // rebuilding, so the rebuild starts from empty
                                            // collections whatever changed while the calls were in
                                            // flight.
                                            this.Clear();
                                            this.RebuildUnitsToCopyCollection();
                                            this.InitializeFeedBackStateForUnit(orgId);

                                            // FlattenHierarchy over the child Locations turns the
                                            // tree into one flat list, so nested locations get
                                            // their own tables, rows and assignments alongside the
                                            // top-level ones.
                                            var locationsWithEventModels =
                                                getLocationWithEventsTask.Result.ToList().SelectMany(
                                                    le => le.FlattenHierarchy(loc => loc.Locations)).ToList();

                                            this.locations.AddRange(locationsWithEventModels.Select(le => le.Convert()));
                                            this.BuildEventsToLocationsTable(locationsWithEventModels);
                                            this.BuildLocationToEventsTable(locationsWithEventModels);

                                            // Events shared by several locations are kept once;
                                            // the comparer uses Id for both equality and hash, and
                                            // Distinct keeps the first occurrence.
                                            var events =
                                                locationsWithEventModels.SelectMany(le => le.Events)
                                                            .Distinct(Equality.With<EventLiteModel>((e1, e2) => e1.Id == e2.Id, e => e.Id));
                                            this.events.AddRange(events);

                                            // MakeStaticAssignments leaves out any location whose
                                            // stored assignments name an event id of 0 or less or
                                            // a user not found on the shift.
                                            this.staticAssignments = this.MakeStaticAssignments(
                                                getUserAssignmentsTask.Result.Assignments,
                                                getWorkShiftAssignmentsTask.Result);
                                            // May start a save for assignments on locations that
                                            // are no longer loaded, before the rows below are
                                            // built.
                                            this.RemoveAssignmentsFromMovedLocations();
                                            this.SetupEventAssignments();
                                            // SetupLocationAssignments is async void and awaits a
                                            // server call, so its location rows and unassigned
                                            // counts can appear after the events, busy reset and
                                            // save below have already run.
                                            this.SetupLocationAssignments();
                                            this.FireAssignableLevelsChanged();
                                            this.OnPropertyChanged("Reload");
                                            this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Reload), false);

                                            // When the domain helper returns location assignments,
                                            // they are saved at once and SaveAssignmentSet's
                                            // success path refreshes the feedback; otherwise the
                                            // feedback is taken straight from the work shift.
                                            var updatedAssignments = StaticAssignmentDomain.UpdateMismatchedEventsForAllLocations(
                                                this.staticAssignments,
                                                this.events,
                                                this.locations,
                                                this.locationToEventsTable);

                                            if (updatedAssignments.Any())
                                            {
                                                this.SaveAssignmentSet(updatedAssignments);
                                            }
                                            else
                                            {
                                                this.Feedback.FeedbackFromWorkShift(this.baseWorkShift);

                                                this.ApplyCommand.RaiseCanExecuteChanged();
                                            }
                                        });
                                });
                        });
                });
        }

        /// <summary>
        /// Empties the loaded data and rows but keeps baseWorkShift, noneTeam, Units, the selected
        /// copy unit and the cached per-unit feedback. staticAssignments is cleared in place, so
        /// any list obtained through StaticAssignments is emptied too.
        /// </summary>
        public void Clear()
        {
            this.events.Clear();
            this.locations.Clear();
            this.staticAssignments.Clear();

            this.EventAssignments.Clear();
            this.LocationAssignments.Clear();

            this.eventToLocationsTable.Clear();
            this.locationToEventsTable.Clear();
            this.hiddenLocations.Clear();
        }

        /// <summary>
        /// Returns the loaded locations whose id appears in the event's table entry, in the order
        /// of the locations list; an unknown event id throws from the dictionary indexer.
        /// </summary>
        public IEnumerable<LocationModel> GetLocationsForEvent(int eventId)
        {
            var locationIds = this.eventToLocationsTable[eventId];
            return this.locations.Where(loc => locationIds.Contains(loc.Id)).ToList();
        }

        /// <summary>
        /// Upserts by LocationId: an existing entry is removed and the new one appended, so a
        /// replaced location moves to the end of the list.
        /// </summary>
        public void UpdateStaticAssignments(IEnumerable<StaticAssignmentLocationModel> newAssignments)
        {
            // ToList takes a snapshot of the input first; CopyAndSaveAssignments passes the
            // staticAssignments list itself through SaveAssignmentSet, and without the snapshot
            // Remove and Add would change the list being enumerated and throw.
            foreach (var locationAssignment in newAssignments.ToList())
            {
                var existing =
                    this.staticAssignments.FirstOrDefault(
                        alm => alm.LocationId == locationAssignment.LocationId);
                if (existing != null)
                {
                    this.staticAssignments.Remove(existing);
                }

                this.staticAssignments.Add(locationAssignment);
            }
        }

        /// <summary>
        /// Replaces the non-override assignments at one level of a location with one entry per user
        /// per event of that location that allows the level. Example: level 1, two users, events A
        /// (AssignableLevels 3) and B (1): A gets two new entries and B none, since 1 &lt; 1 is
        /// false. An existing entry is edited in place, so the list sees the change at once; a new
        /// entry is only returned, and the caller has to store it.
        /// </summary>
        public StaticAssignmentLocationModel MergeCallIdsWithAssignmentsForLocation(int locationId, int level, IEnumerable<UserModel> users)
        {
            var currentLocation = this.staticAssignments.FirstOrDefault(sa => sa.LocationId == locationId);
            // ToList copies the current assignments, so the lazy filter reads a snapshot even
            // after Assignments is replaced at the end; it keeps overrides and every other level.
            var remainingLocationAssignments = currentLocation?.Assignments.ToList().Where(a => a.Override || a.Level != level)
                                               ?? Enumerable.Empty<StaticAssignmentModel>();
            if (currentLocation == null)
            {
                currentLocation = new StaticAssignmentLocationModel { LocationId = locationId };
            }

            // The indexer throws for a location that was not loaded, so the method needs a
            // finished Reload that included this location.
            var eventLiteForThisLocation = this.locationToEventsTable[locationId];
            var newLocationAssignments =
                new List<StaticAssignmentModel>(remainingLocationAssignments);
            foreach (var user in users)
            {
                foreach (var eventLiteModel in eventLiteForThisLocation)
                {
                    if (level < eventLiteModel.AssignableLevels)
                    {
                        newLocationAssignments.Add(
                            new StaticAssignmentModel
                            {
                                EventId = eventLiteModel.Id,
                                Level = level,
                                User = user,
                                Override = false
                            });
                    }
                }
            }

            currentLocation.Assignments = newLocationAssignments;
            return currentLocation;
        }

        /// <summary>
        /// For each location carrying the event, builds a new location model without touching the
        /// existing one: it keeps everything except overrides for this event and level, appends one
        /// override per user, and carries over the Timestamp. Example: event 7, level 0, users X
        /// and Y, and a location holding an override 7/0 for Z and a non-override 7/0 for W gives W
        /// plus overrides for X and Y. Nothing is stored; the caller upserts or saves the result.
        /// </summary>
        public List<StaticAssignmentLocationModel> MergeCallIdsWithAssignmentsForEvent(int eventId, int level, IEnumerable<UserModel> users)
        {
            var locationForThisEvent = this.GetLocationsForEvent(eventId);
            var newLocationAssignments = new List<StaticAssignmentLocationModel>();
            // The users are materialized once because the same sequence is read again for every
            // location.
            var usersList = users.ToList();

            foreach (var location in locationForThisEvent)
            {
                var currentLocation = this.StaticAssignments.FirstOrDefault(loc => loc.LocationId == location.Id);
                var remainingLocationAssignments = currentLocation?.Assignments
                                                       .ToList()
                                                       .Where(a => a.EventId != eventId || a.Level != level || !a.Override)
                                                   ?? Enumerable.Empty<StaticAssignmentModel>();

                var newAssignments = usersList
                    .Select(user => new StaticAssignmentModel { EventId = eventId, Level = level, User = user, Override = true });

                var newLocationAssignment = new StaticAssignmentLocationModel
                                                {
                                                    LocationId = location.Id,
                                                    Timestamp = currentLocation?.Timestamp,
                                                    Assignments =
                                                        remainingLocationAssignments.Concat(newAssignments).ToList()
                                                };

                newLocationAssignments.Add(newLocationAssignment);
            }

            return newLocationAssignments;
        }

        /// <summary>
        /// Flattens the location models into lite assignments tagged with the base work shift id
        /// and sends them together with every location id in the set, including locations whose
        /// list is empty, which is how RemoveAssignmentsFromMovedLocations and the delete commands
        /// clear locations. Example: locations with 3 and 0 assignments send 3 lite models and 2
        /// location ids. Every user must have a MainDeviceAddress. On failure the whole unit is
        /// reloaded; on success the local list, feedback and Apply state are updated on the
        /// dispatcher, then onSuccess runs.
        /// </summary>
        public void SaveAssignmentSet(List<StaticAssignmentLocationModel> assignments, Action onSuccess = null)
        {
            var assignmentLiteModels = new List<UserAssignmentLiteModel>();
            var locationIds = new List<int>();

            foreach (var staticAssignmentLocationModel in assignments)
            {
                assignmentLiteModels.AddRange(
                    staticAssignmentLocationModel.Assignments.Select(
                        a => new UserAssignmentLiteModel
                             {
                                 DeviceAddressId = a.User.MainDeviceAddress.Id,
                                 EventId = a.EventId,
                                 IsOverride = a.Override,
                                 Level = a.Level,
                                 LocationId = staticAssignmentLocationModel.LocationId,
                                 UserId = a.User.Id,
                                 WorkShiftId = this.baseWorkShift.Id
                             }));
                locationIds.Add(staticAssignmentLocationModel.LocationId);
            }

            this.Parent.BusyWaiter.SetBusyState(nameof(this.SaveAssignmentSet));

            UserAssignmentFacade.Instance.SetUserAssignmentsWithAutoWorkShiftUpdates(
                this.baseWorkShift,
                assignmentLiteModels,
                locationIds,
                null).ContinueWith(
                task =>
                {
                    // The busy key is reset before the fault check, so both the failure and the
                    // success path end it.
                    this.Parent.BusyWaiter.SetBusyState(nameof(this.SaveAssignmentSet), false);

                    if (task.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(() => this.Reload(this.Parent.SelectedOrganization.Id, this.Parent.CurrentAssignmentAreaForUnit));
                        return;
                    }

                    // Only an active shift is marked changed; for an inactive one
                    // FeedbackFromWorkShift reports NotActive anyway.
                    if (this.baseWorkShift.IsActive)
                    {
                        this.baseWorkShift.IsChanged = true;
                    }

                    // Update version number
                    this.baseWorkShift.UserAssignmentsVersion = task.Result.UserAssignmentsVersion;
                    Dispatcher.BeginInvoke(
                        () =>
                        {
                            // The local upsert happens only after the server accepted the set, so
                            // staticAssignments does not get ahead of the server on a failed save.
                            this.UpdateStaticAssignments(assignments);
                            this.Feedback.FeedbackFromWorkShift(this.baseWorkShift);
                            this.ApplyCommand.RaiseCanExecuteChanged();

                            onSuccess?.Invoke();
                        });
                });
        }

        /// <summary>
        /// False until a work shift has been loaded; after that it is true as soon as any location
        /// or event row reports HasErrors.
        /// </summary>
        public bool Errors
        {
            get
            {
                if (this.baseWorkShift != null)
                {
                    if (this.LocationAssignments.Any(la => la.HasErrors))
                    {
                        return true;
                    }

                    if (this.EventAssignments.Any(ea => ea.HasErrors))
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
        }

        public ObservableCollection<EventAssignmentUiModel> EventAssignments { get; private set; }

        /// <summary>
        /// Sorted by Name again on every enumeration; the underlying list keeps load order.
        /// </summary>
        public IEnumerable<EventLiteModel> Events => this.events.OrderBy(e => e.Name);

        public ObservableCollection<LocationAssignmentUiModel> LocationAssignments { get; private set; }

        public ObservableCollection<OrganizationModel> Units { get; private set; }

        /// <summary>
        /// The setter ignores assignments of the same reference, so CanExecuteChanged is only
        /// raised for a real change of selection.
        /// </summary>
        public OrganizationModel SelectedUnitToCopy
        {
            get
            {
                return this.selectedUnitToCopy;
            }

            set
            {
                if (this.selectedUnitToCopy != value)
                {
                    this.selectedUnitToCopy = value;
                    this.OnPropertyChanged(() => this.SelectedUnitToCopy);
                    this.CopyFromUnitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Exposes the live list, so later upserts, Clear and Reload change what existing
        /// enumerators and queries see.
        /// </summary>
        public IEnumerable<StaticAssignmentLocationModel> StaticAssignments => staticAssignments;

        /// <summary>
        /// Null until the first Reload reaches InitializeFeedBackStateForUnit; SaveAssignmentSet
        /// and the notification actions call methods on it without a null check.
        /// </summary>
        public UnitFeedback Feedback { get; private set; }

        /// <summary>
        /// The three properties are computed on every read and have no backing fields, so whoever
        /// changes the rows' assignment state must call this for the view to update.
        /// </summary>
        public void UpdateAssignedLocations()
        {
            this.OnPropertyChanged(() => this.UnAssignedLocations);
            this.OnPropertyChanged(() => this.UnAssignedLocationsMessage);
            this.OnPropertyChanged(() => this.HasUnassignedLocations);
        }

        public string UnAssignedLocationsMessage => $"{this.UnAssignedLocations} unassigned locations";

        /// <summary>
        /// Rows minus fully assigned rows; with 5 rows of which 3 are fully assigned this gives 2,
        /// and the message reads "2 unassigned locations".
        /// </summary>
        public int UnAssignedLocations => this.LocationAssignments.Count - this.LocationAssignments.Count(la => la.IsFullyAssigned);

        /// <summary>
        /// True only when at least one row exists and not all rows are fully assigned.
        /// </summary>
        public bool HasUnassignedLocations => this.UnAssignedLocations > 0 && this.LocationAssignments.Any();

        #endregion

        #region Methods

        /// <summary>
        /// Saves hidden-location changes first and awaits them, then asks CanExecuteActivate again,
        /// so activation uses the state after the save. The closing requery runs once activation
        /// has been requested, not finished; Activate's continuation requeries again later.
        /// </summary>
        private async void Apply()
        {
            if (CanExecuteSaveHiddenLocations())
            {
                await this.SaveHiddenLocations();
            }

            if (CanExecuteActivate())
            {
                this.Activate(OrganizationConverter.Convert(this.Parent.SelectedOrganization));
            }

            this.ApplyCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sends only the differences between the rows' hide flags and the known set, then fetches
        /// the server's list again so hiddenLocations matches the server. Example: known {1, 2} and
        /// rows hidden {2, 3} send add [3] and remove [1]. The update is keyed by the assignment
        /// area id, while the fetch is keyed by the selected organization id.
        /// </summary>
        private async Task SaveHiddenLocations()
        {
            this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.SaveHiddenLocations));

            var newHiddenLocations = this.LocationAssignments
                .Where(la => la.IsHiddenInAssign)
                .Select(la => la.Location.Id).ToList();

            var locationsAddedHide = newHiddenLocations.Except(this.hiddenLocations).ToList();
            var locationsRemoveHide = this.hiddenLocations.Except(newHiddenLocations).ToList();
            if (locationsAddedHide.Any() || locationsRemoveHide.Any())
            {
                await AlarmManagementFacade.Instance.UpdateHiddenLocations(
                    this.Parent.CurrentAssignmentAreaForUnit.Id, locationsAddedHide, locationsRemoveHide);
            }

            var result = await AlarmManagementFacade.Instance.GetHiddenLocationsByOrganization(this.Parent.SelectedOrganization.Id);
            this.hiddenLocations = new HashSet<int>(result.ToList());
            this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.SaveHiddenLocations), false);
        }

        /// <summary>
        /// Same difference as SaveHiddenLocations but without side effects; both must compute it
        /// the same way, or Apply could be enabled with nothing to save, or disabled with changes
        /// pending.
        /// </summary>
        private bool CanExecuteSaveHiddenLocations()
        {
            var newHiddenLocations = this.LocationAssignments
                .Where(la => la.IsHiddenInAssign)
                .Select(la => la.Location.Id).ToList();

            var locationsAddedHide = newHiddenLocations.Except(this.hiddenLocations).ToList();
            var locationsRemoveHide = this.hiddenLocations.Except(newHiddenLocations).ToList();
            return locationsAddedHide.Any() || locationsRemoveHide.Any();
        }

        /// <summary>
        /// Sends the work shift id with its UserAssignmentsVersion, so the server can reject an
        /// activation based on an older version. Success feedback is not set here;
        /// OnWorkShiftActivatedAction sets it when the activation notification arrives. Nothing
        /// happens before a work shift has been loaded.
        /// </summary>
        public void Activate(OrganizationModel org)
        {
            if (this.baseWorkShift != null)
            {
                this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Activate));

                UserAssignmentFacade.Instance.ActivateAssignments(
                    this.baseWorkShift.Id,
                    this.baseWorkShift.UserAssignmentsVersion,
                    exception =>
                    {
                        // The error callback resets busy first; a known exception reloads the unit
                        // without a dialog and returns false, any other shows an error dialog that
                        // reloads when closed and returns true.
                        this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Activate), false);

                        // Check for Concurrency issue
                        if (UserAssignmentFacade.Instance.CheckForKnownExceptions(exception).IsKnown)
                        {
                            Dispatcher.BeginInvoke(() => this.Reload(org.Id, this.Parent.CurrentAssignmentAreaForUnit));
                            return false;
                        }

                        CommonDialogHelpers.ShowInformationDialog(
                            () => "Activation error",
                            () => "Could not activate assignments!",
                            ModalDialogIconType.Error,
                            () => this.Reload(org.Id, this.Parent.CurrentAssignmentAreaForUnit));

                        return true;
                    }).ContinueWith(
                        task => Dispatcher.BeginInvoke(
                            () =>
                            {
                                // Busy is reset again here because the error callback runs only on
                                // failure; a faulted task marks the unit's feedback as failed to
                                // apply.
                                this.Parent.BusyWaiter.SetBusyState(nameof(StaticAssignUiModel) + "." + nameof(this.Activate), false);

                                if (task.IsFaulted)
                                {
                                    this.Feedback.SetFeedback(FeedbackState.ChangedFailedToapply);
                                }

                                this.ApplyCommand.RaiseCanExecuteChanged();
                            }));
            }
        }

        /// <summary>
        /// Requires a loaded work shift flagged NeedsActivation and no row errors; Apply stays
        /// disabled while any row is invalid.
        /// </summary>
        private bool CanExecuteActivate()
        {
            if (this.baseWorkShift != null && this.baseWorkShift.NeedsActivation)
            {
                if (this.LocationAssignments.Any(la => la.HasErrors))
                {
                    return false;
                }

                if (this.EventAssignments.Any(ea => ea.HasErrors))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The lifted comparison with null is true when Parent or its assignment area is missing.
        /// Only notifications for the current assignment area that another originator sent lead to
        /// a dialog, whose close reloads the unit; this client's own changes are ignored.
        /// </summary>
        public void OnHiddenLocationsChanged(NotificationData notificationData)
        {
            if (this.Parent?.CurrentAssignmentAreaForUnit?.Id == null)
            {
                return;
            }

            var hiddenLocations = AssignmentAreaNotification.Parse(notificationData);
            if (hiddenLocations.AssignmentAreaId == this.Parent.CurrentAssignmentAreaForUnit.Id)
            {
                var originatorId = ClaimsIdentitySessionManager.Current.OriginatorId;
                if (notificationData.OriginatorId != originatorId)
                {
                    CommonDialogHelpers.ShowInformationDialog(
                        () => "Changes by other client",
                        () => "Another client has changed hidden locations!",
                        ModalDialogIconType.Information,
                        () => this.Reload(this.Parent.SelectedOrganization.Id, this.Parent.CurrentAssignmentAreaForUnit));
                }
            }
        }

        /// <summary>
        /// Serves both the active-work-shift and work-shift change topics. Another client's change
        /// prompts a reload; this client's own change only takes the new version, so the next
        /// activation or save does not run into a version conflict.
        /// </summary>
        public void OnWorkshiftChanged(NotificationData notificationData)
        {
            if (this.baseWorkShift == null || this.Parent == null)
            {
                return;
            }

            var workShift = WorkShiftNotification.Parse(notificationData);
            if (workShift.WorkShiftId == this.baseWorkShift.Id)
            {
                var originatorId = ClaimsIdentitySessionManager.Current.OriginatorId;
                if (notificationData.OriginatorId != originatorId)
                {
                    CommonDialogHelpers.ShowInformationDialog(
                        () => "Changes by other client",
                        () => "Another client has changed these base assignments!",
                        ModalDialogIconType.Information,
                        () => this.Reload(this.Parent.SelectedOrganization.Id, this.Parent.CurrentAssignmentAreaForUnit));
                }
                else
                {
                    this.baseWorkShift.UserAssignmentsVersion = workShift.UserAssignmentsVersion;
                }
            }
        }

        /// <summary>
        /// Partial activation is handled first and ends processing. A full activation by another
        /// client updates state only after its dialog closes, while this client's own activation
        /// updates state directly through the dispatcher.
        /// </summary>
        public void OnWorkshiftActivated(NotificationData data)
        {
            if (this.baseWorkShift == null || this.Parent == null)
            {
                return;
            }

            var notification = WorkShiftNotification.Parse(data);
            if (notification.WorkShiftId == this.baseWorkShift.Id)
            {
                var myOriginatorId = ClaimsIdentitySessionManager.Current.OriginatorId;

                if (CheckForPartialActivation(notification, data.OriginatorId != myOriginatorId))
                {
                    return;
                }

                if (data.OriginatorId != myOriginatorId)
                {
                    CommonDialogHelpers.ShowInformationDialog(
                        () => "Activation by other client",
                        () => "Another client has activated these base assignments!",
                        ModalDialogIconType.Information,
                        this.OnWorkShiftActivatedAction(notification));
                }
                else
                {
                    Dispatcher.BeginInvoke(this.OnWorkShiftActivatedAction(notification));
                }
            }
        }

        /// <summary>
        /// Returns a deferred update that runs after a dialog or through the dispatcher: it takes
        /// the notified version, clears IsChanged, stores the unavailable integration ids
        /// comma-joined (ids 4 and 9 give "4,9", which the parameterless ShowPartialActivationInfo
        /// reads back with ToIntList), and refreshes feedback and the Apply state.
        /// </summary>
        private Action OnWorkShiftActivatedAction(WorkShiftNotification notification)
        {
            return () =>
                   {
                       this.baseWorkShift.UserAssignmentsVersion = notification.UserAssignmentsVersion;
                       this.baseWorkShift.IsChanged = false;
                       this.baseWorkShift.UnavailableIntegrationIds = string.Join(",", notification.UnavailableIntegrationIds);
                       this.Feedback.FeedbackFromWorkShift(this.baseWorkShift);
                       this.ApplyCommand.RaiseCanExecuteChanged();
                   };
        }

        /// <summary>
        /// Returns true when it took over handling, so the caller skips the normal activation path.
        /// IsChanged is set right away, before any dialog closes, and the deferred action later
        /// resets it.
        /// </summary>
        private bool CheckForPartialActivation(WorkShiftNotification notification, bool activationByOtherClient)
        {
            if (!notification.IsPartiallyActivated)
            {
                return false;
            }

            baseWorkShift.IsChanged = true;

            if (activationByOtherClient)
            {
                CommonDialogHelpers.ShowInformationDialog(
                    () => LocalizationResource.Activation_by_other_client,
                    () => LocalizationResource.Another_client_tried_to_activate_these_assignments,
                    ModalDialogIconType.Information,
                    this.OnWorkShiftActivatedAction(notification));
            }
            else
            {
                // For this client's own activation the user can ask for details: yes fetches the
                // integration names and runs the state update when that dialog closes; any other
                // answer, including a closed dialog, runs the update through the dispatcher.
                CommonDialogHelpers.ShowConfirmationDialog(
                    LocalizationResource.Partial_Activation_Confirmation_Title,
                    LocalizationResource.PartialActivation_Message,
                    LocalizationResource.PartialActivation_Question,
                    result =>
                        {
                            if (result.HasValue && result.Value)
                            {
                                this.ShowPartialActivationInfo(notification.UnavailableIntegrationIds, this.OnWorkShiftActivatedAction(notification));
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(this.OnWorkShiftActivatedAction(notification));
                            }
                        });
            }

            return true;
        }

        /// <summary>
        /// Joins the names of the selected site's integrations whose ids are in the list;
        /// integrations 1 "A", 2 "B", 3 "C" with ids [1, 3] give "A, C". If the fetch faults, no
        /// dialog is shown and the follow-up action never runs.
        /// </summary>
        private void ShowPartialActivationInfo(ICollection<int> unavailableIntegrationIds, Action action = null)
        {
            AlarmManagementFacade.Instance.GetIntegrationsWithModuleOnly(this.Parent.SelectedSite.Id).ContinueWith(
                task =>
                {
                    if (!task.IsFaulted)
                    {
                        var integrationNames = string.Join(
                            ", ",
                            task.Result.Where(item => unavailableIntegrationIds.Contains(item.Id))
                                .Select(item => item.Name));

                        var message =
                            LocalizationResource.The_following_integration_s_could_not_be_activated + Environment.NewLine + Environment.NewLine
                            + integrationNames;

                        CommonDialogHelpers.ShowInformationDialog(
                            () => LocalizationResource.Partial_Activation_Confirmation_Title,
                            () => message,
                            ModalDialogIconType.Information,
                            action);
                    }
                });
        }

        /// <summary>
        /// Bound to ShowPartialActivationInfoCommand; it rebuilds the id list from the comma-joined
        /// string stored on the work shift and passes no follow-up action.
        /// </summary>
        private void ShowPartialActivationInfo()
        {
            ShowPartialActivationInfo(this.baseWorkShift.UnavailableIntegrationIds.ToIntList());
        }

        /// <summary>
        /// Groups lite assignments by location and resolves each user id through the shift's
        /// work-shift assignments. A location is kept all-or-nothing: if any of its entries has an
        /// event id of 0 or less or a user not on the shift, the whole location is dropped.
        /// ToDictionary throws ArgumentException if the same user id appears twice among the
        /// work-shift assignments.
        /// </summary>
        private List<StaticAssignmentLocationModel> MakeStaticAssignments(
            IEnumerable<UserAssignmentLiteModel> userAssignments,
            IEnumerable<WorkShiftAssignmentSmallModel> workShiftAssignments)
        {
            var locationModels = new List<StaticAssignmentLocationModel>();

            var usersOnShift = workShiftAssignments.ToDictionary(wsa => wsa.User.Id);
            foreach (var grp in userAssignments.GroupBy(ua => ua.LocationId))
            {
                var locationAssignment =
                    new StaticAssignmentLocationModel
                    {
                        LocationId = grp.Key,
                        Assignments = new List<StaticAssignmentModel>(
                            grp.Select(
                                ua => new StaticAssignmentModel
                                      {
                                          EventId = ua.EventId,
                                          User = usersOnShift.ContainsKey(ua.UserId) ? usersOnShift[ua.UserId].User : null,
                                          Level = ua.Level,
                                          Override = ua.IsOverride
                                      }))
                    };

                if (locationAssignment.Assignments.All(sam => sam.EventId > 0 && sam.User != null))
                {
                    locationModels.Add(locationAssignment);
                }
            }

            return locationModels;
        }

        /// <summary>
        /// Assignments for locations missing from the loaded hierarchy have their lists emptied and
        /// are saved, so the server clears them; the emptied entries stay in staticAssignments.
        /// </summary>
        private void RemoveAssignmentsFromMovedLocations()
        {
            var existingLocationIds = this.locations.Select(item => item.Id).ToList();
            var assignmentsWithMovedLocations =
                this.staticAssignments.Where(item => !existingLocationIds.Contains(item.LocationId)).ToList();
            if (assignmentsWithMovedLocations.Any())
            {
                foreach (var locationAssignment in assignmentsWithMovedLocations)
                {
                    locationAssignment.Assignments.Clear();
                }

                this.SaveAssignmentSet(assignmentsWithMovedLocations);
            }
        }

        /// <summary>
        /// Appends a location id for every event on every location, so an event shared by three
        /// locations gets a list of three ids.
        /// </summary>
        private void BuildEventsToLocationsTable(IEnumerable<LocationWithEventModel> locationsWithEventModels)
        {
            foreach (var loc in locationsWithEventModels)
            {
                foreach (var ev in loc.Events)
                {
                    if (!this.eventToLocationsTable.ContainsKey(ev.Id))
                    {
                        this.eventToLocationsTable[ev.Id] = new List<int>();
                    }

                    this.eventToLocationsTable[ev.Id].Add(loc.Id);
                }
            }
        }

        /// <summary>
        /// The first entry for a location id wins; later duplicates in the flattened list are
        /// ignored rather than added, which would throw.
        /// </summary>
        private void BuildLocationToEventsTable(IEnumerable<LocationWithEventModel> locationsWithEventModels)
        {
            foreach (var loc in locationsWithEventModels)
            {
                if (!this.locationToEventsTable.ContainsKey(loc.Id))
                {
                    this.locationToEventsTable.Add(loc.Id, loc.Events.ToList());
                }
            }
        }

        /// <summary>
        /// Builds one event row per loaded event from the override assignments, grouped by event
        /// and level and reduced to distinct call ids per level. Rows are inserted with AddOrdered
        /// using NaturalSortComparer on event names, so the collection stays sorted without a
        /// separate sort. User must be non-null, which MakeStaticAssignments ensures for loaded
        /// data.
        /// </summary>
        private void SetupEventAssignments()
        {
            var groupAssignments =
                this.StaticAssignments.SelectMany(al => al.Assignments).Where(a => a.Override)
                    .GroupBy(a => Tuple.Create(a.EventId, a.Level)).ToList();

            var nsc = new NaturalSortComparer();

            foreach (var ga in
                this.events.Select(e => new EventAssignmentUiModel(this, e, MaxLevels)).ToList())
            {
                // All MaxLevels levels are searched here whatever the event's AssignableLevels,
                // unlike CopyAndSaveAssignments, which stops at the event's own limit.
                for (var level = 0; level < MaxLevels; level++)
                {
                    var grp = groupAssignments.FirstOrDefault(
                        g => g.Key.Item1 == ga.Event.Id && g.Key.Item2 == level);

                    if (grp != null)
                    {
                        ga.AddCallIds(level, grp.Select(sam => sam.User.CallId).Distinct());
                    }
                }

                this.EventAssignments.AddOrdered(ga, (ga1, ga2) => nsc.CompareTo(ga1.Event.Name, ga2.Event.Name));
            }
        }

        /// <summary>
        /// Projects non-override assignments to location, level and call id, groups them by
        /// location and level, then creates one row per location that has events, in the order of
        /// the locations list. It awaits the hidden-location fetch first; on failure the current
        /// set is kept, which after a Reload's Clear is empty. Being async void, callers continue
        /// before the rows exist.
        /// </summary>
        private async void SetupLocationAssignments()
        {
            var groupedAssignments =
                this.staticAssignments.SelectMany(
                    locationAssignment =>
                    locationAssignment.Assignments.Select(
                        eventAssignment => new { locationAssignment, eventAssignment })).Where(a => !a.eventAssignment.Override)
                    .Select(a => new { a.locationAssignment.LocationId, a.eventAssignment.Level, a.eventAssignment.User.CallId })
                    .ToList();

            var groupedByLocationAndLevel =
                groupedAssignments.GroupBy(am => Tuple.Create(am.LocationId, am.Level)).ToList();

            try
            {
                var hideResult = await AlarmManagementFacade.Instance.GetHiddenLocationsByOrganization(this.Parent.SelectedOrganization.Id);
                this.hiddenLocations = new HashSet<int>(hideResult.ToList());
            }
            catch (Exception)
            {
                // Keep the current hidden locations when they cannot be fetched.
            }

            foreach (var loc in this.locations)
            {
                // The indexer cannot miss here because locations and locationToEventsTable are
                // filled from the same flattened list.
                var events = this.locationToEventsTable[loc.Id];
                if (!events.Any())
                {
                    continue;
                }

                var levelLocationGroups = groupedByLocationAndLevel.Where(g => g.Key.Item1 == loc.Id).ToList();
                var locationAssignmentViewModel =
                    new LocationAssignmentUiModel(this, loc, events, MaxLevels) { IsHiddenInAssign = this.hiddenLocations.Contains(loc.Id) };
                LocationAssignments.Add(locationAssignmentViewModel);

                for (var level = 0; level < MaxLevels; level++)
                {
                    var grp = levelLocationGroups.FirstOrDefault(g => g.Key.Item2 == level);

                    if (grp != null)
                    {
                        locationAssignmentViewModel.AddCallIds(
                            level,
                            grp.Select(am => am.CallId).Distinct());
                    }
                }
            }

            // The counts depend on the rows just added, so they are raised only after the loop.
            UpdateAssignedLocations();
            this.ApplyCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns 0 for a null or empty list, so MaxEventLevels is defined before the first load.
        /// </summary>
        private int MaxAssignmentLevelsForEvents(List<EventLiteModel> eventList)
        {
            if (eventList != null && eventList.Any())
            {
                return eventList.Max(@event => this.MaxAssignmentLevelsForEvent(@event));
            }

            return 0;
        }

        /// <summary>
        /// Example: with an area allowing 2 escalation levels, an event with 3 assignable levels is
        /// capped at 2; without an area the fallback MaxLevels of 3 applies.
        /// </summary>
        private int MaxAssignmentLevelsForEvent(EventLiteModel @event)
        {
            return Math.Min(this.Parent.CurrentAssignmentAreaForUnit?.MaxEscalationLevels ?? MaxLevels, @event.AssignableLevels);
        }

        /// <summary>
        /// Fetches another unit's static assignments; Item1 holds the work-shift assignments and
        /// Item2 the user assignments, which are swapped into MakeStaticAssignments' parameter
        /// order. On failure only busy is reset; on success the copy and its save start before busy
        /// is reset, and the save sets its own busy key.
        /// </summary>
        private void CopyFromUnit(OrganizationModel unitToCopyFrom)
        {
            this.Parent.BusyWaiter.SetBusyState(nameof(this.CopyFromUnit));
            UserAssignmentFacade.Instance.GetAssignmentsByOrganizationAndWorkShiftKind(unitToCopyFrom.Id, WorkShiftKind.Static, true, false)
                .ContinueWith(
                    task =>
                        {
                            if (task.IsFaulted)
                            {
                                this.Parent.BusyWaiter.SetBusyState(nameof(this.CopyFromUnit), false);
                                return;
                            }

                            Dispatcher.BeginInvoke(
                                () =>
                                {
                                    CopyAndSaveAssignments(
                                        MakeStaticAssignments(
                                            task.Result.Item2.ToList(),
                                            task.Result.Item1.ToList()));
                                    this.Parent.BusyWaiter.SetBusyState(nameof(this.CopyFromUnit), false);
                                });
                        });
        }

        /// <summary>
        /// Copies only override assignments, per event and level, into this unit's event rows;
        /// source events that have no row here are ignored. For each level up to the event's
        /// AssignableLevels, a matching group replaces the row's call ids and is merged into every
        /// location of the event, and a level without a group has the row's call ids cleared. The
        /// whole staticAssignments list is then saved.
        /// </summary>
        private void CopyAndSaveAssignments(IEnumerable<StaticAssignmentLocationModel> assignmentsFromUnit)
        {
            var groupAssignments =
                assignmentsFromUnit.SelectMany(al => al.Assignments).Where(a => a.Override)
                    .GroupBy(a => Tuple.Create(a.EventId, a.Level)).ToList();

            foreach (var globalAssignmentUiModel in this.EventAssignments)
            {
                for (var level = 0; level < globalAssignmentUiModel.Event.AssignableLevels; level++)
                {
                    var grp =
                        groupAssignments.FirstOrDefault(
                            g =>
                            g.Key.Item1 == globalAssignmentUiModel.Event.Id
                            && g.Key.Item2 == level);

                    if (grp != null)
                    {
                        var distinctCallIds = grp.Select(sam => sam.User.CallId).Distinct().ToList();
                        globalAssignmentUiModel.AddCallIds(level, distinctCallIds);

                        var newLocationAssignments = this.MergeCallIdsWithAssignmentsForEvent(
                            globalAssignmentUiModel.Event.Id,
                            level,
                            grp.Select(sam => sam.User));
                        this.UpdateStaticAssignments(newLocationAssignments);
                    }
                    else
                    {
                        globalAssignmentUiModel.ClearCallIds(level);
                    }
                }
            }

            // The live list is passed, which is why UpdateStaticAssignments snapshots its input
            // before upserting the same entries on success.
            this.SaveAssignmentSet(this.staticAssignments);
        }

        /// <summary>
        /// Lists every active organization of kind Unit except the selected one. A new collection
        /// instance is assigned, so the property-changed event is needed for bindings to pick it
        /// up; when parent data is missing, the previous list stays.
        /// </summary>
        private void RebuildUnitsToCopyCollection()
        {
            if (this.Parent.SelectedOrganization != null && this.Parent.ActiveOrganizations != null)
            {
                this.Units = new ObservableCollection<OrganizationModel>(
                    this.Parent.ActiveOrganizations.Where(
                        org => org.Id != this.Parent.SelectedOrganization.Id && org.Kind == OrganizationKindModel.Unit));
                this.OnPropertyChanged("Units");
            }
        }

        /// <summary>
        /// Creates feedback for a unit the first time it is shown and reuses the cached object
        /// afterwards, raising Feedback so the view binds to the new unit's instance.
        /// </summary>
        private void InitializeFeedBackStateForUnit(int orgId)
        {
            if (!this.unitFeedbackStates.ContainsKey(orgId))
            {
                this.unitFeedbackStates[orgId] = new UnitFeedback(orgId);
            }

            this.Feedback = this.unitFeedbackStates[orgId];
            this.OnPropertyChanged(() => this.Feedback);
        }

        /// <summary>
        /// After confirmation, keeps only each location's override assignments and saves them; on
        /// success all rows are rebuilt from the updated list and Parent.Errors is reset. A
        /// dismissed dialog gives a null result, treated like No.
        /// </summary>
        private void DeleteLocationAssignments()
        {
            CommonDialogHelpers.ShowConfirmationDialog(
                "Delete all assignments",
                "You are about to delete all location assignments.",
                "Proceed?",
                result =>
                    {
                        if (result != null && result.Value)
                        {
                            var assignments =
                                this.staticAssignments.Select(sa => sa.CloneWithOnlyOverrideAssignments())
                                    .ToList();
                            this.SaveAssignmentSet(
                                assignments,
                                () =>
                                    {
                                        this.EventAssignments.Clear();
                                        this.LocationAssignments.Clear();
                                        this.SetupEventAssignments();
                                        this.SetupLocationAssignments();
                                        this.FireAssignableLevelsChanged();
                                        this.OnPropertyChanged("DeleteLocationAssignments");

                                        this.Parent.Errors = false;
                                    });
                        }
                    });
        }

        /// <summary>
        /// Mirror of DeleteLocationAssignments: keeps only the non-override assignments, so the
        /// event rows become empty and the location rows keep their call ids after the rebuild.
        /// </summary>
        private void DeleteEventAssignments()
        {
            CommonDialogHelpers.ShowConfirmationDialog(
                "Delete all assignments",
                "You are about to delete all event assignments.",
                "Proceed?",
                result =>
                    {
                        if (result != null && result.Value)
                        {
                            var assignments =
                                this.staticAssignments.Select(sa => sa.CloneWithoutOverrideAssignments()).ToList();
                            this.SaveAssignmentSet(
                                assignments,
                                () =>
                                    {
                                        this.EventAssignments.Clear();
                                        this.LocationAssignments.Clear();
                                        this.SetupEventAssignments();
                                        this.SetupLocationAssignments();
                                        this.FireAssignableLevelsChanged();
                                        this.OnPropertyChanged("DeleteEventAssignments");

                                        this.Parent.Errors = false;
                                    });
                        }
                    });
        }

        #endregion
    }
}
