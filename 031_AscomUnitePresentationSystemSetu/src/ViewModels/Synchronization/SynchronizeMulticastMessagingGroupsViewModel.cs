using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.CompositeEvents;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Controls.ViewModel;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Resources;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.Controls;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using LocalizationResource = Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource;
using Ascom.Unite.Presentation.ViewModel;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using MessagingGroupSendKindDataContract = Ascom.Unite.Services.DataContracts.MessagingGroupSendKindDataContract;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization
{
    /// <summary>
    /// ViewModel SynchronizeMulticastMessagingGroups
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SynchronizeMulticastMessagingGroupsViewModel : SearchViewModel<SyncMulticastMessagingGroupModel, InvalidPagingServiceFault>, INotifyServiceFaultInfo, INavigationAware
    {
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Synchronization Groups
        /// </summary>
        private readonly SortableCollectionView<SyncMulticastMessagingGroupUiModel> syncMulticastMessagingGroupCollection = new SortableCollectionView<SyncMulticastMessagingGroupUiModel>();

        /// <summary>
        /// Module categories
        /// </summary>
        private readonly List<CategoryModel> moduleCategories = new List<CategoryModel>();

        /// <summary>
        /// Incomplete or bad categories
        /// </summary>
        private readonly ObservableCollection<SyncMulticastMessagingGroupIncompleteOrBadCategory> incompleteOrBadCategories = new ObservableCollection<SyncMulticastMessagingGroupIncompleteOrBadCategory>();

        /// <summary>
        /// ModuleUiModel for which to synchronize Users.
        /// </summary>
        private ModuleUiModel module;

        /// <summary>
        /// Indicates if research is needed when navigating to this view.
        /// If this view is visited the first time, research is necessary.
        /// If we come back from another view, we don't need to search again.
        /// </summary>
        private bool needsResearch;

        /// <summary>
        /// Indicates if all selected synchronization messaging groups ready to add to UNITE system.
        /// </summary>
        private bool autoSelect;

        /// <summary>
        /// Selected synchronization messaging groups.
        /// </summary>
        private readonly List<SyncMulticastMessagingGroupUiModel> selectedSyncMulticastMessagingGroups = new List<SyncMulticastMessagingGroupUiModel>();

        /// <summary>
        /// Selected synchronization messaging groups count.
        /// </summary>
        private int selectedCount;

        /// <summary>
        /// Additional information feedback type.
        /// </summary>
        private FeedbackType additionalInformationFeedbackType;

        /// <summary>
        /// Additional information feedback message.
        /// </summary>
        private string additionalInformationFeedbackMessage;

        /// <summary>
        /// Incomplete or bad categories feedback type.
        /// </summary>
        private FeedbackType incompleteOrBadCategoriesFeedbackType;

        #region Import

        /// <summary>
        /// Imported synchronization messaging group.
        /// </summary>
        private SyncMulticastMessagingGroupUiModel importingSyncMulticastMessagingGroup;

        /// <summary>
        /// Imported synchronization messaging group member.
        /// </summary>
        private SyncMulticastMessagingGroupMemberModel importingSyncMulticastMessagingGroupMember;

        /// <summary>
        /// Add to Unite admin feedback type.
        /// </summary>
        private FeedbackType addToUniteAdminFeedbackType;

        /// <summary>
        /// Add to Unite admin feedback message.
        /// </summary>
        private string addToUniteAdminFeedbackMessage;

        /// <summary>
        /// Need to delete member error.
        /// </summary>
        private bool needToDeleteMemberError;

        #endregion

        /// <summary>
        /// True if add member button is enabled.
        /// </summary>
        private bool isAddMemberButtonEnabled;

        /// <summary>
        /// Selected incomplete or bad category.
        /// </summary>
        private SyncMulticastMessagingGroupIncompleteOrBadCategory selectedIncompleteOrBadCategory;

        /// <summary>
        /// select user control state
        /// </summary>
        private ControlStatusEnum selectUserUserControlStatus;

        /// <summary>
        /// Selected user.
        /// </summary>
        private UserModel selectedUser;

        /// <summary>
        /// Indicates if import in progress
        /// </summary>
        private bool isImporting;

        /// <summary>
        /// True if refreshing
        /// </summary>
        private bool isRefreshing;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeMulticastMessagingGroupsViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// EventAggregator to listen to events
        /// </param>
        /// <param name="lastModuleSelectedEvent">
        /// Last module selected event
        /// </param>
        [ImportingConstructor]
        public SynchronizeMulticastMessagingGroupsViewModel(IEventAggregator eventAggregator, LastModuleSelectedEvent lastModuleSelectedEvent)
            // Default batches are [10, 20, 50, 100] with a default index of 3 (100)
            : this(eventAggregator, lastModuleSelectedEvent, new[] { 10, 20, 50, 100 }, 3)
        {
            // The container constructor sets this, so the first navigation runs a search.
            this.needsResearch = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeMulticastMessagingGroupsViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// EventAggregator to listen to events
        /// </param>
        /// <param name="lastModuleSelectedEvent">
        /// Last module selected event
        /// </param>
        /// <param name="batches">
        /// Defines the batch sizes for retrieving data from server.
        /// </param>
        /// <param name="defaultIndex">
        /// Defines the index to the default batch. This will be used for initializing the filter.
        /// </param>
        public SynchronizeMulticastMessagingGroupsViewModel(IEventAggregator eventAggregator, LastModuleSelectedEvent lastModuleSelectedEvent, IEnumerable<int> batches, int defaultIndex) : base(batches, defaultIndex)
        {
            this.eventAggregator = eventAggregator;
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // Set Refresh delegate
            this.eventAggregator.GetEvent<ModuleSelectedEvent> ().Subscribe(this.RefreshModule);

            // Set ModuleUiModel and get categories for module
            this.StoreModuleAndGetCategories(lastModuleSelectedEvent.Payload);

            // Force alphabetical ordering for WebService
            this.OrderBy = "orderby:name";

            this.syncMulticastMessagingGroupCollection.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // Set UI sorting delegate
            this.syncMulticastMessagingGroupCollection.OnRefresh += (o, eventArgs) =>
            {
                // Server-side ordering only supports a single sort column.
                if (syncMulticastMessagingGroupCollection.SortDescriptions.Count != 1)
                {
                    return;
                }

                var sortOd = syncMulticastMessagingGroupCollection.SortDescriptions[0];
                var desc = sortOd.Direction == ListSortDirection.Descending;
                var propName = string.Empty;

                // Only Name and CallId map to server ordering; any other column keeps the previous
                // OrderBy but still triggers a new search.
                switch (sortOd.PropertyName)
                {
                    case "Name":
                    case "CallId":
                        propName = sortOd.PropertyName;
                        break;
                }

                if (!string.IsNullOrEmpty(propName))
                {
                    // The result is, for example, "orderby|desc: Name" for descending or "orderby:
                    // CallId" for ascending.
                    var dir = desc ? "orderby|desc:" : "orderby:";
                    this.OrderBy = string.Format("{0} {1}", dir, propName);
                }

                // Re-search with new sorting
                this.ReSearchCommand.Execute();
            };

            // Listen for updated users
            PublishSubscribeFacade.Instance.Subscribe("UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2", data =>
            {
                // Updated users may now carry a device with the missing category; see
                // CheckForMissingCategory.
                var notification = UserNotification.Parse(data);
                CheckForMissingCategory(notification.UserId);
            }, false);

            // Commands with conditions must be refreshed with RaiseCanExecuteChanged when their
            // conditions change, as the setters and RefreshSelectionStatus do.
            this.RemoveCategoryCommand = new DelegateCommand(this.RemoveCategoryMethod, () => this.selectedIncompleteOrBadCategory != null);
            this.AddToUniteAdminCommand = new DelegateCommand(this.AddToUniteAdmin, this.OkToAddToUniteAdmin);
            this.DeleteMemberCommand = new DelegateCommand(this.DeleteMember, () => this.NeedToDeleteMemberError);
            this.DeleteInUCMCommand = new DelegateCommand(this.DeleteInUCM, this.OkToDeleteInUCM);
        }

        /// <summary>
        /// Gets the remove category command.
        /// </summary>
        public DelegateCommand RemoveCategoryCommand { get; private set; }

        /// <summary>
        /// Gets the add to Unite admin command.
        /// </summary>
        public DelegateCommand AddToUniteAdminCommand { get; private set; }

        /// <summary>
        /// Gets the delete member command.
        /// </summary>
        public DelegateCommand DeleteMemberCommand { get; private set; }

        /// <summary>
        /// Gets the delete in UCM command.
        /// </summary>
        public DelegateCommand DeleteInUCMCommand { get; private set; }

        /// <summary>
        /// Gets the ServiceFaultInfoHandler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>Gets or sets a value indicating whether to automatically select all.</summary>
        /// <value>
        /// The automatically select all.
        /// </value>
        public bool AutoSelect
        {
            get
            {
                return this.autoSelect;
            }
            set
            {
                this.autoSelect = value;
                this.OnPropertyChanged(() => this.AutoSelect);
            }
        }

        /// <summary>Gets or sets the number of selected groups.</summary>
        /// <value>The number of selected groups.</value>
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
        /// Gets the synchronization messaging groups.
        /// </summary>
        public IEnumerable<SyncMulticastMessagingGroupUiModel> SyncMulticastMessagingGroups
        {
            get
            {
                return this.syncMulticastMessagingGroupCollection;
            }
        }

        /// <summary>
        /// Gets or sets the AdditionalInformationFeedbackType.
        /// </summary>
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
        /// Gets or sets the AdditionalInformationFeedbackMessage.
        /// </summary>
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
        /// Gets a value indicating whether incomplete or bad categories are to be shown.
        /// </summary>
        public bool ShowIncompleteOrBadCategories
        {
            get
            {
                return this.IncompleteOrBadCategoriesFeedbackType != FeedbackType.Ok;
            }
        }

        /// <summary>
        /// Gets or sets the IncompleteOrBadCategoriesFeedbackType.
        /// </summary>
        public FeedbackType IncompleteOrBadCategoriesFeedbackType
        {
            get
            {
                return this.incompleteOrBadCategoriesFeedbackType;
            }

            set
            {
                this.incompleteOrBadCategoriesFeedbackType = value;
                this.OnPropertyChanged(() => this.IncompleteOrBadCategoriesFeedbackType);
            }
        }

        /// <summary>
        /// Gets the IncompleteOrBadCategoriesFeedbackMessage.
        /// </summary>
        public string IncompleteOrBadCategoriesFeedbackMessage
        {
            get
            {
                // NotFound takes priority over the add-member hint and the mixed selection
                // message.
                if (this.selectUserUserControlStatus == ControlStatusEnum.NotFound)
                {
                    return LocalizationResource.Infrastructure_Synchronize_NoUsersFound_Message;
                }

                if (this.selectedIncompleteOrBadCategory != null)
                {
                    return LocalizationResource.Infrastructure_SynchronizeGroups_AddMember_Information;
                }

                if (this.MixedSelectionCheck())
                {
                    return LocalizationResource.Infrastructure_SynchronizeGroups_MixedSelection;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether incomplete/bad categories list.
        /// </summary>
        public bool ShowIncompleteOrBadCategoriesList
        {
            get
            {
                return this.IncompleteOrBadCategories.Any();
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show add member button.
        /// </summary>
        public bool ShowAddMemberButton
        {
            get
            {
                return this.SelectedIncompleteOrBadCategory != null && this.SelectedIncompleteOrBadCategory.MultiCast;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether add member button is enabled.
        /// </summary>
        public bool IsAddMemberButtonEnabled
        {
            get
            {
                return this.isAddMemberButtonEnabled;
            }

            set
            {
                this.isAddMemberButtonEnabled = value;
                this.OnPropertyChanged(() => this.IsAddMemberButtonEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the AddToUniteAdminFeedbackType.
        /// </summary>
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
        /// Gets or sets the AddToUniteAdminFeedbackMessage.
        /// </summary>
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

        /// <summary>
        /// Gets or sets a value indicating whether the import is in progress.
        /// </summary>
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

        /// <summary>
        /// Gets or sets a value indicating whether need to delete member error.
        /// </summary>
        public bool NeedToDeleteMemberError
        {
            get
            {
                return this.needToDeleteMemberError;
            }

            set
            {
                this.needToDeleteMemberError = value;
                this.OnPropertyChanged(() => this.NeedToDeleteMemberError);
                this.DeleteMemberCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the select user user control status.
        /// </summary>
        public ControlStatusEnum SelectUserUserControlStatus
        {
            get
            {
                return this.selectUserUserControlStatus;
            }

            set
            {
                this.selectUserUserControlStatus = value;
                this.OnPropertyChanged(() => this.SelectUserUserControlStatus);
                if (this.selectUserUserControlStatus == ControlStatusEnum.Ok)
                {
                    // A user picked in the control is stored in the group's own entry, matched by
                    // module category id, so the import sends it with the group's user ids.
                    if (this.selectedSyncMulticastMessagingGroups.Count == 1 && this.selectedIncompleteOrBadCategory != null)
                    {
                        var group = this.selectedSyncMulticastMessagingGroups[0];
                        if (group != null)
                        {
                            var incompleteOrBadCategory = group.IncompleteOrBadCategories.SingleOrDefault(item => item.ModuleCategoryId == this.selectedIncompleteOrBadCategory.ModuleCategoryId);
                            if (incompleteOrBadCategory != null)
                            {
                                // Local update
                                incompleteOrBadCategory.User = this.selectedUser;
                                group.RaiseIncompleteOrBadCategoriesChanged();
                            }

                            // Re-applies automatic selection after the local change so the view
                            // can select again and refresh the category state.
                            this.AutoSelect = true;
                        }
                    }
                }
                else if (this.selectUserUserControlStatus == ControlStatusEnum.Cancel)
                {
                    // Cancelling recomputes the category list from the unchanged group.
                    this.RefreshSelectionStatus();
                }
                else if (this.selectUserUserControlStatus == ControlStatusEnum.NotFound)
                {
                    this.OnPropertyChanged(() => this.IncompleteOrBadCategoriesFeedbackMessage);
                }
            }
        }

        /// <summary>
        /// Gets or sets the IncompleteOrBadCategories.
        /// </summary>
        public IEnumerable<SyncMulticastMessagingGroupIncompleteOrBadCategory> IncompleteOrBadCategories
        {
            get
            {
                return this.incompleteOrBadCategories;
            }

            set
            {
                // Entries are copied into the same collection so bindings keep their reference; a
                // second enumeration of a lazy value happens only here.
                this.incompleteOrBadCategories.Clear();
                this.incompleteOrBadCategories.AddRange(value);
                this.OnPropertyChanged(() => this.IncompleteOrBadCategories);
            }
        }

        /// <summary>
        /// Gets or sets the SelectedIncompleteOrBadCategory.
        /// </summary>
        public SyncMulticastMessagingGroupIncompleteOrBadCategory SelectedIncompleteOrBadCategory
        {
            get
            {
                return this.selectedIncompleteOrBadCategory;
            }

            set
            {
                this.selectedIncompleteOrBadCategory = value;
                this.OnPropertyChanged(() => this.SelectedIncompleteOrBadCategory);
                this.OnPropertyChanged(() => this.ShowAddMemberButton);
                this.OnPropertyChanged(() => this.SelectedBadOrIncompleteCategoryModuleId);
                this.OnPropertyChanged(() => this.IncompleteOrBadCategoriesFeedbackMessage);
                // The user control shows whichever user is already assigned to the chosen
                // category, or none.
                this.SelectedUser = value == null ? null : value.User;
                this.RemoveCategoryCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the SelectedIncompleteOrBadCategoryModuleId.
        /// </summary>
        public int SelectedBadOrIncompleteCategoryModuleId
        {
            get
            {
                return this.selectedIncompleteOrBadCategory == null ? 0 : this.selectedIncompleteOrBadCategory.ModuleCategoryId;
            }
        }

        /// <summary>
        /// Gets or sets the selected user.
        /// </summary>
        public UserModel SelectedUser
        {
            get
            {
                return this.selectedUser;
            }

            set
            {
                this.selectedUser = value;
                this.OnPropertyChanged(() => this.SelectedUser);
            }
        }

        /// <summary>Called when [navigated to].</summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (this.needsResearch)
            {
                this.ReSearchCommand.Execute();
            }
        }

        /// <summary>Determines whether [is navigation target] [the specified navigation context].</summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <returns>True.</returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>Called when [navigated from].</summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// A new navigation has occurred.
        /// </summary>
        /// <param name="obj">The new navigation URI.</param>
        public void OnSystemSetupNavigation(string obj)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Selected synchronization messaging group changed.
        /// </summary>
        /// <param name="selectedSyncMulticastMessagingGroupsIn">Selected synchronization messaging group list</param>
        public void SyncMulticastMessagingGroupSelectionChanged(IList selectedSyncMulticastMessagingGroupsIn)
        {
            // Clearing the collection in Refresh raises selection changes; they are ignored so the
            // selection is reset once afterwards.
            if (this.isRefreshing)
            {
                return;
            }

            this.selectedSyncMulticastMessagingGroups.Clear();
            this.selectedSyncMulticastMessagingGroups.AddRange(selectedSyncMulticastMessagingGroupsIn.Cast<SyncMulticastMessagingGroupUiModel>());
            this.RefreshSelectionStatus();
        }

        /// <summary>
        /// Refresh module and categories.
        /// </summary>
        /// <param name="obj">
        /// New module.
        /// </param>
        public void RefreshModule(ModuleModel obj)
        {
            this.StoreModuleAndGetCategories(obj);

            // After a module change a new search runs when navigating back here.
            this.needsResearch = true;
        }

        /// <summary>
        /// Search sync multicast messaging groups.
        /// </summary>
        /// <param name="pattern">Search pattern</param>
        /// <param name="searchState">Search state</param>
        /// <returns>Search result</returns>
        protected override Task<Tuple<IEnumerable<SyncMulticastMessagingGroupModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            // Expects module to be set; a null module would throw here.
            return SynchronizationFacade.Instance.SearchSyncMulticastMessagingGroupsByModule(this.module.Id, pattern, searchState);
        }

        /// <summary>
        /// Refresh SyncMessagingGroups for searched parameters.
        /// </summary>
        /// <param name="items">
        /// SyncMessagingGroup items.
        /// </param>
        /// <param name="state">
        /// Search state.
        /// </param>
        protected override void Refresh(IEnumerable<SyncMulticastMessagingGroupModel> items, SearchStateModel state)
        {
            // isRefreshing suppresses selection events while the collection is rebuilt.
            this.isRefreshing = true;
            this.syncMulticastMessagingGroupCollection.Clear();
            // Each group is converted against the module's categories, which decides which
            // categories count as incomplete or bad.
            this.syncMulticastMessagingGroupCollection.AddRange(items.Select(item => SyncMulticastMessagingGroupUiConverter.Convert(item, this.moduleCategories)));
            this.isRefreshing = false;
            this.selectedSyncMulticastMessagingGroups.Clear();
            this.RefreshSelectionStatus();

            if (this.syncMulticastMessagingGroupCollection.Count == 0)
            {
                // Nothing left to synchronize, so this step is reported done with the count 0.
                this.eventAggregator.GetEvent<SyncStepDoneEvent>().Publish(0);
                return;
            }

            this.AutoSelect = true;
        }

        /// <summary>
        /// Import error.
        /// </summary>
        /// <typeparam name="T">
        /// Type of fault exception
        /// </typeparam>
        /// <param name="exception">
        /// Exception thrown from service
        /// </param>
        /// <param name="errorHandler">
        /// Error handler
        /// </param>
        /// <returns>
        /// True if this was error
        /// </returns>
        private static bool ImportError<T>(Exception exception, Func<FaultException<T>, string, bool> errorHandler)
        {
            // faultName is the short type name, for example MessagingGroupNotFoundServiceFault,
            // and BuildStatement uses it to form the resource key.
            var faultException = exception as FaultException<T>;
            var faultName = typeof(T).FullName;
            return faultException != null && errorHandler(faultException, faultName.Substring(faultName.LastIndexOf('.') + 1));
        }

        /// <summary>
        /// Build statement
        /// </summary>
        /// <param name="faultName">
        /// Fault name
        /// </param>
        /// <param name="formatArgs">
        /// Format arguments
        /// </param>
        /// <param name="statementAddition">
        /// Statement addition
        /// </param>
        /// <returns>
        /// Statement
        /// </returns>
        private static string BuildStatement(string faultName, object[] formatArgs, string statementAddition)
        {
            // The resource key is "Infrastructure.Import.<faultName>.Message"; GetStringSafe is
            // used so that a missing key does not throw.
            var statement = LocalizationResource.ResourceManager.GetStringSafe("Infrastructure.Import." + faultName + ".Message");

            if (formatArgs != null)
            {
                // The localized text must have placeholders that match formatArgs, or
                // string.Format throws FormatException.
                statement = string.Format(statement, formatArgs);
            }

            if (statementAddition != null)
            {
                // The extra text follows after a blank line.
                statement = statement + Environment.NewLine + Environment.NewLine + statementAddition;
            }

            return statement;
        }

        /// <summary>
        /// Mixed selection check.
        /// </summary>
        /// <returns>
        /// True if mixed selection
        /// </returns>
        private bool MixedSelectionCheck()
        {
            // Several selected groups where one has bad categories cannot be resolved together.
            return this.selectedSyncMulticastMessagingGroups.Count > 1 && this.selectedSyncMulticastMessagingGroups.Any(item => item.HasIncompleteOrBadCategories);
        }

        /// <summary>
        /// Refresh selection status.
        /// </summary>
        private void RefreshSelectionStatus()
        {
            // The add-member button is turned back on for every selection change.
            this.IsAddMemberButtonEnabled = true;

            // Any pending delete-member request is cancelled when the selection changes, so
            // DeleteMember cannot act on a member of another group.
            if (this.NeedToDeleteMemberError)
            {
                this.NeedToDeleteMemberError = false;
            }

            if (this.selectedSyncMulticastMessagingGroups.Any(item => item.HasIncompleteOrBadCategories))
            {
                // Bad categories can only be resolved one group at a time; with several groups the
                // warning is shown without the list, and the mixed selection message explains why.
                if (this.selectedSyncMulticastMessagingGroups.Count == 1)
                {
                    this.IncompleteOrBadCategoriesFeedbackType = FeedbackType.Warning;

                    // Only entries still incomplete or bad are listed; categories already given a
                    // user or accepted for removal drop out.
                    this.IncompleteOrBadCategories = this.selectedSyncMulticastMessagingGroups[0].IncompleteOrBadCategories.Where(item => item.IsIncompleteOrBad);

                    // Takes the first entry; HasIncompleteOrBadCategories is expected to mean at
                    // least one entry passes the IsIncompleteOrBad filter, or indexing 0 throws.
                    this.SelectedIncompleteOrBadCategory = this.incompleteOrBadCategories[0];
                }
                else
                {
                    this.IncompleteOrBadCategoriesFeedbackType = FeedbackType.Warning;
                    this.incompleteOrBadCategories.Clear();
                    this.OnPropertyChanged(() => this.IncompleteOrBadCategories);
                }
            }
            else
            {
                // FeedbackType.Ok hides the category panel and, through
                // ShowIncompleteOrBadCategories, allows AddToUniteAdminCommand.
                this.IncompleteOrBadCategoriesFeedbackType = FeedbackType.Ok;
                this.incompleteOrBadCategories.Clear();
                this.OnPropertyChanged(() => this.IncompleteOrBadCategories);
            }

            // These values are computed, so change notifications are raised by hand after every
            // recomputation.
            this.OnPropertyChanged(() => this.IncompleteOrBadCategoriesFeedbackMessage);
            this.OnPropertyChanged(() => this.ShowIncompleteOrBadCategories);
            this.OnPropertyChanged(() => this.ShowIncompleteOrBadCategoriesList);
            this.RefreshAdditionalInformationStatus();
        }

        private void StoreModuleAndGetCategories(ModuleModel moduleModel)
        {
            this.module = moduleModel as ModuleUiModel;

            if (this.module != null)
            {
                // Get module categories
                var categoriesTask = Task.Factory.StartNew(() => SystemSetupFacade.Instance.GetCategories(this.module).ContinueWith(
                    task =>
                    {
                        // Only a task that ran to completion has a Result; a faulted or
                        // cancelled request leaves the categories empty.
                        if (task.Status == TaskStatus.RanToCompletion)
                        {
                            this.moduleCategories.Clear();
                            this.moduleCategories.AddRange(task.Result);
                        }
                        else
                        {
                            this.moduleCategories.Clear();
                        }
                    }).Wait(), TaskCreationOptions.LongRunning);

                // This blocks the calling thread, normally the UI thread, until the categories are
                // loaded.
                Task.WaitAll(new[] { categoriesTask });
            }
            else
            {
                this.moduleCategories.Clear();
            }
        }

        /// <summary>
        /// Refresh additional information status.
        /// </summary>
        private void RefreshAdditionalInformationStatus()
        {
            this.AdditionalInformationFeedbackType = FeedbackType.None;
            this.AddToUniteAdminCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Remove category method.
        /// </summary>
        private void RemoveCategoryMethod()
        {
            // Removal only applies with exactly one group selected; the entry is marked locally
            // and leaves the list on the next recomputation.
            if (this.selectedSyncMulticastMessagingGroups.Count == 1 && this.selectedIncompleteOrBadCategory != null)
            {
                var group = this.selectedSyncMulticastMessagingGroups[0];
                if (group != null)
                {
                    var incompleteOrBadCategory = group.IncompleteOrBadCategories.SingleOrDefault(item => item.ModuleCategoryId == this.selectedIncompleteOrBadCategory.ModuleCategoryId);
                    if (incompleteOrBadCategory != null)
                    {
                        // Local update
                        incompleteOrBadCategory.RemovalAccepted = true;
                        group.RaiseIncompleteOrBadCategoriesChanged();
                    }

                    this.RefreshSelectionStatus();
                }
            }
        }

        /// <summary>
        /// Checks whether an updated user now provides the selected missing category.
        /// </summary>
        /// <param name="userId">User id</param>
        private void CheckForMissingCategory(int userId)
        {
            // Only relevant while the select-user control reports no matching users for the
            // selected category; a user updated elsewhere may now fit.
            if (this.selectedIncompleteOrBadCategory != null && this.SelectUserUserControlStatus == ControlStatusEnum.NotFound)
            {
                UserFacade.Instance.GetUser(userId, this.module.Site.ServerEndpoint).ContinueWith(task =>
            {
                if (task.IsCompleted && !task.IsFaulted)
                {
                    if (task.Result.MainDeviceAddress != null)
                    {
                        var mainDeviceAddress = task.Result.MainDeviceAddress;
                        // The user only fits when the main device's category belongs to this
                        // module and matches the selected module category.
                        if (mainDeviceAddress.DeviceTypeWithCategory.Category.Module.Id == this.module.Id &&
                            mainDeviceAddress.DeviceTypeWithCategory.Category.ModuleCategoryId == this.selectedIncompleteOrBadCategory.ModuleCategoryId)
                        {
                            // The update notification arrives off the UI thread, so the reselect
                            // goes through the dispatcher.
                            Facades.Dispatcher.BeginInvoke(() =>
                            {
                                // Reselect the category to refresh the incomplete or bad category display.
                                var incompleteOrBadCategory = this.selectedIncompleteOrBadCategory;
                                // Setting null and then the same value forces every dependent
                                // property and SelectedUser to raise change notifications again.
                                this.SelectedIncompleteOrBadCategory = null;
                                this.SelectedIncompleteOrBadCategory = incompleteOrBadCategory;
                            });
                        }
                    }
                }
            });
            }
        }

        /// <summary>
        /// OK to add to Unite admin?
        /// </summary>
        /// <returns>
        /// True if OK
        /// </returns>
        private bool OkToAddToUniteAdmin()
        {
            // Import requires a selection and no unresolved category warning, which also blocks
            // imports while several groups are selected and one has bad categories.
            return this.selectedCount > 0 && !this.ShowIncompleteOrBadCategories;
        }

        /// <summary>
        /// OK to delete in UCM?
        /// </summary>
        /// <returns>
        /// True if OK
        /// </returns>
        private bool OkToDeleteInUCM()
        {
            return this.selectedCount > 0;
        }

        /// <summary>
        /// Add to Unite admin.
        /// </summary>
        private void AddToUniteAdmin()
        {
            if (this.selectedSyncMulticastMessagingGroups.Count == 0)
            {
                return;
            }

            // Groups are imported one at a time, always the first selected; OnPartialImportReturn
            // removes it when done and calls back here for the next one.
            this.importingSyncMulticastMessagingGroup = this.selectedSyncMulticastMessagingGroups[0];
            if (this.importingSyncMulticastMessagingGroup == null)
            {
                return;
            }

            // Cleared so OnPartialImportReturn knows the first pass is for the group itself rather
            // than a member.
            this.importingSyncMulticastMessagingGroupMember = null;
            // Users chosen for categories with a User set are sent with the import; categories
            // accepted for removal have none and send nothing.
            var userIds = this.importingSyncMulticastMessagingGroup.IncompleteOrBadCategories.Where(item => item.User != null).Select(item => item.User.Id).ToList();
            this.IsImporting = true;
            // Four service calls cover the combinations of chosen users and an empty Description;
            // with an empty Description the group is imported under its Name instead.
            if (userIds.Count == 0 && string.IsNullOrEmpty(this.importingSyncMulticastMessagingGroup.Description))
            {
                SynchronizationFacade.Instance.ImportMulticastMessagingGroupWithGivenName(this.importingSyncMulticastMessagingGroup.Id, this.importingSyncMulticastMessagingGroup.Name, this.ImportError).ContinueWith(this.OnPartialImportReturn, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else if (userIds.Count == 0 && !string.IsNullOrEmpty(this.importingSyncMulticastMessagingGroup.Description))
            {
                SynchronizationFacade.Instance.ImportMulticastMessagingGroup(this.importingSyncMulticastMessagingGroup.Id, this.ImportError).ContinueWith(this.OnPartialImportReturn, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else if (userIds.Count > 0 && !string.IsNullOrEmpty(this.importingSyncMulticastMessagingGroup.Description))
            {
                SynchronizationFacade.Instance.ImportMulticastMessagingGroupWithPagingUsers(this.importingSyncMulticastMessagingGroup.Id, userIds, this.ImportError).ContinueWith(this.OnPartialImportReturn, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else if (userIds.Count > 0 && string.IsNullOrEmpty(this.importingSyncMulticastMessagingGroup.Description))
            {
                SynchronizationFacade.Instance.ImportMulticastMessagingGroupWithPagingUsersAndGivenName(this.importingSyncMulticastMessagingGroup.Id, userIds, this.importingSyncMulticastMessagingGroup.Name, this.ImportError).ContinueWith(this.OnPartialImportReturn, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Deletes the in UCM.
        /// </summary>
        private void DeleteInUCM()
        {
            // The message lists every selected group, although the groups are deleted in sequence
            // afterwards.
            CommonDialogHelpers.ShowConfirmationDialog("Delete group", string.Format("Delete {0}\n{1}\nfrom UCM", selectedSyncMulticastMessagingGroups.Count == 1 ? "group:" : selectedSyncMulticastMessagingGroups.Count + " groups:", string.Join(", ", selectedSyncMulticastMessagingGroups.Select(g => g.Name))), "Are you sure?", success =>
            {
                // success is a nullable flag; only an explicit confirmation deletes anything.
                if (success == true)
                {
                    this.DeleteSyncGroup();
                }
            });
        }

        /// <summary>
        /// Deletes the sync messaging group.
        /// </summary>
        private void DeleteSyncGroup()
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();

            // Groups are deleted one at a time, always the first selected; the completion handler
            // removes it and calls this again until the selection is empty.
            var syncGroup = this.selectedSyncMulticastMessagingGroups.First();
            this.IsImporting = true;
            SynchronizationFacade.Instance.DeleteSyncMessagingGroup(syncGroup.Id, MessagingGroupSendKindDataContract.Multicast).ContinueWith(
            task => this.OnDeleteSyncMessagingGroupComplete(task, syncGroup.Id),
            TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// On delete sync messaging group complete.
        /// </summary>
        /// <param name="task">
        /// Delete task.
        /// </param>
        /// <param name="syncGroupId">
        /// Id of the deleted sync messaging group.
        /// </param>
        private void OnDeleteSyncMessagingGroupComplete(Task task, int syncGroupId)
        {
            try
            {
                // On a failed delete the selection is left as it is and the chain stops, so the
                // remaining groups are not deleted.
                if (task.IsCompleted && !task.IsFaulted)
                {
                    var removeSyncGroup = this.syncMulticastMessagingGroupCollection.SingleOrDefault(x => x.Id == syncGroupId);
                    if (removeSyncGroup != null)
                    {
                        this.syncMulticastMessagingGroupCollection.Remove(removeSyncGroup);
                    }

                    removeSyncGroup = this.selectedSyncMulticastMessagingGroups.SingleOrDefault(x => x.Id == syncGroupId);
                    if (removeSyncGroup != null)
                    {
                        this.selectedSyncMulticastMessagingGroups.Remove(removeSyncGroup);
                    }

                    // The backing field is set directly, so no property change or command refresh
                    // is raised for SelectedCount here.
                    this.selectedCount = this.selectedSyncMulticastMessagingGroups.Count;
                    if (this.selectedCount > 0)
                    {
                        this.DeleteSyncGroup();
                        return;
                    }

                    // When the page is empty a new search loads further groups; otherwise only the
                    // selection state is recomputed.
                    if (this.syncMulticastMessagingGroupCollection.Count == 0)
                    {
                        this.ReSearchCommand.Execute();
                    }
                    else
                    {
                        this.RefreshSelectionStatus();
                    }
                }

                this.IsImporting = false;
            }
            catch (Exception)
            {
                this.IsImporting = false;
            }
        }

        /// <summary>
        /// On Partial import return
        /// </summary>
        /// <param name="task">
        /// Import task.
        /// </param>
        private void OnPartialImportReturn(Task task)
        {
            // Completion handler shared by group import, member import and member delete; each
            // pass either continues with the next member, moves on to the next selected group, or
            // finishes. A faulted task leaves the lists untouched, so the user can act on the
            // warning, for example by deleting the member, and the chain resumes from here.
            if (task.IsCompleted && !task.IsFaulted && this.importingSyncMulticastMessagingGroup != null)
            {
                // The group is looked up by id in the displayed collection, because the selected
                // list and the collection may hold the same item but only the collection drives
                // the view.
                var removeSyncGroup = this.syncMulticastMessagingGroupCollection.SingleOrDefault(item => item.Id == this.importingSyncMulticastMessagingGroup.Id);
                if (removeSyncGroup != null)
                {
                    // A null member means this pass imported the group itself; otherwise the
                    // member just imported or deleted is dropped so that First() in ImportMember
                    // picks the next one.
                    if (this.importingSyncMulticastMessagingGroupMember != null)
                    {
                        // Remove member
                        removeSyncGroup.MessagingGroupMembers = removeSyncGroup.MessagingGroupMembers.Where(item => item.Id != this.importingSyncMulticastMessagingGroupMember.Id).ToList();
                        removeSyncGroup.MemberCount = removeSyncGroup.MessagingGroupMembers.Count();
                    }

                    // A group is only removed from the screen and the selection once all its
                    // members are handled, so an interrupted import keeps the group selected for
                    // the next attempt.
                    if (removeSyncGroup.MemberCount == 0)
                    {
                        // Remove group
                        this.syncMulticastMessagingGroupCollection.Remove(removeSyncGroup);
                        if (this.selectedSyncMulticastMessagingGroups.Contains(this.importingSyncMulticastMessagingGroup))
                        {
                            this.selectedSyncMulticastMessagingGroups.Remove(this.importingSyncMulticastMessagingGroup);
                        }
                    }

                    // Members remain, so the same group continues; returning here keeps
                    // IsImporting true while the next member call runs.
                    if (removeSyncGroup.MemberCount > 0)
                    {
                        // Continue import
                        this.ImportMember(removeSyncGroup);
                        return;
                    }
                }

                // selectedCount is refreshed here because the group just finished may have been
                // removed from the selection.
                this.selectedCount = this.selectedSyncMulticastMessagingGroups.Count;
                if (this.selectedCount > 0)
                {
                    // Recursion into AddToUniteAdmin handles the next selected group, which is
                    // always element 0 after the previous group was removed.
                    this.AddToUniteAdmin();
                }
                else
                {
                    // Only raised once every selected group is fully imported.
                    SynchronizationFacade.Instance.NotifySyncDone();

                    // An empty list triggers a new search so further pages from the call manager
                    // can appear; its Refresh publishes SyncStepDoneEvent when nothing is left.
                    if (this.syncMulticastMessagingGroupCollection.Count == 0)
                    {
                        this.ReSearchCommand.Execute();
                    }
                    else
                    {
                        this.RefreshSelectionStatus();
                    }
                }
            }

            // Reached on fault, on cancellation, and when the chain ends; not reached while the
            // chain continues with another member.
            this.IsImporting = false;
        }

        /// <summary>
        /// Import member.
        /// </summary>
        /// <param name="syncMulticastMessagingGroup">Synchronization multicast messaging group</param>
        private void ImportMember(SyncMulticastMessagingGroupModel syncMulticastMessagingGroup)
        {
            // Members are imported in list order; the caller has made sure MemberCount is above
            // zero, so the list is expected to be non-empty here.
            this.importingSyncMulticastMessagingGroupMember = syncMulticastMessagingGroup.MessagingGroupMembers.First();
            SynchronizationFacade.Instance.ImportMulticastMessagingGroupMember(this.importingSyncMulticastMessagingGroupMember.Id, this.ImportError).ContinueWith(this.OnPartialImportReturn, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Delete member.
        /// </summary>
        private void DeleteMember()
        {
            // Reset before the call so the delete button cannot be pressed twice while the request
            // runs.
            this.NeedToDeleteMemberError = false;
            this.AdditionalInformationFeedbackType = FeedbackType.None;
            this.IsImporting = true;

            // Deletes the member whose import failed, then uses the same completion handler, which
            // removes it from the local list and goes on with the remaining members.
            SynchronizationFacade.Instance.DeleteMulticastMessagingGroupMember(this.importingSyncMulticastMessagingGroupMember.Id, this.ImportError).ContinueWith(this.OnPartialImportReturn,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Import Error.
        /// </summary>
        /// <param name="exception">
        /// Exception thrown from service
        /// </param>
        /// <returns>
        /// True if the exception was a handled service fault
        /// </returns>
        private bool ImportError(Exception exception)
        {
            // Each fault type is tried in order and the first match shows its warning; returning
            // false tells the facade the exception was not a handled service fault.
            return ImportError<ModuleFaultedServiceFault>(exception, (faultException, faultName) => this.ShowWarning(faultName))
                || ImportError<MessagingGroupNotFoundServiceFault>(exception, (faultException, faultName) => this.ShowWarning(faultName, new object[] { faultException.Detail.CallId }))
                || ImportError<MessagingGroupMemberNotFoundServiceFault>(exception, (faultException, faultName) => this.ShowDeleteMemberWarning("Multicast" + faultName))
                || ImportError<MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault>(exception, (faultException, faultName) => this.ShowDeleteMemberWarning(faultName))
                || ImportError<MessagingGroupMaxNoOfMembersServiceFault>(exception, (faultException, faultName) => this.ShowDeleteMemberWarning(faultName))
                || ImportError<CategoryNotMulticastEnabledServiceFault>(exception, (faultException, faultName) => this.ShowDeleteMemberWarning(faultName, faultException.Detail.CategoryId))            
                || ImportError<InvalidMemberCategoryForMulticastGroupServiceFault>(exception, (faultException, faultName) => this.ShowDeleteMemberWarning(faultName, faultException.Detail.CategoryId))            
                || ImportError<CallIdOccupiedByDeviceAddressServiceFault>(exception, (faultException, faultName) => this.ShowOccupiedCallIdWarning("DeviceAddress", faultException.Detail.CallId))            
                || ImportError<CallIdOccupiedByMessagingGroupServiceFault>(exception, (faultException, faultName) => this.ShowOccupiedCallIdWarning("MessagingGroup", faultException.Detail.CallId))            
                || ImportError<CallIdOccupiedByUserServiceFault>(exception, (faultException, faultName) => this.ShowOccupiedCallIdWarning("User", faultException.Detail.CallId))            
                || ImportError<UserExistsOnMessagingGroupServiceFault>(exception, (faultException, faultName) => this.ShowAlreadyImportedToGroupWarning(faultException.Detail.CallId));
        }

        /// <summary>
        /// Show delete member warning.
        /// </summary>
        /// <param name="faultName">
        /// Name of service fault exception.
        /// </param>
        /// <param name="categoryId">
        /// Id of wrong category.
        /// </param>
        /// <returns>
        /// True
        /// </returns>
        private bool ShowDeleteMemberWarning(string faultName, int categoryId = 0)
        {
            // categoryId 0 means no category is involved, and the third format argument is then
            // empty; a non-zero id must exist in moduleCategories or Single throws.
            var formatArgs = new object[]
            {
                this.importingSyncMulticastMessagingGroup.Name, this.importingSyncMulticastMessagingGroupMember != null ? this.importingSyncMulticastMessagingGroupMember.CallId : string.Empty, categoryId != 0 ? this.moduleCategories.Single(item => item.Id == categoryId).Name : string.Empty
            };

            var additionalInformation =
                string.Format(
                    LocalizationResource.Infrastructure_Import_MemberMustBeRemoved_Message,
                    this.importingSyncMulticastMessagingGroupMember != null ? this.importingSyncMulticastMessagingGroupMember.CallId : string.Empty,
                    this.importingSyncMulticastMessagingGroup.Name);
            // Set through the dispatcher because the fault handler may run off the UI thread, and
            // the setter refreshes DeleteMemberCommand.
            Facades.Dispatcher.BeginInvoke(() => this.NeedToDeleteMemberError = true);
            return this.ShowWarning(faultName, formatArgs, additionalInformation);
        }

        /// <summary>
        /// Show occupied CallId warning.
        /// </summary>
        /// <returns>
        /// True
        /// </returns>
        private bool ShowOccupiedCallIdWarning(string occupiedByWhat, string callId)
        {
            // The word for the kind of owner, such as DeviceAddress or User, is read from
            // resources so it fits into the shared sentence.
            occupiedByWhat = LocalizationResource.ResourceManager.GetStringSafe("Infrastructure.Import." + occupiedByWhat + ".LowerCase");
            var formatArgs = new object[]
            {
                callId, occupiedByWhat
            };

            return this.ShowWarning("GroupCallIdOccupiedBySomething", formatArgs);
        }

        /// <summary>
        /// Show member already exists on group warning.
        /// </summary>
        /// <param name="callId">
        /// Call id.
        /// </param>
        /// <returns>
        /// True if handled 
        /// </returns>
        private bool ShowAlreadyImportedToGroupWarning(string callId)
        {
            var statementAddition = string.Format(
                LocalizationResource.Infrastructure_Import_MemberMustBeRemoved_Message,
                this.importingSyncMulticastMessagingGroupMember != null ? this.importingSyncMulticastMessagingGroupMember.CallId : string.Empty,
                this.importingSyncMulticastMessagingGroup.Name ?? string.Empty);
            Facades.Dispatcher.BeginInvoke(() => this.NeedToDeleteMemberError = true);

            return this.ShowWarning("MemberAlreadyExistOnGroup", new object[] { callId }, statementAddition);
        }

        /// <summary>
        /// Show warning.
        /// </summary>
        /// <param name="faultName">
        /// Name of service fault exception.
        /// </param>
        /// <param name="formatArgs">
        /// Format arguments.
        /// </param>
        /// <param name="statementAddition">
        /// Statement addition.
        /// </param>
        /// <returns>
        /// True
        /// </returns>
        private bool ShowWarning(string faultName, object[] formatArgs = null, string statementAddition = null)
        {
            // The warning is posted to the UI thread; the method always returns true so
            // ImportError stops at the first matching fault.
            Facades.Dispatcher.BeginInvoke(() =>
            {
                this.AdditionalInformationFeedbackType = FeedbackType.Warning;
                this.AdditionalInformationFeedbackMessage = BuildStatement(faultName, formatArgs, statementAddition);
            });

            return true;
        }
    }
}
