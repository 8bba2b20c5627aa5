/*
 * Holds the fields, the start-up wiring and two bound properties of the shared view model that
 * manages synced directory users and imported directory groups for one site. MEF builds a single
 * instance. Its constructor takes the current site and directory model from two injected events
 * and hooks the model's change events. It then sets up filtered views over the group names and the
 * extra device types, fills the call-id mapping choices from an enum, and creates the commands.
 * Last, it subscribes to Prism events and to server notification topics. Each topic handler is
 * queued onto the dispatcher, and most reload one slice of data (groups, users, device types,
 * settings groups, competence credentials) or the directory itself. The dictionaries and the
 * needs/isGetting flags declared here are state that the loading and import methods of this class
 * read and write.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Ascom.Unite.Presentation.Commands;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Options;
using Ascom.Unite.Presentation.SystemSetup.Ui;
using Ascom.Unite.Presentation.SystemSetup.Views;
using Ascom.Unite.Services.DataContracts;
using CompetenceCredentialContract = Ascom.Unite.Services.Commands.DataContracts.CompetenceCredentialContract;
using CompetenceCredentialCreateContract = Ascom.Unite.Services.Commands.DataContracts.CompetenceCredentialCreateContract;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.Presentation.Ui;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Views;
using Ascom.Unite.Presentation.Wpf;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts.Authentication;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
    {
        /// <summary>
        /// Positions of user attributes in a configuration row, used instead of literal numbers;
        /// each value must match the position of that attribute in the layout it indexes into.
        /// </summary>
        private const Int32 ConfigurationIndexSid = 0;
        private const Int32 ConfigurationIndexUserName = 1;
        private const Int32 ConfigurationIndexFirstName = 2;
        private const Int32 ConfigurationIndexMiddleName = 3;
        private const Int32 ConfigurationIndexLastName = 4;
        private const Int32 ConfigurationIndexInitials = 5;
        private const Int32 ConfigurationIndexEmployeeId = 7;
        private const Int32 ConfigurationIndexEmail = 8;
        private const Int32 ConfigurationIndexTitle = 9;
        private const Int32 ConfigurationIndexThumbnail = 10;
        private const Int32 ConfigurationIndexMessagingNumber = 11;
        private const Int32 ConfigurationIndexDeviceType = 12;
        private const Int32 ConfigurationIndexOrganizations = 13;
        private const Int32 ConfigurationIndexAccessRights = 14;
        private const Int32 ConfigurationIndexSipId = 15;
        private const Int32 ConfigurationIndexSharedWithDeviceExt = 16;
        private const Int32 ConfigurationIndexLicensing = 17;
        private const Int32 ConfigurationIndexNumericalUserId = 18;
        private const Int32 ConfigurationIndexPin = 19;
        private const Int32 ConfigurationIndexSettingsGroups = 20;
        private const Int32 ConfigurationIndexCustomAccessRights = 21;
        private const Int32 ConfigurationIndexCompetenceCredentials = 22;
        /// <summary>
        /// Size of a batch in the batch import, used with currentBatchImportIndex below.
        /// </summary>
        private const Int32 CurrentBatchImportBatch = 250;
        private const int FileImportDialogResultMaxWidth = 500;

        /// <summary>
        /// Looks up localized strings from the SystemSetup localization resource embedded in this
        /// same assembly.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Groups shown in the import group window; the view source on the next field wraps this
        /// collection, and CurrentActiveDirectoryGroups exposes that view.
        /// </summary>
        private readonly ObservableCollection<ActiveDirectoryGroupUiModel> currentActiveDirectoryGroups = new ObservableCollection<ActiveDirectoryGroupUiModel>();

        private readonly CollectionViewSource currentActiveDirectoryGroupsViewSource = new CollectionViewSource();

        /// <summary>
        /// Plain group names behind AllActiveDirectoryGroups, which filters them by GroupFilter.
        /// </summary>
        private readonly ObservableCollection<string> allActiveDirectoryGroups = new ObservableCollection<string>();
        /// <summary>
        /// Paired flags: the needs* flags record which data slices still have to be reloaded, and
        /// the isGetting* flags record which loads are in flight.
        /// </summary>
        private bool navigatedTo;
        private bool isVisible;
        private bool needsFullRefresh;
        private bool needsSyncActiveDirectoryUsersRefresh;
        private bool needsGroupsRefresh;
        private bool needsCompetenceCredentialsRefresh;
        private bool needsOrganizationsRefresh;
        private bool needsDeviceTypeWithCategoriesRefresh;
        private bool needsSettingsGroupsRefresh;
        private bool isDoingFullRefresh;
        private bool isGettingGroups;
        private bool isGettingCompetenceCredentials;
        private bool isGettingDeviceTypeWithCategories;
        private bool isGettingOrganizations;
        private bool isGettingSyncActiveDirectoryUsers;
        private bool isGettingSettingsGroups;
        private DeviceTypeWithCategoryModel mainDeviceTypeWithCategory;
        /// <summary>
        /// Call-id mapping value for the main device, chosen from the keys of CallIdMappingOptions.
        /// </summary>
        private int mainDeviceCallIdMapping;
        private bool callIdContainerAndDeviceTypeWithCategoryIsSelected;

        private List<MessagingGroupSearchFilterModel> messagingGroupSearchFilterModels;

        private SearchStateModel settingsGroupsSearchState;
        private bool multiComboIsOpen;

        /// <summary>
        /// Public views bound by the UI; the instances are fixed for the object's life, and only
        /// their source contents and filters change.
        /// </summary>
        public CollectionViewSource AllActiveDirectoryGroups { get; } = new CollectionViewSource();
        public CollectionViewSource ExtraDeviceTypesWithCategory { get; } = new CollectionViewSource();

        private readonly SiteModel site;

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Position reached in the batch import, starting at the first item.
        /// </summary>
        private Int32 currentBatchImportIndex = 0;

        /// <summary>
        /// Collects text of rows that failed during the file import.
        /// </summary>
        private StringBuilder errorRows;

        /// <summary>
        /// Users read from an import file, in the service contract form.
        /// </summary>
        private List<Ascom.Unite.Services.DataContracts.SyncActiveDirectoryUserDataContract> syncUsersFromFile = new List<Ascom.Unite.Services.DataContracts.SyncActiveDirectoryUserDataContract>();

        private ObservableCollection<SyncActiveDirectoryUserUiModel> syncActiveDirectoryUsers = new ObservableCollection<SyncActiveDirectoryUserUiModel>();

        private List<SyncActiveDirectoryUserUiModel> filtredActiveDirectoryUsers = new List<SyncActiveDirectoryUserUiModel>();

        private List<SyncActiveDirectoryUserUiModel> selectedSyncActiveDirectoryUsers = new List<SyncActiveDirectoryUserUiModel>();

        private ObservableCollection<ActiveDirectoryGroupConfigurationModel> groupConfiguration = new ObservableCollection<ActiveDirectoryGroupConfigurationModel>();

        /// <summary>
        /// Lookups of existing server items, keyed by Guid for access right groups and by int id
        /// for competence credentials and settings groups.
        /// </summary>
        private Dictionary<Guid, AccessRightGroupModel> existingAccessRightsGroups = new Dictionary<Guid, AccessRightGroupModel>();

        private Dictionary<int, CompetenceCredentialContract> existingCompetenceCredentials = new Dictionary<int, CompetenceCredentialContract>();

        private Dictionary<int, MessagingGroupModel> existingSettingsGroups = new Dictionary<int, MessagingGroupModel>();

        private readonly ObservableCollection<DeviceTypeWithCategoryModel> existingPersonalDeviceTypesWithCategory = new ObservableCollection<DeviceTypeWithCategoryModel>();

        /// <summary>
        /// Get-only, so bindings always see the same dictionary instances; only their entries are
        /// replaced.
        /// </summary>
        public Dictionary<int, OrganizationModel> Organizations { get; } = new Dictionary<int, OrganizationModel>();
        public Dictionary<int, DeviceTypeWithCategoryModel> DeviceTypesWithCategory { get; } = new Dictionary<int, DeviceTypeWithCategoryModel>();
        public Dictionary<int, DeviceTypeWithCategoryModel> DeviceTypesWithCategoryShared { get; } = new Dictionary<int, DeviceTypeWithCategoryModel>();

        /// <summary>
        /// Fixed id-to-name tables built once per instance from the three attribute container
        /// enums.
        /// </summary>
        private Dictionary<Int32, String> PredefinedNumericalUserIdValues { get; } = GetKeyValuePairsFromEnum(typeof(NumericalUserIdAttributeContainerModel));
        private Dictionary<Int32, String> PredefinedPinValues { get; } = GetKeyValuePairsFromEnum(typeof(PinAttributeContainerModel));
        private Dictionary<Int32, String> PredefinedCompetenceCredentialsValues { get; } = GetKeyValuePairsFromEnum(typeof(CompetenceCredentialsAttributeContainerModel));
        /// <summary>
        /// Filled once in the constructor with each CallIdAttributeContainerModel value mapped to
        /// its name.
        /// </summary>
        public Dictionary<int, string> CallIdMappingOptions { get; } = new Dictionary<int, string>();

        public BusyWaiter BusyWaiter { get; } = new BusyWaiter(false);

        /// <summary>
        /// Called by MEF for the single shared instance; the two Last*SelectedEvent parts supply
        /// the site and directory model that are current when the view model is built.
        /// </summary>
        [ImportingConstructor]
        public ActiveDirectoryViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent, LastActiveDirectorySelectedEvent lastActiveDirectorySelectedEvent)
            : base(new[] { 10, 20, 50, 100 }, 3)
        {
            // The aggregator is stored before the event subscriptions below, which go through this
            // field.
            this.eventAggregator = eventAggregator;

            site = lastSiteSelectedEvent.Payload;
            // Assigns the field directly, bypassing the ActiveDirectoryModel setter, so the two
            // change handlers are hooked by hand on the next lines.
            activeDirectoryModel = lastActiveDirectorySelectedEvent.Payload;
            activeDirectoryModel.AutomaticSyncValueChanged += ActiveDirectoryModelOnAutomaticSyncValueChanged;
            activeDirectoryModel.SyncOptionValueChanged += ActiveDirectoryModelOnSyncOptionValueChanged;

            currentActiveDirectoryGroupsViewSource.Source = currentActiveDirectoryGroups;
            AllActiveDirectoryGroups.Source = allActiveDirectoryGroups;
            // Case-insensitive substring match on group names. With GroupFilter "sales",
            // "Sales-EU" is accepted and "Finance" is not. A null filter, or an empty one
            // (Contains of "" is true), accepts every name. Items that are not strings are always
            // rejected.
            AllActiveDirectoryGroups.Filter += (s, e) =>
                                            {
                                                if (!(e.Item is string model))
                                                {
                                                    e.Accepted = false;
                                                    return;
                                                }

                                                e.Accepted = GroupFilter == null || model.ToLowerInvariant().Contains(GroupFilter.ToLowerInvariant());
                                            };

            ExtraDeviceTypesWithCategory.Source = existingPersonalDeviceTypesWithCategory;
            // Keeps the entry with Id -1 plus the device types whose category belongs to the
            // module in mainDeviceModuleId. A null Category makes the compared id null, which
            // rejects the item. The field is read when the filter runs, so a change to it shows
            // only after the view is refreshed.
            ExtraDeviceTypesWithCategory.Filter += (s, e) =>
                                                {
                                                    if (e.Item is DeviceTypeWithCategoryModel model)
                                                        e.Accepted = model.Id == -1 || model.Category?.Module.Id == mainDeviceModuleId;
                                                    else
                                                        e.Accepted = false;
                                                };

            // Enum.GetNames and Enum.GetValues both return entries sorted by value, so index i
            // pairs each name with its own value. The cast to int needs an int-based enum. Two
            // names sharing one value would give a duplicate key, and Add would throw.
            var names = Enum.GetNames(typeof(CallIdAttributeContainerModel));
            var values = Enum.GetValues(typeof(CallIdAttributeContainerModel));
            for (int i = 0; i < values.Length; i++)
            {
                CallIdMappingOptions.Add((int)values.GetValue(i), names[i]);
            }
            // Raised after the loop so bindings read the filled dictionary.
            OnPropertyChanged(() => CallIdMappingOptions);

            // Prism subscriptions. A newly selected directory, an import request, a new server
            // endpoint and infrastructure navigation each route to their own handler.
            this.eventAggregator.GetEvent<ActiveDirectorySelectedEvent>().Subscribe(RefreshActiveDirectory);
            this.eventAggregator.GetEvent<ActiveDirectoryRunImportEvent>().Subscribe(RunImportGroups);
            this.eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(Refresh);
            this.eventAggregator.GetEvent<InfrastructureNavigationEvent>().Subscribe(OnInfrastructureNavigation);
            // Each command pairs an action with a can-execute check that decides whether the bound
            // control is enabled.
            this.AddToUniteAdminCommand = new DelegateCommand(this.AddToUniteAdmin, this.OkToAddToUniteAdmin);
            this.DeleteSyncUserCommand = new DelegateCommand(this.DeleteSyncActiveDirectoryUsers, this.OkToDeleteFromSyncTable);
            this.AddActiveDirectoryGroupCommand = new DelegateCommand(this.AddActiveDirectoryGroup, this.OkToAddActiveDirectoryGroup);
            this.RemoveActiveDirectoryGroupCommand = new DelegateCommand(this.RemoveActiveDirectoryGroup, this.OkToRemoveActiveDirectoryGroup);
            this.UpdateActiveDirectoryGroupCommand = new DelegateCommand(this.UpdateActiveDirectoryGroup, this.OkToUpdateActiveDirectoryGroup);

            // Notification handlers may run off the UI thread, so each one is queued onto the
            // dispatcher with BeginInvoke before it touches bound state.
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF", data => Dispatcher.BeginInvoke(() =>
            {
                // Notifications for other sites are ignored; only the site this instance was built
                // for is reloaded.
                var notification = Ascom.Unite.Services.DataContracts.Notification.ActiveDirectoryNotification.Parse(data);
                if (notification.SiteId != site.Id)
                    return;

                // The continuation is scheduled on the current synchronization context, which is
                // the dispatcher's because this runs inside BeginInvoke. The model is therefore
                // updated on the UI thread.
                SystemSetupFacade.Instance.GetActiveDirectory(site, site.ServerEndpoint).ContinueWith(getAdTask =>
                {
                    // A faulted load, a null result or a cleared model leaves the current model
                    // untouched.
                    if (getAdTask.IsFaulted || getAdTask.Result == null || ActiveDirectoryModel == null)
                        return;

                    // Projects the fresh server data onto the existing model instance, so bindings
                    // to it stay valid. The state is then shown as Busy until validation finishes,
                    // and the group count and last import time are set back from this view model's
                    // own fields.
                    ActiveDirectoryConverter.Project(getAdTask.Result, ActiveDirectoryModel);
                    ActiveDirectoryModel.State = ModuleStateKind.Busy;
                    ActiveDirectoryModel.NumberOfGroupsToSync = numberOfGroupsToSync;
                    ActiveDirectoryModel.LastImport = lastestImport;
                    OnPropertyChanged(() => ActiveDirectoryModel.ActiveDirectoryUser);
                    OnPropertyChanged(() => ActiveDirectoryModel.DomainType);

                    // Validation decides the final state: Present when valid, Faulted otherwise.
                    // If validation faults or returns null, the state stays Busy.
                    SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(ActiveDirectoryModel, site).ContinueWith(validationTask =>
                    {
                        if (validationTask.IsFaulted || validationTask.Result == null)
                            return;

                        if (activeDirectoryModel != null)
                            ActiveDirectoryModel.State = validationTask.Result.IsValid ? ModuleStateKind.Present : ModuleStateKind.Faulted;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }));

            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryGroupAdded F9E797D7-1461-4F9A-A4E5-5903783027C5", data => Dispatcher.BeginInvoke(() =>
            {
                GetGroups();
            }));
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryGroupDeleted C8BA62D2-F7C5-4965-A1A1-29FB051DBCC0", data => Dispatcher.BeginInvoke(() =>
            {
                GetSyncActiveDirectoryUsersAndGroups();
            }));
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryGroupUpdated 14D8984E-04E0-4D71-B25C-BAA1988EA22E", data => Dispatcher.BeginInvoke(() =>
            {
                GetGroups();
            }));
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryImportStarted C8BA62G2-F8C5-4965-A1A1-29FB051DBAC0", data => Dispatcher.BeginInvoke(() =>
            {
                GetGroups();
            }));
            PublishSubscribeFacade.Instance.Subscribe("SyncActiveDirectoryUserImported D16A23BC-D9FA-49AA-A598-D2D3D05DA647", data => Dispatcher.BeginInvoke(() =>
            {
                OnMiscDataComplete();
            }));
            PublishSubscribeFacade.Instance.Subscribe("ADImportCompleted DDFE4C24-3C8D-4440-A080-5C6BD54419F9", data => Dispatcher.BeginInvoke(() =>
            {
                if (ActiveDirectoryModel != null)
                    ActiveDirectoryModel.State = ModuleStateKind.Present;
            }));
            // Passes the method group straight to BeginInvoke instead of wrapping it in a lambda.
            PublishSubscribeFacade.Instance.Subscribe("SyncActiveDirectoryUserDeleted B6480450-42A8-4DD3-8779-85894927FF10", data => Dispatcher.BeginInvoke(GetSyncActiveDirectoryUsers));
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", data => Dispatcher.BeginInvoke(() =>
            {
                GetDeviceTypesAndCategories();
            }));
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", data => Dispatcher.BeginInvoke(() =>
            {
                GetDeviceTypesAndCategories();
            }));
            PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", data => Dispatcher.BeginInvoke(() =>
            {
                GetDeviceTypesAndCategories();
            }));
            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5", data => Dispatcher.BeginInvoke(() =>
            {
                GetSettingsGroups();
            }));
            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE", data => Dispatcher.BeginInvoke(() =>
            {
                GetSettingsGroups();
            }));
            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D", data => Dispatcher.BeginInvoke(() =>
            {
                GetSettingsGroups();
            }));

            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E", data => Dispatcher.BeginInvoke(() =>
            {
                GetCompetenceCredentials();
            }));
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2", data => Dispatcher.BeginInvoke(() =>
            {
                GetCompetenceCredentials();
            }));
            PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142", data => Dispatcher.BeginInvoke(() =>
            {
                GetCompetenceCredentials();
            }));

            // The directory selected before this view model was made is loaded when its view is
            // first navigated to (the view is hidden until then, so this only marks the full refresh).
            RefreshActiveDirectory(activeDirectoryModel);
        }

        #region Active Directory

        /// <summary>
        /// Directory settings being edited. Its two change events are hooked in the constructor and
        /// again by the setter below.
        /// </summary>
        private ActiveDirectoryModel activeDirectoryModel;

        private int numberOfGroupsToSync;

        private DateTime? lastestImport;

        private string lastAddedGroupName;

        private int mainDeviceModuleId;

        /// <summary>
        /// The Equals check stops the same model from being hooked twice. Handlers are unhooked
        /// only when the value becomes null. A new non-null model is hooked, and notices are raised
        /// for its edited fields and then for the property itself.
        /// </summary>
        public ActiveDirectoryModel ActiveDirectoryModel
        {
            get => activeDirectoryModel;
            set
            {
                if (Equals(value, activeDirectoryModel))
                    return;
                if (activeDirectoryModel != null && value == null)
                {
                    activeDirectoryModel.AutomaticSyncValueChanged -= ActiveDirectoryModelOnAutomaticSyncValueChanged;
                    activeDirectoryModel.SyncOptionValueChanged -= ActiveDirectoryModelOnSyncOptionValueChanged;
                }
                activeDirectoryModel = value;                
                if (activeDirectoryModel != null)
                {
                    activeDirectoryModel.AutomaticSyncValueChanged += ActiveDirectoryModelOnAutomaticSyncValueChanged;
                    activeDirectoryModel.SyncOptionValueChanged += ActiveDirectoryModelOnSyncOptionValueChanged;

                    OnPropertyChanged(() => activeDirectoryModel.ActiveDirectoryUser);
                    OnPropertyChanged(() => activeDirectoryModel.DomainType);
                    OnPropertyChanged(() => activeDirectoryModel.Domain);
                    OnPropertyChanged(() => activeDirectoryModel.DomainContextType);
                    OnPropertyChanged(() => activeDirectoryModel.EnableAutomaticSync);
                    OnPropertyChanged(() => activeDirectoryModel.Username);
                }
                OnPropertyChanged(() => ActiveDirectoryModel);
            }
        }

        #endregion Active Directory

        #region Import group window

        private ActiveDirectoryGroupModel selectedGroupForConfiguration;

        public ICollectionView CurrentActiveDirectoryGroups => currentActiveDirectoryGroupsViewSource.View;

        private string groupFilter;

        #endregion Import group window

        #region Users Page

        /// <summary>
        /// Replacing the collection also notifies FiltredSyncActiveDirectoryUsersPages, which
        /// depends on it; assigning the same instance again does nothing.
        /// </summary>
        public ObservableCollection<SyncActiveDirectoryUserUiModel> SyncActiveDirectoryUsers
        {
            get => syncActiveDirectoryUsers;
            set
            {
                if (Equals(value, syncActiveDirectoryUsers))
                    return;

                syncActiveDirectoryUsers = value;

                OnPropertyChanged(() => SyncActiveDirectoryUsers);
                OnPropertyChanged(() => FiltredSyncActiveDirectoryUsersPages);
            }
        }

        #endregion Users Page

        #region Groups Page

        private ActiveDirectoryValidationModel activeDirectoryStatus;

        #endregion

        #region Extra Device

        private DelegateCommand addExtraDeviceCommand;

        private DelegateCommand<ActiveDirectoryGroupExtraDeviceModel> deleteExtraDeviceCommand;

        private DeviceTypeWithCategoryModel selectedExtraDeviceTypeWithCategory;

        private int extraDeviceCallIdMapping;

        #endregion Extra Device

        #region New Extra Number

        private string newExtraNumberWarning;
        /// <summary>
        /// Starts as valid, so no warning shows before a number is entered.
        /// </summary>
        private bool newExtraNumberIsValid = true;

        #endregion New Extra Number
    }
}
