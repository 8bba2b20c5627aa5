/*
 * Backs the work-shift settings screen as one shared MEF-exported instance per container. The
 * constructor builds the sorted team view, creates every command with a CanExecute predicate tied
 * to the current unit, role or edit-mode state, and fills the fixed strategy and docking choice
 * lists. It then loads state for the site that was selected before this instance existed, followed
 * by organizations, common settings and Avaya settings. Last, it subscribes to site-selection
 * events and to many publish/subscribe topics, each of which sends the payload to a refresh
 * handler of this class.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones;
    using Ascom.Unite.Presentation.Controls;
    using Ascom.Unite.Presentation.Controls.ApplicationSettings;
    using Ascom.Unite.Presentation.Controls.Models;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Facades.NewModels;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Ascom.Unite.UtilityLibrary.Mvvm;
    using global::Prism.Commands;
    using global::Prism.Events;

    using Microsoft.Win32;

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        /// <summary>
        /// Backing store for team edits; it is not bound directly but wrapped by teamsViewSource,
        /// so the view always sees the teams sorted by name.
        /// </summary>
        private readonly ObservableCollection<TeamWithOptionalIconModel> teams = new ObservableCollection<TeamWithOptionalIconModel>();

        /// <summary>
        /// Sorted view over the teams collection; Source and the ascending Name sort are set in the
        /// constructor, so items added later are placed in sort order.
        /// </summary>
        private readonly CollectionViewSource teamsViewSource = new CollectionViewSource();

        private string teamIconDirectory;

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="lastSiteSelectedEvent">The last site selected event.</param>
        [ImportingConstructor]
        public WorkShiftSettingsShellViewModel(
            IEventAggregator eventAggregator,
            LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            // Subscribes before the initial load, so site changes published after this line reach
            // OnSiteSelected just as the constructor's own call does.
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(OnSiteSelected);

            OrganizationEvents = new ObservableCollection<EventLiteModel>();

            teamsViewSource.Source = teams;
            // Sorts by the Name property name taken through nameof, so renaming that property
            // keeps the sort in step; with teams "Red" and "Blue", Blue is listed first.
            teamsViewSource.SortDescriptions.Add(new SortDescription(nameof(TeamWithOptionalIconModel.Name), ListSortDirection.Ascending));

            // Add and Update share the CanSaveTeam predicate, so both are enabled or disabled
            // under the same conditions on the team being edited.
            AddTeamCommand = new DelegateCommand(AddTeam, CanSaveTeam);
            UpdateTeamCommand = new DelegateCommand(UpdateTeam, CanSaveTeam);
            CancelEditTeamCommand = new DelegateCommand(CancelEditTeam);
            EditTeamCommand = new DelegateCommand<TeamWithOptionalIconModel>(EditTeam);
            DeleteTeamCommand = new DelegateCommand<TeamWithOptionalIconModel>(TryDeleteTeam);
            UploadTeamIconCommand = new DelegateCommand(UploadTeamIcon);
            // Starts with an empty team model so the team editor has an object to bind to before
            // any Edit command supplies one.
            CurrentTeam = new TeamWithOptionalIconModel();

            // Only clears the selected organization; leaving no organization selected is how this
            // command moves the screen to common settings.
            ShowCommonSettingsCommand = new DelegateCommand(() => SelectedOrganization = null);

            // Adds the group and then clears the name, so the same name cannot be submitted twice
            // in a row. The predicate reads the currentGroupTemplateName field: with an existing
            // group "Day", typing "Day" disables the command, as does having every day already
            // covered by shifts.
            AddGroupTemplateCommand = new DelegateCommand(() =>
            {
                AddShiftTemplateGroup();
                CurrentGroupTemplateName = null;
            }, () => ShiftGroups.All(grp => grp.Group != currentGroupTemplateName)
                    && !AllDaysAreCoveredByShifts);

            // Shift copying needs a source unit; while CurrentUnitToCopy is null the command stays
            // disabled.
            CopyShiftTemplatesCommand = new DelegateCommand(TryCopyShiftTemplates, () => CurrentUnitToCopy != null);

            // Starting needs automatic shift start on the current area and all shifts valid, while
            // stopping at the next line needs only automatic start, so a running scheduler can be
            // stopped even when shifts are invalid. With no current area, "?." yields null, and
            // null == true is false.
            StartShiftSchedulerCommand = new DelegateCommand(StartAutomaticShiftSchedulingForUnit, () => CurrentAssignmentAreaForUnit?.UsesAutomaticShiftStart == true && AllShiftsAreAValid());
            StopShiftSchedulerCommand = new DelegateCommand(StopAutomaticShiftSchedulingForUnit, () => CurrentAssignmentAreaForUnit?.UsesAutomaticShiftStart == true);
            // The null check runs first so WorkShiftStrategy is never read from a missing area;
            // past shifts can be cleared only for the Calendar and Open strategies.
            ClearPastShiftsCommand = new DelegateCommand(TryClearPastShifts, () => CurrentAssignmentAreaForUnit != null && CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.Calendar, WorkShiftStrategy.Open));

            // Standard is the default strategy (Dynamic) until a unit's strategy is loaded. The
            // selector offers every strategy the service knows.
            strategy = WorkShiftStrategy.Standard;
            // Each entry pairs a display name and a description with the enum value it selects;
            // the list order is the order a bound selector shows.
            SelectableStrategies = new List<GenericListItem<WorkShiftStrategy>>
            {
                new GenericListItem<WorkShiftStrategy>("Predefined shifts", "Unit uses a fixed set of predefined assignment configurations", WorkShiftStrategy.Fixed),
                new GenericListItem<WorkShiftStrategy>("Calendar based shifts", "Unit uses assignment configurations based on date and time of day", WorkShiftStrategy.Calendar),
                new GenericListItem<WorkShiftStrategy>("No client", "Unit has no shifts and is not assigned in the assign client", WorkShiftStrategy.Basic),
                new GenericListItem<WorkShiftStrategy>("Role based", "Unit assigns users to roles in the assign client", WorkShiftStrategy.Role),
                new GenericListItem<WorkShiftStrategy>("Role based V2, predefined shifts", "Unit assigns roles on the web, with a fixed set of predefined shifts", WorkShiftStrategy.RoleV2Static),
                new GenericListItem<WorkShiftStrategy>("Role based V2, calendar based shifts", "Unit assigns roles on the web, with shifts based on date and time of day", WorkShiftStrategy.RoleV2Dynamic)
            };

            // Written to the field, not through a property, so no setter logic runs during
            // construction; the value matches the field's initializer.
            this.alertTypeDock = Dock.Top;
            // The four docking choices for the alert type list, each with a label, a description
            // and the Dock value it applies.
            SelectableAlertTypeDockings = new List<GenericListItem<Dock>>
            {
                new GenericListItem<Dock>("Left", "Alert type list is docked to the left", Dock.Left),
                new GenericListItem<Dock>("Top", "Alert type list is docked at the top", Dock.Top),
                new GenericListItem<Dock>("Right", "Alert type list is docked to the right", Dock.Right),
                new GenericListItem<Dock>("Bottom", "Alert type list is docked at the bottom", Dock.Bottom)
            };

            // These role collections are created before the role-order commands below, whose
            // predicates count their items.
            OnCallRoles = new ObservableCollection<AssignmentRoleUiModel>();
            GeneralRoles = new ObservableCollection<AssignmentRoleUiModel>();
            AssignmentRolesByUnit = new ObservableCollection<AssignmentRoleUiModel>();
            AssignmentRolesByLocation = new ObservableCollection<AssignmentRoleUiModel>();
            // Holds the escalation rows that the edit, save, cancel and clear escalation commands
            // act on.
            EventEscalations = new ObservableCollection<EventEscalationUiModel>();

            // Uses the same CurrentUnitToCopy gate as shift copying, so one chosen source drives
            // all three copy commands.
            CopyAssignmentRolesCommand =
                new DelegateCommand(TryCopyAssignmentRolesFromUnit, () => CurrentUnitToCopy != null);

            CopyGeneralRolesCommand =
                new DelegateCommand(TryCopyGeneralRolesFromOrganization, () => CurrentUnitToCopy != null);

            // Edit and Clear need edit mode off and at least one editable escalation, while Cancel
            // and Save need edit mode on, so editing and clearing can never both be enabled at
            // once.
            EditEventEscalationsCommand =
                new DelegateCommand(SetEditEventEscalations, () => !EditEventEscalations && editableEscalationsExist);

            CancelEventEscalationsCommand =
                new DelegateCommand(CancelEditEventEscalations, () => EditEventEscalations);

            SaveEventEscalationsCommand =
                 new DelegateCommand(SaveEventEscalationsConfirmation, () => EditEventEscalations);

            ClearAllEscalationsCommand =
                new DelegateCommand(ClearEventEscalations, () => !EditEventEscalations && editableEscalationsExist);

            // Enabled only when not already reordering and at least one list has more than two
            // roles; two unit roles and three location roles enable it, two of each do not.
            ChangeUnitAndLocationRolesOrderCommand = new DelegateCommand(() => EditRoleOrder = true, () => !EditRoleOrder && (this.AssignmentRolesByUnit.Count > 2 || this.AssignmentRolesByLocation.Count > 2));
            // Sets the same EditRoleOrder flag as the unit and location command, so only one
            // reorder session can be active across both tabs.
            ChangeGeneralRolesOrderCommand = new DelegateCommand(() => EditRoleOrder = true, () => !EditRoleOrder && (this.GeneralRoles.Count > 2 || OnCallRoles.Count > 2));
            // Saving needs edit mode and a changed order; entering edit mode and leaving the order
            // as it was keeps Save disabled.
            SaveRoleOrderCommand = new DelegateCommand(SaveEditedAssignmentRoles, () => EditRoleOrder && AssignmentRolesOrderChanged);
            // Cancel always runs and only clears the flag; it does not undo moves itself.
            CancelRoleOrderCommand = new DelegateCommand(() => EditRoleOrder = false);
            // The enabled state is checked per role: the role and IsNotLastInCollection, or
            // IsNotFirstInCollection for moving up, go to ApplyOnThisSelectedCollection, so the
            // bottom role cannot move down and the top role cannot move up.
            MoveThisRoleDownCommand = new DelegateCommand<AssignmentRoleUiModel>(MoveThisAssignmentRoleDownInSortOrder, (role) => ApplyOnThisSelectedCollection(role, IsNotLastInCollection));
            MoveThisRoleUpCommand = new DelegateCommand<AssignmentRoleUiModel>(MoveThisAssignmentRoleUpInSortOrder, (role) => ApplyOnThisSelectedCollection(role, IsNotFirstInCollection));

            // Created after the collections and commands and given this instance, so it can reach
            // the view model's state.
            StaticAssign = new StaticAssignUiModel(this);

            // The site chosen before construction comes from the last-site event payload; this
            // call and the next use that same payload, so the first load matches the site the user
            // already picked.
            OnSiteSelected(lastSiteSelectedEvent.Payload);
            GetOrganizationsWithAssignmentAreaBySite(lastSiteSelectedEvent.Payload);
            GetCommonSettings();
            GetAvayaIntegrationSettings();

            // Topic keys are exact strings made of a name and a suffix and must match the
            // publisher's key character for character. Added and Deleted reload using the
            // selectedSite field as it stands when the message arrives, not the payload from
            // construction.
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentAreaAdded CCF8F918-E36B-4E76-9087-290724F92DB1",
                (data) => GetOrganizationsWithAssignmentAreaBySite(selectedSite));

            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentAreaDeleted CCF8F918-E36B-4E76-9087-290724F92DB1",
                (data) => GetOrganizationsWithAssignmentAreaBySite(selectedSite));

            // Unlike added and deleted areas, a changed area goes to its own handler with the
            // message payload rather than a full organization reload.
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentAreaChanged CCF8F918-E36B-4E76-9087-290724F92DB1",
                OnAssignmentAreaChanged);

            PublishSubscribeFacade.Instance.Subscribe(
                "EventLocationRelationsForOrganizationsUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D",
                OnEventLocationRelationsForOrganizationsUpdated);

            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E",
                OnAssignmentRoleAdded);

            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F",
                OnAssignmentRoleDeleted);

            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9",
                OnAssignmentRoleUpdated);

            // The added, updated and deleted user role topics all call RefreshUserRoles, so any of
            // the three leads to the same refresh.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserRoleAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                RefreshUserRoles);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserRoleUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                RefreshUserRoles);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                RefreshUserRoles);

            // These credential topics carry the same suffixes as the user role topics, so only the
            // name part tells them apart; the whole key has to stay intact.
            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                (data) => RefreshCompetenceCredentials(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                (data) => RefreshCompetenceCredentials(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                (data) => RefreshCompetenceCredentials(data));

            // The payload is ignored; any location-to-organization change reloads the locations of
            // the organization currently selected.
            PublishSubscribeFacade.Instance.Subscribe(
                "LocationToOrganizationUpdated C698B5B5-592E-41CF-9BF3-5AD845A4EA26",
                (_) => LoadLocationsForSelectedOrganization());

            // Single and bulk settings changes both go to CheckForAssignSettings with their
            // payload.
            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C",
                (data) => CheckForAssignSettings(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7",
                (data) => CheckForAssignSettings(data));

            // A deleted integration passes null in place of the message data, while the
            // OrganizationsUpdated subscription passes its data to the same overlap refresh.
            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE",
                (_) => RefreshShiftOverlapWhenOrganizationIsUpdatedInAnIntegration(null));

            // Deleted relational maps are sent to CheckMapNotification with the payload.
            PublishSubscribeFacade.Instance.Subscribe(
                "RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b",
                (data) => CheckMapNotification(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "OrganizationsUpdated CFE13CAD-F0DA-492D-B664-7C13CF10A6BA",
                (data) => RefreshShiftOverlapWhenOrganizationIsUpdatedInAnIntegration(data)
                );

            // Added, updated and deleted procedures all go to one refresh, which gets the payload
            // in each case.
            PublishSubscribeFacade.Instance.Subscribe(
                "CatchNetProcedureAdded 6661DEB6-21D4-47E3-B35B-A187FB372F7D",
                (data) => RefreshCatchNetProcedureFromPubSub(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "CatchNetProcedureUpdated B664A5D1-833E-49BE-9C5A-B2C076983312",
                (data) => RefreshCatchNetProcedureFromPubSub(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "CatchNetProcedureDeleted 405FE613-9D1E-4333-95D9-8460BFAF8CA7",
                (data) => RefreshCatchNetProcedureFromPubSub(data));

            PublishSubscribeFacade.Instance.Subscribe(
                "MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A",
                (data) => UpdateMessagingGroup(data));

            // Integration event added, updated and deleted topics share one suffix and one
            // handler, OnEventNotification.
            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationEventAdded 4D005C3C-4931-4D13-8686-9DE25BCACD8D",
                OnEventNotification);

            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationEventUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D",
                OnEventNotification);

            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationEventDeleted 4D005C3C-4931-4D13-8686-9DE25BCACD8D",
                OnEventNotification);
        }

        public ObservableCollection<UserRoleNewModel> AllUserRoles { get; } = new ObservableCollection<UserRoleNewModel>();

        public ObservableCollection<UserRoleNewModel> FilteredUserRoles { get; } = new ObservableCollection<UserRoleNewModel>();

        /// <summary>
        /// A public team list kept apart from the private teams collection that feeds the sorted
        /// view.
        /// </summary>
        public ObservableCollection<TeamWithOptionalIconModel> AllTeams { get; } = new ObservableCollection<TeamWithOptionalIconModel>();

        public BusyWaiter BusyWaiter { get; } = new BusyWaiter(false);

        /// <summary>
        /// Gets the busy waiter for when opening the organization selector dialog
        /// </summary>
        public BusyWaiter BusyWaiterOrganizationSelector { get; } = new BusyWaiter(false);

        /// <summary>
        /// Gets the collection of template shift groups grouped by org
        /// </summary>
        public ObservableCollection<ShiftTemplateGroupUiModel> ShiftGroups { get; } = new ObservableCollection<ShiftTemplateGroupUiModel>();

        /// <summary>
        /// Has a private setter, so the whole collection can be replaced from inside the class as
        /// well as changed in place.
        /// </summary>
        public ObservableCollection<OrganizationModel> UnitsToCopyShiftsFrom { get; private set; } = new ObservableCollection<OrganizationModel>();

        public ObservableCollection<OrganizationModel> UnitsToCopyUnitAndLocationRolesFrom { get; private set; } = new ObservableCollection<OrganizationModel>();

        public ObservableCollection<OrganizationModel> OrganizationsToCopyGeneralRolesFrom { get; private set; } = new ObservableCollection<OrganizationModel>();

        /// <summary>
        /// Looks up strings in this assembly's LocalizationResource by base name; ResourceManager
        /// resolves each lookup against the current UI culture and falls back to neutral resources.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        private ObservableCollection<AssignmentAreaModel> activeAssignmentAreas = new ObservableCollection<AssignmentAreaModel>();

        private ObservableCollection<OrganizationModel> activeOrganizations = new ObservableCollection<OrganizationModel>();

        private ObservableCollection<OrganizationModel> selectedOrganizations = new ObservableCollection<OrganizationModel>();

        private ObservableCollection<EventLevelModel> eventLevels = new ObservableCollection<EventLevelModel>();

        /// <summary>
        /// Starts as true, before any settings are loaded.
        /// </summary>
        private bool usesAllEventTypesTab = true;

        private SiteModel selectedSite;

        /// <summary>
        /// Nullable, so "no earlier strategy" is kept apart from every WorkShiftStrategy value.
        /// </summary>
        private WorkShiftStrategy? previousStrategy;

        /// <summary>
        /// One flag for each settings tab, all false until a tab is selected.
        /// </summary>
        private bool isGeneralTabSelected;

        private bool isUnitAndLocationRolesTabSelected;

        private bool isGeneralRolesTabSelected;

        private bool isLocationAssignmentsTabSelected;

        private bool isStatusNotificationsTabSelected;

        private bool isShiftTabSelected;

        /// <summary>
        /// Defaults to Top; the constructor assigns the same value again.
        /// </summary>
        private Dock alertTypeDock = Dock.Top;

        private OrganizationUiModel selectedOrganization;

        private bool deleteTeamsIsAllowed;

        private TeamWithOptionalIconModel currentTeam;

        private TeamWithOptionalIconModel currentTeamIcon;

        private bool deletingShiftRuleIsAllowed;

        private bool deactivatingShiftRuleDaysIsAllowed;

        private bool deletingShiftTemplatesIsAllowed;

        private OrganizationModel currentUnitToCopy;

        private string currentGroupTemplateName;

        private bool hasMultipleShifts;

        private FeedbackType addRuleFeedbackType;

        private string addRuleFeedbackMessage;

        private string addSaveEventLevelsMessage;

        private IEnumerable<CatchNetProcedureModel> catchNetProcedures;

        /// <summary>
        /// Set to Standard in the constructor until a unit's strategy is loaded.
        /// </summary>
        private WorkShiftStrategy strategy;

        private bool autoStartActivated;

        private bool extendedAutoStartIsAllowed;

        private bool errors;

        private bool isEnabled;

        private WeekdaySelectionCoordinator weekdaySelectionCoordinator;

        /// <summary>
        /// Read by the edit and clear escalation predicates; while false, both commands stay
        /// disabled.
        /// </summary>
        private bool editableEscalationsExist;

        private bool externalEscalationsExist;

        private EventLiteModel selectedEvent;

        private bool editEventEscalations;

        /// <summary>
        /// Shared reorder flag, set by both change-order commands and cleared by Cancel; the Save
        /// and move predicates depend on it.
        /// </summary>
        private bool editRoleOrder;

        private bool assignmentRolesOrderChanged;

        private int autoLockMinutes;

        private ZoneSettingsViewModel zoneSettings;

        private bool allowScheduling;

        private bool startAtSchedulingPage;

        private bool disableAvailabilityCheck;

        private bool disableSelfAssignTeamsTab;

        private bool disableSelfAssignLocationRolesTab;

        private bool disableSelfAssignUnitRolesTab;

        private bool isAvayaIntegrationEnabled;

        private StatusNotificationsViewModel statusNotifications;

        /// <summary>
        /// A public field, not a property, holding the application settings view model.
        /// </summary>
        public ApplicationSettingsViewModel ApplicationSettingsViewModel;

        private bool expandRoomsInRoleBasedAssign;
    }
}
