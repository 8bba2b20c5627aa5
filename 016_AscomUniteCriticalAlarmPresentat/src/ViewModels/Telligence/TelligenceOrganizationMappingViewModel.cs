/*
 * Links departments of the local organization tree to departments reported by a nurse-call
 * integration's modules, and keeps this mapping view in step with the server. Selecting an
 * integration resolves the map owner and its module-kind maps, loads the site's modules, then the
 * remote organizations of the matching modules, and then the local departments. Selecting a local
 * department fills OrganizationMappings with its existing maps plus at most one unmapped clue row
 * for the highlighted remote department. The add and delete commands send that pair to the mapping
 * cache. Server notifications about maps, owners, modules and topology re-run parts of this chain,
 * and unmapped-item counters from sibling view models are merged into one collection.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.ServiceModel;
    using System.Text;
    using System.Threading.Tasks;
    using AutoMapper;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
    using Facades = Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views.Telligence;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.DataCache;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Practices.ServiceLocation;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using SystemSetupFacade = Ascom.Unite.Presentation.Facades.SystemSetupFacade;

    /// <summary>
    /// Organization mapping view model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public class TelligenceOrganizationMappingViewModel : BindableBase
    {
        /// <summary>
        /// Event aggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Resource manager.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Organization mapping collection.
        /// </summary>
        private ObservableCollection<TelligenceDeptMappingModel> organizationMapping = new ObservableCollection<TelligenceDeptMappingModel>();

        /// <summary>
        /// The organization selected in the unite list of department.
        /// </summary>
        private OrganizationGuiModel selectedUniteDepartment = new OrganizationGuiModel();

        /// <summary>
        /// Unite department collection.
        /// </summary>
        private readonly ObservableCollection<OrganizationModel> uniteDepartments = new ObservableCollection<OrganizationModel>();

        /// <summary>
        /// list whole organization.
        /// </summary>
        private readonly List<SourceOrganizationDataContract> listOfTelligenceOrganizations = new List<SourceOrganizationDataContract>();

        /// <summary>
        /// Organization mapping collection.
        /// </summary>
        private ObservableCollection<TelligenceDeptMappingModel> telligenceOrganizationList = new ObservableCollection<TelligenceDeptMappingModel>();

        /// <summary>
        /// The nurse call integration.
        /// </summary>
        private IntegrationUiModel selectedIntegration = new IntegrationUiModel();

        /// <summary>
        /// The highlighted telligence department to map.
        /// </summary>
        private TelligenceDeptMappingModel selectedTelligenceDepartment;

        /// <summary>
        /// The selected department check.
        /// </summary>
        private bool departmentSelected;

        /// <summary>
        /// The nurse call map owner.
        /// </summary>
        private MapOwnerDataContract mapOwner;

        /// <summary>
        /// list of map.
        /// </summary>
        private List<TelligenceDeptMappingModel> listOfOrgMaps = new List<TelligenceDeptMappingModel>();

        /// <summary>
        /// list of modules.
        /// </summary>
        private List<ModuleModel> listOfModules;

        /// <summary>
        /// The selected map.
        /// </summary>
        private TelligenceDeptMappingModel selectedMapping;

        /// <summary>
        /// Collection of unmapped counters for NurseCall.
        /// </summary>
        private ObservableCollection<NurseCallUnmappedItemsCounterModel> unmappedCounters =
            new ObservableCollection<NurseCallUnmappedItemsCounterModel>();

        /// <summary>
        /// Unmapped Room and Bed counter items from TelligenceLocationMappingViewModel.
        /// </summary>
        private IList<NurseCallUnmappedItemsCounterModel> unmappedCounterItems;

        /// <summary>
        /// Unmapped Event counter from TelligenceEventMappingViewModel.
        /// </summary>
        private NurseCallUnmappedItemsCounterModel unmappedCounterEvents;

        /// <summary>
        /// The variable that indicates changes in data.
        /// </summary>
        private bool dataChanged;

        /// <summary>
        /// The variable that indicates changes in data in event mapping.
        /// </summary>
        private bool dataChangedInEventMapping;

        /// <summary>
        /// The variable that indicates changes in data in location mapping.
        /// </summary>
        private bool dataChangedInLocationMapping;

        /// <summary>
        /// The selected integration name.
        /// </summary>
        private string selectedIntegrationName;

        /// <summary>
        /// The selected integration suffix.
        /// </summary>
        private string selectedIntegrationSuffix;

        /// <summary>
        /// Map owner name.
        /// </summary>
        private string mapOwnerName;

        /// <summary>
        /// Selected  Unmapped counter item for displaying specific data.
        /// </summary>
        private NurseCallUnmappedItemsCounterModel selectedUnmappedCounterItem;

        /// <summary>
        /// Unmapped table instructions.
        /// </summary>
        private string unmappedTableInstructions;

        /// <summary>
        /// Max length of location name.
        /// </summary>
        private int maxLengthOfLocationName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TelligenceOrganizationMappingViewModel"/> class.
        /// </summary>
        public TelligenceOrganizationMappingViewModel()
        {
            // The aggregator is resolved first because every subscription below and several
            // property setters, such as DataChanged, publish or subscribe through it.
            this.eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // A topology sync can arrive off the UI thread, so the reload is queued on the
            // dispatcher; it touches bound observable collections. LoadOrganizationAfterSync
            // itself does nothing until modules have been loaded once.
            PublishSubscribeFacade.Instance.Subscribe("SourceTopologyDataUpdated 56196a58-5a12-4286-a73d-c3d78809650b", (data) =>
            {
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    this.LoadOrganizationAfterSync();
                });
            });

            // Department selection from the local department list is the entry point that fills
            // OrganizationMappings for one department.
            this.eventAggregator.GetEvent<DepartmentSelectedEvent>().Subscribe(this.OnDepartmentSelected);
            // The event-mapping and location-mapping dirty flags are kept separately and ORed into
            // DataChanged by their handlers.
            this.eventAggregator.GetEvent<CheckDataChangeInEventMappingEvent>().Subscribe(this.DataChangedEventMapping);
            this.eventAggregator.GetEvent<CheckDataChangeInLocationMappingEvent>().Subscribe(this.DataChangedLocationMapping);
            // The location and event counters are cached in separate fields, and each update
            // rebuilds UnmappedCounters from both caches.
            this.eventAggregator.GetEvent<TelligenceUnmappedLocationsEvent>().Subscribe(this.UpdateRoomAndBedCount);
            this.eventAggregator.GetEvent<TelligenceUnmappedEventsEvent>().Subscribe(this.UpdateEventCount);
            // Nurse-call integration selection is the main entry point: it sets the owner name,
            // the owner, the site and the modules, and so starts the whole load chain.
            this.eventAggregator.GetEvent<NurseCallSelectedIntegrationEvent>().Subscribe(this.NurseCallIntegrationSelectedEvent);
            // The generic integration selection only clears selectedIntegration for kinds that are
            // not integrated nurse call. That null makes the map refresh and the owner lookup
            // return early.
            this.eventAggregator.GetEvent<SelectedIntegrationEvent>().Subscribe(this.IntegrationSelectedEvent);

            // Both commands act on SelectedMapping: delete needs a row with a non-zero Id, and add
            // needs an unmapped row that has both ids.
            this.DeleteDeptCommand = new DelegateCommand(this.DeleteTheDeptMapping);
            this.AddDeptCommand = new DelegateCommand(this.CreateMapping);

            // Added and deleted maps both lead to the same refresh. It reloads the module maps for
            // the current owner, or looks the owner up first when none is known.
            PublishSubscribeFacade.Instance.Subscribe(
                "RelationalMapsAdded 1e67e95d-d15d-4997-90a6-94076d5ef893",
                data => this.RefreshListOfMapsAndOwnerInfo());

            PublishSubscribeFacade.Instance.Subscribe(
                "RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b",
                data => this.RefreshListOfMapsAndOwnerInfo());

            // A newly added owner is fetched by name. When the lookup finds it, GetMapOwner chains
            // into the map refresh.
            PublishSubscribeFacade.Instance.Subscribe(
                "RelationalMapOwnerAdded a2d9a116-23ff-46df-a579-544b4b54a4df",
                data => this.GetMapOwner());

            // Going through the setter also resets SelectedTelligenceDepartment to null, so no
            // remote department starts highlighted.
            this.DepartmentSelected = false;
            // The search filters the cached remote organization list in memory; it does not call
            // the server.
            this.SearchExternalOrganizationsCommand = new DelegateCommand<string>(this.SearchExternalOrganizations);
            // Starts with empty instructions so the bound text is not null before any unmapped row
            // is selected.
            this.UnmappedTableInstructions = string.Empty;

            // A deleted module triggers the same reload as a topology sync, so the remote
            // organizations of the removed module disappear from the list.
            PublishSubscribeFacade.Instance.Subscribe("ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301", this.ModuleDeleted);

            // Collects keyed fault messages produced by HandleModuleServiceFault for the view to
            // show.
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // The topology cache is initialized here, before any call to
            // GetSourceOrganizationsWithoutChildren can reach it.
            SourceTopologyCache.Instance.Initialize();
        }

        /// <summary>
        /// Gets the delete department command.
        /// </summary>
        public DelegateCommand DeleteDeptCommand { get; private set; }

        /// <summary>
        /// Gets the Add department command.
        /// </summary>
        public DelegateCommand AddDeptCommand { get; private set; }

        /// <summary>
        /// Gets or sets selected SiteModel.
        /// </summary>
        public SiteModel SelectedSite { get; set; }

        /// <summary>
        /// Gets organization mapping height.
        /// </summary>
        public int OrgMappingHeight => 104;

        /// <summary>
        /// Gets the command invoked by pressing Enter in a search box.
        /// </summary>
        public DelegateCommand<string> SearchExternalOrganizationsCommand { get; private set; }

        /// <summary>
        /// Gets the service fault info handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>
        /// Gets or sets organization mapping collection.
        /// </summary>
        public ObservableCollection<TelligenceDeptMappingModel> OrganizationMappings
        {
            get
            {
                return this.organizationMapping;
            }

            set
            {
                this.organizationMapping = value;
                // Replacing the whole collection needs an explicit notification; changes made
                // through Clear or Add are reported by the collection itself.
                this.OnPropertyChanged(() => this.OrganizationMappings);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether changes in data.
        /// </summary>
        public bool DataChanged
        {
            get
            {
                return this.dataChanged;
            }

            set
            {
                this.dataChanged = value;
                this.OnPropertyChanged(() => this.DataChanged);
                // The editing event is published on every assignment, even when the value is
                // unchanged. Listeners are told about each re-evaluation, not only about
                // transitions.
                this.eventAggregator.GetEvent<TelligenceIsEditingEvent>().Publish(this.dataChanged);
            }
        }

        /// <summary>
        /// Gets or sets the collection of unmapped counters.
        /// </summary>
        public ObservableCollection<NurseCallUnmappedItemsCounterModel> UnmappedCounters
        {
            get
            {
                return this.unmappedCounters;
            }

            set
            {
                this.unmappedCounters = value;
                this.OnPropertyChanged(() => this.UnmappedCounters);
            }
        }

        /// <summary>
        /// Gets or sets Selected TelligenceDeptMappingModel.
        /// </summary>
        public TelligenceDeptMappingModel SelectedTelligenceDepartment
        {
            get
            {
                return this.selectedTelligenceDepartment;
            }

            set
            {
                // The field is stored before the clue is rebuilt because AddOrganizationMapClue
                // reads the field, not the property value.
                this.selectedTelligenceDepartment = value;
                // Every new highlight rebuilds the pending clue. A null highlight makes
                // AddOrganizationMapClue return early, so any existing clue row stays in the list.
                this.AddOrganizationMapClue();
                this.OnPropertyChanged(() => this.SelectedTelligenceDepartment);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether department selected check.
        /// </summary>
        public bool DepartmentSelected
        {
            get
            {
                return this.departmentSelected;
            }

            set
            {
                this.departmentSelected = value;
                this.OnPropertyChanged(() => this.DepartmentSelected);
                // Each assignment of DepartmentSelected, true or false, drops the remote
                // highlight. OnDepartmentSelected sets it to true after LoadMappedList, so a clue
                // added during that load stays while the highlight is cleared.
                this.SelectedTelligenceDepartment = null;
            }
        }

        /// <summary>
        /// Gets or sets selected mapping.
        /// </summary>
        public TelligenceDeptMappingModel SelectedMapping
        {
            get
            {
                return this.selectedMapping;
            }

            set
            {
                this.selectedMapping = value;
                this.OnPropertyChanged(() => this.SelectedMapping);
            }
        }

        /// <summary>
        /// Create the mapping of the selected scs side department.
        /// </summary>
        public void CreateMapping()
        {
            // Only a pending clue row qualifies: it must be unmapped and carry both ids. Clicking
            // an already mapped row or an empty selection does nothing.
            if (this.SelectedMapping != null && !this.SelectedMapping.IsMapped && this.selectedMapping.RemoteId != null && this.selectedMapping.AscomId != null)
            {
                this.CreateDepartmentMapping();
            }
        }

        /// <summary>
        /// Gets or sets of telligence source organization collection.
        /// </summary>
        public ObservableCollection<TelligenceDeptMappingModel> TelligenceOrganizationList
        {
            get
            {
                return this.telligenceOrganizationList;
            }

            set
            {
                this.telligenceOrganizationList = value;
                this.OnPropertyChanged(() => this.TelligenceOrganizationList);
            }
        }

        /// <summary>
        /// Gets or sets the selected integration name.
        /// </summary>
        public string SelectedIntegrationName
        {
            get
            {
                return this.selectedIntegrationName;
            }

            set
            {
                this.selectedIntegrationName = value;
                this.OnPropertyChanged(() => this.SelectedIntegrationName);
            }
        }

        /// <summary>
        /// Gets or sets the selected integration suffix name.
        /// </summary>
        public string SelectedIntegrationSuffix
        {
            get
            {
                return this.selectedIntegrationSuffix;
            }

            set
            {
                this.selectedIntegrationSuffix = value;
                this.OnPropertyChanged(() => this.SelectedIntegrationSuffix);
            }
        }

        /// <summary>
        /// Event handler for Department selected event from the Unite Department view model.
        /// </summary>
        /// <param name="department">.Unite departmment.</param>
        public void OnDepartmentSelected(OrganizationGuiModel department)
        {
            // The busy handle is disposed when the using block ends, including on the early
            // returns below, so the busy indicator never stays on.
            using (BusyWaiterHandleHelper.CreateBusyHandle(this.eventAggregator))
            {
                // The lists are cleared before the guards, so a null, disabled or site selection
                // leaves an empty mapping grid and no counters.
                this.OrganizationMappings.Clear();
                this.UnmappedCounters.Clear();

                // A null or disabled department leaves selectedUniteDepartment pointing at the
                // previous department.
                if (department == null || !department.IsEnabled)
                {
                    return;
                }

                // integration without location only map at department level
                if (department.Kind == OrganizationKindModel.Site)
                {
                    // Sites are not mapped here. DepartmentSelected keeps whatever value it had
                    // before, and selectedUniteDepartment is not replaced.
                    return;
                }

                // Stored before LoadMappedList, because that method's final AddOrganizationMapClue
                // call builds the clue from this field.
                this.selectedUniteDepartment = department;

                // Ids are compared as invariant strings; for example, department Id 42 matches
                // maps whose local id is "42".
                this.LoadMappedList(department.Id);

                // Setting true also clears SelectedTelligenceDepartment through the setter, so the
                // user has to pick a remote department again to get a fresh clue.
                this.DepartmentSelected = true;
            }
        }

        /// <summary>
        /// Selected integration of solution.
        /// </summary>
        /// <param name="model">.Selected integration.</param>
        public async void NurseCallIntegrationSelectedEvent(NurseCallSelectedIntegrationModel model)
        {
            // Declared async void as an event handler. The busy handle covers both awaited loads,
            // but exceptions escape to the synchronization context instead of a caller.
            using (BusyWaiterHandleHelper.CreateBusyHandle(this.eventAggregator))
            {
                // Mappings of the previously selected department are dropped at once, because they
                // belong to the old integration.
                this.OrganizationMappings.Clear();

                // selected integration
                this.selectedIntegration = model.SelectedIntegration;

                // The display name also feeds the resource keys built in
                // SelectedUnmappedCounterItem and the titles of the error dialogs.
                this.SelectedIntegrationName = IntegrationKindDataContractConverter.Name(this.selectedIntegration.Template.IntegrationKind);
                // The suffix is non-empty only when the integration template uses an event
                // manager.
                this.SelectedIntegrationSuffix = this.selectedIntegration.Template.UsesEventManager ? "C4CS" : string.Empty;

                IntegrationKindModel type = this.selectedIntegration.Kind;
                // Only these three kinds set mapOwnerName. Any other kind keeps the name from the
                // previous selection, and GetMapOwner looks that name up.
                switch (type)
                {
                    case IntegrationKindModel.Telligence:
                    case IntegrationKindModel.TeleCareIntegrated:
                    case IntegrationKindModel.EzCare:
                        this.mapOwnerName = IntegrationKindDataContractConverter.ConvertToOwnerName(this.selectedIntegration.Kind);
                        break;
                }

                // To resolve the site issue (in case of multi site with map owner)
                if (model.MapOwner != null)
                {
                    // An owner supplied with the selection is used as-is. Only maps of kind Module
                    // are kept, because the department mapping works only with those.
                    this.mapOwner = model.MapOwner;
                    this.listOfOrgMaps = model.ListOfAllMaps.Where(a => a.Kind == MapKind.Module).ToList();
                }
                else
                {
                    // Without a supplied owner, the owner is looked up by mapOwnerName. Its
                    // continuation also refreshes the module maps when the owner is found.
                    await this.GetMapOwner();
                }

                // set site
                this.SelectedSite = model.SelectedSite;

                // Load organization
                await this.LoadListOfModules();

                // The department list is re-enabled here. GetUniteDepartments publishes the same
                // event again after its own load.
                this.eventAggregator.GetEvent<EnableDisableDepartmentListEvent>().Publish(true);
                // Counters from the previous integration are cleared. Fresh values arrive through
                // the location and event counter events.
                this.UnmappedCounters.Clear();
            }
        }

        /// <summary>
        /// Refresh the list of organization.
        /// </summary>
        /// <returns>Process list of organization.</returns>
        public async Task LoadOrganizationAfterSync()
        {
            // The reload is skipped until an integration selection has loaded modules at least
            // once, so early sync notifications are ignored.
            if (this.listOfModules != null && this.listOfModules.Count > 0)
            {
                using (BusyWaiterHandleHelper.CreateBusyHandle(this.eventAggregator))
                {
                    // Listeners reset their selected remote department, and the local grid and
                    // selection flag are cleared, before the lists are rebuilt.
                    this.eventAggregator.GetEvent<ResetSelectedTelligenceDepartment>().Publish(true);
                    this.OrganizationMappings.Clear();
                    // The setter also drops the remote highlight, so no stale clue can be rebuilt
                    // against the reloaded lists.
                    this.DepartmentSelected = false;

                    // Load organization
                    await this.LoadListOfModules();

                    // Get Map owner
                    await this.GetMapOwner();
                }
            }
        }

        /// <summary>
        /// Check for data change event in view.
        /// </summary>
        /// <param name="checkData">data comes from view model.</param>
        public void CheckForDataChangeInView(bool checkData)
        {
            // Assigning through the property republishes the editing event even if the value is
            // the same.
            this.DataChanged = checkData;
        }

        /// <summary>
        /// Keeps the room and bed counter values updated.
        /// </summary>
        /// <param name="updatedCounters">The updated counters from the location mapping view model.</param>
        public void UpdateRoomAndBedCount(List<NurseCallUnmappedItemsCounterModel> updatedCounters)
        {
            // The whole collection is rebuilt instead of replacing single entries. The room and
            // bed counters come first and the event counter, if any, comes last.
            this.UnmappedCounters.Clear();
            this.unmappedCounterItems = updatedCounters;
            // The event counter cached by UpdateEventCount is added back here, so neither update
            // loses the other's values.
            this.UpdateUnmappedCounters();
        }

        /// <summary>
        /// Keeps the event counter cquivalent with the number of unmapped events.
        /// </summary>
        /// <param name="updatedEventCounter">The object containing the count of unmapped events.</param>
        public void UpdateEventCount(NurseCallUnmappedItemsCounterModel updatedEventCounter)
        {
            // The event counter replaces only its own cache. UpdateUnmappedCounters then re-adds
            // the cached room and bed counters before it.
            this.UnmappedCounters.Clear();
            this.unmappedCounterEvents = updatedEventCounter;
            this.UpdateUnmappedCounters();
        }

        /// <summary>
        /// Used to track changes in the event mapping view model.
        /// </summary>
        /// <param name="data">Bool value depending on if the mapping has been changed or not.</param>
        public void DataChangedEventMapping(bool data)
        {
            // Example: event mapping true and location mapping false give true. A later false from
            // event mapping keeps true until location mapping also reports false.
            this.dataChangedInEventMapping = data;
            this.DataChanged = this.dataChangedInEventMapping || this.dataChangedInLocationMapping;
        }

        /// <summary>
        /// Used to track changes in the location mapping view model.
        /// </summary>
        /// <param name="data">Bool value depending on if the mapping has been changed or not.</param>
        public void DataChangedLocationMapping(bool data)
        {
            // Same OR rule as the event-mapping handler, so either view being dirty keeps
            // DataChanged true.
            this.dataChangedInLocationMapping = data;
            this.DataChanged = this.dataChangedInEventMapping || this.dataChangedInLocationMapping;
        }

        /// <summary>
        /// Add Map clue.
        /// </summary>
        private void AddOrganizationMapClue()
        {
            // A clue needs both a highlighted remote department and a stored local department;
            // otherwise the current rows are left untouched.
            if (this.selectedTelligenceDepartment == null || this.selectedUniteDepartment == null)
            {
                return;
            }

            // Both ids become invariant strings because the map rows store ids as strings. For
            // example, remote Id 7 becomes "7".
            string ascomId = this.selectedUniteDepartment.Id.ToString(CultureInfo.InvariantCulture);
            string remoteId = this.selectedTelligenceDepartment.Id.ToString(CultureInfo.InvariantCulture);
            // The first check finds a row, mapped or not, for this exact pair. The second checks
            // whether any row for this local department exists yet.
            bool exists = this.OrganizationMappings.Any(m => m.AscomId == ascomId && m.RemoteId == remoteId);
            bool isAscomUsed = this.OrganizationMappings.Any(m => m.AscomId == ascomId);

            // Unmapped rows for other pairs are removed before the duplicate check, so at most one
            // clue is pending and mapped rows always remain.
            this.ClearOtherOrganizationMapClues(ascomId, remoteId);

            // If the exact pair is already present, either as a mapping or as the current clue, no
            // second row is added.
            if (exists)
            {
                return;
            }

            // The local name is left blank when the department already has a row, so it is shown
            // once above that department's rows. For example, a department with two maps shows its
            // name only on the first row.
            TelligenceDeptMappingModel mapClue = new TelligenceDeptMappingModel
            {
                AscomName = isAscomUsed ? string.Empty : this.selectedUniteDepartment.Name,
                AscomId = ascomId,
                RemoteId = remoteId,
                VisualMappingClue = $"{this.resourceManager.GetStringSafe("Integrations.Mapping.Visual.Clue.ClickToMap.Text")} {this.selectedTelligenceDepartment.RemoteName} {this.resourceManager.GetStringSafe("Integrations.Mapping.Visual.Clue.To.Text")} {this.selectedUniteDepartment.Name}",
                AllowMapping = true,
                IsMapped = false
            };

            // The clue is appended after the mapped rows loaded by LoadMappedList, so it appears
            // last in the grid.
            this.OrganizationMappings.Add(mapClue);
        }

        /// <summary>
        /// Clear other map clue.
        /// </summary>
        /// <param name="ascomId">ASCOM Id.</param>
        /// <param name="remoteId">Remote Id.</param>
        private void ClearOtherOrganizationMapClues(string ascomId, string remoteId)
        {
            // A row is removed only when it is unmapped and differs from the given pair in either
            // id; the matching clue survives.
            this.OrganizationMappings.RemoveWhere(m => !m.IsMapped && (m.AscomId != ascomId || m.RemoteId != remoteId));
        }

        /// <summary>
        /// Get list of organization of nursecall solution.
        /// </summary>
        /// <param name="moduleModelList">module model list.</param>
        /// <returns>Async process instance.</returns>
        private async Task GetNurseCallOrganizations(IEnumerable<ModuleModel> moduleModelList)
        {
            // The id projection is lazy and is enumerated by the topology cache call.
            var moduleIds = moduleModelList.Select(x => x.Id);
            // The continuation runs on the UI context, and awaiting the ContinueWith task waits
            // for that continuation to finish.
            await SourceTopologyCache.Instance.GetSourceOrganizationsWithoutChildren(moduleIds)
                .ContinueWith(
                task =>
                {
                    // On failure a warning titled with the integration name is shown, and the
                    // cached and visible organization lists keep their previous contents.
                    if (task.IsFaulted)
                    {
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, this.SelectedIntegrationName, "Organizations.Load.Error.Title", "Organizations.Load.Error.Statement", ModalDialogIconType.Warning);
                    }
                    else
                    {
                        // The cache is cleared and refilled in place rather than replaced. Search,
                        // naming and counting all read this same list instance.
                        this.listOfTelligenceOrganizations.Clear();
                        this.listOfTelligenceOrganizations.AddRange(task.Result);

                        // The visible list is rebuilt from the full cache, so any active search
                        // filter is dropped.
                        this.ResetNurseCallOrganizationList(this.listOfTelligenceOrganizations);
                        // Each publish below gets its own ToList copy of the result for its
                        // listeners.
                        this.eventAggregator.GetEvent<OrganizationsListEvent>().Publish(task.Result.ToList());

                        // The current mapOwner is packaged with the organizations. It may still be
                        // null if the owner lookup has not completed.
                        TelligenceApplicationInfo applicationInfo = new TelligenceApplicationInfo
                        {
                            MapOwner = this.mapOwner,
                            OrganizationList = task.Result.ToList()
                        };

                        this.eventAggregator.GetEvent<TelligenceApplicationInfoEvent>().Publish(applicationInfo);

                        // Local departments load independently and are not awaited. LoadUniteNames
                        // reads them, so local names may be missing until this load completes.
                        this.GetUniteDepartments();
                        // The counter is computed from the refreshed organizations and the current
                        // module maps.
                        this.PublishOrganizationMappingCounter();
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Update the unmapped counters.
        /// Checks both the unmappedCounterItems and the unmappedCounterEvents to make sure everything is copied.
        /// </summary>
        private void UpdateUnmappedCounters()
        {
            // Update the unmapped rooms and beds counter.
            if (this.unmappedCounterItems != null && this.unmappedCounterItems.Any())
            {
                // Room and bed counters are added only when the cached list has entries; a null or
                // empty list adds nothing.
                this.UnmappedCounters.AddRange(this.unmappedCounterItems);
            }

            // Update the unmapped events counter.
            if (this.unmappedCounterEvents != null)
            {
                // The event counter is always last, after any room and bed counters.
                this.UnmappedCounters.Add(this.unmappedCounterEvents);
            }
        }

        /// <summary>
        /// Reset the nurse call organization based on map status of the organization.
        /// </summary>
        /// <param name="nurseCallOrganizations">nurse call organization.</param>
        private void ResetNurseCallOrganizationList(IEnumerable<SourceOrganizationDataContract> nurseCallOrganizations)
        {
            // Remote organizations are converted to row models and sorted by remote name before
            // mapped ones are removed.
            List<TelligenceDeptMappingModel> telligenceOrganization = nurseCallOrganizations.Select(TelligenceMapConverter.Convert).OrderBy(x => x.RemoteName).ToList();
            // An organization that already has any module map, for any local department, is
            // hidden. For example, if organization 7 has a map with remote id "7", it no longer
            // appears for mapping.
            telligenceOrganization.RemoveAll(org => this.listOfOrgMaps.Any(map => map.RemoteId == org.Id.ToString(CultureInfo.InvariantCulture)));

            // Clear plus AddRange keeps the same bound collection instance instead of assigning a
            // new one.
            this.TelligenceOrganizationList.Clear();
            this.TelligenceOrganizationList.AddRange(telligenceOrganization);
        }

        /// <summary>
        /// Get the unite department list.
        /// </summary>
        private void GetUniteDepartments()
         {
            // Runs on the UI context. The department list is re-enabled whether the load succeeded
            // or not.
            CacheFacade.Instance.Organizations.GetDepartments().ContinueWith(
                task =>
                {
                    if (!task.IsFaulted)
                    {
                        this.uniteDepartments.Clear();
                        // Departments are sorted by name with the natural-sort comparer and then
                        // mapped to organization models.
                        var organizationModels = Mapper.Map<IEnumerable<OrganizationModel>>(task.Result.OrderBy(org => org.Name, new NaturalSortComparer()));
                        this.uniteDepartments.AddRange(organizationModels);
                    }
                    else
                    {
                        // On failure the previous departments stay cached and a warning dialog is
                        // shown.
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Unite.Organization.Load.Error.Title", "Integrations.Unite.Organization.Load.Error.Statement", ModalDialogIconType.Warning);
                    }

                    // Sent after both outcomes, so the department list is never left disabled by a
                    // failed load.
                    this.eventAggregator.GetEvent<EnableDisableDepartmentListEvent>().Publish(true);
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// load the mapped item list from the server, for the specific department.
        /// </summary>
        /// <param name="deptId">department id.</param>
        private void LoadMappedList(int deptId)
        {
            // The grid is rebuilt from the cached maps each time, dropping any pending clue, which
            // the last step may add back.
            this.OrganizationMappings.Clear();
            // ToList takes a snapshot, because the loop changes the mapping models and the bound
            // collection.
            foreach (var data in this.listOfOrgMaps.Where(a => a.AscomId == deptId.ToString(CultureInfo.InvariantCulture) && a.Kind == MapKind.Module).ToList())
            {
                // Names are looked up in the cached lists. When no match is found, the row keeps
                // the name it already had.
                this.LoadTelligenceNames(data);
                // This runs before the row is added, so the first row of the department gets the
                // local name and later rows get a blank.
                this.LoadUniteNames(data);
                // Marking the row as mapped stops ClearOtherOrganizationMapClues from removing it
                // and makes CreateMapping ignore it.
                data.IsMapped = true;
                this.OrganizationMappings.Add(data);
            }

            // The clue for the still-highlighted remote department is added back after the mapped
            // rows.
            this.AddOrganizationMapClue();
        }

        /// <summary>
        /// Selceted integration.
        /// </summary>
        /// <param name="model">.Selected integration.</param>
        private void IntegrationSelectedEvent(IntegrationModel model)
        {
            // Only non-integrated nurse-call kinds clear the field. A nurse-call selection is
            // handled by NurseCallIntegrationSelectedEvent instead.
            if (!IntegrationKindDataContractConverter.IsIntegratedNurseCall(model.Kind))
            {
                this.selectedIntegration = null;
            }
        }

        /// <summary>
        /// Refresh the list of mapsand map owner.
        /// </summary>
        /// <returns>async process.</returns>
        private async Task RefreshListOfMapsAndOwnerInfo()
        {
            // Without a selected integration, map change notifications are ignored.
            if (this.selectedIntegration == null)
            {
                return;
            }

            // With a known owner the maps are fetched directly; without one, the owner is looked
            // up first. GetMapOwner calls back here once it succeeds, so the chain ends at most
            // one round later.
            if (this.mapOwner != null)
            {
                await RelationalMappingCache.Instance.GetMapsByKind(this.mapOwner.Id, MapKind.Module).ContinueWith(
                   task =>
                   {
                       // A faulted task or null maps leaves the cached maps, owner and grid
                       // unchanged.
                       if (!task.IsFaulted && task.Result.Maps != null)
                       {
                           // The fetched maps replace the cached list, and the owner is taken from
                           // the same response.
                           this.listOfOrgMaps = task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();
                           this.mapOwner = task.Result.MapOwner;
                           // The grid, the remote list and the counter are rebuilt in this order,
                           // so the counter uses the new maps.
                           this.LoadMappedList(this.selectedUniteDepartment.Id);
                           this.ResetNurseCallOrganizationList(this.listOfTelligenceOrganizations);
                           this.PublishOrganizationMappingCounter();
                       }
                   },
                   TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Get Map owner
                await this.GetMapOwner();
            }
        }

        /// <summary>
        /// Publish the organization mapping counter.
        /// </summary>
        private void PublishOrganizationMappingCounter()
        {
            // Counts remote organizations that have at least one module map. Example: 5
            // organizations with maps for 2 of them give CountOfMappedItems 2 and CountOfAllItems
            // 5.
            int countOfMappedOrg = this.listOfTelligenceOrganizations.Count(orgList => this.listOfOrgMaps.Any(mapList => mapList.RemoteId == orgList.Id.ToString(CultureInfo.InvariantCulture) && mapList.Kind == MapKind.Module));

            NurseCallUnmappedItemsCounterModel organizationsCounter = new NurseCallUnmappedItemsCounterModel
            {
                CountOfMappedItems = countOfMappedOrg,
                CountOfAllItems = this.listOfTelligenceOrganizations.Count
            };

            // The counter is published instead of being added to UnmappedCounters, so listeners
            // decide how to show the department figures.
            this.eventAggregator.GetEvent<NurseCallOrganizationMappingCounterEvent>().Publish(organizationsCounter);
        }

        /// <summary>
        /// Load the department names on the telligance side.
        /// </summary>
        /// <param name="map">map instance.</param>
        private void LoadTelligenceNames(TelligenceDeptMappingModel map)
        {
            // Remote ids are compared as invariant strings to the string id stored in the map.
            var telligenceDepartment = this.listOfTelligenceOrganizations.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == map.RemoteId);
            if (telligenceDepartment != null)
            {
                // The remote display name is taken from the organization's Description, the same
                // field the search matches against.
                map.RemoteName = telligenceDepartment.Description;
            }
        }

        /// <summary>
        /// Load the department names on the Unite side.
        /// </summary>
        /// <param name="map">map instance.</param>
        private void LoadUniteNames(TelligenceDeptMappingModel map)
        {
            // The hierarchy is flattened so maps that point at nested departments can still be
            // resolved, not only top-level ones.
            var allUniteDepartments = this.uniteDepartments.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Organizations)).ToList();
            var dept = allUniteDepartments.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == map.AscomId);
            if (dept != null)
            {
                // A blank name is used when this department already has a row displayed, matching
                // the rule used for clue rows.
                bool isDisplayedAlready = this.OrganizationMappings.Any(
                    m => m.AscomId == dept.Id.ToString());
                map.AscomName = isDisplayedAlready ? string.Empty : dept.Name;
            }
        }

        /// <summary>
        /// Create department mapping the selected integration.
        /// </summary>
        private void CreateDepartmentMapping()
        {
            // Without an owner, or with an owner id of 0 or less, nothing is sent.
            if (this.mapOwner == null || this.mapOwner.Id <= 0)
            {
                return;
            }

            // Telligence maps only at department level. A site node is refused with a dialog
            // before any service call.
            if (this.selectedIntegration.Kind == IntegrationKindModel.Telligence && this.selectedUniteDepartment.Kind == OrganizationKindModel.Site)
            {
                // The dialog is shown instead of calling the service, and no busy indicator is
                // started.
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, this.SelectedIntegrationName, "Mapping.Error.Title", "Departments.Not.Mappable.Statement", ModalDialogIconType.Warning);
                return;
            }

            // The handle is disposed inside the continuation, so the busy indicator lasts for the
            // whole server call.
            var busyHandle = BusyWaiterHandleHelper.CreateBusyHandle(this.eventAggregator);

            // create department mapping
            RelationalMappingCache.Instance.AddDepartmentToNurseCallIntegration(this.selectedUniteDepartment.Id, this.selectedIntegration.Id, this.SelectedMapping.RemoteId, this.mapOwner.Id)
                   .ContinueWith((task2) =>
                   {
                       // The busy indicator is released first, before any error dialog or event
                       // publishing.
                       busyHandle.Dispose();
                       if (task2.IsFaulted)
                       {
                           // Known fault types are reported through the fault handler and their
                           // own dialogs. Any other failure gets the generic warning and a map
                           // refresh.
                           if (!this.HandleModuleServiceFault("AddDepartmentToNurseCallIntegrationFault", task2.Exception.InnerException))
                           {
                               CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Adding.Integration.Dept.Error.Title", "Integrations.Adding.Integration.Dept.Error.Statement", ModalDialogIconType.Warning);
                               ////Refresh the list in case there are duplicated records locally, but not in the server.
                               this.RefreshListOfMapsAndOwnerInfo();
                           }
                       }
                       else
                       {
                           // The department's current maps plus the new pair are published
                           // together. The cached list itself is not changed here; it is replaced
                           // when the maps are refreshed.
                           List<TelligenceDeptMappingModel> orgUnit = this.listOfOrgMaps.Where(o => o.AscomId == this.SelectedMapping.AscomId).ToList();
                           orgUnit.Add(new TelligenceDeptMappingModel { AscomId = this.SelectedMapping.AscomId, RemoteId = this.SelectedMapping.RemoteId });

                           // The flag is set through the property, so the editing event is
                           // published before the department-mapping events.
                           this.DataChanged = true;
                           this.eventAggregator.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Publish(true);
                           this.eventAggregator.GetEvent<DeparmentMappedEvent>().Publish(orgUnit);
                       }
                   }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Handles the service faults for the modules.
        /// </summary>
        /// <param name="key">The key to be used when storing the fault.</param>
        /// <param name="exception">The FaultException.</param>
        /// <returns>A value indicating whether the fault is handled.</returns>
        private bool HandleModuleServiceFault(string key, Exception exception)
        {
            // The status code is parsed case-insensitively as a ModuleStateKind. Enum.Parse also
            // accepts a numeric string, so a code of 3 becomes the enum value 3 even when no
            // member has that value.
            if (exception is FaultException<ModuleCommunicationServiceFault> moduleCommunicationServiceFaultException)
            {
                var moduleState = (ModuleStateKind)Enum.Parse(typeof(ModuleStateKind), moduleCommunicationServiceFaultException.Detail.StatusCode.ToString(CultureInfo.InvariantCulture), true);

                // The message combines the localized template, the module host from the fault's
                // Uri, and the parsed state.
                var msg = string.Format(
                    CultureInfo.CurrentUICulture,
                    this.resourceManager.GetStringSafe("IntegrationsViewModel_SendingLocationsModuleCommunicationError"),
                    moduleCommunicationServiceFaultException.Detail.Uri.Host,
                    moduleState);
                // The fault is stored under the given key, so a repeated operation reports against
                // the same key.
                this.ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.ConnectionFailed, msg));

                return true;
            }

            // Operation faults pick a localized template from the status, and any status not
            // listed falls back to the generic template.
            if (exception is FaultException<ModuleOperationServiceFault> moduleOperationServiceFaultException)
            {
                var operationStatus = (ModuleOperationStatusDataContract)moduleOperationServiceFaultException.Detail.OperationStatus;

                var template = string.Empty;
                switch (operationStatus)
                {
                    case ModuleOperationStatusDataContract.OtherConnected:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_OtherConnected");
                        break;
                    case ModuleOperationStatusDataContract.InternalError:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_InternalError");
                        break;
                    case ModuleOperationStatusDataContract.CapacityLimitReached:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_CapacityLimitReached");
                        break;
                    case ModuleOperationStatusDataContract.ItemNotFound:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_ItemNotFound");
                        break;
                    case ModuleOperationStatusDataContract.NotConnected:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_NotConnected");
                        break;
                    case ModuleOperationStatusDataContract.DataModified:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_DataModified");
                        break;
                    case ModuleOperationStatusDataContract.InputValidationFailed:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_InputValidationFailed");
                        break;
                    case ModuleOperationStatusDataContract.ItemExists:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_ItemExists");
                        break;
                    case ModuleOperationStatusDataContract.ItemIsReadOnly:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_ItemIsReadOnly");
                        break;
                    case ModuleOperationStatusDataContract.NoMessagingEndpointsForUserExist:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_NoMessagingEndpointsForUser");
                        break;
                    case ModuleOperationStatusDataContract.MessagingEndpointAlreadyExists:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_MessagingEndpointAlreadyExists");
                        break;
                    case ModuleOperationStatusDataContract.InvalidInterface:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_InvalidInterface");
                        break;
                    default:
                        template = this.resourceManager.GetStringSafe("IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_Generic");
                        break;
                }

                // Only the host is inserted into the template; the status itself is expressed by
                // which template was chosen.
                var msg = string.Format(
                        CultureInfo.CurrentUICulture,
                        template,
                        moduleOperationServiceFaultException.Detail.Uri.Host);

                this.ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.ConnectionFailed, msg));

                // The dialog is queued on the dispatcher so it opens on the UI thread whatever
                // thread reported the fault.
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "IntegrationsViewModel_ModuleOperationServiceFault_Title", () => msg, ModalDialogIconType.Warning);
                });

                return true;
            }

            // The invalid-state fault clears the flag on the selected integration and shows no
            // dialog.
            if (exception is FaultException<InvalidIntegrationStateServiceFault>)
            {
                this.SetValidIntegrationState();
                return true;
            }

            if (exception is FaultException<LicenseValidationServiceFault> licenseValidationServiceFaultException)
            {
                string msg;
                // A positive count selects the template that includes the count, while the stored
                // fault entry gets a fixed count message. Otherwise the general message is used
                // for both the dialog and the fault.
                if (licenseValidationServiceFaultException.Detail.Count > 0)
                {
                    msg = string.Format(this.resourceManager.GetStringSafe("Integrations.Adding.Integration.Dept.Licensed.Locations.Exceeded.Statement"), licenseValidationServiceFaultException.Detail.Count);
                    this.ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.ConnectionFailed, this.resourceManager.GetStringSafe("IntegrationsViewModel_BuildIntegration_LicenseValidationFault_Count")));
                }
                else
                {
                    msg = this.resourceManager.GetStringSafe("IntegrationsViewModel_BuildIntegration_LicenseValidationFault_General");
                    this.ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.ConnectionFailed, msg));
                }

                Facades.Dispatcher.BeginInvoke(() =>
                {
                    CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Adding.Integration.Dept.Licensed.Locations.Error.Title", () => msg, ModalDialogIconType.Warning);
                });

                return true;
            }

            // An unmatched fault returns false, and the caller then shows its own generic error
            // dialog.
            return false;
        }

        /// <summary>
        /// Reset the invalid state.
        /// </summary>
        private void SetValidIntegrationState()
        {
            // The flag is changed only when an integration is selected and its flag is set.
            if (this.selectedIntegration == null)
            {
                return;
            }

            if (this.selectedIntegration.HasInvalidState)
            {
                this.selectedIntegration.HasInvalidState = false;
            }
        }

        /// <summary>
        /// Get map owner.
        /// </summary>
        /// <returns>Async process task instance.</returns>
        private async Task GetMapOwner()
        {
            // The lookup needs a selected integration with a template; otherwise the owner stays
            // as it is.
            if (this.selectedIntegration == null || this.selectedIntegration.Template == null)
            {
                return;
            }

            // The owner is found by the name set during integration selection, and the
            // continuation runs on the UI context.
            await RelationalMappingCache.Instance.GetOwnerByName(this.mapOwnerName).ContinueWith(
                    async task =>
                    {
                        if (task.Result != null && !task.IsFaulted)
                        {
                            this.mapOwner = task.Result;
                            // Once the owner is known, the refresh fetches its module maps.
                            // Together with the refresh's own fallback, this forms the
                            // owner-then-maps chain.
                            await this.RefreshListOfMapsAndOwnerInfo();
                        }
                    },
                     TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Delete the telligance department.
        /// </summary>
        private void DeleteTheDeptMapping()
        {
            // Rows with no local department, no selection or an Id of 0 are skipped before any
            // dialog opens.
            if (this.selectedUniteDepartment == null || this.SelectedMapping == null || this.SelectedMapping.Id == 0)
            {
                return;
            }

            var locationMapIds = this.listOfOrgMaps.Where(x => x.Organization.Id.ToString(CultureInfo.InvariantCulture) == this.SelectedMapping.AscomId && x.Owner.Id == this.mapOwner.Id)
                 .Select(item => item.Id)
                 .ToList();

            // The confirmation text is one localized statement; the question is supplied
            // separately to the dialog.
            StringBuilder builder = new StringBuilder();
            builder.Append(this.resourceManager.GetStringSafe("Integrations.Delete.All.Maps.Statement"));

            CommonDialogHelpers.ShowConfirmationDialog(this.resourceManager, "Integrations.Delete.All.Maps.Title", () => builder.ToString(), () => this.resourceManager.GetStringSafe("Integrations.Delete.All.Maps.Question").ToString(), result =>
            {
                // Only an explicit confirmation proceeds; a cancel or null result leaves
                // everything unchanged.
                if (result.HasValue && result.Value)
                {
                    // The remote side of the removed map is highlighted again, so the next
                    // AddOrganizationMapClue call, including the one in LoadMappedList, can offer
                    // this pair for re-mapping. Convert.ToInt32 needs RemoteId to be numeric.
                    this.SelectedTelligenceDepartment = new TelligenceDeptMappingModel { Id = Convert.ToInt32(this.SelectedMapping.RemoteId), RemoteName = this.SelectedMapping.RemoteName };
                    var busyHandle = BusyWaiterHandleHelper.CreateBusyHandle(this.eventAggregator);
                    // The removal sends the local department, the integration and the map Id; the
                    // busy handle is released in the continuation.
                    RelationalMappingCache.Instance.RemoveDepartmentFromNurseCallIntegration(this.selectedUniteDepartment.Id, this.selectedIntegration.Id, this.selectedMapping.Id)
               .ContinueWith(
                   (task2) =>
                   {
                       busyHandle.Dispose();
                       if (!task2.IsFaulted)
                       {
                           // The department's remaining maps, without the removed Id, are
                           // published so listeners see the new set. The cached list is replaced
                           // later when the maps are refreshed.
                           List<TelligenceDeptMappingModel> listOrganization = this.listOfOrgMaps.Where(om => om.AscomId == this.selectedMapping.AscomId && om.Id != this.selectedMapping.Id).ToList();

                           // The counters are cleared and filled again when the sibling views
                           // publish new counts.
                           this.UnmappedCounters.Clear();
                           this.eventAggregator.GetEvent<DeparmentMappedEvent>().Publish(listOrganization);
                       }
                       else
                       {
                           // Known fault types produce their own dialogs; any other failure shows
                           // the generic removal warning.
                           if (!this.HandleModuleServiceFault("RemoveDepartmentFromNurseCallIntegrationFault", task2.Exception.InnerException))
                           {
                               CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Removing.Dept.From.Integration.Error.Title", "Integrations.Removing.Dept.From.Integration.Error.Statement", ModalDialogIconType.Warning);
                           }
                       }
                   },
                TaskScheduler.FromCurrentSynchronizationContext());
                }
            });
        }

        /// <summary>
        /// Search external organizations.
        /// </summary>
        /// <param name="pattern">Search pattern.</param>
        private void SearchExternalOrganizations(string pattern)
        {
            List<SourceOrganizationDataContract> orgList = new List<SourceOrganizationDataContract>();

            // A non-empty pattern keeps organizations whose Description starts with it, ignoring
            // case. For example, "ic" matches "ICU East" but not "Pediatric".
            if (!string.IsNullOrEmpty(pattern))
            {
                orgList.AddRange(this.listOfTelligenceOrganizations.Where(item => item.Description.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)));
            }
            else
            {
                // An empty or null pattern restores the full list.
                orgList.AddRange(this.listOfTelligenceOrganizations);
            }

            // The already mapped organizations are still removed by ResetNurseCallOrganizationList
            // after filtering.
            this.ResetNurseCallOrganizationList(orgList);
        }

        /// <summary>
        /// Notify a data change has happened.
        /// </summary>
        private void NotifyDataChanged()
        {
            // Publishes the same department-mapping change event that CreateDepartmentMapping
            // sends after a successful add.
            this.eventAggregator.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Publish(true);
        }

        #region "Data handling for UnmappedTable"

        /// <summary>
        /// Gets or sets the currently selected unmapped item counter (gets triggered when a row is selected from the datagrid).
        /// </summary>
        public NurseCallUnmappedItemsCounterModel SelectedUnmappedCounterItem
        {
            get
            {
                return this.selectedUnmappedCounterItem;
            }

            set
            {
                this.selectedUnmappedCounterItem = value;

                // A null selection leaves the previous instructions on screen.
                if (this.selectedUnmappedCounterItem != null)
                {
                    // The resource key combines the integration name and the row name. For
                    // example, "X" and "Rooms" give "X.Rooms.Unmapped.Table.Instructions".
                    var index = this.SelectedIntegrationName + "." + this.selectedUnmappedCounterItem.Name + ".Unmapped.Table.Instructions";
                    var translatedValue = this.resourceManager.GetStringSafe(index);
                    this.UnmappedTableInstructions = translatedValue;
                }

                this.OnPropertyChanged(() => this.SelectedUnmappedCounterItem);
            }
        }

        /// <summary>
        /// Gets or sets the instruction message regarding the unmapped items.
        /// </summary>
        public string UnmappedTableInstructions
        {
            get
            {
                return this.unmappedTableInstructions;
            }

            set
            {
                this.unmappedTableInstructions = value;
                this.OnPropertyChanged(() => this.UnmappedTableInstructions);
            }
        }

        /// <summary>
        /// Gets or sets the max length of location name.
        /// </summary>
        public int MaxLengthOfLocationName
        {
            get
            {
                return this.maxLengthOfLocationName;
            }

            set
            {
                this.maxLengthOfLocationName = value;
                this.OnPropertyChanged(() => this.MaxLengthOfLocationName);
            }
        }

        /// <summary>
        /// Load lisr of modles.
        /// </summary>
        /// <returns>Async process instance.</returns>
        private async Task LoadListOfModules()
        {
            // The busy handle spans the module fetch, and the awaited ContinueWith task.
            using (BusyWaiterHandleHelper.CreateBusyHandle(this.eventAggregator))
            {
                // Modules are requested for SelectedSite, which NurseCallIntegrationSelectedEvent
                // sets before calling this method.
                await SystemSetupFacade.Instance.GetModules(this.SelectedSite).ContinueWith(
                    async task =>
                    {
                        // A failed fetch leaves the previous modules and organization lists in
                        // place without a dialog.
                        if (!task.IsFaulted)
                        {
                            // The existing list instance is reused when present. Its non-null
                            // state is what later lets LoadOrganizationAfterSync run.
                            if (this.listOfModules != null)
                            {
                                this.listOfModules.Clear();
                            }
                            else
                            {
                                this.listOfModules = new List<ModuleModel>();
                            }

                            this.listOfModules.AddRange(task.Result.Select(item => item));
                            // Only modules whose kind matches the selected integration's module
                            // kind are used to load remote organizations.
                            var kind = IntegrationKindDataContractConverter.ConvertToModuleKind(this.selectedIntegration.Kind);
                            var filterdTrunkModule = this.listOfModules.Where(item => item.Kind == kind);
                            await this.GetNurseCallOrganizations(filterdTrunkModule);
                        }
                    },
                TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Module deleted event .
        /// </summary>
        /// <param name="notificationData">notification data instance.</param>
        private void ModuleDeleted(NotificationData notificationData)
        {
            // A deleted module reloads the modules and organizations as a sync does; nothing
            // happens if none were loaded before.
            this.LoadOrganizationAfterSync();
        }
        #endregion
    }
}
