using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SynchronizeBroadcastMessagingGroupsViewModel : SearchViewModel<SyncBroadcastMessagingGroupModel, InvalidPagingServiceFault>, INotifyServiceFaultInfo, INavigationAware
    {
        #region [Private fields and Constructor]

        /// <summary>
        /// Broadcast messaging groups collection for sync model
        /// </summary>
        private readonly SortableCollectionView<SyncBroadcastMessagingGroupModel> syncBroadcastMessagingGroupCollection = new SortableCollectionView<SyncBroadcastMessagingGroupModel>();

        /// <summary>
        /// Category collection for module
        /// </summary>
        private readonly List<CategoryModel> categories = new List<CategoryModel>();

        /// <summary>
        /// The selected SyncBroadcastMessagingGroupModel
        /// </summary>
        private readonly List<SyncBroadcastMessagingGroupModel> selectedSyncBroadcastMessagingGroups = new List<SyncBroadcastMessagingGroupModel>();

        /// <summary>
        /// Event aggregator from composite input parameter
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// The selected module
        /// </summary>
        private ModuleUiModel module;

        /// <summary>
        /// Indicates whether the view navigated to and re-search is needed
        /// </summary>
        private bool needsResearch;

        /// <summary>
        /// The select all
        /// </summary>
        private bool selectAll;

        /// <summary>
        /// The selected count
        /// </summary>
        private int selectedCount;

        /// <summary>
        /// Additional information Feedback message type
        /// </summary>
        private FeedbackType additionalInformationFeedbackType;

        /// <summary>
        /// Additional information Feedback message
        /// </summary>
        private string additionalInformationFeedbackMessage;

        /// <summary>
        /// Add to UniteAdmin Feedback message type
        /// </summary>
        private FeedbackType addToUniteAdminFeedbackType;

        /// <summary>
        /// Add to UniteAdmin Feedback message
        /// </summary>
        private string addToUniteAdminFeedbackMessage;

        /// <summary>
        /// Import broadcast messaging group ongoing flag.
        /// </summary>
        private bool isImporting;

        /// <summary>
        /// Indicates whether the collection is being refreshed
        /// </summary>
        private bool isRefreshing;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeBroadcastMessagingGroupsViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="lastModuleSelectedEvent">The last module selected event.</param>
        [ImportingConstructor]
        public SynchronizeBroadcastMessagingGroupsViewModel(IEventAggregator eventAggregator, LastModuleSelectedEvent lastModuleSelectedEvent)
            : this(eventAggregator, lastModuleSelectedEvent, new[] { 10, 20, 50, 100 }, 3)
        {
            needsResearch = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeBroadcastMessagingGroupsViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="lastModuleSelectedEvent">The event tells which module was selected last time</param>
        /// <param name="batches">Number of SyncBroadcastMessagingGroups by page.</param>
        /// <param name="defaultIndex">Default page.</param>
        public SynchronizeBroadcastMessagingGroupsViewModel(IEventAggregator eventAggregator, LastModuleSelectedEvent lastModuleSelectedEvent, IEnumerable<int> batches, int defaultIndex)
            : base(batches, defaultIndex)
        {
            this.eventAggregator = eventAggregator;
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            eventAggregator.GetEvent<ModuleSelectedEvent>().Subscribe(this.RefreshModule);
            this.StoreModuleAndGetCategories(lastModuleSelectedEvent.Payload);

            this.OrderBy = "orderby:name";
            this.syncBroadcastMessagingGroupCollection.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            this.syncBroadcastMessagingGroupCollection.OnRefresh += (o, eventArgs) =>
                {
                    if (this.syncBroadcastMessagingGroupCollection.SortDescriptions.Count == 1)
                    {
                        var sortDescription = this.syncBroadcastMessagingGroupCollection.SortDescriptions[0];
                        var descending = sortDescription.Direction == ListSortDirection.Descending;
                        var sortKey = sortDescription.PropertyName == "Name" || sortDescription.PropertyName == "CallId"
                            ? sortDescription.PropertyName
                            : null;
                        if (!string.IsNullOrEmpty(sortKey))
                        {
                            var sortDirectionKey = descending ? "orderby|desc:" : "orderby:";
                            this.OrderBy = $"{sortDirectionKey} {sortKey}";
                        }
                    }

                    this.ReSearchCommand.Execute();
                };

            this.AddToUniteAdminCommand = new DelegateCommand(this.AddToUniteAdmin, this.OkToAddToUniteAdmin);
            this.DeleteInUCMCommand = new DelegateCommand(this.DeleteInUCM, this.OkToDeleteInUCM);
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Gets the AddToUniteAdmin command.
        /// </summary>
        public DelegateCommand AddToUniteAdminCommand { get; private set; }

        /// <summary>
        /// Gets the DeleteInUcm command.
        /// </summary>
        public DelegateCommand DeleteInUCMCommand { get; private set; }

        /// <summary>
        /// Gets the service fault info handler.
        /// </summary>
        /// <value>
        /// The service fault info handler.
        /// </value>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public bool SelectAll
        {
            get
            {
                return this.selectAll;
            }

            set
            {
                this.selectAll = value;
                this.OnPropertyChanged(() => this.SelectAll);
            }
        }

        public int SelectedCount
        {
            get
            {
                return this.selectedCount;
            }

            set
            {
                this.selectedCount = value;
            }
        }

        /// <summary>
        /// Gets the sync broadcast messaging groups.
        /// </summary>
        public IEnumerable<SyncBroadcastMessagingGroupModel> SyncBroadcastMessagingGroups
        {
            get
            {
                return this.syncBroadcastMessagingGroupCollection;
            }
        }

        /// <summary>
        /// Gets or sets the type of the additional information feedback.
        /// </summary>
        /// <value>
        /// The type of the additional information feedback.
        /// </value>
        public FeedbackType AdditionalInformationFeedbackType
        {
            get
            {
                return this.additionalInformationFeedbackType;
            }

            set
            {
                this.additionalInformationFeedbackType = value;
                this.OnPropertyChanged(() => this.AdditionalInformationFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets the additional information feedback message.
        /// </summary>
        /// <value>
        /// The additional information feedback message.
        /// </value>
        public string AdditionalInformationFeedbackMessage
        {
            get
            {
                return this.additionalInformationFeedbackMessage;
            }

            set
            {
                this.additionalInformationFeedbackMessage = value;
                this.OnPropertyChanged(() => this.AdditionalInformationFeedbackMessage);
            }
        }

        /// <summary>
        /// Gets or sets the type of the add to UniteAdmin feedback.
        /// </summary>
        /// <value>
        /// The type of the add to UniteAdmin feedback.
        /// </value>
        public FeedbackType AddToUniteAdminFeedbackType
        {
            get
            {
                return this.addToUniteAdminFeedbackType;
            }

            set
            {
                this.addToUniteAdminFeedbackType = value;
                this.OnPropertyChanged(() => this.AddToUniteAdminFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets the add to UniteAdmin feedback message.
        /// </summary>
        /// <value>
        /// The add to UniteAdmin feedback message.
        /// </value>
        public string AddToUniteAdminFeedbackMessage
        {
            get
            {
                return this.addToUniteAdminFeedbackMessage;
            }

            set
            {
                this.addToUniteAdminFeedbackMessage = value;
                this.OnPropertyChanged(() => this.AddToUniteAdminFeedbackMessage);
            }
        }

        public bool IsImporting
        {
            get
            {
                return this.isImporting;
            }

            set
            {
                this.isImporting = value;
                this.OnPropertyChanged(() => this.IsImporting);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [navigated to].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (this.needsResearch)
            {
                this.ReSearchCommand.Execute();
            }
        }

        /// <summary>
        /// Determines whether this instance is navigation target for the specified navigation context.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <returns>
        /// <c>true</c> if this view model instance is the appropriate navigation target. Otherwise, <c>false</c>.
        /// </returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Called when [navigated from].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Called when [system setup navigation].
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void OnSystemSetupNavigation(string obj)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Handle list box selection event.
        /// </summary>
        /// <param name="selectedSyncBroadcastMessagingGroupsIn">The selected synch broadcast messaging groups in.</param>
        public void SyncBroadcastMessagingGroupSelectionChanged(IList selectedSyncBroadcastMessagingGroupsIn)
        {
            if (isRefreshing) return;
            this.selectedSyncBroadcastMessagingGroups.Clear();
            this.selectedSyncBroadcastMessagingGroups.AddRange(selectedSyncBroadcastMessagingGroupsIn.Cast<SyncBroadcastMessagingGroupModel>());
            this.RefreshSelectionStatus();
        }

        /// <summary>
        /// Refreshes the module.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void RefreshModule(ModuleModel obj)
        {
            this.StoreModuleAndGetCategories(obj);
            this.needsResearch = true;
        }

        protected override Task<Tuple<IEnumerable<SyncBroadcastMessagingGroupModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            this.SelectAll = false;
            this.ServiceFaultInfoHandler.RemoveAllFaults();
            return SynchronizationFacade.Instance.SearchSyncBroadcastMessagingGroupsByModule(this.module.Id, pattern, searchState, this.categories);
        }

        protected override void Refresh(IEnumerable<SyncBroadcastMessagingGroupModel> items, SearchStateModel state)
        {
            this.isRefreshing = true;
            this.syncBroadcastMessagingGroupCollection.Clear();
            this.syncBroadcastMessagingGroupCollection.AddRange(items);
            this.isRefreshing = false;
            this.SelectAll = true;
            this.RefreshSelectionStatus();
            if (this.syncBroadcastMessagingGroupCollection.Count == 0 && string.IsNullOrEmpty(SearchText))
            {
                // Close the synchronize broadcast messaging groups group box.
                this.eventAggregator.GetEvent<SyncStepDoneEvent>().Publish(0);
            }
        }

        private void RefreshSelectionStatus()
        {
            this.selectedCount = this.selectedSyncBroadcastMessagingGroups.Count;
            this.RefreshAdditionalInformationStatus();
        }

        private void StoreModuleAndGetCategories(ModuleModel moduleModel)
        {
            this.module = moduleModel as ModuleUiModel;

            if (this.module != null)
            {
                SystemSetupFacade.Instance.GetCategories(this.module).ContinueWith(task =>
                    {
                        if (task.Status == TaskStatus.RanToCompletion)
                        {
                            this.categories.Clear();
                            this.categories.AddRange(task.Result);
                        }
                        else
                        {
                            this.categories.Clear();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                this.categories.Clear();
            }
        }

        private void RefreshAdditionalInformationStatus()
        {
            this.AdditionalInformationFeedbackType = FeedbackType.None;
            if (this.selectedCount == 0)
            {
                this.AdditionalInformationFeedbackType = FeedbackType.Information;
                this.AdditionalInformationFeedbackMessage = LocalizationResource.Infrastructure_SynchronizeGroups_SelectOneOrMoreGroups;
            }

            this.AddToUniteAdminCommand.RaiseCanExecuteChanged();
            this.DeleteInUCMCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Determines whether the AddToUniteAdmin command is executable.
        /// </summary>
        private bool OkToAddToUniteAdmin()
        {
            return this.selectedCount > 0;
        }

        /// <summary>
        /// Determines whether the DeleteInUCM command is executable.
        /// </summary>
        private bool OkToDeleteInUCM()
        {
            return this.selectedCount > 0;
        }

        /// <summary>
        /// Executes the AddToUniteAdmin command.
        /// </summary>
        private void AddToUniteAdmin()
        {
            var syncBroadcastMessagingGroup = this.selectedSyncBroadcastMessagingGroups.First();
            this.IsImporting = true;
            if (string.IsNullOrEmpty(syncBroadcastMessagingGroup.Description))
            {
                SynchronizationFacade.Instance.ImportBroadcastMessagingGroupWithGivenName(syncBroadcastMessagingGroup.Id, syncBroadcastMessagingGroup.Name, this.ImportError).ContinueWith(task =>
                {
                    this.OnImportSyncBroadcastMessagingGroupComplete(task, syncBroadcastMessagingGroup.Id);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                SynchronizationFacade.Instance.ImportBroadcastMessagingGroup(syncBroadcastMessagingGroup.Id, this.ImportError).ContinueWith(task =>
                {
                    this.OnImportSyncBroadcastMessagingGroupComplete(task, syncBroadcastMessagingGroup.Id);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void DeleteInUCM()
        {
            CommonDialogHelpers.ShowConfirmationDialog(
                "Delete group",
                string.Format("Delete {0}\n{1}\nfrom UCM",
                    selectedSyncBroadcastMessagingGroups.Count == 1 ? "group:" : selectedSyncBroadcastMessagingGroups.Count.ToString() + " groups:",
                    string.Join(", ", selectedSyncBroadcastMessagingGroups.Select(g => g.Name))
                ),
                "Are you sure?",
                success =>
                {
                    if (success == true)
                    {
                        DeleteSyncGroup();
                    }
                });
        }

        private void DeleteSyncGroup()
        {
            ServiceFaultInfoHandler.RemoveAllFaults();
            var syncGroup = this.selectedSyncBroadcastMessagingGroups.First();
            this.IsImporting = true;
            SynchronizationFacade.Instance.DeleteSyncMessagingGroup(syncGroup.Id, MessagingGroupSendKindDataContract.UnknownSendKind, null).ContinueWith(Task =>
            {
                OnDeleteSyncMessagingGroupComplete(Task, syncGroup.Id);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void OnDeleteSyncMessagingGroupComplete(Task task, int syncGroupId)
        {
            try
            {
                if (task.IsCompleted && !task.IsFaulted)
                {
                    // Remove both from running count and overall collection
                    var removeSyncGroup = syncBroadcastMessagingGroupCollection.SingleOrDefault(x => x.Id == syncGroupId);
                    if (removeSyncGroup != null)
                    {
                        syncBroadcastMessagingGroupCollection.Remove(removeSyncGroup);
                    }

                    removeSyncGroup = selectedSyncBroadcastMessagingGroups.SingleOrDefault(x => x.Id == syncGroupId);
                    if (removeSyncGroup != null)
                    {
                        this.selectedSyncBroadcastMessagingGroups.Remove(removeSyncGroup);
                    }

                    selectedCount = this.selectedSyncBroadcastMessagingGroups.Count;

                    if (selectedCount > 0)
                    {
                        DeleteSyncGroup();
                        return;
                    }
                    else
                    {
                        if (syncBroadcastMessagingGroupCollection.Count == 0)
                        {
                            this.ReSearchCommand.Execute();
                        }
                        else
                        {
                            RefreshSelectionStatus();
                        }
                    }
                }

                this.IsImporting = false;
            }
            catch (Exception)
            {
                this.IsImporting = false;
            }
        }

        private void OnImportSyncBroadcastMessagingGroupComplete(Task task, int id)
        {
            if (task.IsCompleted && !task.IsFaulted)
            {
                // Remove both from running count and overall collection
                var removeSyncBroadcastMessagingGroup = this.syncBroadcastMessagingGroupCollection.SingleOrDefault(item => item.Id == id);
                if (removeSyncBroadcastMessagingGroup != null)
                {
                    this.syncBroadcastMessagingGroupCollection.Remove(removeSyncBroadcastMessagingGroup);
                }

                removeSyncBroadcastMessagingGroup = this.selectedSyncBroadcastMessagingGroups.SingleOrDefault(item => item.Id == id);
                if (removeSyncBroadcastMessagingGroup != null)
                {
                    this.selectedSyncBroadcastMessagingGroups.Remove(removeSyncBroadcastMessagingGroup);
                }

                if (this.selectedSyncBroadcastMessagingGroups.Count > 0)
                {
                    this.AddToUniteAdmin();
                    return;
                }
                else
                {
                    SynchronizationFacade.Instance.NotifySyncDone();

                    if (this.syncBroadcastMessagingGroupCollection.Count == 0)
                    {
                        this.ReSearchCommand.Execute();
                    }
                    else
                    {
                        this.RefreshSelectionStatus();
                    }
                }
            }

            this.IsImporting = false;
        }

        private bool ImportError<T>(Exception exception, Func<FaultException<T>, string, bool> errorHandler)
        {
            var fault = exception as FaultException<T>;
            var faultName = typeof(T).FullName;

            return fault != null && errorHandler(fault, faultName.Substring(faultName.LastIndexOf('.') + 1));
        }

        private string BuildStatement(string faultName, object[] formatArgs, string statementAddition)
        {
            var statement = LocalizationResource.ResourceManager.GetStringSafe("Infrastructure.Import." + faultName + ".Message");
            if (formatArgs != null)
            {
                statement = string.Format(statement, formatArgs);
            }

            return statementAddition == null 
                ? statement 
                : statement + Environment.NewLine + Environment.NewLine + statementAddition;
        }

        private bool ImportError(Exception exception)
        {
            return
                this.ImportError<UserNameNotUniqueServiceFault>(
                    exception,
                    (fault, faultName) => this.ShowWarning(faultName)) ||
                this.ImportError<CallIdOccupiedByDeviceAddressServiceFault>(
                    exception,
                    (faultException, faultName) => ShowOccupiedCallIdWarning("DeviceAddress", faultException.Detail.CallId)) ||
                this.ImportError<CallIdOccupiedByMessagingGroupServiceFault>(
                    exception,
                    (faultException, faultName) => ShowOccupiedCallIdWarning("MessagingGroup", faultException.Detail.CallId)) ||
                this.ImportError<CallIdOccupiedByUserServiceFault>(
                    exception,
                    (faultException, faultName) => ShowOccupiedCallIdWarning("User", faultException.Detail.CallId));
        }

        private bool ShowOccupiedCallIdWarning(string occupiedByWhat, string callId)
        {
            var lowerCase = LocalizationResource.ResourceManager.GetStringSafe("Infrastructure.Import." + occupiedByWhat + ".LowerCase");
            return ShowWarning("UserCallIdOccupiedBySomething", new object[] { callId, lowerCase });
        }

        private bool ShowWarning(string faultName, object[] formatArgs = null, string statementAddition = null)
        {
            Dispatcher.BeginInvoke(() =>
            {
                AdditionalInformationFeedbackType = FeedbackType.Error;
                AdditionalInformationFeedbackMessage = this.BuildStatement(faultName, formatArgs, statementAddition);
            });

            return true;
        }

        #endregion
    }
}
