/*
 * A shared, MEF-exported view model that fills two panes for the selected department: a flat list
 * of source locations (TelligenceLocationsList) and a tree of Unite locations
 * (UniteLocationsList). It also keeps the organization and location maps taken from the relational
 * mapping cache. The constructor gets the Prism event aggregator from the service locator and
 * subscribes to department, integration and change-tracking events and to publish/subscribe topics
 * that trigger refreshes. The intended order is that NurseCallIntegrationSelectedEvent or
 * OnIntegrationApplicationInfoEvent supplies mapOwner and the map lists first.
 * OnDepartmentSelected and OnDepartmentMapped then load locations for that owner. DataChanged
 * links this view model to the selected integration and to listeners of
 * CheckDataChangeInLocationMappingEvent.
 */
using System;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Telligence;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]   
    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        #region Fields and Services

        private const string SkippedAscomId = "50000001";
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Localized strings are looked up under this resource base name in the assembly that
        /// contains this class.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(@"Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        private readonly ObservableCollection<TelligenceDeptMappingModel> locationMappings = new ObservableCollection<TelligenceDeptMappingModel>();
        private readonly ObservableCollection<LocationUiMappingModel> uniteLocations = new ObservableCollection<LocationUiMappingModel>();
        private readonly ObservableCollection<LocationUiMappingModel> uniteLocationsWithUnits = new ObservableCollection<LocationUiMappingModel>();
        /// <summary>
        /// Cleared together with the other lists when OnDepartmentMapped receives an empty
        /// collection.
        /// </summary>
        private readonly List<TelligenceDeptMappingModel> listOfTopNodesForMapList = new List<TelligenceDeptMappingModel>();
        private readonly ObservableCollection<LocationUiMappingModel> telligenceLocationsReferenceList = new ObservableCollection<LocationUiMappingModel>();
        private LocationUiMappingModel selectedTelligenceLocation;
        /// <summary>
        /// listOfAllMaps is replaced by NurseCallIntegrationSelectedEvent. The location and
        /// organization lists are filtered from it by MapKind. OnDepartmentMapped later overwrites
        /// the organization list with fresh cache results.
        /// </summary>
        private List<TelligenceDeptMappingModel> listOfLocationMaps;
        private List<TelligenceDeptMappingModel> listOfAllMaps;
        private List<TelligenceDeptMappingModel> listOfOrganizationMaps;
        private LocationTreeItem selectedMap;
        private bool displayTheShowHideButton;
        private List<ModuleModel> listOfModules;
        /// <summary>
        /// Replaced as a whole by OnIntegrationApplicationInfoEvent.
        /// </summary>
        private List<SourceOrganizationDataContract> listOfSourceOrganizations = new List<SourceOrganizationDataContract>();
        private LocationUiMappingModel selectedUniteLocation;
        private ObservableCollection<SourceLocationDataContract> telligenceLocations = new ObservableCollection<SourceLocationDataContract>();
        /// <summary>
        /// Assigned by both OnIntegrationApplicationInfoEvent and
        /// NurseCallIntegrationSelectedEvent, so whichever handler ran last decides it. Its Id keys
        /// the cache lookup in OnDepartmentMapped, and the whole object is passed when a map is
        /// deleted.
        /// </summary>
        private MapOwnerDataContract mapOwner;
        private bool skipVisibleEnableCollapsed;
        /// <summary>
        /// Starts false. ShowHideSkippedLocations flips it, so true means skipped locations were
        /// removed from the list last.
        /// </summary>
        private bool showSkippedLocations;
        /// <summary>
        /// Starts as an empty model. OnDepartmentMapped replaces it with the last department in the
        /// collection it receives.
        /// </summary>
        private TelligenceDeptMappingModel newMap = new TelligenceDeptMappingModel();
        /// <summary>
        /// Holds the nurse-call integration from NurseCallIntegrationSelectedEvent. It is set to
        /// null when an integration of another kind is selected.
        /// </summary>
        private IntegrationUiModel selectedIntegration;
        private ObservableCollection<LocationUiMappingModel> telligenceLocationsList = new ObservableCollection<LocationUiMappingModel>();
        private ObservableCollection<LocationTreeItem> uniteLocationsList = new ObservableCollection<LocationTreeItem>();
        private bool dataChanged;
        private IEnumerable<LocationUiMappingModel> listWithMappingsRemoved = new List<LocationUiMappingModel>();
        private string showSkipButtonText;
        /// <summary>
        /// Both start as empty models, so their members can be read before a site or department has
        /// been chosen.
        /// </summary>
        private SiteModel selectedSite = new SiteModel();
        private OrganizationGuiModel selectedDepartment = new OrganizationGuiModel();
        private ObservableCollection<LocationUiMappingModel> listOfParents = new ObservableCollection<LocationUiMappingModel>();
        private string telligenceSearchPattern;
        private ObservableCollection<SourceLocationTypeModel> listOfLocationTypesInUse = new ObservableCollection<SourceLocationTypeModel>();
        private bool enbableRefreshButton;
        private string selectedIntegrationName;
        private LocationUiMappingModel lastParent;
        private bool locationAdded;
        private string mapOwnerName;
        private Visibility displayClickHereToMapText;
        private SourceOrganizationDataContract selectedOrganization;
        private bool isSearching;

        #endregion

        #region Constructor

        /// <summary>
        /// The event aggregator must be resolved first, because every subscription and the
        /// DataChanged setter use it. GetMapOwner runs during construction, after
        /// DeleteLocationCommand is created and before the other commands exist.
        /// </summary>
        public TelligenceLocationMappingViewModel()
        {
            // Register Events
            eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // Subscribe is called without thread options, so with Prism defaults each handler runs
            // on the thread that publishes the event.
            eventAggregator.GetEvent<DepartmentSelectedEvent>().Subscribe(OnDepartmentSelected);
            eventAggregator.GetEvent<DeparmentMappedEvent>().Subscribe(OnDepartmentMapped);
            eventAggregator.GetEvent<TelligenceApplicationInfoEvent>().Subscribe(OnIntegrationApplicationInfoEvent);
            eventAggregator.GetEvent<ResetSelectedTelligenceDepartment>().Subscribe(ResetTheTelligenceDepartmentList);
            eventAggregator.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Subscribe(DataChangedOrganizationMapping);
            eventAggregator.GetEvent<NurseCallSelectedIntegrationEvent>().Subscribe(NurseCallIntegrationSelectedEvent);
            eventAggregator.GetEvent<SelectedIntegrationEvent>().Subscribe(IntegrationSelectedEvent);
            // Each topic callback ignores its NotificationData payload and only triggers a refresh
            // of maps, owner info or integration data.
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsAdded 1e67e95d-d15d-4997-90a6-94076d5ef893", (NotificationData data) => RefreshMapLists(), false);
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b", (NotificationData data) => RefreshListOfMapsAndOwnerInfoRefreshDatGrids(), false);
            PublishSubscribeFacade.Instance.Subscribe("IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9", (NotificationData data) => IntegrationUpdated(), false);

            // Create Commands
            DeleteLocationCommand = new DelegateCommand(() => DeleteTheLocationMapping());
            GetMapOwner();

            SkipLocationCommand = new DelegateCommand(SkipLocation);
            EnableSkippedLocationCommand = new DelegateCommand(EnableSkippedLocation);
            ShowHideSkippedLocationsCommand = new DelegateCommand(ShowHideSkippedLocations);
            SearchTelligenceLocationsCommand = new DelegateCommand<string>(SearchTelligenceLocations);
            SearchUniteLocationsCommand = new DelegateCommand<string>(SearchUniteLocations);
            RefreshUniteLocationsCommand = new DelegateCommand(RefreshUniteLocations);
            ApplyIntegrationCommand = new DelegateCommand(ApplyChangesToModule);
            AddLocationMapCommand = new DelegateCommand(CreateLocationMapping);
            // Starts true, as if a location that is not skipped were selected. After that, the
            // SelectedTelligenceLocation setter keeps it equal to the negation of IsSkipped.
            SkipVisibleEnableCollapsed = true;
            EnbableRefreshButton = true;

            // A change in location-to-organization assignments reloads the Unite locations through
            // the same method the refresh command uses.
            PublishSubscribeFacade.Instance.Subscribe("LocationToOrganizationUpdated C698B5B5-592E-41CF-9BF3-5AD845A4EA26", (NotificationData data) => RefreshUniteLocations(), false);
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
        }

        #endregion

        #region Commands

        public DelegateCommand<string> SearchTelligenceLocationsCommand { get; private set; }

        public DelegateCommand<string> SearchUniteLocationsCommand { get; private set; }

        public DelegateCommand ApplyIntegrationCommand { get; private set; }

        public DelegateCommand RefreshUniteLocationsCommand { get; private set; }

        public DelegateCommand AddLocationMapCommand { get; private set; }

        public DelegateCommand DeleteLocationCommand { get; private set; }

        public DelegateCommand SkipLocationCommand { get; private set; }

        public DelegateCommand EnableSkippedLocationCommand { get; private set; }

        /// <summary>
        /// Unlike the other commands, this one has a public setter, so outside code can replace it
        /// after construction.
        /// </summary>
        public DelegateCommand ShowHideSkippedLocationsCommand { get; set; }

        #endregion

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        #region Properties

        /// <summary>
        /// Assigning a new collection raises PropertyChanged. The department handlers instead call
        /// Clear on the existing instance and rely on the collection's own change notifications.
        /// </summary>
        public ObservableCollection<LocationUiMappingModel> TelligenceLocationsList
        {
            get
            {
                return telligenceLocationsList;
            }

            set
            {
                telligenceLocationsList = value;
                OnPropertyChanged(() => TelligenceLocationsList);
            }
        }

        public bool DataChanged
        {
            get
            {
                return dataChanged;
            }

            set
            {
                dataChanged = value;
                // Mirrors the flag onto the selected integration when a nurse-call integration is
                // selected. IntegrationSelectedEvent sets that field to null for other integration
                // kinds, and then only the local flag is kept.
                if (selectedIntegration != null)
                {
                    selectedIntegration.HasPendingChanges = dataChanged;
                }
                OnPropertyChanged(() => DataChanged);
                // Publishes on every assignment, even when the value is unchanged. This is a
                // different event from CheckDataChangeInDepartmentMappingEvent, which this class
                // subscribes to, so setting it does not feed back into
                // DataChangedOrganizationMapping.
                eventAggregator.GetEvent<CheckDataChangeInLocationMappingEvent>().Publish(dataChanged);
            }
        }

        public string ShowSkipButtonText
        {
            get
            {
                return showSkipButtonText;
            }

            set
            {
                showSkipButtonText = value;
                OnPropertyChanged(() => ShowSkipButtonText);
            }
        }

        public bool DisplayTheShowHideButton
        {
            get
            {
                return displayTheShowHideButton;
            }

            set
            {
                displayTheShowHideButton = value;
                OnPropertyChanged(() => DisplayTheShowHideButton);
            }
        }

        public ObservableCollection<LocationTreeItem> UniteLocationsList
        {
            get
            {
                return uniteLocationsList;
            }

            set
            {
                uniteLocationsList = value;
                OnPropertyChanged(() => UniteLocationsList);
            }
        }

        /// <summary>
        /// Bound to decide whether skip or enable applies to the current selection; true means the
        /// selected location is not skipped.
        /// </summary>
        public bool SkipVisibleEnableCollapsed
        {
            get
            {
                return skipVisibleEnableCollapsed;
            }

            set
            {
                skipVisibleEnableCollapsed = value;
                OnPropertyChanged(() => SkipVisibleEnableCollapsed);
            }
        }

        public LocationUiMappingModel SelectedTelligenceLocation
        {
            get
            {
                return selectedTelligenceLocation;
            }

            set
            {
                selectedTelligenceLocation = value;

                // Setting null leaves the flag unchanged from the previous selection.
                if (selectedTelligenceLocation != null)
                {
                    SkipVisibleEnableCollapsed = !selectedTelligenceLocation.IsSkipped;
                }

                OnPropertyChanged(() => SelectedTelligenceLocation);
            }
        }

        public LocationUiMappingModel SelectedUniteLocation
        {
            get
            {
                return selectedUniteLocation;
            }

            set
            {
                selectedUniteLocation = value;

                OnPropertyChanged(() => SelectedUniteLocation);
            }
        }

        public LocationTreeItem SelectedMap
        {
            get
            {
                return selectedMap;
            }

            set
            {
                selectedMap = value;

                OnPropertyChanged(() => SelectedMap);
            }
        }

        public bool EnbableRefreshButton
        {
            get
            {
                return enbableRefreshButton;
            }

            set
            {
                enbableRefreshButton = value;
                OnPropertyChanged(() => EnbableRefreshButton);
            }
        }

        public string SelectedIntegrationName
        {
            get
            {
                return selectedIntegrationName;
            }

            set
            {
                selectedIntegrationName = value;
                OnPropertyChanged(() => SelectedIntegrationName);
            }
        }

        /// <summary>
        /// WPF Visibility value for the hint text, rather than a bool that would need a converter.
        /// </summary>
        public Visibility DisplayClickHereToMapText
        {
            get
            {
                return displayClickHereToMapText;
            }

            set
            {
                displayClickHereToMapText = value;
                OnPropertyChanged(() => DisplayClickHereToMapText);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Async void handler for DepartmentSelectedEvent. Both panes are cleared before the
        /// checks, so a null or disabled department leaves them empty and keeps the previous
        /// selectedDepartment. The busy handle is disposed only after the map owner lookup
        /// finishes.
        /// </summary>
        public async void OnDepartmentSelected(OrganizationGuiModel department)
        {
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                UniteLocationsList.Clear();
                TelligenceLocationsList.Clear();
                if (department == null)
                {
                    return;
                }

                if (!department.IsEnabled)
                {
                    return;
                }

                selectedDepartment = department;
                await GetMapOwnerAfterSelectingDepartment();
            }
        }

        /// <summary>
        /// Handles DeparmentMappedEvent. mappedDepts must not be null, since Any() is called on it.
        /// For an empty collection the panes, map lists and counters are reset. Otherwise the
        /// organization maps for mapOwner.Id are reloaded and the locations of each mapped
        /// department are loaded one after another.
        /// </summary>
        public async void OnDepartmentMapped(ICollection<TelligenceDeptMappingModel> mappedDepts)
        {
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                if (!mappedDepts.Any())
                {
                    // This usually happens when the user removes a mapping and thus does not add any new one, we need to refresh the current mappings       
                    UniteLocationsList.Clear();
                    TelligenceLocationsList.Clear();
                    listOfLocationMaps.Clear();
                    listOfAllMaps.Clear();
                    listOfTopNodesForMapList.Clear();
                    DisplayTheShowHideButton = false;
                    ClearLocationAndEventMappingCounters();
                    return;
                }

                // The continuation is scheduled on the current synchronization context, so list
                // updates happen on the UI thread. FromCurrentSynchronizationContext throws
                // InvalidOperationException when there is no current context. A faulted lookup
                // skips the whole body and changes nothing.
                await RelationalMappingCache.Instance.GetMapsByKind(mapOwner.Id, MapKind.Organization).ContinueWith(async test =>
                {
                    if (!test.IsFaulted)
                    {
                        listOfOrganizationMaps = test.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();

                        newMap = mappedDepts.Last();
                        foreach (var item in mappedDepts)
                        {
                            // Only numeric RemoteIds are loaded. For example, RemoteIds "12",
                            // "abc" and "7" load department 12 and then 7, and "abc" is passed
                            // over.
                            if (int.TryParse(item.RemoteId, out int deptId))
                            {
                                // The lambda passed to ContinueWith is async; its task is
                                // unwrapped, so the outer await finishes only when all
                                // departments have loaded and the busy handle stays open
                                // until then.
                                await LoadSelectedDepartmentsLocations(deptId);
                            }
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
            }
        }

        /// <summary>
        /// Replaces the organization list and the map owner with the values carried by the event,
        /// without touching the map lists.
        /// </summary>
        private void OnIntegrationApplicationInfoEvent(TelligenceApplicationInfo model)
        {
            listOfSourceOrganizations = model.OrganizationList;
            mapOwner = model.MapOwner;
        }

        /// <summary>
        /// For non-nurse-call kinds this clears selectedIntegration, so later DataChanged
        /// assignments stay local. A nurse-call selection leaves the field for
        /// NurseCallIntegrationSelectedEvent to set.
        /// </summary>
        private void IntegrationSelectedEvent(IntegrationModel model)
        {
            if (!IntegrationKindDataContractConverter.IsIntegratedNurseCall(model.Kind))
            {
                selectedIntegration = null;
            }
        }

        /// <summary>
        /// model.SelectedIntegration must not be null, since its members are read right away.
        /// Assigning DataChanged here writes the integration's own pending flag back to it and
        /// publishes CheckDataChangeInLocationMappingEvent.
        /// </summary>
        public void NurseCallIntegrationSelectedEvent(NurseCallSelectedIntegrationModel model)
        {
            selectedIntegration = model.SelectedIntegration;
            DataChanged = selectedIntegration.HasPendingChanges;
            SelectedIntegrationName = IntegrationKindDataContractConverter.Name(selectedIntegration.Template.IntegrationKind);
            selectedSite = model.SelectedSite;

            // Only the nurse-call kinds set an owner name; for any other kind mapOwnerName keeps
            // whatever value the previous integration left.
            switch (selectedIntegration.Kind)
            {
                case IntegrationKindModel.Telligence:
                case IntegrationKindModel.TeleCareIntegrated:
                case IntegrationKindModel.EzCare:
                    mapOwnerName = IntegrationKindDataContractConverter.ConvertToOwnerName(selectedIntegration.Kind);

                    break;
            }

            mapOwner = model.MapOwner;
            listOfAllMaps = model.ListOfAllMaps;
            // Both filters need listOfAllMaps to be non-null. For maps of kinds Organization,
            // Location and Location, the organization list gets 1 entry and the location list gets
            // 2. A map of any other kind lands in neither list.
            listOfOrganizationMaps = listOfAllMaps.Where(a => a.Kind == MapKind.Organization).ToList();
            listOfLocationMaps = listOfAllMaps.Where(a => a.Kind == MapKind.Location).ToList();
        }

        /// <summary>
        /// Only a false value is passed on and clears DataChanged. A true value from the department
        /// mapping side is ignored here.
        /// </summary>
        public void DataChangedOrganizationMapping(bool data)
        {
            if (!data)
            {
                DataChanged = false;
            }
        }

        /// <summary>
        /// The reset argument is not read; every event triggers the same refresh.
        /// </summary>
        public void ResetTheTelligenceDepartmentList(bool reset)
        {
            RefreshMapsAndOwnerAndSetApplyChangeState();
        }

        /// <summary>
        /// Toggles on each call. With the default false flag, the first call removes skipped
        /// locations and the second puts them back.
        /// </summary>
        public void ShowHideSkippedLocations()
        {
            if (!showSkippedLocations)
            {
                RemoveSkippedLocationsFromList();
                showSkippedLocations = true;
            }
            else
            {
                AddingSkippedLocationsBackToList();
                showSkippedLocations = false;
            }
        }

        /// <summary>
        /// SelectedMap must be non-null. If its Item is not a LocationUiMappingModel, the method
        /// returns without deleting anything.
        /// </summary>
        public async Task DeleteTheLocationMapping()
        {
            var mapItem = SelectedMap.Item as LocationUiMappingModel;

            if (mapItem == null)
            {
                return;
            }

            var map = new List<int>
                          {
                              mapItem.RelationalMapId
                          };

            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                // ContinueWith without options runs the reload whether the delete succeeded or
                // faulted. The awaited task is the continuation, so a delete failure is not
                // rethrown here. The reload call inside is not awaited, so the busy handle can
                // close before the reload completes.
                await RelationalMappingCache.Instance.DeleteMapsByIntegrationId(
                        map,
                        mapOwner,
                        selectedIntegration.Id).ContinueWith(
                    _ =>
                    {
                        LoadSelectedDepartmentsLocations(selectedDepartment.Id);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// A location matches on the pair (Id, ModuleId), so an equal Id in another module does not
        /// count. If nothing matches or the input is null, a new empty model is returned rather
        /// than null. Otherwise the value from MoveToTheNextLocationInList is returned.
        /// </summary>
        public LocationUiMappingModel SelectNextItemInListAfterSkip(LocationUiMappingModel selectedLocation)
        {
            LocationUiMappingModel selectedLocationUiMappingModel = new LocationUiMappingModel();
            if (selectedLocation != null)
            {
                if (selectedLocation.Parent != null)
                {
                    var parent = selectedLocation.Parent;
                    // The loop runs over a copy, so it is not invalidated if parent.Locations
                    // changes while the loop runs.
                    var listOfLocations = new List<LocationUiMappingModel>();
                    listOfLocations.AddRange(parent.Locations);

                    if (listOfLocations.Any(item => item.Id == selectedLocation.Id && item.ModuleId == selectedLocation.ModuleId))
                    {
                        // Every matching entry calls MoveToTheNextLocationInList again, and the
                        // last call's result is the one returned.
                        foreach (var item in listOfLocations)
                        {
                            if (item.Id == selectedLocation.Id && item.ModuleId == selectedLocation.ModuleId)
                            {
                                selectedLocationUiMappingModel = MoveToTheNextLocationInList(selectedLocation);
                            }
                        }
                    }
                }
                else
                {
                    // Only top-level entries are scanned when there is no parent. The loop stops
                    // at the first match whose next location is non-null; a null result keeps it
                    // scanning, and that null can be returned.
                    foreach (var item in TelligenceLocationsList)
                    {
                        if (item.Id == selectedLocation.Id && item.ModuleId == selectedLocation.ModuleId)
                        {
                            selectedLocationUiMappingModel = MoveToTheNextLocationInList(selectedLocation);

                            if (selectedLocationUiMappingModel != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return selectedLocationUiMappingModel;
        }
        #endregion
    }
}
