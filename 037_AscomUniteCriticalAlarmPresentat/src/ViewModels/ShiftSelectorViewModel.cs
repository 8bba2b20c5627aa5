/*
 * Keeps a selectable list of work shifts for the assignment area of the selected organization, and
 * publishes which shift is selected. A selected organization leads Refresh to fetch its assignment
 * area and set the strategy, then load shifts through GetWorkShifts, which hands the list to
 * ChooseWorkShiftAndMoveCurrentToPosition. Moving the current item of either collection view then
 * runs CurrentWorkShiftChanged, which fetches the full shift and publishes it. Both views share
 * one WorkShiftCollection, and each rebuild here sets IsLoadingWorkShifts so that the currency
 * changes it causes in between are not published. Server notifications received through
 * PublishSubscribeFacade reload the list, update activation state or show dialogs, while the busy
 * and enabled flags gate the four navigation commands.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    using Ascom.Unite.CriticalAlarm.Presentation.Common.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.Common.Resources;
    using Ascom.Unite.CriticalAlarm.Presentation.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.Events;
    using Ascom.Unite.CriticalAlarm.Presentation.Models;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Ascom.Unite.UtilityLibrary.Functional;
    using Microsoft.Practices.ServiceLocation;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Resources;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using Ascom.Unite.UtilityLibrary.Comparers;

    /// <summary>
    /// This class is a view model used for visualizing and selecting a shift.
    /// </summary>
    [System.ComponentModel.Composition.Export]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class ShiftSelectorViewModel : BindableBase
    {
        /// <summary>
        /// The name used for the asynchronous update busy operation for changes to the <see cref="AssignmentAreaModel"/>.
        /// </summary>
        private const string WaitForUpdateCompletedAssignmentAreaName = "ShiftSelectorAssignmentArea";

        /// <summary>
        /// The name used for the asynchronous update busy operation for changes to the <see cref="WorkShiftModel"/>.
        /// </summary>
        private const string WaitForUpdateCompletedWorkShiftName = "ShiftSelectorWorkShift";

        /// <summary>
        /// A resource manager for localization.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources.LocalizationResource",
            typeof(WorkShiftModule).Assembly);

        /// <summary>
        /// The WorkShiftCollection
        /// </summary>
        private readonly WorkShiftCollection workShiftCollection = new WorkShiftCollection(WorkShiftKind.Dynamic);

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// The organization which is selected.
        /// </summary>
        private OrganizationWithParentLightModel selectedOrganization;

        /// <summary>
        /// The assignment area which is selected.
        /// </summary>
        private AssignmentAreaModel selectedAssignmentArea;

        /// <summary>
        /// Flag indicating whether the area is busy.
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// The sources of the updates that are being waited for.
        /// </summary>
        private readonly HashSet<string> busyWaitFor = new HashSet<string>();

        /// <summary>
        /// Flag indicating that the GUI is enabled.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Flag indicating whether there are shifts present in the database
        /// </summary>
        private bool hasShifts = true;

        /// <summary>
        /// Activity state for this control.
        /// </summary>
        private bool active;

        /// <summary>
        /// The work shift strategy. Defaults to <see cref="WorkShiftStrategy.SetShiftManually"/>.
        /// </summary>
        private WorkShiftStrategy strategy = WorkShiftStrategy.SetShiftManually;
        
        /// <summary>
        /// A flag indicating that the active workshift was deleted.
        /// </summary>
        private bool workShiftDeleted;

        /// <summary>
        /// Gets the dynamic workshifts.
        /// </summary>
        public CollectionViewSource DynamicWorkShifts { get; } = new CollectionViewSource();

        /// <summary>
        /// Gets the fixed workshifts.
        /// </summary>
        public CollectionViewSource FixedWorkShifts { get; } = new CollectionViewSource();

        /// <summary>
        /// Gets the work shifts view.
        /// </summary>
        private ICollectionView WorkShiftsView 
        {
            // SetShiftManually and Fixed both map to FixedWorkShifts and only Dynamic uses
            // DynamicWorkShifts; both views wrap the same collection, so this choice only decides
            // whose currency is read and moved.
            get { return Strategy != WorkShiftStrategy.Dynamic ? this.FixedWorkShifts.View : this.DynamicWorkShifts.View; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShiftSelectorViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="lastSiteSelectedEvent">The last site selection event.</param>
        /// <param name="lastOrganizationSelectedEvent">The last organization selection event.</param>
        [System.ComponentModel.Composition.ImportingConstructor]
        public ShiftSelectorViewModel(
            IEventAggregator eventAggregator,
            LastSiteSelectedEvent lastSiteSelectedEvent,
            LastOrganizationSelectedEvent lastOrganizationSelectedEvent)
        {
            // The organization comes from the last published selection, so a newly created shared
            // instance can load shifts at once through the Refresh call at the end of the
            // constructor.
            this.eventAggregator = eventAggregator;
            this.selectedOrganization = lastOrganizationSelectedEvent.Payload;

            // Later organization selections replace selectedOrganization and lead to Clear or
            // Refresh.
            eventAggregator.GetEvent<OrganizationSelectedEvent>().Subscribe(this.OrganizationSelectedEvent);
            eventAggregator.GetEvent<WaitForUpdatesToCompleteEvent>().Subscribe(this.OnWaitForApplicationUpdates);
            eventAggregator.GetEvent<CriticalAlarmNavigatedToOrFromEvent>().Subscribe(this.OnNavigatedToOrFrom);

            // Both views wrap the same workShiftCollection, so a rebuild moves the currency of
            // both and raises both CurrentChanged handlers; CurrentWorkShiftChanged ignores these
            // while IsLoadingWorkShifts is true.
            this.DynamicWorkShifts.Source = this.workShiftCollection;
            this.DynamicWorkShifts.View.CurrentChanged += (sender, args) => { this.CurrentWorkShiftChanged(); };

            this.FixedWorkShifts.Source = this.workShiftCollection;
            this.FixedWorkShifts.View.CurrentChanged += (sender, args) => { this.CurrentWorkShiftChanged(); };

            // Moving back is allowed only from position 2 or higher, so these commands never take
            // the current item below position 1. The exact-type test needs at least one real
            // shift, and items of derived types such as EmptyWorkShiftModel do not count.
            this.DecrementCommand = new DelegateCommand(
                () => this.DynamicWorkShifts.View.MoveCurrentToPrevious(),
                () =>
                {
                    return
                        this.DynamicWorkShifts.View != null
                        && this.DynamicWorkShifts.View.CurrentPosition > 1
                        && this.workShiftCollection.Any(item => item.GetType() == typeof(WorkShiftGuiModel))
                        && !this.isBusy
                        && this.enabled;
                });

            // The upper bound keeps the current item at or below Count - 3: with 10 items,
            // IncrementCommand can execute at positions up to 6 and so reaches at most position 7.
            this.IncrementCommand = new DelegateCommand(
                () => this.DynamicWorkShifts.View.MoveCurrentToNext(),
                () =>
                {
                    return
                        this.DynamicWorkShifts.View != null
                        && this.DynamicWorkShifts.View.CurrentPosition < this.workShiftCollection.Count - 3
                        && this.workShiftCollection.Any(item => item.GetType() == typeof(WorkShiftGuiModel))
                        && !this.isBusy
                        && this.enabled;
                });

            // Jumps to the first item marked IsActive. It is offered only when the current item is
            // a WorkShiftGuiModel that is not active and some item is active, so it is disabled
            // while already on the active shift.
            this.ToCurrentCommand = new DelegateCommand(
                () =>
                {
                    WorkShiftGuiModel workShiftGuiModel = this.workShiftCollection.FirstOrDefault(item => item.IsActive);
                    this.DynamicWorkShifts.View.MoveCurrentTo(workShiftGuiModel);
                },
                () =>
                {
                    if (this.isBusy || !this.enabled)
                    {
                        return false;
                    }

                    var workShiftGuiModel = this.DynamicWorkShifts.View?.CurrentItem as WorkShiftGuiModel;
                    return workShiftGuiModel != null && !workShiftGuiModel.IsActive && this.workShiftCollection.Any(item => item.IsActive);
                });

            // A null date becomes default(DateTime), which CanExecute rejects. Execution moves to
            // the first shift whose Start falls on the same calendar day, ignoring time of day, so
            // 2 PM matches a shift starting at 6 AM on that day.
            this.ToDateCommand = new DelegateCommand<DateTime?>(
                (date) =>
                {
                    DateTime targetDate = date ?? default(DateTime);
                    WorkShiftGuiModel workShiftGuiModel = this.workShiftCollection.FirstOrDefault(item => item.Start.Date == targetDate.Date);
                    this.DynamicWorkShifts.View.MoveCurrentTo(workShiftGuiModel);
                },
                (date) =>
                {
                    if (this.isBusy || !this.enabled)
                    {
                        return false;
                    }

                    DateTime targetDate = date ?? default(DateTime);
                    if (default(DateTime) == targetDate)
                    {
                        return false;
                    }

                    // If no loaded shift starts on the target day, the command is disabled.
                    if (this.workShiftCollection.FirstOrDefault(item => item.Start.Date == targetDate.Date) == null)
                    {
                        return false;
                    }

                    var workShiftGuiModel = this.DynamicWorkShifts.View?.CurrentItem as WorkShiftGuiModel;
                    // When the current item is not a WorkShiftGuiModel the jump is offered;
                    // otherwise it is offered only if the current shift starts on a different day.
                    return null != workShiftGuiModel ? workShiftGuiModel.Start.Date != targetDate.Date : true;
                });

            // Server notifications are subscribed by topic string; each handler parses its
            // NotificationData itself, and most filter by the selected assignment area or
            // organization before acting.
            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftActivated B1DBCF42-B3E1-45BE-A83A-C48F7DAD2BB5",
                this.OnWorkshiftActivated);
            PublishSubscribeFacade.Instance.Subscribe(
                "ActiveWorkShiftChanged 6BD609C4-4A28-4037-B6CF-0DB7C4626060",
                data =>
                {
                    // Only the shift id is passed on; OnActiveWorkshiftChanged ignores ids that
                    // are not in the loaded list.
                    var notification = WorkShiftNotification.Parse(data);
                    this.OnActiveWorkshiftChanged(notification.WorkShiftId);
                });
            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftTemplateItemsAdded A030EAC4-3620-4C8C-8B83-CC55DD7E4674",
                this.OnWorkShiftTemplateItemsAdded);
            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftTemplateItemsUpdated 0D9756A5-5B94-4B44-B73F-563122B6C491",
                this.OnWorkShiftTemplateItemsUpdated);
            PublishSubscribeFacade.Instance.Subscribe(
                "WorkShiftTemplateItemsDeleted 568C0778-0170-4F15-A211-FBE5FE945520",
                this.OnWorkShiftTemplateItemsDeleted);
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentAreaDeleted CCF8F918-E36B-4E76-9087-290724F92DB1",
                this.OnAssignmentAreaDeleted);
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentAreaReset CCF8F918-E36B-4E76-9087-290724F92DB1",
                this.OnAssignmentAreaReset);
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentAreaChanged CCF8F918-E36B-4E76-9087-290724F92DB1",
                this.OnAssignmentAreaChanged);
            PublishSubscribeFacade.Instance.Subscribe(
                "AssignmentsDeleted 7B591CA4-450C-4BA1-850F-AC835F27135E",
                this.OnAssignmentAreaChanged); // Just force the area to reload.
            // Both integration topics lead to the same dialog followed by Refresh.
            PublishSubscribeFacade.Instance.Subscribe(
                "EventLocationRelationsForOrganizationsUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D",
                this.OnIntegrationForOrganizationsUpdated);
            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationEventAdded 4D005C3C-4931-4D13-8686-9DE25BCACD8D",
                this.OnIntegrationForOrganizationsUpdated);

            // Starts loading for the organization taken from the last selection; Refresh returns
            // early when that payload is null.
            this.Refresh();
        }

        /// <summary>
        /// Gets the WorkShiftCollection
        /// </summary>
        public WorkShiftCollection WorkShiftCollection => this.workShiftCollection;

        /// <summary>
        /// Gets the ResourceString
        /// </summary>
        public string ResourceString => string.Empty;

        /// <summary>
        /// Gets a value indicating whether IsLoadingWorkShifts
        /// </summary>
        public bool IsLoadingWorkShifts { get; private set; }

        /// <summary>
        /// Gets the DecrementCommand
        /// </summary>
        public DelegateCommand DecrementCommand { get; private set; }

        /// <summary>
        /// Gets the IncrementCommand
        /// </summary>
        public DelegateCommand IncrementCommand { get; private set; }

        /// <summary>
        /// Gets the ToCurrentCommand
        /// </summary>
        public DelegateCommand ToCurrentCommand { get; private set; }

        /// <summary>
        /// Gets the ToDateCommand
        /// </summary>
        public DelegateCommand<DateTime?> ToDateCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether IsBusy
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            private set
            {
                this.isBusy = value;
                this.OnPropertyChanged(() => this.IsBusy);
                // The busy checks in Decrement, Increment and ToCurrent only take effect once
                // re-queried here; ToDateCommand is re-queried only through
                // ToggleShiftSelectorEnableState.
                this.DecrementCommand.RaiseCanExecuteChanged();
                this.IncrementCommand.RaiseCanExecuteChanged();
                this.ToCurrentCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets value indicating whether GUI is enabled (eg. not zonetour).
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                // Setting Enabled only notifies bindings; command CanExecute results are refreshed
                // by ToggleShiftSelectorEnableState, which wraps this setter.
                this.enabled = value;
                this.OnPropertyChanged(() => this.Enabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are shifts.
        /// </summary>
        public bool HasShifts
        {
            get
            {
                return this.hasShifts;
            }

            set
            {
                // Refresh sets this true before loading and GetWorkShifts recomputes it, so it
                // stays true while a load is pending.
                this.hasShifts = value;
                this.OnPropertyChanged(() => this.HasShifts);
            }
        }

        /// <summary>
        /// Gets the strategy.
        /// </summary>
        public WorkShiftStrategy Strategy
        {
            get
            {
                return this.strategy;
            }

            set
            {
                // Notifies only on a real change; Refresh writes the strategy field directly and
                // raises the notification itself on the dispatcher.
                if (this.strategy != value)
                {
                    this.strategy = value;
                    this.OnPropertyChanged(() => this.Strategy);
                }
            }
        }

        /// Activation status for a WorkShiftGuiModel has changed, update the list of others to
        /// not be active.
        public void ActivationStatusChanged(WorkShiftGuiModel activatedWorkShift)
        {
            // Only exact WorkShiftGuiModel items other than the activated one, matched by Id, are
            // cleared; the activated item's own IsActive flag is left as it is.
            foreach (var workShift in this.workShiftCollection
                .Where(item => item.GetType() == typeof(WorkShiftGuiModel))
                .Where(item => item.Id != activatedWorkShift.Id)
                .Where(workShift => workShift.IsActive))
            {
                workShift.IsActive = false;
            }
        }

        /// <summary>
        /// Organization has been selected.
        /// </summary>
        /// 
        /// <param name="organization">
        /// Selected organization.
        /// </param>
        public void OrganizationSelectedEvent(OrganizationWithParentLightModel organization)
        {
            // The organization is stored even when null; a null selection then returns without
            // clearing the loaded shifts or the published assignment area.
            this.selectedOrganization = organization;

            if (null == this.selectedOrganization)
            {
                return;
            }

            // The Noop strategy empties the list and publishes a null assignment area instead of
            // loading.
            if (this.selectedOrganization.Strategy == WorkShiftStrategy.Noop)
            {  
                this.Clear();
                return;
            }

            this.Refresh();
        }

        /// <summary>
        /// Called to control whether the GUI is busy or not. This is done to prevent running more than one, asynchronous operation on the area at a time.
        /// </summary>
        /// <param name="args">The arguments argument.</param>
        public void OnWaitForApplicationUpdates(WaitForUpdatesCompleteEventArgs args)
        {
            // Busy state is tracked per source name in a set: repeated starts from one source
            // collapse into one entry, so one finish clears it, and IsBusy returns to false only
            // when no source is left. Starts from A and B followed by a finish from A stay busy;
            // the finish from B releases it.
            if (!args.IsFinished)
            {
                this.IsBusy = true;
                lock (this.busyWaitFor)
                {
                    this.busyWaitFor.Add(args.Source);
                }
            }
            else
            {
                // A finish for a source that never started leaves the set unchanged, but still
                // clears IsBusy if the set is empty.
                lock (this.busyWaitFor)
                {
                    this.busyWaitFor.Remove(args.Source);
                    if (!this.busyWaitFor.Any())
                    {
                        this.IsBusy = false;
                    }
                }
            }
        }

        /// <summary>
        /// Called when this control's activity state change.
        /// </summary>
        /// <param name="navigatedTo">True if the control is the target, False it has changed to another.</param>
        public void OnNavigatedToOrFrom(bool navigatedTo)
        {
            // The notice deferred by GetWorkShifts while inactive is shown on the next navigation
            // to this view; the flag is reset on every call, so navigating away discards it as
            // well.
            this.active = navigatedTo;
            if (this.active)
            {
                if (this.workShiftDeleted)
                {
                    CommonDialogHelpers.ShowInformationDialog(
                        this.resourceManager,
                        "ShiftSelector_Selected_Shift_Removed_Title",
                        "ShiftSelector_Selected_Shift_Removed_Statement",
                        ModalDialogIconType.Exclamation);
                }
            }

            this.workShiftDeleted = false;
        }

        /// <summary>
        /// Empties the list under the loading guard and publishes a null assignment area; IsBusy,
        /// Strategy and selectedOrganization are left unchanged.
        /// </summary>
        private void Clear()
        {
            this.IsLoadingWorkShifts = true;
            this.workShiftCollection.Clear();
            this.HasShifts = false;
            this.selectedAssignmentArea = null;
            this.eventAggregator.GetEvent<AssignmentAreaSelectedEvent>().Publish(this.selectedAssignmentArea);
            this.IsLoadingWorkShifts = false;
        }

        /// <summary>
        /// Reloads everything for selectedOrganization: empties the list, fetches the
        /// organization's assignment area, sets the strategy and loads shifts. Each of the three
        /// outcomes ends with a finished busy event and IsBusy set to false.
        /// </summary>
        private void Refresh()
        {
            this.IsLoadingWorkShifts = true;
            this.workShiftCollection.Clear();
            // HasShifts is set true while the list is empty so the no-shifts state is not shown
            // before loading finishes; GetWorkShifts recomputes it.
            this.HasShifts = true;
            this.IsLoadingWorkShifts = false;

            if (this.selectedOrganization == null)
            {
                return;
            }
            
            this.IsBusy = true;
            // Each busy start published under this name has to be matched by a finished event with
            // the same name on every path, including the faulted one, together with IsBusy = false.
            this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
                WaitForUpdatesCompleteEventArgs.Create(WaitForUpdateCompletedAssignmentAreaName, false));
            
                // The continuation is given no scheduler, so property changes and the busy release
                // are queued through Dispatcher.BeginInvoke; the AssignmentAreaSelectedEvent
                // publishes in the faulted and manual branches run inside the continuation itself.
                UserAssignmentFacade.Instance.GetAssignmentAreaByOrganization(
                    this.selectedOrganization.Id)
                .ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        // On failure subscribers are told there is no assignment area, and the
                        // strategy keeps its previous value.
                        this.selectedAssignmentArea = null;
                        this.eventAggregator.GetEvent<AssignmentAreaSelectedEvent>().Publish(this.selectedAssignmentArea);
                        Dispatcher.BeginInvoke(() =>
                        {
                            this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
                                WaitForUpdatesCompleteEventArgs.Create(ShiftSelectorViewModel.WaitForUpdateCompletedAssignmentAreaName, true));
                            this.IsBusy = false;
                        });
                        return;
                    }

                    this.selectedAssignmentArea = task.Result;
                    // A missing area or the manual strategy publishes the area as it is, possibly
                    // null, and loads no shifts, so the list stays empty from the clear above.
                    if (null == this.selectedAssignmentArea || this.selectedAssignmentArea.WorkShiftStrategy == WorkShiftStrategy.SetShiftManually)
                    {
                        this.eventAggregator.GetEvent<AssignmentAreaSelectedEvent>().Publish(this.selectedAssignmentArea);
                        Dispatcher.BeginInvoke(() =>
                        {
                            this.Strategy = WorkShiftStrategy.SetShiftManually;
                            this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
                                WaitForUpdatesCompleteEventArgs.Create(ShiftSelectorViewModel.WaitForUpdateCompletedAssignmentAreaName, true));
                            this.IsBusy = false;
                        });
                        return;
                    }

                    // The field is written directly, and the change notification is raised on the
                    // dispatcher below.
                    this.strategy = this.selectedAssignmentArea.WorkShiftStrategy;

                    Dispatcher.BeginInvoke(() =>
                    {
                        this.OnPropertyChanged(() => this.Strategy);

                        this.IsLoadingWorkShifts = true;
                        // Only the Fixed strategy selects WorkShiftKind.Fixed; every other
                        // strategy reaching this point selects Dynamic.
                        this.workShiftCollection.SetWorkshiftKind(this.strategy == WorkShiftStrategy.Fixed ? WorkShiftKind.Fixed : WorkShiftKind.Dynamic);
                        this.IsLoadingWorkShifts = false;

                        // Only in Dynamic mode with at least two items is the current item put at
                        // position 1, the lowest position the navigation commands allow; the
                        // loading guard is already lifted, so CurrentWorkShiftChanged can react to
                        // this move.
                        if (this.strategy == WorkShiftStrategy.Dynamic && this.workShiftCollection.Count >= 2)
                        {
                            DynamicWorkShifts.View.MoveCurrentToPosition(1);
                        }

                        this.eventAggregator.GetEvent<AssignmentAreaSelectedEvent>().Publish(this.selectedAssignmentArea);
                        // The task from GetWorkShifts completes once its own dispatcher work has
                        // been queued, not once the list is rebuilt; the finish and IsBusy = false
                        // follow whether the fetch succeeded or failed.
                        this.GetWorkShifts(DateTime.Now)
                        .ContinueWith(
                            completed =>
                            {
                                Dispatcher.BeginInvoke(() =>
                                {                                
                                    this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
                                         WaitForUpdatesCompleteEventArgs.Create(ShiftSelectorViewModel.WaitForUpdateCompletedAssignmentAreaName, true));
                                    this.IsBusy = false;
                                });
                            });
                    });
                });                      
        }

        /// <summary>
        /// Fetches the shift list and the active shift in parallel for selectedAssignmentArea,
        /// which has to be non-null, then rebuilds the list on the dispatcher. With keepCurrentItem
        /// it tries to keep the current selection and reports when that shift has disappeared.
        /// </summary>
        private Task GetWorkShifts(DateTime dateTime, bool keepCurrentItem = false)
        {
            WorkShiftGuiModel currentItem = null;
            // currentItem is filled by this queued dispatcher action and read by the later one
            // below, so it holds the view's current item as of when this action runs.
            Dispatcher.BeginInvoke(() => currentItem = this.WorkShiftsView?.CurrentItem as WorkShiftGuiModel);

            // Dynamic loads the range from 7 days before to 14 days after dateTime, so a 21-day
            // window around now; every other strategy loads the area's fixed-kind shifts.
            var task = (this.strategy == WorkShiftStrategy.Dynamic)
                ? WorkShiftFacade.Instance.GenerateAndGetWorkShiftsByDate(
                    this.selectedAssignmentArea.Id,
                    dateTime - TimeSpan.FromDays(7),
                    dateTime + TimeSpan.FromDays(14))
                : WorkShiftFacade.Instance.GetWorkShiftsByWorkShiftKinds(
                    this.selectedAssignmentArea.Id,
                    Seq.One(WorkShiftKind.Fixed));

            var activeIdTask = WorkShiftFacade.Instance.GetActiveWorkShiftByAssignmentArea(this.selectedAssignmentArea.Id);

            // ContinueWhenAll waits for both requests whatever their outcome, so faults are
            // checked inside the body.
            return Task.Factory.ContinueWhenAll(
                new Task[] { task, activeIdTask },
                results =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // If the shift list request failed, the collection and HasShifts keep
                        // their previous state.
                        if (task.IsFaulted)
                        {
                            return;
                        }

                        // Base shifts are dropped and the rest is sorted by name with
                        // NaturalSortComparer, which stays the final order for fixed lists without
                        // automatic start.
                        List<WorkShiftModel> workShiftList = task
                            .Result
                            .Where(shift => !shift.IsBase)
                            .OrderBy(shift => shift.Name, new NaturalSortComparer())
                            .ToList();

                        // If the active shift falls outside the loaded window, it is appended so
                        // that ToCurrentCommand and the fallback selection can still find it.
                        // A faulted active-shift request is skipped, so nothing is appended then.
                        if (!workShiftList.Any(ws => ws.IsActive) 
                         && !activeIdTask.IsFaulted
                         && activeIdTask.Result != null)
                        {
                            workShiftList.Add(activeIdTask.Result);
                        }

                        // Dynamic lists and areas with automatic shift start are re-sorted by
                        // Start; OrderBy is stable, so shifts with equal Start keep their name
                        // order, and an appended active shift moves to its chronological place.
                        if (this.strategy == WorkShiftStrategy.Dynamic
                            || this.selectedAssignmentArea.UsesAutomaticShiftStart)
                        {
                            workShiftList = workShiftList.OrderBy(ws => ws.Start).ToList();
                        }

                        // The manual strategy counts as having shifts even with an empty list, so
                        // it never shows the no-shifts state.
                        this.HasShifts = this.strategy == WorkShiftStrategy.SetShiftManually || !workShiftList.IsNullOrEmpty();

                        // The previous selection is only kept when asked for and when it was a
                        // real shift; a null current item or an EmptyWorkShiftModel falls back to
                        // date-based selection.
                        if (keepCurrentItem && null != currentItem && !(currentItem is EmptyWorkShiftModel))
                        {
                            // If the kept shift is gone from the new list, the user is told at
                            // once when this view is active, or the notice is deferred to
                            // OnNavigatedToOrFrom when not, and selection falls back to the date
                            // rules.
                            if (workShiftList.FirstOrDefault(item => item.Id == currentItem.Id) == null)
                            {
                                keepCurrentItem = false;
                                if (this.active)
                                {
                                    CommonDialogHelpers.ShowInformationDialog(
                                        this.resourceManager,
                                        "ShiftSelector_Selected_Shift_Removed_Title",
                                        "ShiftSelector_Selected_Shift_Removed_Statement",
                                        ModalDialogIconType.Exclamation);
                                }
                                else
                                {
                                    this.workShiftDeleted = true;  
                                }

                                this.ChooseWorkShiftAndMoveCurrentToPosition(workShiftList, dateTime, keepCurrentItem, currentItem);
                            }
                            else
                            {
                                this.ChooseWorkShiftAndMoveCurrentToPosition(workShiftList, dateTime, keepCurrentItem, currentItem);
                            }
                        }
                        else
                        {
                            this.ChooseWorkShiftAndMoveCurrentToPosition(workShiftList, dateTime, false, currentItem);
                        }
                    });
                });
        }

        /// <summary>
        /// Rebuilds the collection under the loading guard so the currency changes from Clear,
        /// AddRange and the view refreshes are not published; only the final move below reaches
        /// CurrentWorkShiftChanged.
        /// </summary>
        private void ChooseWorkShiftAndMoveCurrentToPosition(IEnumerable<WorkShiftModel> workShiftList, DateTime dateTime, bool keepCurrentItem, WorkShiftGuiModel currentItem)
        {
            this.IsLoadingWorkShifts = true;
            this.workShiftCollection.Clear();
            this.WorkShiftsView.Refresh();
            this.workShiftCollection.AddRange(workShiftList.Select(item => WorkShiftGuiConverter.Convert(item)));
            this.WorkShiftsView.Refresh();
            this.IsLoadingWorkShifts = false;

            WorkShiftGuiModel gui = null;

            // An empty list leaves no current item, so CurrentWorkShiftChanged publishes a null
            // selection.
            if (this.workShiftCollection.IsNullOrEmpty())
            {
                this.CurrentWorkShiftChanged();
                return;
            }

            // Selection falls through in order: the kept item by Id, the first real shift whose
            // span contains dateTime, the active item, the first real shift starting at or after
            // dateTime, and finally the first item.
            if (keepCurrentItem && null != currentItem)
            {
                gui = this.workShiftCollection.FirstOrDefault(item => item.Id == currentItem.Id);
            }

            if (null == gui)
            {
                // The span is inclusive at both ends: a shift starting at 06:00 with an 8-hour
                // Length matches 06:00 through 14:00, so at exactly 14:00 it wins over a shift
                // starting at 14:00 if it comes first in the list.
                gui = this.workShiftCollection.FirstOrDefault(item => item.GetType() == typeof(WorkShiftGuiModel) && item.Start <= dateTime && dateTime <= item.Start.Add(item.Length));
            }

            if (null == gui)
            {
                gui = this.workShiftCollection.FirstOrDefault(item => item.IsActive);
            }

            if (null == gui)
            {
                gui = this.workShiftCollection.FirstOrDefault(item => item.GetType() == typeof(WorkShiftGuiModel) && dateTime <= item.Start);
            }

            if (null == gui)
            {
                gui = this.workShiftCollection.FirstOrDefault();
            }

            // If every item is an EmptyWorkShiftModel the position is set to 1; otherwise it goes
            // to the chosen item's index. When this move changes the position, CurrentChanged runs
            // CurrentWorkShiftChanged.
            this.WorkShiftsView.MoveCurrentToPosition(
                this.workShiftCollection.All(item => item.GetType() == typeof(EmptyWorkShiftModel))
                ? 1
                : this.workShiftCollection.IndexOf(gui ?? this.workShiftCollection.Last(item => item.GetType() == typeof(WorkShiftGuiModel))));
        }

        /// <summary>
        /// Publishes the selected shift in full: fetches it by Id, fills in details and the
        /// assignment area and publishes WorkShiftSelectedEvent, or publishes null when the fetch
        /// fails.
        /// </summary>
        private void CurrentWorkShiftChanged()
        {
            if (this.IsLoadingWorkShifts)
            {
                return;
            }

            object selectedGui = this.WorkShiftsView.CurrentItem;

            // No current item publishes a null selection so subscribers drop the previous shift.
            if (null == selectedGui)
            {
                this.eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(null);
                return;
            }

            // Only exact WorkShiftGuiModel items are loaded; an item of a derived type such as
            // EmptyWorkShiftModel publishes nothing.
            if (selectedGui.GetType() == typeof(WorkShiftGuiModel))
            {
                // A busy start is published under the work-shift name; the matching finish comes
                // from the last continuation, whether the fetch succeeded or not.
                this.IsBusy = true;
                this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
                    WaitForUpdatesCompleteEventArgs.Create(ShiftSelectorViewModel.WaitForUpdateCompletedWorkShiftName, false));
                var workshift = WorkShiftGuiConverter.Convert(
                    selectedGui as WorkShiftGuiModel);

                // Both continuations run on the synchronization context of the calling thread;
                // FromCurrentSynchronizationContext throws InvalidOperationException if that
                // thread has none.
                WorkShiftFacade.Instance.GetWorkShift(workshift.Id)
                    .ContinueWith(task =>
                        {
                            if (!task.IsFaulted)
                            {
                                // A successful fetch re-enables the selector, which is how it
                                // recovers after an earlier failed fetch disabled it.
                                this.ToggleShiftSelectorEnableState(true);
                                WorkShiftGuiConverter.Populate(workshift, task.Result);
                                workshift.AssignmentArea = this.selectedAssignmentArea;
                                this.eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(workshift);
                            }
                            else
                            {
                                this.ToggleShiftSelectorEnableState(false);
                                this.eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(null);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext()
                    )
                    .ContinueWith(completed => {
                        this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>().Publish(
                            WaitForUpdatesCompleteEventArgs.Create(ShiftSelectorViewModel.WaitForUpdateCompletedWorkShiftName, true));
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Changing Enabled here re-queries all four commands, including ToDateCommand, which the
        /// IsBusy setter leaves out; an unchanged value does nothing.
        /// </summary>
        private void ToggleShiftSelectorEnableState(bool enable)
        {
            if (this.Enabled == enable) return;

            this.Enabled = enable;
            this.IncrementCommand.RaiseCanExecuteChanged();
            this.DecrementCommand.RaiseCanExecuteChanged();
            this.ToCurrentCommand.RaiseCanExecuteChanged();
            this.ToDateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns the first loaded item with the given Id, or null when that shift is not loaded.
        /// </summary>
        private WorkShiftGuiModel FindWorkshift(int id)
        {
            return this.workShiftCollection.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Notifications for other areas are ignored. A loaded shift is updated in place and
        /// becomes the only active item, while an unloaded base shift forces a full Refresh.
        /// </summary>
        private void OnWorkshiftActivated(NotificationData data)
        {
            WorkShiftNotification notification = WorkShiftNotification.Parse(data);
            if(null == this.selectedAssignmentArea || this.selectedAssignmentArea.Id != notification.AssignmentAreaId)
            {
                return;
            }

            WorkShiftFacade.Instance.GetWorkShift(notification.WorkShiftId).ContinueWith(
                task =>
                {
                    var gui = FindWorkshift(notification.WorkShiftId);
                    if (null != gui)
                    {
                        // The fetched model is converted and copied into the existing list item,
                        // so bindings on that item see the change without a reload.
                        var workshift = WorkShiftGuiConverter.Convert(task.Result);
                        WorkShiftGuiConverter.Populate(gui, workshift);
                        this.eventAggregator.GetEvent<WorkShiftActivatedEvent>().Publish(WorkShiftGuiConverter.Convert(gui));
                        this.ActivationStatusChanged(gui);

                        // ToCurrentCommand and the navigation checks read IsActive flags, so the
                        // view is refreshed and three commands re-queried after the change.
                        this.WorkShiftsView.Refresh();
                        this.DecrementCommand.RaiseCanExecuteChanged();
                        this.IncrementCommand.RaiseCanExecuteChanged();
                        this.ToCurrentCommand.RaiseCanExecuteChanged();

                        // The activation counts as another client's when the notification's
                        // originator differs from this session's originator.
                        var sessionOriginatorId = ClaimsIdentitySessionManager.Current.OriginatorId;
                        this.CheckForPartialActivation(notification, data.OriginatorId != sessionOriginatorId);
                    }
                    else
                    {
                        // An activated shift that is not loaded causes a reload only when it is a
                        // base shift; other shifts are ignored.
                        if(task.Result.IsBase)
                        {
                            // Activating 'Base' will invalidate all other shifts. Force the area to reload.
                            this.Refresh();
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Only partial activations show anything: another client's attempt gets an information
        /// dialog, while this client's gets a confirmation that, when answered yes, lists the
        /// integrations that could not be activated.
        /// </summary>
        private void CheckForPartialActivation(WorkShiftNotification notification, bool activationByOtherClient)
        {
            if (!notification.IsPartiallyActivated)
            {
                return;
            }

            if (activationByOtherClient)
            {
                CommonDialogHelpers.ShowInformationDialog(
                    () => LocalizationResource.Activation_by_other_client,
                    () => LocalizationResource.Another_client_tried_to_activate_these_assignments,
                    ModalDialogIconType.Information);
            }
            else
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    LocalizationResource.Partial_Activation_Confirmation_Title,
                    LocalizationResource.PartialActivation_Message,
                    LocalizationResource.PartialActivation_Question,
                    (result) =>
                    {
                        // The result is a nullable bool; only an explicit true shows the details.
                        if (result.HasValue && result.Value)
                        {
                            this.ShowIntegrationDetails(notification.UnavailableIntegrationIds);
                        }
                    });
            }
        }

        /// <summary>
        /// Integrations are fetched for the site of the selected area's organization and filtered
        /// to the unavailable ids; their kinds are joined with a comma and space, so two matches A
        /// and B give "A, B", placed after the heading and a blank line.
        /// </summary>
        private void ShowIntegrationDetails(ICollection<int> unavailableIntegrationIds)
        {
            AlarmManagementFacade.Instance.GetIntegrationsWithModuleOnly(this.selectedAssignmentArea.Organization.Site.Id).ContinueWith(task =>
            {
                // A failed request shows no dialog.
                if (!task.IsFaulted)
                {
                    var integrationKindNames = string.Join(", ", task.Result.Where(item => unavailableIntegrationIds.Contains(item.Id)).Select(item => item.IntegrationKind));
                    var message = LocalizationResource.The_following_integration_s_could_not_be_activated + Environment.NewLine + Environment.NewLine + integrationKindNames;
                    CommonDialogHelpers.ShowInformationDialog(
                    () => LocalizationResource.Partial_Activation_Confirmation_Title,
                    () => message,
                    ModalDialogIconType.Information);
                }
            });
        }

        /// <summary>
        /// Only loaded shifts are handled: the full shift is fetched, given the selected assignment
        /// area and published as ActiveWorkshiftChangedEvent; a failure disables the selector and
        /// clears the selection.
        /// </summary>
        private void OnActiveWorkshiftChanged(int workshiftId)
        {
            var gui = this.FindWorkshift(workshiftId);
            if (null != gui)
            {
                WorkShiftFacade.Instance.GetWorkShift(workshiftId).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        var workshift = task.Result;
                        workshift.AssignmentArea = this.selectedAssignmentArea;
                        this.eventAggregator.GetEvent<ActiveWorkshiftChangedEvent>().Publish(workshift);
                    }
                    else
                    {
                        this.ToggleShiftSelectorEnableState(false);
                        this.eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(null);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// The three template handlers parse the area id from the notification and share
        /// OnWorkShiftTemplateItemsChanged.
        /// </summary>
        private void OnWorkShiftTemplateItemsAdded(NotificationData data)
        {
            int id = AssignmentAreaNotification.Parse(data).AssignmentAreaId;
            this.OnWorkShiftTemplateItemsChanged(id);
        }

        private void OnWorkShiftTemplateItemsUpdated(NotificationData data)
        {
            int id = AssignmentAreaNotification.Parse(data).AssignmentAreaId;
            this.OnWorkShiftTemplateItemsChanged(id);
        }

        private void OnWorkShiftTemplateItemsDeleted(NotificationData data)
        {
            int id = AssignmentAreaNotification.Parse(data).AssignmentAreaId;
            this.OnWorkShiftTemplateItemsChanged(id);
        }

        /// <summary>
        /// Template changes for the selected area reload the list around the current time, keeping
        /// the current shift if it still exists; unlike Refresh, this path does not set IsBusy.
        /// </summary>
        private void OnWorkShiftTemplateItemsChanged(int assignmentAreaId)
        {
            if (null == this.selectedAssignmentArea)
            {
                return;
            }

            if (this.selectedAssignmentArea.Id != assignmentAreaId)
            {
                return;
            }

            this.GetWorkShifts(DateTime.Now, true);
        }

        /// <summary>
        /// Deletion of the selected area is acted on only while this view is active; when inactive
        /// the notification is ignored and nothing reloads.
        /// </summary>
        private void OnAssignmentAreaDeleted(NotificationData data)
        {
            if (!active)
            {
                return;
            }

            var notification = AssignmentAreaNotification.Parse(data);

            if (null == this.selectedAssignmentArea || this.selectedAssignmentArea.Id != notification.AssignmentAreaId)
            {
                return;
            }

            // In Designer there is no locationprovider so exit if not set
            if (!ServiceLocator.IsLocationProviderSet)
            {
                return;
            }

            // Event is only shown if ShiftSelector is set to Active having the zone shown
            CommonDialogHelpers.ShowInformationDialog(
                                        this.resourceManager,
                                        "AssignmentArea_of_Selected_Unit_Removed_Title",
                                        "AssignmentArea_of_Selected_Unit_Removed_Statement",
                                        ModalDialogIconType.Exclamation,
                                        () =>
                                        {
                                            // Run as the dialog's callback: reloads for the
                                            // selected organization, then sends the content region
                                            // to the application list.
                                            this.Refresh();
                                            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
                                            regionManager.RequestNavigate("ContentRegion", "ApplicationList");
                                        });
        }

        /// <summary>
        /// A reset of the selected area reloads everything through Refresh; resets of other areas
        /// are ignored.
        /// </summary>
        private void OnAssignmentAreaReset(NotificationData data)
        {
            var id = AssignmentAreaNotification.Parse(data).AssignmentAreaId;
            if (null == this.selectedAssignmentArea || this.selectedAssignmentArea.Id != id)
            {
                return;
            }
            
            this.Refresh();
        }

        /// <summary>
        /// Also receives the assignments-deleted topic; only the selected area's id triggers a
        /// reload.
        /// </summary>
        private void OnAssignmentAreaChanged(NotificationData data)
        {
            var id = AssignmentAreaNotification.Parse(data).AssignmentAreaId;
            if (null == this.selectedAssignmentArea || this.selectedAssignmentArea.Id != id)
            {
                return;
            }

            this.Refresh(); // Just force the area to reload.
        }
        
        /// <summary>
        /// Changes affecting the selected organization's id show a dialog whose callback runs
        /// Refresh; other organizations and a null selection are ignored.
        /// </summary>
        private void OnIntegrationForOrganizationsUpdated(NotificationData data)
        {
            var notification = OrganizationsNotification.Parse(data);
            if (this.selectedOrganization != null && notification.OrganizationIds.Contains(this.selectedOrganization.Id))
            {
                CommonDialogHelpers.ShowInformationDialog(
                    this.resourceManager,
                    "PatientAssignment_Information_IntegrationEventsChanged_Title",
                    "PatientAssignment_Information_IntegrationEventsChanged_Statement",
                    ModalDialogIconType.Exclamation,
                    this.Refresh);
            }
        }
    }
}
