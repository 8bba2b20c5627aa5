/*
 * Drives a WPF screen that reads users from Excel, XML or CSV files into a staging table, shows
 * the staged rows with search and paging, and lets the user mark, delete or synchronize them. On
 * construction and whenever a server endpoint is chosen, Refresh loads the file-import
 * configuration. It then waits for the lookup tables (device categories, organizations,
 * access-right groups, competence credentials) and loads groups and finally the staged users,
 * which OnSyncActiveDirectoryUsers turns into display rows using those lookups. Server pushes
 * arrive through publish/subscribe topics. They reload lookups, update a progress message or
 * reload the staged users. Busy state is tracked under several BusyWaiter keys that each action
 * sets and that a completion or failure path releases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Authorization;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System.IO;
using System.Configuration;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// Exported to the MEF container with a shared creation policy, so every importer receives the
    /// same instance and the subscriptions made in the constructor exist once per container.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FileImportViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>
    {
        /// <summary>
        /// Looks up localized dialog texts and tooltips by key; ResourceManager.GetString returns
        /// null for a key missing from this resource set.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.Users.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Site taken from the last-site-selected event at construction. Refresh overwrites its
        /// ServerEndpoint, and its Id filters incoming notifications and scopes the import, export,
        /// marking and delete calls.
        /// </summary>
        private readonly SiteModel site;
        /// <summary>
        /// Shared busy indicator driven under separate keys: "FileImport", "Importing" or
        /// "Exporting" followed by the session originator id, and "GetCompetenceCredentials".
        /// </summary>
        private readonly BusyWaiter busyWaiter = new BusyWaiter(false);

        /// <summary>
        /// Created fresh for each import attempt; its contents are shown after the exception
        /// message in the import error dialog.
        /// </summary>
        private StringBuilder errorRows;
        private ActiveDirectoryModel activeDirectoryModel;
        /// <summary>
        /// Groups of the configured directory as last loaded by GetGroups; their ids choose which
        /// staged users are fetched and supply the names for each row's group column.
        /// </summary>
        private readonly ObservableCollection<ActiveDirectoryGroupUiModel> currentActiveDirectoryGroups = new ObservableCollection<ActiveDirectoryGroupUiModel>();
        private List<DeviceTypeModel> existingDeviceTypes;
        private readonly CollectionViewSource currentActiveDirectoryGroupsViewSource = new CollectionViewSource();
        private readonly CollectionViewSource allActiveDirectoryGroupsViewSource = new CollectionViewSource();
        private string groupFilter;
        /// <summary>
        /// Maps each CallIdAttributeContainerModel value, as an int, to its member name; filled
        /// once in the constructor and exposed through CallIdMappingOptions.
        /// </summary>
        private readonly Dictionary<int, string> callIdMappings = new Dictionary<int, string>();
        /// <summary>
        /// Device category lookup keyed by id. After a successful load it holds a "None" entry with
        /// id -1 plus the server's categories, and it turns category ids on rows into names.
        /// </summary>
        private readonly Dictionary<int, DeviceTypeWithCategoryModel> existingDeviceTypeWithCategories = new Dictionary<int, DeviceTypeWithCategoryModel>();
        /// <summary>
        /// Organizations from every level of the cached hierarchy, keyed by id, used to turn a
        /// row's organization ids into names.
        /// </summary>
        private readonly Dictionary<int, OrganizationModel> existingOrganizations = new Dictionary<int, OrganizationModel>();
        private List<SyncActiveDirectoryUserDataContract> syncUsersFromFile = new List<SyncActiveDirectoryUserDataContract>();
        /// <summary>
        /// Full set of staged users bound to the screen; the search runs over this collection, and
        /// each reload replaces its contents in place.
        /// </summary>
        private ObservableCollection<SyncActiveDirectoryUserUiModel> syncActiveDirectoryUsers = new ObservableCollection<SyncActiveDirectoryUserUiModel>();
        /// <summary>
        /// Result of the latest search across all pages, not just the visible one. Paging, the
        /// marking command's enablement and the all-users fallbacks of marking and deleting work on
        /// this list.
        /// </summary>
        private List<SyncActiveDirectoryUserUiModel> filteredActiveDirectoryUsers = new List<SyncActiveDirectoryUserUiModel>();
        /// <summary>
        /// Rows selected in the grid; when it is empty, marking and deleting fall back to the whole
        /// filtered list after a confirmation.
        /// </summary>
        private List<SyncActiveDirectoryUserUiModel> selectedSyncActiveDirectoryUsers = new List<SyncActiveDirectoryUserUiModel>();
        private ObservableCollection<ActiveDirectoryGroupConfigurationModel> groupConfiguration = new ObservableCollection<ActiveDirectoryGroupConfigurationModel>();
        private ActiveDirectoryValidationModel activeDirectoryStatus;
        /// <summary>
        /// Access-right groups keyed by Guid; each successful load replaces the whole dictionary.
        /// </summary>
        private Dictionary<Guid, AccessRightGroupModel> existingAccessRightsGroups = new Dictionary<Guid, AccessRightGroupModel>();
        /// <summary>
        /// Competence credentials keyed by id; GetCompetenceCredentials loads them in full and
        /// RefreshCompetenceCredentials patches them per id.
        /// </summary>
        private Dictionary<int, CompetenceCredentialContract> existingCompetenceCredentials = new Dictionary<int, CompetenceCredentialContract>();
        /// <summary>
        /// Newest LastImport among the rows of the latest reload, null when no row has one; copied
        /// onto the directory model.
        /// </summary>
        private DateTime? lastestImport;
        /// <summary>
        /// Default export format key, which Filter maps to a save-dialog filter.
        /// </summary>
        private string selectedFileType = "xlsm";
        private string busyMessage = "Please wait...";
        private bool includeUsers;

        /// <summary>
        /// MEF builds the view model from the event aggregator and the payloads of the last
        /// selection events. Construction starts the first asynchronous load and fills the call-id
        /// mapping. It also wires the commands and subscribes to the server topics, so all data
        /// arrives after the constructor has returned.
        /// </summary>
        [ImportingConstructor]
        public FileImportViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent, LastActiveDirectorySelectedEvent lastActiveDirectorySelectedEvent)
            : base(new[] { 10, 20, 50, 100 }, 3)
        {
            this.eventAggregator = eventAggregator;
            this.site = lastSiteSelectedEvent.Payload;
            // Starts with an empty model rather than null, so GetCompetenceCredentials, which
            // returns early on a null model, still loads during the first Refresh before the
            // server configuration has been assigned.
            this.activeDirectoryModel = new ActiveDirectoryModel();

            Refresh(this.site.ServerEndpoint);

            // Enum.GetNames and Enum.GetValues both return members ordered by value, so index i
            // names the same member in both arrays; e.g. a member with value 2 becomes the entry 2
            // -> its name.
            var callIdContainers = Enum.GetNames(typeof(CallIdAttributeContainerModel));
            var callIdContainersKeys = Enum.GetValues(typeof(CallIdAttributeContainerModel));
            for (var i = 0; i < callIdContainersKeys.Length; i++)
            {
                this.callIdMappings.Add((int)callIdContainersKeys.GetValue(i), callIdContainers[i]);
            }

            // Choosing another server endpoint reruns the whole load against that endpoint.
            this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(this.Refresh);

            // Each command pairs an action with a predicate; the predicates are re-evaluated when
            // RaiseCanExecuteChanged is called, as happens after searches, reloads and deletes.
            ExportToFileCommand = new DelegateCommand(ExportToFileDialog, OkToExportToFile);
            ImportFromFileCommand = new DelegateCommand(ImportFromFile, OkToImportFromFile);
            AddToUniteAdminCommand = new DelegateCommand(AddToUniteAdmin, OkToAddToUniteAdmin);
            DeleteSyncUserCommand = new DelegateCommand(DeleteSyncUser, OkToDeleteFromSyncTable);
            StartSynchronizationCommand = new DelegateCommand(StartSynchronization, OkToStartSynchronization);

            // The directory configuration changed on the server. The handler moves to the UI
            // thread and ignores notifications for other sites. For a user holding the file-import
            // claim, it reloads the directory and validates it again.
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF", data =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    var notification = ActiveDirectoryNotification.Parse(data);
                    if (notification.SiteId != this.site.Id)
                        return;

                    if (ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserFileImport))
                    {
                        // Both continuations use the synchronization context captured inside the
                        // dispatcher callback, so they run on the UI thread and may touch bound
                        // properties.
                        SystemSetupFacade.Instance.GetActiveDirectory(this.site, this.site.ServerEndpoint).ContinueWith(getAdTask =>
                        {
                            if (getAdTask.IsFaulted || getAdTask.Result == null)
                                return;

                            // Copies server data into the existing model instance instead of
                            // replacing it, so bindings keep the same object. The state and the
                            // latest import time kept here are then set explicitly, and
                            // notifications for nested members are raised by hand.
                            ActiveDirectoryConverter.Project(this.ActiveDirectoryModel, getAdTask.Result);
                            this.ActiveDirectoryModel.State = ModuleStateKind.Configured;
                            this.ActiveDirectoryModel.LastImport = this.lastestImport;

                            this.OnPropertyChanged(() => this.ActiveDirectoryModel.ActiveDirectoryUser);
                            this.OnPropertyChanged(() => this.ActiveDirectoryModel.DomainType);

                            SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(this.ActiveDirectoryModel, this.site).ContinueWith(validationTask =>
                            {
                                if (validationTask.IsFaulted || validationTask.Result == null)
                                    return;

                                // Ends as Active or Invalid from the validation result; a failed
                                // or empty validation leaves the state at Configured.
                                this.ActiveDirectoryModel.State = validationTask.Result.IsValid ?
                                    ModuleStateKind.Active :
                                    ModuleStateKind.Invalid;
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });
            });

            // Any add, delete or update of a device category reloads both device lookups; rows
            // already built keep their old category text until the staged users are reloaded.
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", data =>
            {
                this.GetDeviceTypeWithCategories();
            });

            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", data =>
            {
                this.GetDeviceTypeWithCategories();
            });

            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", data =>
            {
                this.GetDeviceTypeWithCategories();
            });

            // Credential changes patch the credential lookup and rebuild the credential text of
            // existing rows through RefreshCompetenceCredentials.
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", async data =>
            {
                await RefreshCompetenceCredentials(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", async data =>
            {
                await RefreshCompetenceCredentials(data);
            });

            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", async data =>
            {
                await RefreshCompetenceCredentials(data);
            });

            // Progress of marking users for import: sets the per-session "Importing" busy key and
            // shows how much has been done.
            PublishSubscribeFacade.Instance.Subscribe("SyncActiveDirectoryAddUserToUniteAmProgress CF02BD37-D9BA-4D9A-8248-CBF00A365071", data =>
            {
                this.BusyWaiter.SetBusyState($"Importing{ClaimsIdentitySessionManager.Current.OriginatorId}", true);
                var notification = ActiveDirectorySyncNotification.Parse(data);
                // Zero of zero would divide 0 by 0 and print a NaN percentage, so an empty message
                // is shown instead.
                if (notification.CurrentCount == 0 && notification.TotalCount == 0)
                {
                    this.BusyMessage = string.Empty;
                    return;
                }

                // P0 formats the ratio as a whole percentage; e.g. 50 of 200 gives 0.25, shown as
                // 25 percent followed by "imported...".
                this.BusyMessage = $"{((double)notification.CurrentCount) / notification.TotalCount:P0} imported...";
            });

            // Users were imported. Groups are reloaded first because the staged-user query is
            // built from their ids, then the users are refetched. The continuation has no
            // scheduler, so GetSyncActiveDirectoryUsers runs off the UI thread.
            PublishSubscribeFacade.Instance.Subscribe("SyncActiveDirectoryUserImported D16A23BC-D9FA-49AA-A598-D2D3D05DA647", data =>
            {
                this.GetGroups().ContinueWith(task =>
                {
                    this.GetSyncActiveDirectoryUsers();
                });
            });

            // File import finished on the server: the staged users are reloaded on the UI thread,
            // and Clear is called on the busy indicator instead of releasing a single key.
            PublishSubscribeFacade.Instance.Subscribe("FileImportCompletedTopic BC921A56-0D53-4006-B11E-4181EF96217B", data =>
            {
                Dispatcher.BeginInvoke(GetSyncActiveDirectoryUsers);
                this.BusyWaiter.Clear();
            });

            // File import failed on the server: the server's message is shown and the "FileImport"
            // key set by ImportFromFile is released.
            PublishSubscribeFacade.Instance.Subscribe("FileImportFailedTopic 573C8979-829E-4E74-B892-C0E3369E886B", (data) =>
            {
                var notification = ActiveDirectorySyncNotification.Parse(data);
                CommonDialogHelpers.ShowInformationDialog(() => "Error importing file", () => notification.Message, ModalDialogIconType.Warning);
                this.BusyWaiter.SetBusyState("FileImport", false);
            });
        }

        /// <summary>
        /// Text shown with the busy indicator; each long operation sets it before starting, and the
        /// progress handler updates it.
        /// </summary>
        public string BusyMessage
        {
            get => this.busyMessage;
            set
            {
                this.busyMessage = value;
                OnPropertyChanged(() => this.BusyMessage);
            }
        }

        /// <summary>
        /// Setting a different model raises notifications for the model and for each bound member,
        /// so bindings to nested paths refresh too; assigning an equal model does nothing.
        /// </summary>
        public ActiveDirectoryModel ActiveDirectoryModel
        {
            get => this.activeDirectoryModel;
            set
            {
                if (Equals(value, this.activeDirectoryModel))
                    return;

                this.activeDirectoryModel = value;
                OnPropertyChanged(() => ActiveDirectoryModel);
                OnPropertyChanged(() => this.activeDirectoryModel.ActiveDirectoryUser);
                OnPropertyChanged(() => this.activeDirectoryModel.DomainType);
                OnPropertyChanged(() => this.activeDirectoryModel.Domain);
                OnPropertyChanged(() => this.activeDirectoryModel.DomainContextType);
                OnPropertyChanged(() => this.activeDirectoryModel.EnableAutomaticSync);
                OnPropertyChanged(() => this.activeDirectoryModel.Username);
            }
        }

        public ICollectionView CurrentActiveDirectoryGroups => this.currentActiveDirectoryGroupsViewSource.View;

        public BusyWaiter BusyWaiter => this.busyWaiter;

        /// <summary>
        /// Replacing the collection also raises the page view, because that view is built from
        /// scratch on every read.
        /// </summary>
        public ObservableCollection<SyncActiveDirectoryUserUiModel> SyncActiveDirectoryUsers
        {
            get => this.syncActiveDirectoryUsers;
            set
            {
                if (Equals(value, this.syncActiveDirectoryUsers))
                    return;
                this.syncActiveDirectoryUsers = value;
                OnPropertyChanged(() => this.SyncActiveDirectoryUsers);
                OnPropertyChanged(() => this.FiltredSyncActiveDirectoryUsersPages);
            }
        }


        /// <summary>
        /// Builds a new sorted view on every read: rows by ascending ShowWarning, then newest
        /// LastImport first. A filtered list shorter than one batch is shown whole. Otherwise only
        /// the current page is shown; e.g. BatchCount 20 and page index 2 skip 40 rows and show
        /// rows 41 to 60.
        /// </summary>
        public CollectionViewSource FiltredSyncActiveDirectoryUsersPages
        {
            get
            {
                var usersSource = new CollectionViewSource();
                usersSource.SortDescriptions.Add(new SortDescription(nameof(SyncActiveDirectoryUserUiModel.ShowWarning), ListSortDirection.Ascending));
                usersSource.SortDescriptions.Add(new SortDescription(nameof(SyncActiveDirectoryUserUiModel.LastImport), ListSortDirection.Descending));

                if (this.filteredActiveDirectoryUsers.Count < BatchCount)
                {
                    usersSource.Source = this.filteredActiveDirectoryUsers;
                }
                else
                {
                    usersSource.Source = this.filteredActiveDirectoryUsers.Skip(CurrentPageIndex * BatchCount).Take(BatchCount);
                }

                // Clears the current item so that no row starts out selected in the grid.
                usersSource.View.MoveCurrentTo(null);
                return usersSource;
            }
        }

        /// <summary>
        /// Replaced by the grid's selection; the delete handlers clear it in place.
        /// </summary>
        public List<SyncActiveDirectoryUserUiModel> SelectedSyncActiveDirectoryUsers
        {
            get => this.selectedSyncActiveDirectoryUsers;
            set
            {
                if (Equals(value, this.selectedSyncActiveDirectoryUsers))
                    return;
                this.selectedSyncActiveDirectoryUsers = value;
                OnPropertyChanged(() => this.SelectedSyncActiveDirectoryUsers);
            }
        }

        public ObservableCollection<ActiveDirectoryGroupConfigurationModel> GroupConfiguration
        {
            get => this.groupConfiguration;
            set
            {
                if (Equals(value, this.groupConfiguration))
                    return;
                this.groupConfiguration = value;
                OnPropertyChanged(() => this.GroupConfiguration);
            }
        }

        public CollectionViewSource AllActiveDirectoryGroups => this.allActiveDirectoryGroupsViewSource;

        public string GroupFilter
        {
            get => this.groupFilter;
            set
            {
                this.groupFilter = value;
                OnPropertyChanged(() => this.GroupFilter);
            }
        }

        public string SelectedFileType
        {
            get => this.selectedFileType;
            set
            {
                this.selectedFileType = value;
                OnPropertyChanged(() => this.SelectedFileType);
            }
        }

        public Dictionary<Guid, AccessRightGroupModel> AccessRightsGroups => this.existingAccessRightsGroups;

        public Dictionary<int, OrganizationModel> Organizations => this.existingOrganizations;

        public Dictionary<int, DeviceTypeWithCategoryModel> DeviceTypesWithCategory => this.existingDeviceTypeWithCategories;

        public Dictionary<int, string> CallIdMappingOptions => this.callIdMappings;

        /// <summary>
        /// Passed as the last argument of GenerateTemplateFile when exporting.
        /// </summary>
        public bool IncludeUsers
        {
            get => this.includeUsers;
            set
            {
                this.includeUsers = value;
                OnPropertyChanged(() => this.IncludeUsers);
            }
        }

        /// <summary>
        /// False for a null or empty collection; gates the delete command.
        /// </summary>
        public bool AnySyncActiveDirectoryUsersAvailable => SyncActiveDirectoryUsers != null && SyncActiveDirectoryUsers.Any();

        /// <summary>
        /// IsActiveDirectoryOk is derived from this value, so the setter raises it as well.
        /// </summary>
        public ActiveDirectoryValidationModel ActiveDirectoryStatus
        {
            get => this.activeDirectoryStatus;
            set
            {
                this.activeDirectoryStatus = value;
                OnPropertyChanged(() => this.ActiveDirectoryStatus);
                OnPropertyChanged(() => this.IsActiveDirectoryOk);
            }
        }

        public bool IsActiveDirectoryOk => this.activeDirectoryStatus != null && this.activeDirectoryStatus.IsValid;

        public DelegateCommand ExportToFileCommand { get; private set; }

        public DelegateCommand ImportFromFileCommand { get; private set; }

        public DelegateCommand AddToUniteAdminCommand { get; private set; }

        public DelegateCommand StartSynchronizationCommand { get; private set; }

        public DelegateCommand DeleteSyncUserCommand { get; private set; }

        /// <summary>
        /// Asks the server to run an import for the ids held in currentActiveDirectoryGroups; makes
        /// no call while no directory model is set.
        /// </summary>
        public void RunImportGroups(ActiveDirectoryModel model)
        {
            if (ActiveDirectoryModel == null)
                return;

            var groups = this.currentActiveDirectoryGroups.Select(u => u.Id).ToList();
            SystemSetupFacade.Instance.SetActiveDirectoryGroupRunImport(groups, this.site.ServerEndpoint)
                .ContinueWith(OnRunImportGroups, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Reloads everything for the given endpoint. It stores the endpoint on the site and
        /// fetches the file-import configuration. In a thread-pool continuation it then blocks
        /// until every lookup task has finished, and only then assigns the configuration and loads
        /// groups and users. That order lets the row builder find category, organization,
        /// access-right and credential names.
        /// </summary>
        public void Refresh(ServerEndpointModel model)
        {
            this.site.ServerEndpoint = model;
            SystemSetupFacade.Instance.GetFileImport(this.site, this.site.ServerEndpoint)
                .ContinueWith(result =>
                {
                    Task.WaitAll(this.GetMiscData());

                    // A null configuration leaves the current model and rows as they are.
                    if (result.Result != null)
                    {
                        this.ActiveDirectoryModel = result.Result;
                        this.GetGroups().ContinueWith(task => { this.GetSyncActiveDirectoryUsers(); });
                    }
                });
        }

        /// <summary>
        /// Searches locally over the staged users and returns an already completed task. An empty
        /// pattern yields all users. Otherwise a user matches when SID, user name, first name, last
        /// name or call id contains the pattern, comparing lower-cased invariant text and skipping
        /// null fields. TotalCount gets the match count and Index the smaller of that count and one
        /// batch; e.g. 7 matches with a batch of 20 give Index 7.
        /// </summary>
        protected override Task<Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // Returns null rather than a task when there is no users collection or no search
            // state.
            if (SyncActiveDirectoryUsers == null)
                return null;
            if (searchState == null)
                return null;

            Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel> result;
            if (string.IsNullOrEmpty(pattern))
            {
                searchState.TotalCount = SyncActiveDirectoryUsers.Count;
                searchState.Index = Math.Min(SyncActiveDirectoryUsers.Count, searchState.BatchCount);
                result = new Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>(SyncActiveDirectoryUsers, searchState);
            }
            else
            {
                var patternLower = pattern.ToLowerInvariant();
                var foundSyncUsers = SyncActiveDirectoryUsers.Where(u =>
                    u.SidAd != null && u.SidAd.ToLowerInvariant().Contains(patternLower) ||
                    u.UserName != null && u.UserName.ToLowerInvariant().Contains(patternLower) ||
                    u.FirstName != null && u.FirstName.ToLowerInvariant().Contains(patternLower) ||
                    u.LastName != null && u.LastName.ToLowerInvariant().Contains(patternLower) ||
                    u.CallId != null && u.CallId.ToLowerInvariant().Contains(patternLower)).ToList();
                if (foundSyncUsers != null)
                {
                    searchState.TotalCount = foundSyncUsers.Count;
                    searchState.Index = Math.Min(foundSyncUsers.Count, searchState.BatchCount);
                }

                result = new Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>(foundSyncUsers, searchState);
            }

            var task = new TaskCompletionSource<Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>>();
            task.SetResult(result);
            return task.Task;
        }

        /// <summary>
        /// Receives a search result. The full result becomes the filtered list, and the state's
        /// Index and Count describe the current page. For page index 2, batch 20 and 45 results:
        /// Index = min(60, 45) = 45 and Count = min(45 - 40, 20) = 5.
        /// </summary>
        protected override void Refresh(IEnumerable<SyncActiveDirectoryUserUiModel> items, SearchStateModel state)
        {
            this.filteredActiveDirectoryUsers = items.ToList();

            if (CurrentPageIndex <= 0)
            {
                state.Index = Math.Min(BatchCount, state.TotalCount);
                state.Count = Math.Min(state.BatchCount, state.TotalCount);
            }
            else
            {
                state.Index = Math.Min(BatchCount * (CurrentPageIndex + 1), state.TotalCount);
                state.Count = Math.Min(state.TotalCount - (BatchCount * CurrentPageIndex), state.BatchCount);
            }

            // Makes the grid re-read the page view, which is built from the new filtered list.
            OnPropertyChanged(() => this.FiltredSyncActiveDirectoryUsersPages);

            // The marking command's predicate depends on the filtered list being non-empty.
            AddToUniteAdminCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Enabled when at least one staged user is ReadyToImport; unlike the other predicates,
        /// this one does not consult the automatic-sync flag.
        /// </summary>
        private bool OkToStartSynchronization()
        {
            return this.syncActiveDirectoryUsers.Any(user => user.Status == SyncActiveDirectoryUserImportStateModel.ReadyToImport);
        }

        /// <summary>
        /// Uses the same per-session "Importing" busy key as the progress handler. The request goes
        /// out as a published notification command. When the UseInProcessService app setting parses
        /// as true, the import is also run in this process.
        /// </summary>
        private void StartSynchronization()
        {
            BusyWaiter.SetBusyState($"Importing{ClaimsIdentitySessionManager.Current.OriginatorId}", true);
            this.BusyMessage = "Starting synchronization..";
            var cmd = ActiveDirectorySyncNotification.RequestFileImport();
            CommandFacade.Instance.SendCommand(new PublishNotificationCommand { Notification = cmd });

            var useInProcess = ConfigurationManager.AppSettings.Get("UseInProcessService");
            if (bool.TryParse(useInProcess, out var result) && result)
            {
                SynchronizationFacade.Instance.RunFileImport();
            }
        }

        private bool OkToImportFromFile()
        {
            return CheckEnableAutomaticSync();
        }

        private bool OkToExportToFile()
        {
            return CheckEnableAutomaticSync();
        }

        /// <summary>
        /// Marking needs automatic sync off and at least one user in the current search result.
        /// </summary>
        private bool OkToAddToUniteAdmin()
        {
            return CheckEnableAutomaticSync() && filteredActiveDirectoryUsers.Any();
        }

        private bool OkToDeleteFromSyncTable()
        {
            return CheckEnableAutomaticSync() && AnySyncActiveDirectoryUsersAvailable;
        }

        /// <summary>
        /// True only when a model exists and its automatic synchronization is switched off; the
        /// import, export, marking and delete predicates build on this.
        /// </summary>
        private bool CheckEnableAutomaticSync()
        {
            if (this.activeDirectoryModel == null)
                return false;

            return !this.activeDirectoryModel.EnableAutomaticSync;
        }

        /// <summary>
        /// With a search text present, shows the filter-active warning and exports only after a
        /// positive answer; a closed dialog (null) or a No (false) cancels.
        /// </summary>
        private void ExportToFileDialog()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                CommonDialogHelpers.ShowConfirmationDialog(string.Empty, resourceManager.GetString("FileImport_FilterIsActive"), string.Empty, result =>
                {
                    if (result == null || result == false)
                        return;

                    ExportToFile();
                });
                return;
            }

            ExportToFile();
        }

        /// <summary>
        /// Asks for a target file, has the server generate the template for this site and writes
        /// the returned bytes into that file. The suggested name is the current date in the short
        /// date pattern with slashes changed to hyphens, since '/' cannot appear in a file name,
        /// followed by _Users.
        /// </summary>
        private void ExportToFile()
        {
            var saveFileDialog = new SaveFileDialog
            {
                FileName = $"{DateTime.Now.ToString("d").Replace('/', '-')}_Users",
                Filter = this.Filter(SelectedFileType),
            };

            var dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult != null && (bool)dialogResult)
            {
                // Checked after the dialog has closed, so a screen lock that happened while the
                // dialog was open still aborts the export.
                if (Controls.AutoLockControl.IsLocked)
                {
                    Controls.AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                // The format follows the extension of the chosen name, compared in lower case; any
                // other extension, or none, falls back to CSV.
                var safeFilename = Path.GetExtension(saveFileDialog.SafeFileName) ?? string.Empty;
                var fileTemplateType = FileTemplateTypeDataContract.Csv;
                switch (safeFilename.ToLower())
                {
                    case ".csv":
                        fileTemplateType = FileTemplateTypeDataContract.Csv;
                        break;
                    case ".xml":
                        fileTemplateType = FileTemplateTypeDataContract.Xml;
                        break;
                    case ".xlsm":
                        fileTemplateType = FileTemplateTypeDataContract.XlsmExcel;
                        break;
                    case ".xlsx":
                        fileTemplateType = FileTemplateTypeDataContract.XlsxExcel;
                        break;
                }

                this.BusyMessage = "Exporting";
                this.BusyWaiter.SetBusyState($"Exporting{ClaimsIdentitySessionManager.Current.OriginatorId}", true);
                // Only the bare file name is sent; the template type and the IncludeUsers flag
                // decide what the server generates.
                SynchronizationFacade.Instance.GenerateTemplateFile(saveFileDialog.SafeFileName, this.site.Id, fileTemplateType, this.includeUsers).ContinueWith(result =>
                {
                    // The busy key is released on every outcome. This continuation runs on a
                    // thread-pool thread, so the file write is marshalled to the dispatcher.
                    this.BusyWaiter.SetBusyState($"Exporting{ClaimsIdentitySessionManager.Current.OriginatorId}", false);
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (result.IsFaulted || result.IsCanceled)
                            return;

                        // SaveFileDialog.OpenFile opens the file chosen in the dialog, creating it
                        // if needed, for the bytes to be written.
                        var stream = saveFileDialog.OpenFile();
                        if (stream != null)
                        {
                            // A failed template request returns above, before the file is
                            // opened.
                            stream.Write(result.Result, 0, result.Result.Count());
                            stream.Close();
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Maps a format key to a dialog filter of the form description|pattern; unknown keys get
        /// the macro-enabled Excel filter, the same as the default SelectedFileType.
        /// </summary>
        private string Filter(string fileType)
        {
            switch (fileType)
            {
                case "csv":
                    return "CSV file (*.csv)|*.csv";
                case "xml":
                    return "XML file (*.xml)|*.xml";
                case "xlsm":
                    return "Excel file (macro enabled) (*.xlsm)|*.xlsm";
                case "xlsx":
                    return "Excel file (*.xlsx)|*.xlsx";
                default:
                    return "Excel file (macro enabled) (*.xlsm)|*.xlsm";
            }
        }

        /// <summary>
        /// Reads the chosen file into memory and passes the bytes, the full path and the site id to
        /// the synchronization facade. The server reports the outcome through the completion and
        /// failure topics. Those reload the staged users or show the error, and they release the
        /// "FileImport" key.
        /// </summary>
        private void ImportFromFile()
        {
            var dlg = new OpenFileDialog
            {
                Filter = "Excel file (macro enabled) (*.xlsm)|*.xlsm|Excel file (*.xlsx)|*.xlsx|XML file (*.xml)|*.xml|CSV files (*.csv)|*.csv",
                Multiselect = false
            };

            var dialogResult = dlg.ShowDialog();
            if (dialogResult != null && (bool)dialogResult)
            {
                if (Controls.AutoLockControl.IsLocked)
                {
                    Controls.AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                this.BusyWaiter.SetBusyState("FileImport", true);
                this.BusyMessage = "Reading, checking and storing the users of the file..";

                // Reset for each attempt so the error dialog shows only text from this attempt.
                this.errorRows = new StringBuilder();

                Stream stream = null;

                try
                {
                    // Rows read from a previous file are dropped before the new file is read.
                    this.syncUsersFromFile?.Clear();

                    stream = dlg.OpenFile();
                    var bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    stream.Close();
                    SynchronizationFacade.Instance.ImportFile(bytes, dlg.FileName, site.Id, true);
                }
                catch (Exception e)
                {
                    // Any exception while opening, reading or handing over the file closes the
                    // stream if it was opened, releases the busy key and shows the message.
                    stream?.Close();

                    this.BusyWaiter.SetBusyState("FileImport", false);
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "FileImport_FileImportWithErrors",
                        () => $"{e.Message}{Environment.NewLine}{this.errorRows}", ModalDialogIconType.Warning);
                }
            }
        }

        /// <summary>
        /// Entry point for marking users. It returns while no directory model is set. With a search
        /// text present, the user confirms first, because the users taken come from the current
        /// search result.
        /// </summary>
        private void AddToUniteAdmin()
        {
            if (ActiveDirectoryModel == null)
                return;

            if (!string.IsNullOrEmpty(SearchText))
            {
                CommonDialogHelpers.ShowConfirmationDialog(string.Empty, resourceManager.GetString("FileImport_FilterIsActive"), string.Empty, result =>
                {
                    if (result == null || result == false)
                        return;

                    CheckIfAllRowsAreSelected();
                });
                return;
            }

            CheckIfAllRowsAreSelected();
        }

        /// <summary>
        /// With no rows selected, the user is asked whether to take every user of the current
        /// search result, across all pages; otherwise only the selected rows are used.
        /// </summary>
        private void CheckIfAllRowsAreSelected()
        {
            if (this.selectedSyncActiveDirectoryUsers.Count <= 0)
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    resourceManager,
                    string.Empty,
                    "FileImport_NoUsersSelected",
                    string.Empty,
                    result =>
                    {
                        if (result == null || result == false)
                            return;

                        this.CheckIfAddUserWarningDialogIsNeeded(this.filteredActiveDirectoryUsers);
                    });
                return;
            }

            this.CheckIfAddUserWarningDialogIsNeeded(this.selectedSyncActiveDirectoryUsers);
        }

        /// <summary>
        /// Counts conflicts among the chosen users and asks for confirmation when any exist; every
        /// chosen user is passed on either way. A username clash takes precedence over a call-id
        /// clash, and only users with neither count as importable. Devices add one for an existing
        /// primary device plus one per existing extra device. E.g. three users, one with a taken
        /// username and another whose two extra devices exist: importable 2, username 1, devices 2.
        /// </summary>
        private void CheckIfAddUserWarningDialogIsNeeded(IEnumerable<SyncActiveDirectoryUserUiModel> selectedUsers)
        {
            var usersToImport = new List<SyncActiveDirectoryUserModel>();
            var importCount = 0;
            var usernameAlreadyExistCount = 0;
            var callidAlreadyExistCount = 0;
            var deviceWithCallIdCategoryConfigCount = 0;
            int deviceTypeCategoryConflictCount = 0;

            if (selectedUsers != null)
            {
                foreach (var user in selectedUsers)
                {
                    if (user.UsernameAlreadyExistInDatabase)
                        usernameAlreadyExistCount += 1;
                    else if (user.UserWithCallIdAlreadyExistInDatabase)
                        callidAlreadyExistCount += 1;
                    else
                        importCount += 1;

                    if (user.DeviceWithCallIdAlreadyExistInDatabase)
                        deviceWithCallIdCategoryConfigCount += 1;

                    deviceWithCallIdCategoryConfigCount += user.ExtraDevices.Count(e => e.DeviceAlreadyExistsInDatabase);

                    // A taken numerical user id is counted in deviceTypeCategoryConflictCount,
                    // which feeds the line about numerical user ids.
                    if (user.NumericalUserIdAlreadyExistInDatabase)
                        deviceTypeCategoryConflictCount += 1;

                    // The UI row itself goes into the list of SyncActiveDirectoryUserModel, so the
                    // display rows are what gets sent on.
                    usersToImport.Add(user);
                }
            }

            if (usernameAlreadyExistCount > 0 || callidAlreadyExistCount > 0 || deviceWithCallIdCategoryConfigCount > 0 || deviceTypeCategoryConflictCount > 0)
            {
                var builder = new StringBuilder();
                // Each localized format receives the count as its first argument and a line break
                // as its second.
                builder.AppendFormat(this.resourceManager.GetString("FileImport_AddToUniteWarningsDetails1"), importCount, Environment.NewLine);
                builder.AppendFormat(this.resourceManager.GetString("FileImport_AddToUniteWarningsDetails3"), usernameAlreadyExistCount, Environment.NewLine);
                builder.AppendFormat(this.resourceManager.GetString("FileImport_AddToUniteWarningsDetails3b"), callidAlreadyExistCount, Environment.NewLine);
                builder.AppendFormat(this.resourceManager.GetString("FileImport_AddToUniteWarningsDetails4"), deviceWithCallIdCategoryConfigCount, Environment.NewLine);
                builder.AppendFormat(this.resourceManager.GetString("FileImport_AddToUniteWarningsDetails_NumericalUserIdTaken"), deviceTypeCategoryConflictCount, Environment.NewLine);

                CommonDialogHelpers.ShowConfirmationDialog(
                    string.Empty,
                    this.resourceManager.GetString("FileImport_AddToUniteWarnings"),
                    builder.ToString(),
                    result =>
                    {
                        if (result == null || result == false)
                            return;

                        this.MarkUserForImport(usersToImport);
                    });
                return;
            }

            // With no conflicts, the users are marked without asking.
            this.MarkUserForImport(usersToImport);
        }

        /// <summary>
        /// Sends the users to be marked. The continuation handles only failure, so on success the
        /// "FileImport" key stays set until the reload that follows the imported topic releases it.
        /// </summary>
        private void MarkUserForImport(List<SyncActiveDirectoryUserModel> usersToImport)
        {
            this.BusyMessage = "Marking users for import..";
            this.BusyWaiter.SetBusyState("FileImport", true);
            SynchronizationFacade.Instance.ImportSyncActiveDirectoryUsers(usersToImport, this.site).ContinueWith(OnImportSyncActiveDirectoryUsers, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Starts the lookup loads together and returns their tasks so Refresh can wait for all of
        /// them: two device loads, organizations, access-right groups and competence credentials.
        /// </summary>
        private Task[] GetMiscData()
        {
            var loadTasks = new List<Task>();

            loadTasks.AddRange(this.GetDeviceTypeWithCategories());
            loadTasks.Add(this.GetOrganizations());
            loadTasks.Add(SystemSetupFacade.Instance.GetAccessRightGroups(site.ServerEndpoint).ContinueWith(OnGetAccessRightsGroups));
            loadTasks.Add(this.GetCompetenceCredentials());

            return loadTasks.ToArray();
        }

        /// <summary>
        /// Returns a completed task while no model is set. The busy key is set through the
        /// dispatcher because this runs on a thread-pool thread during Refresh.
        /// </summary>
        private Task GetCompetenceCredentials()
        {
            if (this.ActiveDirectoryModel == null)
                return Task.CompletedTask;

            Dispatcher.BeginInvoke(() => this.BusyWaiter.SetBusyState("GetCompetenceCredentials", true));
            return CommandFacade.SendQuery<CompetenceCredentialQueryResult>(new CompetenceCredentialQuery
            {
                IncludeAssignmentRoleOrganizations = false,
            }).ContinueWith(this.OnGetCompetenceCredentials);
        }

        /// <summary>
        /// A failed query only releases the busy key. Otherwise the full result replaces the
        /// credential lookup, keyed by id, and then the key is released.
        /// </summary>
        private void OnGetCompetenceCredentials(Task<CompetenceCredentialQueryResult> task)
        {
            if (task.IsFaulted)
            {
                Dispatcher.BeginInvoke(() => this.BusyWaiter.SetBusyState("GetCompetenceCredentials", false));
                return;
            }

            this.existingCompetenceCredentials = task.Result.CompetenceCredentials.ToDictionary(cc => cc.Id, cc => cc);
            Dispatcher.BeginInvoke(() => this.BusyWaiter.SetBusyState("GetCompetenceCredentials", false));
        }

        /// <summary>
        /// Applies one credential notification to the lookup. Updated and Deleted remove the listed
        /// ids; Added and Updated query those ids and add the results, so an update becomes remove
        /// then add. Afterwards every staged row with credential ids gets its credential text
        /// rebuilt on the UI thread.
        /// </summary>
        private async Task RefreshCompetenceCredentials(NotificationData data)
        {
            var notification = CompetenceCredentialNotification.Parse(data);
            if (notification.Topic != "CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E")
            {
                this.existingCompetenceCredentials.RemoveWhere(item => notification.CompetenceCredentialIds.Contains(item.Key));
            }

            if (notification.Topic != "CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
            {
                var getResult = await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(new CompetenceCredentialQuery(notification.CompetenceCredentialIds.ToArray())
                {
                    IncludeAssignmentRoleOrganizations = false,
                });

                getResult.Items.ForEach(item => this.existingCompetenceCredentials.Add(item.Id, item));
            }

            Dispatcher.BeginInvoke(() => this.syncActiveDirectoryUsers.ForEach(item =>
            {
                if (item.CompetenceCredentialIds != null)
                    this.FixCompetenceCredentialsString(item);
            }));
        }

        /// <summary>
        /// Detaches the cache refresh handler before loading, and OnGetOrganizations attaches it
        /// again, so the handler stays attached once however often this runs.
        /// </summary>
        private Task GetOrganizations()
        {
            CacheFacade.Instance.Organizations.Refreshed -= this.OrganizationsRefreshed;
            return CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith(OnGetOrganizations);
        }

        /// <summary>
        /// The organization cache was refreshed: the lookup is reloaded unless no site is known.
        /// </summary>
        private void OrganizationsRefreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
        {
            if (this.site == null)
                return;

            this.GetOrganizations();
        }

        /// <summary>
        /// Starts the category and plain device-type loads; GetMiscData waits on the returned
        /// tasks, while the category topic handlers ignore them.
        /// </summary>
        private IEnumerable<Task> GetDeviceTypeWithCategories()
        {
            return new List<Task>
            {
                SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.site).ContinueWith(OnGetDeviceTypeWithCategories),
                SystemSetupFacade.Instance.GetDeviceTypes(this.site.ServerEndpoint).ContinueWith(OnGetDeviceTypes)
            };
        }

        /// <summary>
        /// Clears the current groups at once and refills them when the server answers; returns null
        /// instead of a task when no model is set.
        /// </summary>
        private Task GetGroups()
        {
            if (ActiveDirectoryModel == null)
                return null;

            this.currentActiveDirectoryGroups.Clear();
            return SystemSetupFacade.Instance.GetActiveDirectoryGroups(ActiveDirectoryModel.Id, this.site.ServerEndpoint)
                .ContinueWith(result =>
                {
                    // Wraps each group in a UI model; the staged-user query built next takes its
                    // ids from these.
                    this.currentActiveDirectoryGroups.AddRange(result.Result.Select(group => new ActiveDirectoryGroupUiModel(group)));
                });
        }


        /// <summary>
        /// Queries the staged users of the loaded groups and of no group;
        /// OnSyncActiveDirectoryUsers builds the rows. The busy key goes through the dispatcher
        /// because callers include thread-pool continuations.
        /// </summary>
        private void GetSyncActiveDirectoryUsers()
        {
            if (ActiveDirectoryModel == null)
                return;

            var groups = this.currentActiveDirectoryGroups.Select(u => u.Id).ToList();
            groups.Add(0); //Add users without groups

            Dispatcher.BeginInvoke(() => this.BusyWaiter.SetBusyState("FileImport", true));
            this.BusyMessage = "Synchronizing users..";

            SynchronizationFacade.Instance.GetSyncActiveDirectoryUsers(groups).ContinueWith(OnSyncActiveDirectoryUsers);
        }

        /// <summary>
        /// Keeps the plain device-type list; a failed or null result leaves the previous list in
        /// place.
        /// </summary>
        private void OnGetDeviceTypes(Task<IEnumerable<DeviceTypeModel>> task)
        {
            if (task.IsFaulted)
            {
                return;
            }

            if (task.Result != null)
            {
                this.existingDeviceTypes = task.Result.ToList();
            }
        }

        /// <summary>
        /// Rebuilds the category lookup from a synthetic "None" entry with id -1 followed by the
        /// server's categories in name order; a failed or null result keeps the old lookup.
        /// </summary>
        private void OnGetDeviceTypeWithCategories(Task<IEnumerable<DeviceTypeWithCategoryModel>> task)
        {
            if (task.IsFaulted)
            {
                return;
            }

            if (task.Result != null)
            {
                var none = new DeviceTypeWithCategoryModel() { Id = -1, Name = "None" };
                this.existingDeviceTypeWithCategories.Clear();
                this.existingDeviceTypeWithCategories.Add(none.Id, none);

                foreach (var config in task.Result.OrderBy(item => item.Name))
                {
                    this.existingDeviceTypeWithCategories.Add(config.Id, config);
                }

                OnPropertyChanged(() => this.DeviceTypesWithCategory);
            }
        }

        /// <summary>
        /// Re-attaches the refresh handler first, on every outcome, to pair with the detach in
        /// GetOrganizations. The hierarchy is flattened through each node's Organizations, and an
        /// id met more than once keeps its first entry.
        /// </summary>
        private void OnGetOrganizations(Task<IReadOnlyList<OrganizationExModel>> task)
        {
            CacheFacade.Instance.Organizations.Refreshed += this.OrganizationsRefreshed;
            if (task.IsFaulted)
            {
                return;
            }

            if (task.Result != null)
            {
                this.existingOrganizations.Clear();
                foreach (var item in task.Result.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)))
                {
                    if (!this.existingOrganizations.ContainsKey(item.Id))
                    {
                        this.existingOrganizations.Add(item.Id, item);
                    }
                }

                OnPropertyChanged(() => this.Organizations);
            }
        }

        /// <summary>
        /// Replaces the access-right lookup with the result keyed by Id; a failed or null result
        /// keeps the old one.
        /// </summary>
        private void OnGetAccessRightsGroups(Task<IEnumerable<AccessRightGroupModel>> task)
        {
            if (task.IsFaulted)
            {
                return;
            }

            if (task.Result != null)
            {
                this.existingAccessRightsGroups = task.Result.ToDictionary(item => item.Id, item => item);
                OnPropertyChanged(() => this.AccessRightsGroups);
            }
        }

        private void OnRunImportGroups(Task task)
        {
        }

        /// <summary>
        /// Turns the staged users into display rows using the lookups loaded by GetMiscData, then
        /// swaps them into the bound collection on the UI thread. A failed query only releases the
        /// busy key.
        /// </summary>
        private void OnSyncActiveDirectoryUsers(Task<IEnumerable<SyncActiveDirectoryUserModel>> task)
        {
            if (task.IsFaulted)
            {
                Dispatcher.BeginInvoke(() => this.BusyWaiter.SetBusyState("FileImport", false));
                return;
            }

            var users = new ObservableCollection<SyncActiveDirectoryUserUiModel>();
            if (task.Result != null)
            {
                // Recomputed from scratch on each load.
                this.lastestImport = null;
                foreach (var row in task.Result)
                {
                    var uiRow = new SyncActiveDirectoryUserUiModel(row)
                    {
                        ShowWarning = FeedbackType.None,
                        HasImageString = row.HasImage ? resourceManager.GetStringSafe("FileImport_Yes") : resourceManager.GetStringSafe("FileImport_No"),
                    };

                    StringBuilder extraDevices = new StringBuilder();

                    // A row without a category is looked up as int.MaxValue, which normally finds
                    // no entry, so the row shows no primary category and its tooltip gets no
                    // primary header.
                    if (this.existingDeviceTypeWithCategories.TryGetValue(row.DeviceTypeWithCategory ?? int.MaxValue, out var category))
                    {
                        uiRow.DeviceTypeWithCategoryString = category?.Name;
                        extraDevices.AppendLine(Resources.LocalizationResource.Users_PrimaryDeviceTooltipHeader);
                        extraDevices.AppendLine(category.Name);
                    }

                    // For extra devices, the tooltip gets a header plus one name per known
                    // category, each on its own line. The column text gets each name on a new line
                    // after the primary one; e.g. primary A with extras B and C shows A, B and C
                    // on three lines.
                    if(row.ExtraDevices.Any())
                    {
                        extraDevices.Append(Resources.LocalizationResource.Users_AdditionalDevicesTooltipHeader);
                        foreach (var extraDevice in row.ExtraDevices)
                        {
                            if (this.existingDeviceTypeWithCategories.TryGetValue(extraDevice.DeviceTypeWithCategoryId, out var extraCategory))
                            {
                                extraDevices.AppendLine();
                                uiRow.DeviceTypeWithCategoryString += Environment.NewLine + extraCategory?.Name;
                                extraDevices.Append(extraCategory.Name);
                            }
                        }
                    }

                    // Addresses follow the same pattern: the primary address, then each non-empty
                    // extra device address on its own line.
                    uiRow.DeviceTypeToolTipString = extraDevices.ToString();
                    uiRow.NumberAddressString = uiRow.NumberAddress;

                    foreach (var extraDevice in row.ExtraDevices)
                    {
                        if (!string.IsNullOrEmpty(extraDevice.NumberAddress))
                        {
                            uiRow.NumberAddressString += Environment.NewLine + extraDevice.NumberAddress;
                        }
                    }

                    // Organization, access-right group and directory group ids become
                    // comma-separated names; ids missing from the lookups are skipped, so a row
                    // can show fewer names than it has ids.
                    if (row.Organizations != null)
                    {
                        var organizations = new List<string>();
                        foreach (var organizationId in row.Organizations)
                        {
                            if (this.existingOrganizations.ContainsKey(organizationId))
                            {
                                organizations.Add(this.existingOrganizations[organizationId].Name);
                            }
                        }

                        uiRow.OrganizationsString = string.Join(", ", organizations);
                    }

                    if (row.AccessRightGroups != null)
                    {
                        var accessRightGroups = new List<string>();
                        foreach (var accessRightGroup in row.AccessRightGroups)
                        {
                            if (this.existingAccessRightsGroups.TryGetValue(accessRightGroup, out var accessRightGroupObject))
                            {
                                accessRightGroups.Add(accessRightGroupObject.Name);
                            }
                        }

                        uiRow.AccessRightsGroupsString = string.Join(", ", accessRightGroups);
                    }

                    if (row.ActiveDirectoryGroups != null)
                    {
                        var adGroups = new List<string>();
                        foreach (var activeDirectoryGroupId in row.ActiveDirectoryGroups)
                        {
                            // Group names come from the groups loaded by GetGroups, which is why
                            // groups are always loaded before users.
                            var adGroup = this.currentActiveDirectoryGroups.SingleOrDefault(a => a.Id == activeDirectoryGroupId);
                            if (adGroup != null)
                                adGroups.Add(adGroup.GroupName);
                        }

                        uiRow.ActiveDirectoryGroupsString = string.Join(", ", adGroups);
                    }

                    if (uiRow.CompetenceCredentialIds != null)
                    {
                        this.FixCompetenceCredentialsString(uiRow);
                    }

                    // Keeps the newest LastImport seen; a lifted comparison with null is false in
                    // C#, so a row without a time never replaces one.
                    if (!this.lastestImport.HasValue)
                    {
                        this.lastestImport = row.LastImport;
                    }
                    else if (row.LastImport > this.lastestImport)
                    {
                        this.lastestImport = row.LastImport;
                    }

                    // Status and warning icon are set after the text columns are filled.
                    DisplaySyncUserStatus(row, uiRow);
                    users.Add(uiRow);
                }

                // Contents are replaced in place so the bound collection instance stays the same.
                // The search is rerun to rebuild the filtered list and the page, and the commands
                // that depend on the rows are re-evaluated.
                Dispatcher.BeginInvoke(() =>
                {
                    this.SyncActiveDirectoryUsers.Clear();
                    this.filteredActiveDirectoryUsers.Clear();

                    this.SyncActiveDirectoryUsers.AddRange(users);
                    this.BusyWaiter.SetBusyState("FileImport", false);
                    this.ReSearchCommand.Execute();
                    DeleteSyncUserCommand.RaiseCanExecuteChanged();
                    StartSynchronizationCommand.RaiseCanExecuteChanged();
                    // Publishes the newest import time on the directory model; the
                    // directory-updated handler sets it again from lastestImport after projecting
                    // server data.
                    activeDirectoryModel.LastImport = lastestImport;
                });
            }
        }

        /// <summary>
        /// Sets the row's credential text to the comma-joined names of its credential ids found in
        /// the lookup; unknown ids are skipped, and an empty id list gives an empty string.
        /// </summary>
        private void FixCompetenceCredentialsString(SyncActiveDirectoryUserUiModel uiRow)
        {
            var competenceCredentials = new List<string>();
            foreach (var competenceCredentialId in uiRow.CompetenceCredentialIds)
            {
                if (this.existingCompetenceCredentials.TryGetValue(competenceCredentialId, out var competenceCredentialObject))
                {
                    competenceCredentials.Add(competenceCredentialObject.Name);
                }
            }

            uiRow.CompetenceCredentialsString = string.Join(", ", competenceCredentials);
        }

        /// <summary>
        /// After deleting the selected rows, the busy key is released. On success those ids are
        /// removed from both the filtered and the full list, the selection is cleared and the
        /// search is rerun.
        /// </summary>
        private void OnDeleteSyncActiveDirectoryUsers(Task task)
        {
            this.BusyWaiter.SetBusyState("FileImport", false);
            if (task.IsFaulted)
            {
                return;
            }

            if (this.SelectedSyncActiveDirectoryUsers != null)
            {
                this.filteredActiveDirectoryUsers.RemoveWhere(user => this.SelectedSyncActiveDirectoryUsers.Select(u => u.Id).Contains(user.Id));
                this.SyncActiveDirectoryUsers.RemoveWhere(user => this.SelectedSyncActiveDirectoryUsers.Select(u => u.Id).Contains(user.Id));

                this.SelectedSyncActiveDirectoryUsers.Clear();

                this.ReSearchCommand.Execute();
            }

            this.DeleteSyncUserCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// After deleting every row of the current search result, those ids are removed from the
        /// full list. The selection and the filtered list are emptied and the search is rerun, so
        /// rows outside the search remain.
        /// </summary>
        private void OnDeleteAllSyncActiveDirectoryUsers(Task task)
        {
            this.BusyWaiter.SetBusyState("FileImport", false);
            if (task.IsFaulted)
            {
                return;
            }

            if (this.filteredActiveDirectoryUsers != null)
            {
                this.SyncActiveDirectoryUsers.RemoveWhere(user => this.filteredActiveDirectoryUsers.Select(u => u.Id).Contains(user.Id));

                this.SelectedSyncActiveDirectoryUsers.Clear();
                this.filteredActiveDirectoryUsers.Clear();

                this.ReSearchCommand.Execute();
            }

            this.DeleteSyncUserCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sets the row's icon and tooltip in two passes. First the highest-priority conflict (SID,
        /// then username, then user call id, then device call id) sets Info and its text, and any
        /// status description is appended. Then a listed import status overwrites icon and tooltip.
        /// Only ImportFailed appends the description again, so other listed statuses drop it, while
        /// unlisted statuses keep the first pass.
        /// </summary>
        private void DisplaySyncUserStatus(SyncActiveDirectoryUserModel row, SyncActiveDirectoryUserUiModel uiRow)
        {
            if (row.SidAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Info;
                uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_SidAlreadyExistInDatabase");
            }
            else if (row.UsernameAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Info;
                uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_UsernameAlreadyExistInDatabase").Args(row.UserName);
            }
            else if (row.UserWithCallIdAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Info;
                uiRow.WarningToolTip = string.Format(resourceManager.GetStringSafe("FileImport_UserWithCallIdAlreadyExistInDatabase"), row.CallId);
            }
            else if (row.DeviceWithCallIdAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Info;
                uiRow.WarningToolTip = string.Format(resourceManager.GetStringSafe("FileImport_DeviceWithCallIdAlreadyExistInDatabase"), row.NumberAddress);
            }

            AppendStatusDescriptionIfNecessary(row, uiRow);

            switch (row.Status)
            {
                // ReadyToImport is also the status that enables the synchronization command.
                case SyncActiveDirectoryUserImportStateModel.ReadyToImport:
                    uiRow.ShowWarning = FeedbackType.Stop;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_ReadyToImport");
                    break;

                case SyncActiveDirectoryUserImportStateModel.Importing:
                    uiRow.ShowWarning = FeedbackType.Stop;
                    uiRow.WarningToolTip = string.Empty;
                    break;
                
                case SyncActiveDirectoryUserImportStateModel.ImportSuccess:
                    uiRow.ShowWarning = FeedbackType.Success;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_Succeeded");
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailed:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_Failed");
                    AppendStatusDescriptionIfNecessary(row, uiRow);
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailedLicenseCountReached:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_FailedDeviceTypeLicenseCountReached");
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailedCallIdAlreadyInUse:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_FailedUserCallIdAlreadyInUse");
                    break;

                // These three call-id failures share one tooltip text.
                case SyncActiveDirectoryUserImportStateModel.ImportFailedCallIdCollideWithModulePrefix:
                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserOrDeviceCallIdInvalid:
                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserOrDeviceCallIdInvalidCharacters:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_FailedUserCallIdCollideWithModulePrefix");
                    break;

                case SyncActiveDirectoryUserImportStateModel.PendingDelete:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_PendingDelete");
                    break;

                case SyncActiveDirectoryUserImportStateModel.MarkedAsPendingDelete:
                    uiRow.ShowWarning = FeedbackType.Info;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.MarkedAsPendingDelete");
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserDeviceUpdateDeviceAddressInUse:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_FailedUserDeviceUpdateDeviceAddressInUse");
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserLicenseError:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("FileImport_FailedUserImportLicenseError");
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserNumericalUserIdAlreadyInUse:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdAlreadyInUse");
                    break;
                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserNumericalUserIdMalformed:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdMalformed");
                    break;

                case SyncActiveDirectoryUserImportStateModel.ImportFailedUserPinMalformed:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserPinMalformed");
                    break;
            }
        }


        /// <summary>
        /// Acts only when the row has a description. A row not already showing Warning becomes
        /// Warning if the text contains "Error" (case-sensitive), and Info otherwise. The
        /// description, with trailing line-break characters trimmed, is appended on a new line
        /// after any existing tooltip. E.g. tooltip "Failed" and description "Error: x" plus a line
        /// break give "Failed", a newline, then "Error: x".
        /// </summary>
        private static void AppendStatusDescriptionIfNecessary(SyncActiveDirectoryUserModel row, SyncActiveDirectoryUserUiModel uiRow)
        {
            if (!string.IsNullOrWhiteSpace(row.StatusDescription))
            {
                if (uiRow.ShowWarning != FeedbackType.Warning)
                    uiRow.ShowWarning = row.StatusDescription.Contains("Error") ? FeedbackType.Warning : FeedbackType.Info;
                uiRow.WarningToolTip += (!string.IsNullOrEmpty(uiRow.WarningToolTip) ? Environment.NewLine : string.Empty) +
                                        row.StatusDescription.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        /// <summary>
        /// On success nothing happens here; the progress and imported topics report the outcome,
        /// and the reload that follows releases the busy key.
        /// </summary>
        private void OnImportSyncActiveDirectoryUsers(Task task)
        {
            if (task.IsFaulted)
            {
                Dispatcher.BeginInvoke(() => this.BusyWaiter.SetBusyState("FileImport", false));
                return;
            }
        }

        /// <summary>
        /// Deletes staged users after a confirmation: with nothing selected, every user of the
        /// current search result; otherwise the selected rows. New list copies are sent, and each
        /// path has its own completion handler that updates the local lists.
        /// </summary>
        private void DeleteSyncUser()
        {
            if (this.ActiveDirectoryModel == null)
                return;

            if (this.selectedSyncActiveDirectoryUsers.Count <= 0)
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    resourceManager,
                    string.Empty,
                    "FileImport_NoUsersSelectedDelete",
                    string.Empty,
                    result =>
                    {
                        if (result == null || result == false)
                            return;

                        this.BusyWaiter.SetBusyState("FileImport", true);
                        this.BusyMessage = "Deleting users..";

                        SynchronizationFacade.Instance.DeleteSyncFileImportUsers(new List<SyncActiveDirectoryUserModel>(this.filteredActiveDirectoryUsers), this.site)
                            .ContinueWith(OnDeleteAllSyncActiveDirectoryUsers, TaskScheduler.FromCurrentSynchronizationContext());
                    });
            }
            else
            {
                CommonDialogHelpers.ShowConfirmationDialog(string.Empty,
                    this.resourceManager.GetString("FileImport_DeleteSyncUser"), string.Empty,
                    (result) =>
                    {
                        if (result == null || result == false)
                            return;
                        this.BusyWaiter.SetBusyState("FileImport", true);
                        this.BusyMessage = "Deleting users..";

                        SynchronizationFacade.Instance.DeleteSyncFileImportUsers(new List<SyncActiveDirectoryUserModel>(this.selectedSyncActiveDirectoryUsers), this.site)
                            .ContinueWith(OnDeleteSyncActiveDirectoryUsers, TaskScheduler.FromCurrentSynchronizationContext());
                    });
            }
        }

    }
}
