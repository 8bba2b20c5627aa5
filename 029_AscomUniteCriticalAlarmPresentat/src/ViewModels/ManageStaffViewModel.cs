/*
 * Drives a staffing screen for one assignment area and one work shift. On an area change it loads
 * the organization's non-personal devices, its teams and all of its users in pages; on a shift
 * change it loads that shift's assignments. Six observable collections hold this state, each
 * wrapped in a sorted or filtered CollectionViewSource, and the assignment collection mixes real
 * assignments with one header row per non-default team, told apart by exact runtime type. After
 * each add, update or delete, the IsAssigned and IsEnabled flags on users and devices are rebuilt
 * from the real assignments and the view filters are reapplied. Server notifications and the base
 * class's Core overrides patch the same collections, so handlers recheck ids before adding or
 * removing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.CriticalAlarm.Presentation.Common.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Models;
using Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Helpers;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.ViewModels
{
    /// <summary>
    /// MEF exports a single shared instance, so every importer receives the same view model with
    /// the same collections, subscriptions and selection state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class ManageStaffViewModel : WorkShiftViewModelBase, INavigationAware
    {
        /// <summary>
        /// Tags carried in WaitForUpdatesCompleteEventArgs so listeners can tell which load started
        /// or finished. Each load publishes its tag with false when it begins and with true when it
        /// ends, and the two must stay paired.
        /// </summary>
        private const string WaitForUpdateCompletedAssignmentAreaName = "ManageStaffAssignmentArea";
        private const string WaitForUpdateCompletedWorkShiftName = "ManageStaffWorkShift";

        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Busy flags are keyed by string. Every key set to true in this class is cleared later
        /// with the same string, for example "ManageStaff.OnSelectedAssignmentAreaChangedCore",
        /// which FinishLoadingUsers clears once paging of the users ends.
        /// </summary>
        private readonly BusyWaiter busyWaiter;

        /// <summary>
        /// Set from site events. Its ServerEndpoint scopes every user and device search and fetch
        /// below, so it must be set before an assignment area is loaded.
        /// </summary>
        private SiteModel selectedSite;
        private OrganizationModel selectedOrganization;
        private AssignmentAreaModel selectedAssignmentArea;

        /// <summary>
        /// Read by the SearchUsersCommand can-execute predicate, so a second search cannot start
        /// while one is running.
        /// </summary>
        private bool searchingUsers;
        private bool searchingWorkShiftAssignments;
        private string searchText;
        /// <summary>
        /// Holds the last text passed to DoFilterUsersAndDevices. OnUserAddedToOrganization
        /// reapplies it so that a newly arrived user obeys the current filter.
        /// </summary>
        private string lastFilterText;
        private bool showNoSearchResult;
        private bool viewIsNavigatedTo;
        private WorkShiftAssignmentModel selectedWorkShiftAssignment;

        /// <summary>
        /// Looks up localized dialog texts by key from the embedded resources of this assembly; the
        /// private string properties below read from it.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Resources.LocalizationResource",
            System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Page size for user searches. When the server fills each page, an organization of 250
        /// users takes three requests: the first page of 100 in
        /// OnSelectedAssignmentAreaChangedCore, then 100 and 50 in LoadMoreUsersIfAvailable, which
        /// stops once More is false.
        /// </summary>
        private const int BatchCount = 100;
        /// <summary>
        /// Holds the real assignments (exact types WorkShiftAssignmentModel,
        /// DeviceOnlyWorkShiftAssignmentModel, SharedExtensionWorkShiftAssignmentModel) and also
        /// one TeamWorkShiftAssignmentModel header row per non-default team. Code that counts or
        /// clears assignments filters on exact type for this reason.
        /// </summary>
        private readonly ObservableCollection<WorkShiftAssignmentModel> workShiftAssignmentCollection = new ObservableCollection<WorkShiftAssignmentModel>();
        /// <summary>
        /// Users of the selected organization, filled page by page. A user listed here is hidden
        /// from the other-unit list by FilterOtherUnitUsersDevices.
        /// </summary>
        private readonly ObservableCollection<UserGuiModel> unitUserCollection = new ObservableCollection<UserGuiModel>();
        /// <summary>
        /// Results of the last free-text user search. Each search replaces the contents.
        /// </summary>
        private readonly ObservableCollection<UserGuiModel> otherUnitUserCollection = new ObservableCollection<UserGuiModel>();
        /// <summary>
        /// Devices found by a number search whose owner user is hidden. They are replaced on each
        /// search and hidden when the same device is already in unitDevicesCollection.
        /// </summary>
        private readonly ObservableCollection<DeviceAddressGuiModel> otherUnitDevicesCollection = new ObservableCollection<DeviceAddressGuiModel>();
        /// <summary>
        /// Non-personal device addresses of the selected organization. Their IsAssigned flag
        /// decides whether the device list shows them.
        /// </summary>
        private readonly ObservableCollection<DeviceAddressGuiModel> unitDevicesCollection = new ObservableCollection<DeviceAddressGuiModel>();
        /// <summary>
        /// All teams of the assignment area, the default team included. DefaultTeam and the
        /// confirmation texts look teams up here.
        /// </summary>
        private readonly ObservableCollection<TeamModel> teamCollection = new ObservableCollection<TeamModel>();

        /// <summary>
        /// Each CollectionViewSource wraps one collection and is what the view binds to. Sorting
        /// and filtering act on its View and leave the underlying collection untouched.
        /// </summary>
        private readonly CollectionViewSource workShiftAssignments = new CollectionViewSource();
        private readonly CollectionViewSource unitUsers = new CollectionViewSource();
        private readonly CollectionViewSource otherUnitUsers = new CollectionViewSource();
        private readonly CollectionViewSource otherUnitDevices = new CollectionViewSource();
        private readonly CollectionViewSource unitDevices = new CollectionViewSource();
        private readonly CollectionViewSource teams = new CollectionViewSource();

        /// <summary>
        /// Each lock wraps a check-then-change on one collection, for example "add only if no item
        /// with this id exists", so that two paths delivering the same item do not both insert it.
        /// </summary>
        private readonly object addLockObject = new object();
        private readonly object deleteLockObject = new object();
        private readonly object userLockObject = new object();
        private readonly object teamLockObject = new object();
        private readonly object deviceAddressLockObject = new object();

        /// <summary>
        /// Starts true and is later set from the area's IsReadOnly. It also gates
        /// IsOtherUnitsControlEnabled.
        /// </summary>
        private bool isEnabled = true;

        // ReSharper disable once VirtualMemberCallInContructor
        [ImportingConstructor]
        public ManageStaffViewModel(
            IEventAggregator eventAggregator,
            LastSiteSelectedEvent lastSiteSelectedEvent,
            LastOrganizationSelectedEvent lastOrganizationSelectedEvent,
            LastAssignmentAreaSelectedEvent lastAssignmentAreaSelectedEvent,
            LastWorkShiftSelectedEvent lastWorkShiftSelectedEvent)
            : base(eventAggregator)
        {
            // The sources are assigned first because a CollectionViewSource has no View until its
            // Source is set, and all of the culture and sort setup below goes through View.
            this.eventAggregator = eventAggregator;
            workShiftAssignments.Source = workShiftAssignmentCollection;
            unitUsers.Source = unitUserCollection;
            otherUnitUsers.Source = otherUnitUserCollection;
            otherUnitDevices.Source = otherUnitDevicesCollection;
            unitDevices.Source = unitDevicesCollection;
            teams.Source = teamCollection;

            busyWaiter = new BusyWaiter();

            // WorkShiftAssignmentsCount is computed and has no setter, so any change to the
            // collection must raise its notification here.
            workShiftAssignmentCollection.CollectionChanged += (sender, args) => OnPropertyChanged(() => WorkShiftAssignmentsCount);

            // The view culture governs string comparison when sorting. Users sort by last name and
            // then first name within the same last name.
            unitUsers.View.Culture = CultureInfo.CurrentUICulture;
            unitUsers.View.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
            unitUsers.View.SortDescriptions.Add(new SortDescription("FirstName", ListSortDirection.Ascending));

            otherUnitUsers.View.Culture = CultureInfo.CurrentUICulture;
            otherUnitUsers.View.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
            otherUnitUsers.View.SortDescriptions.Add(new SortDescription("FirstName", ListSortDirection.Ascending));

            workShiftAssignments.View.Culture = CultureInfo.CurrentUICulture;
            // Property paths on the items. Rows group by the team's Kind in descending order, then
            // by SortId and SortName. Team header rows and real assignments sort together, so both
            // need a Team.
            workShiftAssignments.View.SortDescriptions.Add(new SortDescription("Team.Kind", ListSortDirection.Descending));
            workShiftAssignments.View.SortDescriptions.Add(new SortDescription("SortId", ListSortDirection.Ascending));
            workShiftAssignments.View.SortDescriptions.Add(new SortDescription("SortName", ListSortDirection.Ascending));

            // The same descending Kind order is used for the team list, so it lines up with the
            // assignment grouping.
            teams.View.SortDescriptions.Add(new SortDescription("Kind", ListSortDirection.Descending));

            // The last known site is stored before anything else, because the area load replayed
            // at the end of the constructor reads selectedSite.ServerEndpoint.
            OnSiteSelectedEvent(lastSiteSelectedEvent.Payload);
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(OnSiteSelectedEvent);
            eventAggregator.GetEvent<CriticalAlarmNavigatedToOrFromEvent>().Subscribe(OnNavigatedToOrFromShell);
            // Server notifications are matched by these exact topic strings. The payload is parsed
            // into a notification object, and only the fields needed are passed on.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2",
                (data) => OnUserUpdated(UserNotification.Parse(data).UserId));
            PublishSubscribeFacade.Instance.Subscribe(
                "UserDeleted B70257D1-3D6C-4594-8FA8-999B1EF3F0CE",
                (data) => OnUserDeleted(UserNotification.Parse(data).UserId));
            PublishSubscribeFacade.Instance.Subscribe(
                "UserAddedToOrganization 85747EF8-91D6-461B-BBCC-53AB90EEF0D2",
                (data) => OnUserAddedToOrganization(UserNotification.Parse(data)));
            PublishSubscribeFacade.Instance.Subscribe(
                "UserRemovedFromOrganization 19A02DE3-C25D-4F8D-BDD0-FFC94D3AA7AD",
                (data) => OnUserRemovedFromOrganization(UserNotification.Parse(data)));
            // Both device topics share the same suffix. The raw NotificationData is handed over
            // and parsed later by GetAffectedObjects.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserDeviceConnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044",
                OnUserDeviceConnected);
            PublishSubscribeFacade.Instance.Subscribe(
                "UserDeviceDisconnected FF637FED-D2AA-4BAA-A75A-0A7A4DCE2044",
                OnUserDeviceDisconnected);
            PublishSubscribeFacade.Instance.Subscribe(
                "TeamAdded 37153824-7529-4A82-B369-04D3475A1C34",
                (data) => OnTeamAdded(AssignmentAreaNotification.Parse(data)));
            PublishSubscribeFacade.Instance.Subscribe(
                "TeamDeleted E0E74848-89A3-474B-8503-82E5D9A2FD8B",
                (data) => OnTeamDeleted(AssignmentAreaNotification.Parse(data)));
            // A bulk assignment deletion goes to the same handler as a deleted team, so it removes
            // the team and its header row identified by the notification's TeamId within the
            // matching area.
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentsDeleted 7B591CA4-450C-4BA1-850F-AC835F27135E",
                (data) => OnTeamDeleted(AssignmentAreaNotification.Parse(data)));
            PublishSubscribeFacade.Instance.Subscribe(
                "FunctionalDeviceAddressesAdded BDDDBF77-3E49-4412-9416-A2C2EFACC299",
                (data) => OnFunctionalDeviceAdded(DeviceAddressesNotification.Parse(data)));
            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceAddressDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                (data) => OnFunctionalDeviceDeleted(DeviceAddressNotification.Parse(data)));

            // Requires at least one non-space character, so "  " is rejected and " an " is
            // accepted. SearchingUsers re-raises CanExecuteChanged, which disables the command
            // while a search runs.
            SearchUsersCommand = new DelegateCommand<string>(
                DoSearchUsers,
                search => (search.Trim().Length > 0) && !searchingUsers);
            FilterUsersCommand = new DelegateCommand<string>(DoFilterUsersAndDevices);
            // The argument is either a unit user or a device row; CanAddWorkshiftAssignment
            // decides which ones qualify.
            AddWorkShiftAssignmentCommand = new DelegateCommand<object>(
                DoAddWorkShiftAssignment,
                CanAddWorkshiftAssignment);

            // Enabled when a team is given, a shift is selected and at least one passed assignment
            // may be edited. An unrestricted user may edit any assignment; a user limited to
            // itself may edit only those whose User.Id is LoggedInUserId.
            UpdateWorkShiftAssignmentTeamCommand = new DelegateCommand<Tuple<IEnumerable<WorkShiftAssignmentModel>, TeamModel>>(
                DoUpdateWorkShiftAssignmentTeam,
                tuple => (tuple != null) && (tuple.Item1 != null) &&
                    tuple.Item1.Any(item => !UserCanOnlyHandleItself || (item.User?.Id == LoggedInUserId)) &&
                    (tuple.Item2 != null) &&
                    (SelectedWorkShift != null));

            DeleteWorkShiftAssignmentCommand = new DelegateCommand<WorkShiftAssignmentModel>(
                DoDeleteWorkShiftAssignment,
                model => model != null && SelectedWorkShift != null);

            // Enabled only when the shift has real assignments and the user is not limited to
            // itself. The command is re-evaluated after a shift load, an add and a delete.
            ClearWorkShiftCommand = new DelegateCommand(
                OnClearWorkShift,
                () => RealWorkShiftAssignments.Any() && !UserCanOnlyHandleItself);

            // The last selections are replayed only after every view, sort and command exists,
            // because the Core handlers in this class filter the views and raise command
            // notifications. The area comes before the shift.
            OnSelectedAssignmentAreaChanged(lastAssignmentAreaSelectedEvent.Payload);
            OnSelectedWorkShiftChanged(lastWorkShiftSelectedEvent.Payload);
        }

        /// <summary>
        /// Raised after the area-dependent collections have been emptied and before any reload
        /// begins.
        /// </summary>
        public event EventHandler AssignmentAreaChanged;

        public DelegateCommand<string> SearchUsersCommand { get; private set; }

        public DelegateCommand<string> FilterUsersCommand { get; private set; }

        public DelegateCommand<object> AddWorkShiftAssignmentCommand { get; private set; }

        public DelegateCommand<Tuple<IEnumerable<WorkShiftAssignmentModel>, TeamModel>> UpdateWorkShiftAssignmentTeamCommand { get; private set; }

        public DelegateCommand<WorkShiftAssignmentModel> DeleteWorkShiftAssignmentCommand { get; private set; }

        public DelegateCommand<Tuple<UserGuiModel, DeviceAddressGuiModel>> AddWorkShiftAssignmentWithSharedDeviceCommand { get; private set; }

        public DelegateCommand ClearWorkShiftCommand { get; private set; }

        public OrganizationModel SelectedOrganization
        {
            get => selectedOrganization;

            set
            {
                selectedOrganization = value;
                OnPropertyChanged(() => SelectedOrganization);
            }
        }

        public AssignmentAreaModel SelectedAssignmentArea
        {
            get => selectedAssignmentArea;

            set
            {
                selectedAssignmentArea = value;
                OnPropertyChanged(() => SelectedAssignmentArea);
            }
        }

        public WorkShiftAssignmentModel SelectedWorkShiftAssignment
        {
            get => selectedWorkShiftAssignment;
            set
            {
                selectedWorkShiftAssignment = value;
                OnPropertyChanged(() => SelectedWorkShiftAssignment);
            }
        }

        public CollectionViewSource WorkShiftAssignments => workShiftAssignments;

        public CollectionViewSource UnitUsers => unitUsers;

        public CollectionViewSource OtherUnitUsers => otherUnitUsers;

        public CollectionViewSource OtherUnitDevices => otherUnitDevices;

        public bool ShowNoSearchResult
        {
            get => showNoSearchResult;

            set
            {
                showNoSearchResult = value;
                OnPropertyChanged(() => ShowNoSearchResult);
            }
        }

        public CollectionViewSource UnitDevices => unitDevices;

        public CollectionViewSource Teams => teams;

        /// <summary>
        /// Returns null when there is no default team, which disables adding. SingleOrDefault
        /// throws if more than one team has the Default kind.
        /// </summary>
        public TeamModel DefaultTeam => teamCollection.SingleOrDefault(item => item.Kind == TeamKind.Default);

        /// <summary>
        /// The setter refreshes SearchUsersCommand so that the button state follows the search.
        /// </summary>
        public bool SearchingUsers
        {
            get => searchingUsers;

            set
            {
                searchingUsers = value;
                OnPropertyChanged(() => SearchingUsers);
                SearchUsersCommand.RaiseCanExecuteChanged();
            }
        }

        public bool SearchingWorkShiftAssignments
        {
            get => searchingWorkShiftAssignments;

            set
            {
                searchingWorkShiftAssignments = value;
                OnPropertyChanged(() => SearchingWorkShiftAssignments);
            }
        }

        /// <summary>
        /// Counts only items whose exact type is WorkShiftAssignmentModel. With three user
        /// assignments, one device-only assignment and two team header rows, the count is 3.
        /// </summary>
        public int WorkShiftAssignmentsCount =>
            workShiftAssignmentCollection.Count(item => item.GetType() == typeof(WorkShiftAssignmentModel));

        public string SearchText
        {
            get => searchText;

            set
            {
                searchText = value;
                OnPropertyChanged(() => SearchText);
            }
        }

        public string ResourceString => string.Empty;

        public BusyWaiter BusyWaiter => busyWaiter;

        /// <summary>
        /// The guard avoids redundant notifications. IsOtherUnitsControlEnabled is derived from
        /// this property, so it is notified together with it.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;

            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged(() => IsEnabled);
                    OnPropertyChanged(() => IsOtherUnitsControlEnabled);
                }
            }
        }

        /// <summary>
        /// True only when the area is editable and the user may handle others as well as itself.
        /// </summary>
        public bool IsOtherUnitsControlEnabled => IsEnabled && !UserCanOnlyHandleItself;

        /// <summary>
        /// Both texts reuse the plain RemoveUserQuestion string.
        /// </summary>
        private string RemoveUserAffectsTeamQuestion => RemoveUserQuestion;

        private string RemoveUserAffectsTeamAndUserStatement => resourceManager.GetStringSafe("RemoveUserAffectsTeamAndUserStatement");

        private string RemoveUserAffectsTeamAndUserQuestion => RemoveUserQuestion;

        private string UpdateTeamStatement => resourceManager.GetStringSafe("UpdateTeamStatement");

        private string UpdateTeamQuestion => resourceManager.GetStringSafe("UpdateTeamQuestion");

        private string UpdateTeamsStatement => resourceManager.GetStringSafe("UpdateTeamsStatement");

        private string UpdateTeamsQuestion => resourceManager.GetStringSafe("UpdateTeamsQuestion");

        private string RemoveUserQuestion => resourceManager.GetStringSafe("RemoveUserQuestion");

        private string RemoveUserStatement => resourceManager.GetStringSafe("RemoveUserStatement");

        private string ChangesToActiveShiftTeamUpdateStatement => resourceManager.GetStringSafe("ChangesToActiveShiftTeamUpdateStatement");

        private string ChangesToActiveShiftTeamUpdatesStatement => resourceManager.GetStringSafe("ChangesToActiveShiftTeamUpdatesStatement");

        private string ChangesToActiveShiftTeamUpdateQuestion => resourceManager.GetStringSafe("ChangesToActiveShiftTeamUpdateQuestion");

        private string ChangesToActiveShiftTeamUpdatesQuestion => resourceManager.GetStringSafe("ChangesToActiveShiftTeamUpdatesQuestion");

        private string RemoveUserAffectsTeamStatement => resourceManager.GetStringSafe("RemoveUserAffectsTeamStatement");

        private string ListUserOrTeamAnd => resourceManager.GetStringSafe("ListUserOrTeam_And");

        private string ChangesToActiveShiftUserOfTeamDeleteStatement => resourceManager.GetStringSafe("ChangesToActiveShiftUserOfTeamDeleteStatement");

        private string ChangesToActiveShiftUserOfTeamDeleteQuestion => resourceManager.GetStringSafe("ChangesToActiveShiftUserOfTeamDeleteQuestion");

        /// <summary>
        /// Deferred query over the exact types of real assignments, which leaves out team header
        /// rows and any other subtype. It is reevaluated each time it is enumerated, so it always
        /// reflects the current collection.
        /// </summary>
        private IEnumerable<WorkShiftAssignmentModel> RealWorkShiftAssignments =>
            workShiftAssignmentCollection.Where(
                model =>
                    (model.GetType() == typeof(WorkShiftAssignmentModel)) ||
                    (model.GetType() == typeof(DeviceOnlyWorkShiftAssignmentModel)) ||
                    (model.GetType() == typeof(SharedExtensionWorkShiftAssignmentModel)));

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            viewIsNavigatedTo = true;
        }

        /// <summary>
        /// Returning true makes the navigation service reuse this shared instance for every
        /// navigation request to its view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Only a navigation away from the shell clears the flag; a navigation to it changes
        /// nothing here.
        /// </summary>
        public void OnNavigatedToOrFromShell(bool navigatedTo)
        {
            if (!navigatedTo)
            {
                viewIsNavigatedTo = false;
            }
        }

        /// <summary>
        /// Sends the edited assignment to the server, then swaps the local row for the returned
        /// model. The continuation runs on the UI context captured at call time.
        /// </summary>
        public void DoChangeWorkShiftAssignmentUserDevice(WorkShiftAssignmentModel workShiftAssignmentModel)
        {
            // Captured before the call: the warning is shown only if the shift was active and
            // unchanged when the edit started.
            var warnReactivationNeeded = SelectedWorkShift.IsActive && !SelectedWorkShift.IsChanged;

            BusyWaiter.SetBusyState("DoChangeWorkShiftAssignmentUserDevice", true);
            WorkShiftFacade.Instance
                .ChangeWorkShiftAssignmentUserDevice(
                    workShiftAssignmentModel)
                .ContinueWith(
                    task =>
                    {
                        BusyWaiter.SetBusyState("DoChangeWorkShiftAssignmentUserDevice", false);

                        if (!task.IsFaulted)
                        {
                            // The old row is removed by id and the returned model is added through
                            // AddWorkShiftAssignment, which also rebuilds all user and device
                            // flags.
                            lock (addLockObject)
                            {
                                workShiftAssignmentCollection
                                    .RemoveWhere(item => item.Id == workShiftAssignmentModel.Id);
                                // Shared-extension takes precedence over device-only; a model
                                // matching neither is added unwrapped. The exact wrapper type
                                // decides how RealWorkShiftAssignments and the filters treat the
                                // row.
                                var AssignmentToAdd = (task.Result.IsSharedExtensionAssignment())
                                    ? (WorkShiftAssignmentModel)new SharedExtensionWorkShiftAssignmentModel(task.Result)
                                    : task.Result.IsDeviceOnlyAssignment
                                        ? new DeviceOnlyWorkShiftAssignmentModel(task.Result)
                                        : task.Result;
                                AddWorkShiftAssignment(AssignmentToAdd);
                            }

                            if (warnReactivationNeeded)
                            {
                                ShowActiveShiftChangedWarning();
                            }
                        }
                        else
                        {
                            // On failure, closing the dialog reloads the whole selected shift,
                            // which discards the local edit.
                            CommonDialogHelpers.ShowInformationDialog(
                                resourceManager,
                                "ManageStaff_ReplaceAssignmentFailed_Title",
                                "ManageStaff_ReplaceAssignmentFailed_Text",
                                ModalDialogIconType.Information,
                                () => OnSelectedWorkShiftChanged(SelectedWorkShift));
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void OnSiteSelectedEvent(SiteModel site)
        {
            selectedSite = site;
        }

        /// <summary>
        /// Resets every area-dependent collection, then starts three loads at once (devices, teams,
        /// first page of users) and, once all three have completed, pages the remaining users.
        /// FinishLoadingUsers publishes the finished event and clears busy.
        /// </summary>
        protected sealed override void OnSelectedAssignmentAreaChangedCore(AssignmentAreaModel assignmentArea)
        {
            // Listeners are told an area load has started. The matching finished event comes
            // either from the null branch below or from FinishLoadingUsers.
            eventAggregator
                .GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>()
                .Publish(WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedAssignmentAreaName, false));

            SelectedAssignmentArea = assignmentArea;
            // A null area also clears the organization, because the null-conditional yields null.
            SelectedOrganization = assignmentArea?.Organization;

            // All lists are emptied before any reload, so rows from the previous area never mix
            // with the new ones. Real assignments stay, and only the team header rows go.
            unitDevicesCollection.Clear();
            teamCollection.Clear();
            unitUserCollection.Clear();
            otherUnitUserCollection.Clear();
            ClearTeamWorkShiftAssignments();
            SearchText = string.Empty;

            AssignmentAreaChanged?.Invoke(this, new EventArgs());
            // With no area there is nothing to load: finished is published at once and the busy
            // flag is never set.
            if (selectedAssignmentArea == null)
            {
                eventAggregator
                    .GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>()
                    .Publish(WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedAssignmentAreaName, true));
                return;
            }

            // A read-only area disables editing through IsEnabled, which also disables the
            // other-units controls.
            IsEnabled = !selectedAssignmentArea.IsReadOnly;

            // This key stays set through all three loads and the paging. FinishLoadingUsers clears
            // it.
            busyWaiter.SetBusyState("ManageStaff.OnSelectedAssignmentAreaChangedCore", true);
            // Fetches up to 1000 device addresses of the selected organization on the current site
            // in a single request.
            var getDeviceAddressesTask = SystemSetupFacade.Instance.SearchDeviceAddresses(
                string.Empty,
                SearchStateModel.Empty(1000),
                new[] { new DeviceAddressSearchFilterModel { ServerEndpoint = selectedSite.ServerEndpoint, OrganizationIds = new[] { selectedOrganization.Id } } },
                false)
                .ContinueWith(
                    task =>
                    {
                        unitDevicesCollection.Clear();
                        // Personal devices are left out; only shared and other non-personal kinds
                        // are listed. Assignment and filter flags are then rebuilt for the new
                        // rows.
                        unitDevicesCollection.AddRange(task.Result.Item1.Where(item => item.Kind != DeviceAddressKindModel.Personal).Select(item => DeviceAddressGuiConverter.Convert(item)));
                        SetAssignedSharedDevices();
                        FilterSharedDevices();
                        // If the server reports more than the 1000 returned, the continuation
                        // throws after the first batch has been added, which faults this task.
                        // ContinueWhenAll below still runs, because it waits for completion in any
                        // state.
                        if (task.Result.Item2.More)
                        {
                            throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "There are {0} device address results. A maximum of 1000 is supported", task.Result.Item2.TotalCount));
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());

            // Every team goes into teamCollection, but only non-default teams get a header row.
            // FilterTeamWorkShiftAssignments then shows only the headers whose team some real
            // assignment uses.
            var getTeamsTask = UserAssignmentFacade.Instance.GetTeamsByAssignmentArea(selectedAssignmentArea.Id).ContinueWith(
                task =>
                {
                    teamCollection.Clear();
                    teamCollection.AddRange(task.Result);
                    ClearTeamWorkShiftAssignments();
                    workShiftAssignmentCollection.AddRange(task.Result.Where(item => item.Kind != TeamKind.Default).Select(item => new TeamWorkShiftAssignmentModel(item)));
                    FilterTeamWorkShiftAssignments();
                },
                TaskScheduler.FromCurrentSynchronizationContext());

            // Page size 100 and the Full converter apply to the first page and, because the same
            // filter object is passed on, to every later page as well.
            var searchState = SearchStateModel.Empty(BatchCount);
            var userSearchFilter = new UserSearchFilterModel
            {
                OrganizationIds = new[] { selectedOrganization.Id },
                ServerEndpoint = selectedSite.ServerEndpoint,
                Converter = UserSearchFilterDataContract.ConverterKind.Full
            };
            var searchUsersTask = UserFacade.Instance.SearchUsers(string.Empty, searchState, new[] { userSearchFilter })
                .ContinueWith(
                    task =>
                    {
                        if (!task.IsFaulted)
                        {
                            var users = task.Result.Item1;
                            // Reassigns the captured local variable, so the ContinueWhenAll
                            // continuation, which runs after this one, sees the server's paging
                            // state instead of the empty initial state.
                            searchState = task.Result.Item2;

                            unitUserCollection.Clear();
                            unitUserCollection.AddRange(users.Select(model => UserGuiConverter.Convert(model)));
                        }
                        else
                        {
                            CommonDialogHelpers.ShowInformationDialog(resourceManager, "ManageStaff_SearchFailedTitle", "ManageStaff_SearchFailedMessage", ModalDialogIconType.Error);
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());

            // Runs once all three tasks have finished, whether they succeeded or failed.
            // LoadMoreUsersIfAvailable posts its UI work through Dispatcher, so it does not depend
            // on which thread runs this continuation.
            Task.Factory.ContinueWhenAll(
                new[] { getDeviceAddressesTask, getTeamsTask, searchUsersTask },
                tasks =>
                {
                    LoadMoreUsersIfAvailable(searchState, userSearchFilter);
                });
        }

        /// <summary>
        /// Prepares a server model and inserts it, wrapped by type. A user limited to itself gets
        /// only its own rows enabled, which requires assignment.User to be non-null.
        /// </summary>
        protected void AddWorkshiftAssignmentToCollection(WorkShiftAssignmentModel assignment)
        {
            assignment.IsEnabled = !UserCanOnlyHandleItself || (assignment.User.Id == LoggedInUserId);
            assignment.ProtectUniteView46();
            // Shared-extension is checked before device-only, so a model matching both becomes a
            // SharedExtensionWorkShiftAssignmentModel.
            if (assignment.IsSharedExtensionAssignment())
            {
                workShiftAssignmentCollection.Add(new SharedExtensionWorkShiftAssignmentModel(assignment));
            }
            else if (assignment.IsDeviceOnlyAssignment)
            {
                workShiftAssignmentCollection.Add(new DeviceOnlyWorkShiftAssignmentModel(assignment));
            }
            else
            {
                workShiftAssignmentCollection.Add(assignment);
            }
        }

        /// <summary>
        /// Resets everything tied to the previous shift, then loads the new shift's assignments and
        /// rebuilds the flags. The trailing continuation publishes finished and clears busy, even
        /// when the load fails.
        /// </summary>
        protected sealed override void OnSelectedWorkShiftChangedCore(WorkShiftModel workShift)
        {
            // Publishes "not finished" on both wait events, and the chained continuation publishes
            // "finished" on the same events.
            SendWorkShiftWaitEvents(false);
            SelectedWorkShift = workShift;
            // Only real assignments are removed. Refiltering then hides every team header, because
            // no real assignment refers to a team any more.
            ClearWorkShiftAssignments();
            FilterTeamWorkShiftAssignments();
            ClearAssignedSharedDevices();
            FilterSharedDevices();
            ClearAssignedUsers();

            // With no shift selected, finished is published at once and nothing is loaded.
            if (SelectedWorkShift == null)
            {
                SendWorkShiftWaitEvents(true);
                return;
            }

            SearchingWorkShiftAssignments = true;
            busyWaiter.SetBusyState("ManageStaff.OnSelectedWorkShiftChangedCore", true);
            WorkShiftFacade.Instance.GetWorkShiftAssignmentsByWorkShift(SelectedWorkShift.Id).ContinueWith(
                task =>
                {
                    // On failure the dialog is shown and the continuation returns normally, so the
                    // next continuation still publishes finished and clears busy.
                    if (task.IsFaulted)
                    {
                        SearchingWorkShiftAssignments = false;
                        CommonDialogHelpers.ShowInformationDialog(resourceManager, "ManageStaff_SearchFailedTitle", "ManageStaff_SearchFailedMessage", ModalDialogIconType.Error);
                        return;
                    }

                    // Cleared again because assignments could have been added by notifications
                    // between the request and its reply.
                    ClearWorkShiftAssignments();
                    var filteredWorkShiftAssignments = task.Result.ToList();
                    filteredWorkShiftAssignments.DisconnectUserFromSharedExtensionAssignments();
                    foreach (var workShiftAssignment in filteredWorkShiftAssignments)
                    {
                        AddWorkshiftAssignmentToCollection(workShiftAssignment);
                    }

                    // The order matters: user and device flags come from the just-added real
                    // assignments, the device and header filters read those flags, and restricted
                    // users are disabled last so that nothing re-enables them.
                    SetAssignedUnitUsers();
                    SetAssignedOtherUnitUsersAndDevices();
                    SetAssignedSharedDevices();
                    FilterSharedDevices();
                    FilterTeamWorkShiftAssignments();
                    DisableOtherUsersIfNecessary();
                    SearchingWorkShiftAssignments = false;
                },
                TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(
                    _ =>
                    {
                        // A ContinueWith without options runs after success or failure alike, so
                        // the wait events and the busy key are always released.
                        SendWorkShiftWaitEvents(true);
                        busyWaiter.SetBusyState("ManageStaff.OnSelectedWorkShiftChangedCore", false);
                        ClearWorkShiftCommand.RaiseCanExecuteChanged();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The selected model is kept as the same instance, so bindings stay attached. It is
        /// updated only when the notified shift has the same id.
        /// </summary>
        protected override void OnWorkShiftActivatedCore(WorkShiftModel workShift)
        {
            if (SelectedWorkShift.Id == workShift.Id)
            {
                WorkShiftGuiConverter.Populate(SelectedWorkShift, workShift);
            }
        }

        protected override void OnActiveWorkShiftChangedCore(WorkShiftModel workShift)
        {
            if (SelectedWorkShift.Id == workShift.Id)
            {
                WorkShiftGuiConverter.Populate(SelectedWorkShift, workShift);
            }
        }

        /// <summary>
        /// The first check skips the fetch for ids already present, for example a row this view
        /// added itself. The second check, inside the lock after the fetch, covers an add that
        /// happened while the request was in flight and drops assignments of other shifts.
        /// </summary>
        protected override void OnReceivedWorkShiftAssignmentAddedCore(int workShiftAssignmentId)
        {
            if (workShiftAssignmentCollection.SingleOrDefault(item => item.Id == workShiftAssignmentId) == null)
            {
                WorkShiftFacade.Instance.GetWorkShiftAssignment(workShiftAssignmentId).ContinueWith(
                    task =>
                    {
                        if (!task.IsFaulted)
                        {
                            lock (addLockObject)
                            {
                                if ((task.Result.WorkShift.Id == SelectedWorkShift.Id) &&
                                    workShiftAssignmentCollection.All(item => item.Id != task.Result.Id))
                                {
                                    task.Result.ProtectUniteView46();
                                    AddWorkShiftAssignment(task.Result);
                                }
                            }
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Only ids already present locally are refetched. Ids of unknown assignments are ignored,
        /// and an empty match makes no request.
        /// </summary>
        protected override void OnReceivedWorkShiftAssignmentsUpdatedCore(IEnumerable<int> workShiftAssignmentIds)
        {
            var modifiedWorkShiftAssignments = workShiftAssignmentCollection
                .Where(item => workShiftAssignmentIds.Contains(item.Id))
                .ToList();
            if (modifiedWorkShiftAssignments.Any())
            {
                WorkShiftFacade
                    .Instance
                    .GetWorkShiftAssignments(modifiedWorkShiftAssignments.Select(item => item.Id))
                    .ContinueWith(
                        task =>
                        {
                            // Each returned model replaces its local row by remove and add, so a
                            // change of kind, such as becoming device-only, swaps the wrapper
                            // type. Team headers are refiltered once at the end if any row
                            // changed.
                            var changed = false;
                            foreach (var updatedWorkShiftAssignment in task.Result)
                            {
                                updatedWorkShiftAssignment.ProtectUniteView46();
                                var originalWorkShiftAssignment =
                                    workShiftAssignmentCollection.SingleOrDefault(
                                        item => item.Id == updatedWorkShiftAssignment.Id);
                                if (originalWorkShiftAssignment != null)
                                {
                                    workShiftAssignmentCollection
                                        .Remove(originalWorkShiftAssignment);
                                    var AssignmentToAdd = (updatedWorkShiftAssignment.IsSharedExtensionAssignment())
                                        ? (WorkShiftAssignmentModel)new SharedExtensionWorkShiftAssignmentModel(updatedWorkShiftAssignment)
                                        : updatedWorkShiftAssignment.IsDeviceOnlyAssignment
                                            ? new DeviceOnlyWorkShiftAssignmentModel(updatedWorkShiftAssignment)
                                            : updatedWorkShiftAssignment;
                                    AddWorkShiftAssignment(AssignmentToAdd);
                                    changed = true;
                                }
                            }

                            if (changed)
                            {
                                FilterTeamWorkShiftAssignments();
                            }
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Finds the row by id under the delete lock. DeleteWorkShiftAssignment resets flags and
        /// filters, so an id that is not present does nothing.
        /// </summary>
        protected override void OnReceivedWorkShiftAssignmentDeletedCore(int workShiftAssignmentId)
        {
            lock (deleteLockObject)
            {
                var deletedWorkShiftAssignment = workShiftAssignmentCollection.SingleOrDefault(item => item.Id == workShiftAssignmentId);
                if (deletedWorkShiftAssignment != null)
                {
                    DeleteWorkShiftAssignment(deletedWorkShiftAssignment);
                }
            }
        }

        /// <summary>
        /// Refreshes a changed user everywhere it is shown, but only while a shift is selected.
        /// Only the first matching assignment of each kind is updated.
        /// </summary>
        private void OnUserUpdated(int userId)
        {
            if (SelectedWorkShift == null)
            {
                return;
            }

            // One lookup finds the assignment for the user and one finds the assignment whose
            // device is currently held by that user. The user lists are looked up as well.
            var workShiftAssignmentToUpdate = workShiftAssignmentCollection.FirstOrDefault(
                item => (item.User != null) && (item.User.Id == userId));
            var sharedExtensionAssignmentToUpdate = workShiftAssignmentCollection.FirstOrDefault(
                item => (item.DeviceAddress?.CurrentUser != null) && (item.DeviceAddress.CurrentUser.Id == userId));
            var unitUserToUpdate = unitUserCollection.FirstOrDefault(item => item.Id == userId);
            var otherUnitUserToUpdate = otherUnitUserCollection.FirstOrDefault(item => item.Id == userId);

            // When the user appears nowhere, no request is made.
            if ((workShiftAssignmentToUpdate == null) &&
                (sharedExtensionAssignmentToUpdate == null) &&
                (unitUserToUpdate == null) &&
                (otherUnitUserToUpdate == null))
            {
                return;
            }

            UserFacade.Instance.GetUser(userId, selectedSite.ServerEndpoint).ContinueWith(
                task =>
                {
                    // The one fetched model is projected into every copy found. The device owner
                    // is updated too, when it is the same user as the assignment user.
                    if (task.IsCompleted && !task.IsFaulted)
                    {
                        lock (userLockObject)
                        {
                            if (workShiftAssignmentToUpdate != null)
                            {
                                UserConverter.Project(task.Result, workShiftAssignmentToUpdate.User, protect => { });
                                if (workShiftAssignmentToUpdate.User.Id == workShiftAssignmentToUpdate.DeviceAddress?.User.Id)
                                {
                                    UserConverter.Project(task.Result, workShiftAssignmentToUpdate.DeviceAddress.User);
                                }
                            }

                            if (sharedExtensionAssignmentToUpdate != null)
                            {
                                UserConverter.Project(task.Result, sharedExtensionAssignmentToUpdate.DeviceAddress.CurrentUser, protect => { });
                            }

                            // Refreshing the view reruns the sort and filter with the changed user
                            // data.
                            if (workShiftAssignmentToUpdate != null || sharedExtensionAssignmentToUpdate != null)
                            {
                                workShiftAssignments.View.Refresh();
                            }

                            if (unitUserToUpdate != null)
                            {
                                UserGuiConverter.Project(task.Result, unitUserToUpdate);
                            }

                            if (otherUnitUserToUpdate != null)
                            {
                                UserGuiConverter.Project(task.Result, otherUnitUserToUpdate);
                            }
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Removes the user from both lists. Remove with a null item returns false and changes
        /// nothing, so unknown ids are ignored.
        /// </summary>
        private void OnUserDeleted(int userId)
        {
            if (SelectedWorkShift == null)
            {
                return;
            }

            lock (userLockObject)
            {
                var userToDelete = unitUserCollection.FirstOrDefault(item => item.Id == userId);
                unitUserCollection.Remove(userToDelete);

                var otherUnitUserToDelete = otherUnitUserCollection.FirstOrDefault(item => item.Id == userId);
                otherUnitUserCollection.Remove(otherUnitUserToDelete);
            }
        }

        /// <summary>
        /// Acts only for the selected organization. The user is fetched, then added unless it is
        /// already present.
        /// </summary>
        private void OnUserAddedToOrganization(UserNotification notification)
        {
            if ((SelectedOrganization == null) || (SelectedOrganization.Id != notification.OrganizationId))
            {
                return;
            }

            UserFacade.Instance.GetUser(notification.UserId, selectedSite.ServerEndpoint).ContinueWith(
                task =>
                {
                    if (task.IsCompleted && !task.IsFaulted)
                    {
                        lock (userLockObject)
                        {
                            // Rechecked after the fetch, because a paging load or a second
                            // notification could have added the same id meanwhile.
                            if (unitUserCollection.All(item => item.Id != notification.UserId))
                            {
                                unitUserCollection.Add(UserGuiConverter.Convert(task.Result));
                                SetAssignedUnitUsers();
                                FilterOtherUnitUsersDevices();
                                DisableOtherUsersIfNecessary();
                                // After a new user is added, the flags are rebuilt, the user is
                                // hidden from the other-unit list and the last text filter is
                                // reapplied.
                                FilterUsersCommand.Execute(lastFilterText);
                            }
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Refiltering after the removal lets the user show again among the other-unit search
        /// results, since it is no longer in this unit.
        /// </summary>
        private void OnUserRemovedFromOrganization(UserNotification notification)
        {
            if ((SelectedOrganization == null) || (SelectedOrganization.Id != notification.OrganizationId))
            {
                return;
            }

            lock (userLockObject)
            {
                var userToRemove = unitUserCollection.FirstOrDefault(item => item.Id == notification.UserId);
                unitUserCollection.Remove(userToRemove);
                FilterOtherUnitUsersDevices();
            }
        }

        /// <summary>
        /// Links a user and a device in every local copy that shows either one. Missing models are
        /// fetched at most once each, because user and deviceAddress are reused from step to step.
        /// </summary>
        private async void OnUserDeviceConnected(NotificationData data)
        {
            // When this flag is false, connect notifications are ignored entirely.
            if (!WorkShiftFix.AllowDeviceLessAssignments)
            {
                return;
            }

            UserDeviceConnectionNotification notification;
            WorkShiftAssignmentModel userWorkShiftAssignmentToUpdate, deviceWorkShiftAssignmentToUpdate;
            UserGuiModel unitUserToUpdate, otherUnitUserToUpdate;
            DeviceAddressGuiModel unitDeviceToUpdate, otherUnitDeviceToUpdate;
            UserModel user;
            DeviceAddressModel deviceAddress;
            if (!GetAffectedObjects(
                    data,
                    out notification,
                    out userWorkShiftAssignmentToUpdate,
                    out deviceWorkShiftAssignmentToUpdate,
                    out unitUserToUpdate,
                    out otherUnitUserToUpdate,
                    out unitDeviceToUpdate,
                    out otherUnitDeviceToUpdate,
                    out user,
                    out deviceAddress))
            {
                return;
            }

            // One view refresh covers both assignment updates.
            var refresh = false;
            if (userWorkShiftAssignmentToUpdate != null)
            {
                // The comparison with != true also covers a null list, since null?.Any() gives
                // null. Such a user gets the device added, and AddSharedDeviceAddressToUser
                // creates the list first.
                if (userWorkShiftAssignmentToUpdate.User.SharedDeviceAddresses?.Any(da => da.Id == notification.DeviceAddressId) != true)
                {
                    user = userWorkShiftAssignmentToUpdate.User;
                    // Fetched only if GetAffectedObjects found no local device model.
                    deviceAddress = await GetDeviceAddressIfNecessary(notification, deviceAddress);
                    AddSharedDeviceAddressToUser(user, deviceAddress);
                    deviceAddress.CurrentUser = user;
                }

                refresh = true;
            }

            if (deviceWorkShiftAssignmentToUpdate != null)
            {
                // Skipped when the device already points to this user, so repeated notifications
                // do not fetch again.
                if (deviceWorkShiftAssignmentToUpdate.DeviceAddress.CurrentUser?.Id != notification.UserId)
                {
                    user = await GetUserIfNecessary(notification, user);
                    deviceAddress = deviceWorkShiftAssignmentToUpdate.DeviceAddress;
                    deviceAddress.CurrentUser = user;
                }

                refresh = true;
            }

            if (refresh)
            {
                workShiftAssignments.View.Refresh();
            }

            // User rows keep the link on OriginalModel. ResfreshCurrentObjects is called whether
            // or not the list changed.
            if (unitUserToUpdate != null)
            {
                if (unitUserToUpdate.OriginalModel.SharedDeviceAddresses?.Any(da => da.Id == notification.DeviceAddressId) != true)
                {
                    deviceAddress = await GetDeviceAddressIfNecessary(notification, deviceAddress);
                    AddSharedDeviceAddressToUser(unitUserToUpdate.OriginalModel, deviceAddress);
                }

                unitUserToUpdate.ResfreshCurrentObjects();
            }

            if (otherUnitUserToUpdate != null)
            {
                if (otherUnitUserToUpdate.OriginalModel.SharedDeviceAddresses?.Any(da => da.Id == notification.DeviceAddressId) != true)
                {
                    deviceAddress = await GetDeviceAddressIfNecessary(notification, deviceAddress);
                    AddSharedDeviceAddressToUser(otherUnitUserToUpdate.OriginalModel, deviceAddress);
                }

                otherUnitUserToUpdate.ResfreshCurrentObjects();
            }

            // Device rows get the new current user unless they already hold it. A missing user is
            // fetched once and then reused.
            if (unitDeviceToUpdate != null)
            {
                if (unitDeviceToUpdate.CurrentUser?.Id != notification.UserId)
                {
                    var deviceModel = unitDeviceToUpdate.DeviceAddressModel;
                    deviceModel.CurrentUser = await GetUserIfNecessary(notification, user);
                }

                unitDeviceToUpdate.ResfreshCurrentObjects();
            }

            if (otherUnitDeviceToUpdate != null)
            {
                if (otherUnitDeviceToUpdate.CurrentUser?.Id != notification.UserId)
                {
                    var deviceModel = otherUnitDeviceToUpdate.DeviceAddressModel;
                    deviceModel.CurrentUser = await GetUserIfNecessary(notification, user);
                }

                otherUnitDeviceToUpdate.ResfreshCurrentObjects();
            }
        }

        /// <summary>
        /// A fetch is made only when no local user was found. GetUserIfExists is given the
        /// notification's user id and the selected site's endpoint.
        /// </summary>
        private async Task<UserModel> GetUserIfNecessary(UserDeviceConnectionNotification notification, UserModel user)
        {
            return user ?? await UserFacade.Instance.GetUserIfExists(notification.UserId, selectedSite.ServerEndpoint);
        }

        /// <summary>
        /// Returns the local model when one exists; otherwise the device is fetched by id for the
        /// selected site.
        /// </summary>
        private async Task<DeviceAddressModel> GetDeviceAddressIfNecessary(UserDeviceConnectionNotification notification, DeviceAddressModel deviceAddress)
        {
            return deviceAddress ?? await SystemSetupFacade.Instance.GetDeviceAddress(notification.DeviceAddressId, selectedSite);
        }

        /// <summary>
        /// Only Shared devices are recorded on the user; other kinds return without any change. The
        /// list is created on first use.
        /// </summary>
        private void AddSharedDeviceAddressToUser(UserModel user, DeviceAddressModel deviceAddress)
        {
            if (deviceAddress.Kind != DeviceAddressKindModel.Shared)
            {
                return;
            }

            if (user.SharedDeviceAddresses == null)
            {
                user.SharedDeviceAddresses = new List<DeviceAddressModel>();
            }

            user.SharedDeviceAddresses.Add(deviceAddress);
        }

        /// <summary>
        /// Parses the notification and collects every local object it touches. It returns true when
        /// at least one of the six lookups found something.
        /// </summary>
        private bool GetAffectedObjects(
            NotificationData data,
            out UserDeviceConnectionNotification notification,
            out WorkShiftAssignmentModel userWorkShiftAssignmentToUpdate,
            out WorkShiftAssignmentModel deviceWorkShiftAssignmentToUpdate,
            out UserGuiModel unitUserToUpdate,
            out UserGuiModel otherUnitUserToUpdate,
            out DeviceAddressGuiModel unitDeviceToUpdate,
            out DeviceAddressGuiModel otherUnitDeviceToUpdate,
            out UserModel user,
            out DeviceAddressModel deviceAddress)
        {
            // A local copy is needed because C# forbids using an out parameter inside a lambda,
            // and the lookups below are lambdas.
            var localNotification = notification = UserDeviceConnectionNotification.Parse(data);

            userWorkShiftAssignmentToUpdate = workShiftAssignmentCollection.FirstOrDefault(
                item => (item.User?.Id == localNotification.UserId));
            deviceWorkShiftAssignmentToUpdate = workShiftAssignmentCollection.FirstOrDefault(
                item => (item.DeviceAddress?.Id == localNotification.DeviceAddressId));

            unitUserToUpdate = unitUserCollection.FirstOrDefault(item => item.Id == localNotification.UserId);
            otherUnitUserToUpdate = otherUnitUserCollection.FirstOrDefault(item => item.Id == localNotification.UserId);
            unitDeviceToUpdate = unitDevicesCollection.FirstOrDefault(item => item.Id == localNotification.DeviceAddressId);
            otherUnitDeviceToUpdate = otherUnitDevicesCollection.FirstOrDefault(item => item.Id == localNotification.DeviceAddressId);

            // Chooses the first local model available. For example, with no assignment for user 7
            // but unit user 7 present, user becomes that row's OriginalModel, and a row whose
            // device id matches supplies deviceAddress.
            user = userWorkShiftAssignmentToUpdate?.User ??
                   deviceWorkShiftAssignmentToUpdate?.CurrentUser ??
                   unitUserToUpdate?.OriginalModel ??
                   otherUnitUserToUpdate?.OriginalModel;
            deviceAddress = deviceWorkShiftAssignmentToUpdate?.DeviceAddress ??
                            userWorkShiftAssignmentToUpdate?.SharedDeviceAddress ??
                            unitDeviceToUpdate?.DeviceAddressModel ??
                            otherUnitDeviceToUpdate?.DeviceAddressModel;

            // When nothing matched, both handlers return without fetching anything.
            return (userWorkShiftAssignmentToUpdate != null) ||
                            (deviceWorkShiftAssignmentToUpdate != null) ||
                            (unitUserToUpdate != null) ||
                            (otherUnitUserToUpdate != null) ||
                            (unitDeviceToUpdate != null) ||
                            (otherUnitDeviceToUpdate != null);
        }

        /// <summary>
        /// Mirror of OnUserDeviceConnected. Each link is removed only where it exists, and nothing
        /// is fetched.
        /// </summary>
        private void OnUserDeviceDisconnected(NotificationData data)
        {
            if (!WorkShiftFix.AllowDeviceLessAssignments)
            {
                return;
            }

            UserDeviceConnectionNotification notification;
            WorkShiftAssignmentModel userWorkShiftAssignmentToUpdate, deviceWorkShiftAssignmentToUpdate;
            UserGuiModel unitUserToUpdate, otherUnitUserToUpdate;
            DeviceAddressGuiModel unitDeviceToUpdate, otherUnitDeviceToUpdate;
            UserModel user;
            DeviceAddressModel deviceAddress;
            if (!GetAffectedObjects(
                    data,
                    out notification,
                    out userWorkShiftAssignmentToUpdate,
                    out deviceWorkShiftAssignmentToUpdate,
                    out unitUserToUpdate,
                    out otherUnitUserToUpdate,
                    out unitDeviceToUpdate,
                    out otherUnitDeviceToUpdate,
                    out user,
                    out deviceAddress))
            {
                return;
            }

            var refresh = false;
            // The device is removed from the user's shared list only when it is there; a null list
            // is treated as absent.
            if ((userWorkShiftAssignmentToUpdate != null) && userWorkShiftAssignmentToUpdate.User.SharedDeviceAddresses?.Any(da => da.Id == notification.DeviceAddressId) == true)
            {
                user = userWorkShiftAssignmentToUpdate.User;
                user.SharedDeviceAddresses.RemoveWhere(da => da.Id == notification.DeviceAddressId);
                refresh = true;
            }

            if (deviceWorkShiftAssignmentToUpdate != null)
            {
                var myUser = deviceWorkShiftAssignmentToUpdate.DeviceAddress.CurrentUser;
                // CurrentUser is cleared only when it is the disconnecting user, so a device
                // already held by someone else keeps that holder.
                if (myUser?.Id == notification.UserId)
                {
                    deviceAddress = deviceWorkShiftAssignmentToUpdate.DeviceAddress;
                    deviceAddress.CurrentUser = null;
                    refresh = true;
                }
            }

            if (refresh)
            {
                workShiftAssignments.View.Refresh();
            }

            // User rows are refreshed only when a shared device was actually removed from them.
            if ((unitUserToUpdate != null) && unitUserToUpdate.OriginalModel.SharedDeviceAddresses?.Any(da => da.Id == notification.DeviceAddressId) == true)
            {
                unitUserToUpdate.OriginalModel.SharedDeviceAddresses.RemoveWhere(da => da.Id == notification.DeviceAddressId);
                unitUserToUpdate.ResfreshCurrentObjects();
            }

            if ((otherUnitUserToUpdate != null) && otherUnitUserToUpdate.OriginalModel.SharedDeviceAddresses?.Any(da => da.Id == notification.DeviceAddressId) == true)
            {
                otherUnitUserToUpdate.OriginalModel.SharedDeviceAddresses.RemoveWhere(da => da.Id == notification.DeviceAddressId);
                otherUnitUserToUpdate.ResfreshCurrentObjects();
            }

            // Device rows drop their current user only when it matches the notification.
            if (unitDeviceToUpdate != null)
            {
                var myUser = unitDeviceToUpdate.CurrentUser;
                if (myUser?.Id == notification.UserId)
                {
                    unitDeviceToUpdate.DeviceAddressModel.CurrentUser = null;
                    unitDeviceToUpdate.ResfreshCurrentObjects();
                }
            }

            if (otherUnitDeviceToUpdate != null)
            {
                var myUser = otherUnitDeviceToUpdate.CurrentUser;
                if (myUser?.Id == notification.UserId)
                {
                    otherUnitDeviceToUpdate.DeviceAddressModel.CurrentUser = null;
                    otherUnitDeviceToUpdate.ResfreshCurrentObjects();
                }
            }
        }

        private void OnTeamAdded(AssignmentAreaNotification notification)
        {
            // A missing TeamId becomes -1. Such a team is not in teamCollection, so it is fetched
            // as id -1.
            var teamId = notification.TeamId.HasValue ? notification.TeamId.Value : -1;
            var assignmentAreaId = notification.AssignmentAreaId;

            // Acts only for the selected area and skips teams already known.
            if ((SelectedAssignmentArea == null) ||
                (SelectedAssignmentArea.Id != assignmentAreaId) ||
                teamCollection.Any(item => item.Id == teamId))
            {
                return;
            }

            UserAssignmentFacade.Instance.GetTeam(teamId).ContinueWith(
                task =>
                {
                    lock (teamLockObject)
                    {
                        // Rechecked under the lock, because the team and its header row may have
                        // arrived by another path during the fetch.
                        if (teamCollection.All(item => item.Id != teamId))
                        {
                            teamCollection.Add(task.Result);
                        }

                        // A header row is added only if none exists for this team. Refiltering
                        // keeps it hidden until some real assignment uses the team.
                        if (workShiftAssignmentCollection
                            .Where(item => item is TeamWorkShiftAssignmentModel)
                            .All(item => item.Team.Id != task.Result.Id))
                        {
                            workShiftAssignmentCollection.Add(new TeamWorkShiftAssignmentModel(task.Result));
                            FilterTeamWorkShiftAssignments();
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Also handles the AssignmentsDeleted topic. Without a TeamId the id -1 matches nothing,
        /// so only area matching happens.
        /// </summary>
        private void OnTeamDeleted(AssignmentAreaNotification notification)
        {
            var teamId = notification.TeamId.HasValue ? notification.TeamId.Value : -1;
            var assignmentAreaId = notification.AssignmentAreaId;

            if ((SelectedAssignmentArea == null) || (SelectedAssignmentArea.Id != assignmentAreaId))
            {
                return;
            }

            // Removing a missing team is a no-op. The header row is found among
            // TeamWorkShiftAssignmentModel items only, and the filter is reapplied when one is
            // removed.
            lock (teamLockObject)
            {
                var team = teamCollection.FirstOrDefault(item => item.Id == teamId);
                teamCollection.Remove(team);

                var teamWorkShiftAssignmentToDelete = workShiftAssignmentCollection
                    .Where(item => item is TeamWorkShiftAssignmentModel)
                    .FirstOrDefault(item => item.Team.Id == teamId);

                if (teamWorkShiftAssignmentToDelete != null)
                {
                    workShiftAssignmentCollection.Remove(teamWorkShiftAssignmentToDelete);
                    FilterTeamWorkShiftAssignments();
                }
            }
        }

        /// <summary>
        /// Acts only for the selected organization. Device ids not yet in unitDevicesCollection are
        /// fetched one after another on a background task.
        /// </summary>
        private void OnFunctionalDeviceAdded(DeviceAddressesNotification notification)
        {
            if ((SelectedOrganization == null) || (SelectedOrganization.Id != notification.OrganizationId))
            {
                return;
            }

            Task.Factory.StartNew(
                () =>
                {
                    // The list of known ids is taken once, at the start of the task. Ids added
                    // while the loop runs are caught by the check inside the dispatched add.
                    var sharedDeviceIds = unitDevicesCollection.Select(item => item.Id).ToList();
                    foreach (
                        var nonModifiedDeviceAddressId in notification.DeviceAddressIds.Where(item => !sharedDeviceIds.Contains(item)))
                    {
                        // The trailing empty continuation is waited on, so each fetch and its
                        // continuation finish before the next id starts. Waiting on it returns
                        // even when the fetch failed, because the first continuation simply
                        // returns in that case.
                        SystemSetupFacade
                            .Instance
                            .GetDeviceAddress(nonModifiedDeviceAddressId, selectedSite)
                            .ContinueWith(
                                task =>
                                {
                                    if (task.IsFaulted)
                                    {
                                        return;
                                    }

                                    // The add is posted to the dispatcher, so it can run after
                                    // Wait returns. The id is checked again under the lock before
                                    // inserting.
                                    Dispatcher.BeginInvoke(() =>
                                    {
                                        lock (deviceAddressLockObject)
                                        {
                                            if (unitDevicesCollection.All(item => item.Id != nonModifiedDeviceAddressId))
                                            {
                                                unitDevicesCollection.Add(DeviceAddressGuiConverter.Convert(task.Result));
                                            }
                                        }
                                    });
                                })
                            .ContinueWith(
                                task =>
                                {
                                }).Wait();
                    }
                });
        }

        /// <summary>
        /// Removes the device by id with no organization check. A missing id gives Remove(null),
        /// which changes nothing.
        /// </summary>
        private void OnFunctionalDeviceDeleted(DeviceAddressNotification notification)
        {
            lock (deviceAddressLockObject)
            {
                var deviceAddressToDelete = unitDevicesCollection.FirstOrDefault(item => item.Id == notification.DeviceAddressId);
                unitDevicesCollection.Remove(deviceAddressToDelete);
            }
        }

        /// <summary>
        /// Searches users, and devices when the text holds a number, then replaces the other-unit
        /// lists with the results. Both requests are always started, so ContinueWhenAll has the
        /// same two tasks on every path.
        /// </summary>
        private void DoSearchUsers(string search)
        {
            // Supplies an already completed task with an empty device list and a null paging
            // state. Its result is read only through Item1.
            Func<Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>>> searchDevicesReturningEmpty = () =>
            {
                var tcs = new TaskCompletionSource<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>>();
                tcs.SetResult(new Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>(Enumerable.Empty<DeviceAddressModel>(), null));
                return tcs.Task;
            };

            // Sets the search and busy flags and clears the no-result flag. Both the success and
            // the failure branch later clear SearchingUsers and the busy key on the dispatcher.
            SearchingUsers = true;
            ShowNoSearchResult = false;
            busyWaiter.SetBusyState("SearchUsersCommand", true);

            SearchParameters searchParameters = StringHelper.GetSearchParameters(search);

            // A number turns into "c:{number}". Otherwise, with First "Ann" and Second "Lee", the
            // query becomes "firstname: Ann lastname: Lee orderby|ascending:lastname".
            var userSearchString = searchParameters.Number != null
                ? string.Format(CultureInfo.InvariantCulture, "c:{0}", searchParameters.Number)
                : string.Format(CultureInfo.InvariantCulture, "firstname: {0} lastname: {1} orderby|ascending:lastname", searchParameters.First, searchParameters.Second);

            DeviceAddressSearchFilterModel deviceAddressFilter = new DeviceAddressSearchFilterModel { ServerEndpoint = selectedSite.ServerEndpoint };
            var searchDeviceAddessesTask = searchParameters.Number != null
                ? SystemSetupFacade.Instance.SearchDeviceAddresses(
                    searchParameters.Number,
                    SearchStateModel.Empty(1000),
                    new[] { deviceAddressFilter },
                    false)
                : searchDevicesReturningEmpty();

            // Requests one page of 100. It passes null filters instead of the organization filter
            // used by the area load.
            Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> searchUsersTask =
                UserFacade.Instance.SearchUsers(userSearchString, SearchStateModel.Empty(BatchCount), null);

            // The continuation has no UI scheduler, so every collection change below is posted
            // through Dispatcher.
            Task.Factory.ContinueWhenAll(new Task[] { searchUsersTask, searchDeviceAddessesTask }, tasks =>
            {
                if (!searchUsersTask.IsFaulted && !searchDeviceAddessesTask.IsFaulted)
                {
                    var users = searchUsersTask.Result.Item1;
                    // Hidden users are dropped. Devices are kept only when their owner is hidden
                    // and their kind is not Personal, so a device result stands for a hidden
                    // owner.
                    var userCollection = users
                        .Where(user => !user.IsHidden)
                        .Select(user => UserGuiConverter.Convert(user));
                    var devices = searchDeviceAddessesTask.Result.Item1;
                    var deviceCollection = devices
                            .Where(device => device.User != null && device.User.IsHidden && device.Kind != DeviceAddressKindModel.Personal)
                            .Select(device => DeviceAddressGuiConverter.Convert(device));

                    // The deferred queries are enumerated here by AddRange, on the dispatcher.
                    // Filters run before the flags are set so that the rows show up already
                    // marked.
                    Dispatcher.BeginInvoke(() =>
                    {
                        otherUnitUserCollection.Clear();
                        otherUnitUserCollection.AddRange(userCollection);

                        otherUnitDevicesCollection.Clear();
                        otherUnitDevicesCollection.AddRange(deviceCollection);

                        FilterOtherUnitUsersDevices();
                        SetAssignedOtherUnitUsersAndDevices();

                        // Checks the raw collections, not the filtered views. A search whose hits
                        // all belong to this unit shows an empty list without the no-result
                        // message.
                        ShowNoSearchResult = otherUnitUserCollection.Count == 0 && otherUnitDevicesCollection.Count == 0;

                        SearchingUsers = false;
                        busyWaiter.SetBusyState("SearchUsersCommand", false);
                    });
                }
                else
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        busyWaiter.SetBusyState("SearchUsersCommand", false);
                        CommonDialogHelpers.ShowInformationDialog(resourceManager, "ManageStaff_SearchFailedTitle", "ManageStaff_SearchFailedRefineMessage", ModalDialogIconType.Error);
                        SearchingUsers = false;
                    });
                }
            });
        }

        private void DoFilterUsersAndDevices(string filterText)
        {
            lastFilterText = filterText;
            // A null filter shows every unassigned device; otherwise it keeps unassigned devices
            // whose call id contains the text, ignoring case. Like the FilterSharedDevices filter
            // it replaces, it hides assigned devices.
            unitDevices.View.Filter = item =>
            {
                if (!(item is DeviceAddressGuiModel model) || model.IsAssigned)
                {
                    return false;
                }

                if (filterText == null)
                {
                    return true;
                }

                return (model.CallId != null) && (model.CallId.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0);
            };

            // Splits on single spaces. Null gives no parts and so matches every user; "" gives one
            // empty part, which every name starts with, so it also matches all.
            var parts = filterText?.Split(' ') ?? new string[] { };
            unitUsers.View.Filter = item =>
            {
                if (!(item is UserGuiModel model))
                {
                    return false;
                }

                // Every part must match the user: as a prefix of the first or last name, or
                // anywhere in the call id, ignoring case. With "an l", Ann Lee passes and Ann Berg
                // fails on "l".
                var result = true;
                foreach (var part in parts)
                {
                    result = result &&
                             (model.FirstName.StartsWith(part, StringComparison.OrdinalIgnoreCase) ||
                              model.LastName.StartsWith(part, StringComparison.OrdinalIgnoreCase) ||
                              ((model.CallId != null) && (model.CallId.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0)));
                }

                return result;
            };
        }

        /// <summary>
        /// Builds the user and device for a new assignment in the default team. A user row brings
        /// its own device, and a device row brings the device's owner.
        /// </summary>
        private void DoAddWorkShiftAssignment(object userOrDeviceAddress)
        {
            UserModel user = null;
            DeviceAddressModel deviceAddress = null;
            if (userOrDeviceAddress is UserGuiModel userModel)
            {
                user = UserGuiConverter.Convert(userModel);
                deviceAddress = userModel.DeviceAddress != null ? DeviceAddressGuiConverter.Convert(userModel.DeviceAddress) : null;
            }

            if (userOrDeviceAddress is DeviceAddressGuiModel deviceModel)
            {
                user = DeviceAddressGuiConverter.Convert(deviceModel).User;
                deviceAddress = DeviceAddressGuiConverter.Convert(deviceModel);
            }

            BusyWaiter.SetBusyState("ManageStaff.DoAddWorkShiftAssignment", true);

            // Captured before the request. The warning appears only if the shift was active and
            // unchanged when the add started.
            var warnReactivationNeeded = SelectedWorkShift.IsActive && !SelectedWorkShift.IsChanged;

            WorkShiftFacade.Instance.AddWorkShiftAssignment(user, DefaultTeam, deviceAddress, SelectedWorkShift).ContinueWith(
                task =>
                {
                    // The continuation is bound to the UI context captured here. The busy key is
                    // still cleared through Dispatcher and is cleared whether or not the add
                    // succeeded.
                    Dispatcher.BeginInvoke(() =>
                    {
                        BusyWaiter.SetBusyState("ManageStaff.DoAddWorkShiftAssignment", false);
                    });
                    if (!task.IsFaulted)
                    {
                        lock (addLockObject)
                        {
                            // Checked under the lock because the assignment-added notification may
                            // already have inserted the same id.
                            if (workShiftAssignmentCollection.All(item => item.Id != task.Result.Id))
                            {
                                var AssignmentToAdd = (task.Result.IsSharedExtensionAssignment())
                                    ? (WorkShiftAssignmentModel)new SharedExtensionWorkShiftAssignmentModel(task.Result)
                                    : task.Result.IsDeviceOnlyAssignment
                                        ? new DeviceOnlyWorkShiftAssignmentModel(task.Result)
                                        : task.Result;
                                // The wrapped model is added directly instead of through
                                // AddWorkshiftAssignmentToCollection, so IsEnabled and
                                // ProtectUniteView46 are not applied to it here. The flags and
                                // filters are then rebuilt.
                                workShiftAssignmentCollection.Add(AssignmentToAdd);
                                SetAssignedUnitUsers();
                                DisableOtherUsersIfNecessary();
                                SetAssignedOtherUnitUsersAndDevices();
                                SetAssignedSharedDevices();
                                FilterSharedDevices();
                                ClearWorkShiftCommand.RaiseCanExecuteChanged();

                                if (warnReactivationNeeded)
                                {
                                    ShowActiveShiftChangedWarning();
                                }
                            }
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ShowActiveShiftChangedWarning()
        {
            CommonDialogHelpers.ShowInformationDialog(
                resourceManager,
                "ManageStaffView_Information_Reactivation_Title",
                "ManageStaffView_Information_Reactivation_Statement",
                ModalDialogIconType.Warning);
        }

        /// <summary>
        /// Changes the team locally first, then asks the server. On a plain failure the user is
        /// asked to confirm, and the request is resent with true; if that also fails, or the user
        /// cancels, the teams are restored from the server's models.
        /// </summary>
        private void DoUpdateWorkShiftAssignmentTeam(Tuple<IEnumerable<WorkShiftAssignmentModel>, TeamModel> tuple)
        {
            // This local variable hides the workShiftAssignments field. It is a deferred query and
            // runs again on each enumeration; when the user is limited to itself, only its own
            // rows are kept.
            var workShiftAssignments = tuple.Item1.Where(
                item => !UserCanOnlyHandleItself ||
                        (item.User?.Id == LoggedInUserId));
            foreach (var workShiftAssignment in workShiftAssignments)
            {
                workShiftAssignment.Team = tuple.Item2;
            }

            // Refiltered at once, so the team headers follow the local change before the server
            // answers.
            FilterTeamWorkShiftAssignments();
            BusyWaiter.SetBusyState("ManageStaff.DoUpdateWorkShiftAssignmentTeam", true);
            WorkShiftFacade.Instance.UpdateWorkShiftAssignments(workShiftAssignments, false).ContinueWith(
                task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        BusyWaiter.SetBusyState("ManageStaff.DoUpdateWorkShiftAssignmentTeam", false);
                    });
                    // This outer continuation has no scheduler, so all UI work goes through
                    // Dispatcher. Success refreshes each row's timestamp from the returned models.
                    if (task.Result.Item2.Succeeded)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            UpdateWorkShiftAssignments(task.Result.Item1);
                        });
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // The texts come from the operation result: the teams affected, and
                            // whether the active shift is affected.
                            var strings = GetUpdateConfirmationStrings(tuple.Item1, task.Result.Item2);
                            CommonDialogHelpers.ShowConfirmationDialog(
                                resourceManager,
                                "ManageStaffView_ConfirmationWindow_Title",
                            () => strings.Item1.ToString(CultureInfo.CurrentUICulture),
                            () => strings.Item2.ToString(CultureInfo.CurrentUICulture),
                                "ManageStaffView_ConfirmationWindow_Ok",
                                "ManageStaffView_ConfirmationWindow_Cancel",
                        (result) =>
                        {
                            // The dialog callback runs on the UI thread, so the inner continuation
                            // captures that context. The confirmed resend passes true.
                            if (result.HasValue && result.Value)
                            {
                                eventAggregator.GetEvent<IsBusyEvent>().Publish(true);
                                WorkShiftFacade.Instance.UpdateWorkShiftAssignments(tuple.Item1, true).ContinueWith(
                                    innerTask =>
                                    {
                                        eventAggregator.GetEvent<IsBusyEvent>().Publish(false);
                                        if (innerTask.Status == TaskStatus.RanToCompletion)
                                        {
                                            UpdateWorkShiftAssignments(innerTask.Result.Item1);
                                        }
                                        else
                                        {
                                            // The teams are restored from the models returned by
                                            // the first, failed call, and the headers are
                                            // refiltered.
                                            ResetWorkShiftAssignments(task.Result.Item1);
                                            FilterTeamWorkShiftAssignments();
                                        }
                                    },
                                    TaskScheduler.FromCurrentSynchronizationContext());
                            }
                            else
                            {
                                ResetWorkShiftAssignments(task.Result.Item1);
                                FilterTeamWorkShiftAssignments();
                            }
                        });
                        });
                    }
                });
        }

        /// <summary>
        /// Deletes one assignment, or hands the row back to the device owner when the assignment
        /// user is not the device owner. A delete the server refuses at first is confirmed and
        /// resent with true.
        /// </summary>
        private void DoDeleteWorkShiftAssignment(WorkShiftAssignmentModel model)
        {
            if (model == null)
            {
                return;
            }

            BusyWaiter.SetBusyState("ManageStaff.DoDeleteWorkShiftAssignment", true);

            var warnReactivationNeeded = SelectedWorkShift.IsActive && !SelectedWorkShift.IsChanged;
            // The selection is cleared first, so the view does not keep a row that is about to go.
            SelectedWorkShiftAssignment = null;

            // Example: user 5 holding a device owned by user 9 is not deleted. The row's user
            // becomes 9 and is sent through ChangeWorkShiftAssignmentUserDevice, and this branch
            // only clears busy afterwards.
            if ((model.DeviceAddress != null) && (model.DeviceAddress.User.Id != model.User.Id))
            {
                model.User = model.DeviceAddress.User;
                // Update the model in the back-end.
                WorkShiftFacade.Instance.ChangeWorkShiftAssignmentUserDevice(model).ContinueWith(
                    task =>
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            BusyWaiter.SetBusyState("ManageStaff.DoDeleteWorkShiftAssignment", false);
                        });
                    }
                );
            }
            else
            {
                // The first request passes false. A result that did not succeed leads to a
                // confirmation dialog, and a cancel leaves everything unchanged.
                WorkShiftFacade.Instance.DeleteWorkShiftAssignment(model.Id, false).ContinueWith(
                task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        BusyWaiter.SetBusyState("ManageStaff.DoDeleteWorkShiftAssignment", false);
                    });

                    if (!task.IsFaulted)
                    {
                        if (task.Result.Succeeded)
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                // Removed locally only if still present, because the deleted
                                // notification may have removed the row already.
                                lock (deleteLockObject)
                                {
                                    if (workShiftAssignmentCollection.Any(item => item.Id == model.Id))
                                    {
                                        DeleteWorkShiftAssignment(model);
                                        if (warnReactivationNeeded)
                                        {
                                            ShowActiveShiftChangedWarning();
                                        }
                                    }
                                }
                            });
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                // Built from the local model and the server result: who is
                                // affected, which teams and whether the active shift changes.
                                var strings =
                                    GetDeleteConfirmationStrings(model, task.Result);
                                CommonDialogHelpers.ShowConfirmationDialog(
                                resourceManager,
                                    "ManageStaffView_ConfirmationWindow_Title",
                                    () => strings.Item1.ToString(CultureInfo.CurrentUICulture),
                                    () => strings.Item2.ToString(CultureInfo.CurrentUICulture),
                                    "ManageStaffView_ConfirmationWindow_Ok",
                                    "ManageStaffView_ConfirmationWindow_Cancel",
                                (result) =>
                                {
                                    if (result.HasValue && result.Value)
                                    {
                                        eventAggregator.GetEvent<IsBusyEvent>().Publish(true);
                                        WorkShiftFacade.Instance.DeleteWorkShiftAssignment(model.Id, true)
                                            .ContinueWith(
                                                innerTask =>
                                                {
                                                    eventAggregator.GetEvent<IsBusyEvent>().Publish(false);
                                                    if (innerTask.Status == TaskStatus.RanToCompletion)
                                                    {
                                                        lock (deleteLockObject)
                                                        {
                                                            if (
                                                                workShiftAssignmentCollection.Any(item => item.Id == model.Id)
                                                                )
                                                            {
                                                                DeleteWorkShiftAssignment(model);
                                                                if (warnReactivationNeeded)
                                                                {
                                                                    ShowActiveShiftChangedWarning();
                                                                }
                                                            }
                                                        }
                                                    }
                                                },
                                                TaskScheduler.FromCurrentSynchronizationContext());
                                    }
                                });
                            });
                        }
                    }
                });
            }
        }

        /// <summary>
        /// A user row needs its own device. A device row qualifies by itself. Both need a selected
        /// shift and an existing default team.
        /// </summary>
        private bool CanAddWorkshiftAssignment(object model)
        {
            if (model is UserGuiModel user)
            {
                return (user.DeviceAddress != null) && (SelectedWorkShift != null) && (DefaultTeam != null);
            }

            return model is DeviceAddressGuiModel && (SelectedWorkShift != null) && (DefaultTeam != null);
        }

        /// <summary>
        /// Calls itself for each page until the server reports no more results, and only then
        /// finishes. If a page fails, the error dialog is shown and loading finishes with the
        /// users loaded so far.
        /// </summary>
        private void LoadMoreUsersIfAvailable(SearchStateModel searchState, UserSearchFilterModel filter)
        {
            if (searchState.More)
            {
                UserFacade.Instance.SearchUsers(string.Empty, searchState, new[] { filter }).ContinueWith(
                    task =>
                    {
                        if (!task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                var users = task.Result.Item1;
                                // Updates the parameter before recursing, so each request
                                // continues from the paging state of the previous page.
                                searchState = task.Result.Item2;
                                unitUserCollection.AddRange(
                                    users.Select(model => UserGuiConverter.Convert(model)));

                                LoadMoreUsersIfAvailable(searchState, filter);
                            });
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                    "ManageStaff_SearchFailedTitle", "ManageStaff_SearchFailedMessage",
                                    ModalDialogIconType.Error);
                            });
                            // Called directly in the failure branch; FinishLoadingUsers posts its
                            // own work to the dispatcher.
                            FinishLoadingUsers();
                        }
                    });
            }
            else
            {
                FinishLoadingUsers();
            }
        }

        /// <summary>
        /// Closes an area load: it publishes finished, rebuilds the flags now that all users are
        /// present, reapplies the filters and clears the busy key set when the area load began.
        /// </summary>
        private void FinishLoadingUsers()
        {
            Dispatcher.BeginInvoke(() =>
            {
                eventAggregator
                    .GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>()
                    .Publish(WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedAssignmentAreaName, true));
                SetAssignedUnitUsers();
                DisableOtherUsersIfNecessary();
                FilterOtherUnitUsersDevices();
                FilterSharedDevices();
                busyWaiter.SetBusyState("ManageStaff.OnSelectedAssignmentAreaChangedCore", false);
            });
        }

        /// <summary>
        /// Other-unit users and devices that also belong to this unit are hidden. The lambdas read
        /// the unit collections each time the view evaluates them.
        /// </summary>
        private void FilterOtherUnitUsersDevices()
        {
            otherUnitUsers.View.Filter = item =>
            {
                if (!(item is UserGuiModel userModel))
                {
                    return false;
                }

                return unitUserCollection.All(model => model.Id != userModel.Id);
            };

            otherUnitDevices.View.Filter = item =>
            {
                if (!(item is DeviceAddressGuiModel deviceModel))
                {
                    return false;
                }

                return unitDevicesCollection.All(model => model.Id != deviceModel.Id);
            };
        }

        /// <summary>
        /// Copies Team from the server's models back onto the matching local rows, undoing the
        /// optimistic change in DoUpdateWorkShiftAssignmentTeam.
        /// </summary>
        private void ResetWorkShiftAssignments(IEnumerable<WorkShiftAssignmentModel> updatedWorkShiftAssignments)
        {
            foreach (var workShiftAssignment in updatedWorkShiftAssignments)
            {
                var match = GetMatch(workShiftAssignment);
                if (match != null)
                {
                    match.Team = workShiftAssignment.Team;
                }
            }
        }

        /// <summary>
        /// Only the timestamp is taken from the server's models; the local rows keep their other
        /// values.
        /// </summary>
        private void UpdateWorkShiftAssignments(IEnumerable<WorkShiftAssignmentModel> updatedWorkShiftAssignments)
        {
            foreach (var workShiftAssignment in updatedWorkShiftAssignments)
            {
                var match = GetMatch(workShiftAssignment);
                if (match != null)
                {
                    match.Refresh(workShiftAssignment.Timestamp);
                }
            }
        }

        /// <summary>
        /// Ids are expected to be unique in the collection. SingleOrDefault throws if two entries
        /// share the id.
        /// </summary>
        private WorkShiftAssignmentModel GetMatch(WorkShiftAssignmentModel workShiftAssignment)
        {
            return workShiftAssignmentCollection.SingleOrDefault(item => item.Id == workShiftAssignment.Id);
        }

        private void AddWorkShiftAssignment(WorkShiftAssignmentModel workShiftAssignment)
        {
            AddWorkshiftAssignmentToCollection(workShiftAssignment);

            // The user flags are reset before they are rebuilt, so flags left over from earlier
            // states cannot survive.
            ClearAssignedUsers();
            SetAssignedUnitUsers();
            DisableOtherUsersIfNecessary();
            SetAssignedOtherUnitUsersAndDevices();
            SetAssignedSharedDevices();
            FilterSharedDevices();
        }

        private void DeleteWorkShiftAssignment(WorkShiftAssignmentModel workShiftAssignment)
        {
            // The flags of the row's user and device are reset while the row still exists. The
            // remaining flags are then rebuilt without it.
            UnassignDeletedWorkShiftAssignment(workShiftAssignment);
            workShiftAssignmentCollection.Remove(workShiftAssignment);
            SetAssignedSharedDevices();
            FilterSharedDevices();
            FilterTeamWorkShiftAssignments();
            ClearWorkShiftCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Assigning Filter replaces any filter set earlier, including the call-id filter from
        /// DoFilterUsersAndDevices, so afterwards only assigned devices are hidden.
        /// </summary>
        private void FilterSharedDevices()
        {
            unitDevices.View.Filter = item =>
            {
                if (!(item is DeviceAddressGuiModel model))
                {
                    return false;
                }

                return !model.IsAssigned;
            };
        }

        private void FilterTeamWorkShiftAssignments()
        {
            // Returns early if the view does not exist yet; the view only exists once its source
            // has been set.
            if (workShiftAssignments.View == null)
            {
                return;
            }

            workShiftAssignments.View.Filter = item =>
            {
                var type = item.GetType();
                if ((type == typeof(WorkShiftAssignmentModel)) ||
                    (type == typeof(DeviceOnlyWorkShiftAssignmentModel)) ||
                    (type == typeof(SharedExtensionWorkShiftAssignmentModel)))
                {
                    return true;
                }

                if (!(item is TeamWorkShiftAssignmentModel teamWorkShiftAssignment))
                {
                    return false;
                }

                // A team header stays visible while at least one real assignment uses its team.
                // For example, the header of team 4 shows only while some assignment has Team.Id
                // 4.
                return RealWorkShiftAssignments.Select(model => model.Team.Id).Any(id => id == teamWorkShiftAssignment.Team.Id);
            };
        }

        private void SetAssignedSharedDevices()
        {
            foreach (var thisDevice in unitDevicesCollection)
            {
                // A device counts as assigned when any real assignment uses it. Rows without a
                // device never match.
                thisDevice.IsAssigned = RealWorkShiftAssignments.Any(item => item.DeviceAddress?.Id == thisDevice.Id);
            }
        }

        private void ClearAssignedSharedDevices()
        {
            foreach (var thisDevice in unitDevicesCollection)
            {
                thisDevice.IsAssigned = false;
            }
        }

        private void SetAssignedOtherUnitUsersAndDevices()
        {
            // Only sets flags to true and never back to false. Resetting is left to
            // ClearAssignedUsers and UnassignDeletedWorkShiftAssignment.
            foreach (var user in otherUnitUserCollection.Where(localUser => RealWorkShiftAssignments.Any(item => item.User.Id == localUser.Id)))
            {
                user.IsAssignedToCurrentShift = true;
                user.IsEnabled = false;
            }

            foreach (var device in otherUnitDevicesCollection.Where(localDevice => RealWorkShiftAssignments.Any(item => item.DeviceAddress?.Id == localDevice.Id)))
            {
                device.IsAssigned = true;
            }
        }

        private void SetAssignedUnitUsers()
        {
            foreach (var user in unitUserCollection)
            {
                // A unit user is disabled exactly while it has a real assignment in the shift.
                user.IsAssignedToCurrentShift = RealWorkShiftAssignments.Any(item => item.User.Id == user.Id);
                user.IsEnabled = !user.IsAssignedToCurrentShift;
            }
        }

        private void DisableOtherUsersIfNecessary()
        {
            if (UserCanOnlyHandleItself)
            {
                // When the user is limited to itself, every other enabled unit user is disabled.
                // The call must come after SetAssignedUnitUsers, which would otherwise re-enable
                // them.
                foreach (var user in unitUserCollection.Where(localUser => localUser.IsEnabled && localUser.Id != LoggedInUserId))
                {
                    user.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Every user in both lists is made unassigned and enabled. The callers rebuild the flags
        /// afterwards.
        /// </summary>
        private void ClearAssignedUsers()
        {
            foreach (var user in unitUserCollection)
            {
                user.IsAssignedToCurrentShift = false;
                user.IsEnabled = true;
            }

            foreach (var user in otherUnitUserCollection)
            {
                user.IsAssignedToCurrentShift = false;
                user.IsEnabled = true;
            }
        }

        private void UnassignDeletedWorkShiftAssignment(WorkShiftAssignmentModel workShiftAssignment)
        {
            var deletedDevice = otherUnitDevicesCollection
                .SingleOrDefault(item => item.Id == workShiftAssignment.DeviceAddress?.Id);
            if (deletedDevice != null)
            {
                deletedDevice.IsAssigned = false;
            }

            // Other-unit users are always re-enabled. Unit users are re-enabled only if the user
            // may handle others, or if the row is the logged-in user itself.
            var userToUnAsign = otherUnitUserCollection.SingleOrDefault(item => item.Id == workShiftAssignment.User.Id);
            if (userToUnAsign != null)
            {
                userToUnAsign.IsAssignedToCurrentShift = false;
                userToUnAsign.IsEnabled = true;
            }

            var userInUnit = unitUserCollection.SingleOrDefault(item => item.Id == workShiftAssignment.User.Id);
            if (userInUnit != null)
            {
                userInUnit.IsAssignedToCurrentShift = false;
                userInUnit.IsEnabled = !UserCanOnlyHandleItself || (userInUnit.Id == LoggedInUserId);
            }
        }

        private void ClearWorkShiftAssignments()
        {
            // The list is copied first, because removing items while enumerating a deferred query
            // over the same collection would throw. Team header rows stay.
            foreach (var workShiftAssignment in RealWorkShiftAssignments.ToList())
            {
                workShiftAssignmentCollection.Remove(workShiftAssignment);
            }
        }

        private void ClearTeamWorkShiftAssignments()
        {
            // Removes only the exact TeamWorkShiftAssignmentModel type, again over a copied list.
            foreach (var teamWorkShiftAssignment in workShiftAssignmentCollection
                .Where(item => item.GetType() == typeof(TeamWorkShiftAssignmentModel)).ToList())
            {
                workShiftAssignmentCollection.Remove(teamWorkShiftAssignment);
            }
        }

        private Tuple<string, string> GetDeleteConfirmationStrings(
            WorkShiftAssignmentModel workShiftAssignment,
            WorkShiftAssignmentOperationResultModel result)
        {
            // Evaluated while the row being deleted is still in the collection, so that row counts
            // as well when its user or current user matches result.UserId.
            var userStillHasAssignments =
                RealWorkShiftAssignments.Any(
                    item => (item.User?.Id == result.UserId) || (item.CurrentUser?.Id == result.UserId));
            // With a current user the text reads "Device {callId} ({full name})"; a device-only
            // row gives "Device {callId}"; otherwise the user's full name is used.
            var who = (workShiftAssignment.CurrentUser != null)
                ? string.Format(CultureInfo.CurrentCulture, "{0} {1} ({2})", resourceManager.GetString("Device"), workShiftAssignment.DeviceAddress.User.CallId, workShiftAssignment.CurrentUser.FullName())
                : workShiftAssignment.IsDeviceOnlyAssignment
                    ? resourceManager.GetString("Device") + " " + workShiftAssignment.DeviceAddress.User.CallId
                    : workShiftAssignment.UserFullName;
            var teamNames = GetAffectedTeams(result.TeamIds);

            // The active-shift texts take precedence over every other case. The remaining branches
            // depend on whether the user still has assignments and whether any teams are named.
            if (result.AffectsActiveWorkShift)
            {
                return new Tuple<string, string>(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        ChangesToActiveShiftUserOfTeamDeleteStatement,
                        who),
                    ChangesToActiveShiftUserOfTeamDeleteQuestion);
            }

            if (userStillHasAssignments && !teamNames.Any())
            {
                return new Tuple<string, string>(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RemoveUserStatement,
                        who),
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RemoveUserQuestion,
                        who));
            }

            if (!userStillHasAssignments && teamNames.Any())
            {
                return new Tuple<string, string>(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RemoveUserAffectsTeamStatement,
                        teamNames.First()),
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RemoveUserAffectsTeamQuestion,
                        who));
            }

            // Reached when the user still has assignments and teams are named, and also when the
            // user has none and no teams are named. In the latter case teamNames.First() has no
            // element to return.
            return new Tuple<string, string>(
                string.Format(
                    CultureInfo.InvariantCulture,
                    RemoveUserAffectsTeamAndUserStatement,
                    who,
                    teamNames.First()),
                string.Format(
                    CultureInfo.InvariantCulture,
                    RemoveUserAffectsTeamAndUserQuestion,
                    who));
        }

        private Tuple<string, string> GetUpdateConfirmationStrings(
            IEnumerable<WorkShiftAssignmentModel> updatedWorkShiftAssignments,
            WorkShiftAssignmentOperationResultModel result)
        {
            var teamNames = GetAffectedTeams(result.TeamIds);
            // A hidden user is shown by its device owner's call id; every other user is shown as
            // "First Last".
            var whoNames = updatedWorkShiftAssignments.Select(
                    item => item.User.IsHidden
                        ? item.DeviceAddress.User.CallId
                        : item.User.FirstName + " " + item.User.LastName).ToList();
            if (result.AffectsActiveWorkShift)
            {
                if (whoNames.Count() == 1)
                {
                    return new Tuple<string, string>(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            ChangesToActiveShiftTeamUpdateStatement,
                            whoNames.FirstOrDefault()),
                        ChangesToActiveShiftTeamUpdateQuestion);
                }

                return new Tuple<string, string>(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        ChangesToActiveShiftTeamUpdatesStatement,
                        GetNamesString(whoNames)),
                    ChangesToActiveShiftTeamUpdatesQuestion);
            }

            // Exactly one affected team gets the singular texts. Zero or several teams get the
            // plural texts with the joined names, which is an empty string for zero.
            if (teamNames.Count == 1)
            {
                return new Tuple<string, string>(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        UpdateTeamStatement,
                        teamNames.First()),
                    UpdateTeamQuestion);
            }

            return new Tuple<string, string>(
                string.Format(
                    CultureInfo.InvariantCulture,
                    UpdateTeamsStatement,
                    GetNamesString(teamNames)),
                UpdateTeamsQuestion);
        }

        /// <summary>
        /// Joins names with commas and the localized "and" before the last one: ["A","B","C"] gives
        /// "A, B and C", two names give "A and B", one gives "A", none gives "".
        /// </summary>
        private string GetNamesString(IList<string> names)
        {
            var namesStringBuilder = new StringBuilder();
            var counter = 0;
            foreach (var name in names)
            {
                namesStringBuilder.Append(name);
                if (counter < names.Count - 2)
                {
                    namesStringBuilder.Append(", ");
                }
                else if (counter == names.Count - 2)
                {
                    namesStringBuilder.Append(" " + ListUserOrTeamAnd + " ");
                }

                counter++;
            }

            return namesStringBuilder.ToString();
        }

        /// <summary>
        /// The names follow teamCollection order, not the order of the ids, and ids with no local
        /// team are skipped.
        /// </summary>
        private IList<string> GetAffectedTeams(IEnumerable<int> teamIds)
        {
            return teamCollection.Where(item => teamIds.Contains(item.Id)).Select(item => item.Name).ToList();
        }

        /// <summary>
        /// Both events carry the work shift tag, so listeners waiting on the area event also wait
        /// for a shift load.
        /// </summary>
        private void SendWorkShiftWaitEvents(bool finished)
        {
            eventAggregator.GetEvent<WaitForUpdatesToCompleteEvent>()
                .Publish(WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedWorkShiftName, finished));
            eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>()
                .Publish(WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedWorkShiftName, finished));
        }

        /// <summary>
        /// After confirmation the server clears every assignment of the selected shift. The
        /// continuation then republishes the same shift on WorkShiftSelectedEvent instead of
        /// removing the rows here, and it does so whether or not the clear succeeded.
        /// </summary>
        private void OnClearWorkShift()
        {
            if (RealWorkShiftAssignments.Any())
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    LocalizationResource.Clear_WorkShift_Confirmation_Title,
                    LocalizationResource.Clear_WorkShift_Confirmation_Statement,
                    LocalizationResource.Do_You_Want_To_Continue_Question,
                    (result) =>
                    {
                        if (result.HasValue && result.Value)
                        {
                            UserAssignmentFacade.Instance
                                .ClearAssignments(SelectedWorkShift)
                                .ContinueWith(
                                    task =>
                                    {
                                        Dispatcher.BeginInvoke(() =>
                                        {
                                            eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(SelectedWorkShift);
                                        });
                                    },
                                    TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    });
            }
        }
    }
}
