using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using AutoMapper;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Filters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TelligenceEventMappingViewModel : BindableBase
    {
        private readonly ObservableCollection<SourceEventDataContract> telligenceEvents = new ObservableCollection<SourceEventDataContract>();

        private readonly OrganizationGuiModel applyFromComboBoxDefaultRow;

        private readonly ObservableCollection<OrganizationGuiModel> organizationList = new ObservableCollection<OrganizationGuiModel>();
        private ObservableCollection<TelligenceDeptMappingModel> uniteEventList = new ObservableCollection<TelligenceDeptMappingModel>();
        private readonly List<EventModel> eventModelList = new List<EventModel>();
        private ObservableCollection<TelligenceDeptMappingModel> telligenceEventsList = new ObservableCollection<TelligenceDeptMappingModel>();
        private TelligenceDeptMappingModel selectedTelligenceEvent;
        private TelligenceDeptMappingModel selectedUniteEvent;
        private OrganizationGuiModel selectedUniteDepartment = new OrganizationGuiModel();
        private ObservableCollection<OrganizationGuiModel> quickMapOrganizationList = new ObservableCollection<OrganizationGuiModel>();
        private OrganizationGuiModel selectedQuickMapOrganization = new OrganizationGuiModel();
        private bool skipVisibleEnableCollapsed;
        private bool showSkippedEvents;
        private List<TelligenceDeptMappingModel> listOfOrganizationMaps;
        private bool displayTheShowHideButton;
        private List<SourceOrganizationDataContract> listOfSourceOrganizations = new List<SourceOrganizationDataContract>();
        private List<ModuleModel> listOfModules;
        private MapOwnerDataContract mapOwner;
        private IntegrationUiModel selectedIntegration;
        private OrganizationGuiModel selectedIntegrationOrganization;
        private TelligenceDeptMappingModel newMap;
        private List<TelligenceDeptMappingModel> listOfAllMaps;
        private string tempShowSkipButtonText;
        private bool dataChanged;
        private SiteModel selectedSite = new SiteModel();
        private List<RelationalMapDataContract> mapList = new List<RelationalMapDataContract>();
        private string selectedIntegrationName;
        private string telligenceSearchPattern;
        private string mapOwnerName;
        private SourceOrganizationDataContract selectedOrganization;
        private int moduleIdOfNurseCallOrgMappedToSelectedUniteOrg;
        /// <summary>
        /// Index in the nurse-call list of the last event mapped, used to choose a neighbour row
        /// after that event leaves the list.
        /// </summary>
        private int lastSelectedPosition;
        /// <summary>
        /// Sentinel AscomId used by event maps that mark a nurse-call event as skipped. Such maps
        /// are not treated as real maps.
        /// </summary>
        private const string SkippedAscomId = "50000001";
        private readonly IEventAggregator eventAggregator;
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// The instance is shared (MEF Shared), and all subscriptions are made once here. Every
        /// handler therefore acts on whichever integration and department were selected last.
        /// </summary>
        public TelligenceEventMappingViewModel()
        {
            eventAggregator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEventAggregator>();

            eventAggregator.GetEvent<TelligenceApplicationInfoEvent>().Subscribe(OnIntegrationApplicationInfoEvent);
            eventAggregator.GetEvent<DepartmentSelectedEvent>().Subscribe(OnDepartmentSelected);
            eventAggregator.GetEvent<DeparmentMappedEvent>().Subscribe(OnDepartmentMapped);
            eventAggregator.GetEvent<NurseCallSelectedIntegrationEvent>().Subscribe(NurseCallIntegrationSelectedEvent);
            eventAggregator.GetEvent<SelectedIntegrationEvent>().Subscribe(IntegrationSelectedEvent);
            eventAggregator.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Subscribe(DataChangedOrganizationMapping);

            // The three relational-map topics all trigger the same reload.
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsAdded 1e67e95d-d15d-4997-90a6-94076d5ef893", data =>
            {
                var notificationData = RelationalMapNotification.Parse(data);
                RefreshMapLists(notificationData);
            }, false);

            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsUpdated d6930c7c-c180-4ddc-bce5-d98fe79cbe80", data =>
            {
                var notificationData = RelationalMapNotification.Parse(data);
                RefreshMapLists(notificationData);
            }, false);
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b", data =>
            {
                var notificationData = RelationalMapNotification.Parse(data);
                RefreshMapLists(notificationData);
            }, false);

            PublishSubscribeFacade.Instance.Subscribe("IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9", data =>
            {
                IntegrationUpdated();
            }, false);

            // Added, updated and deleted integration events fetch the events again from the
            // service.
            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventDeleted 4D005C3C-4931-4D13-8686-9DE25BCACD8D", data =>
            {
                RefreshEventListsOnTopicChanges();
            }, false);

            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D", data =>
            {
                RefreshEventListsOnTopicChanges();
            }, false);

            PublishSubscribeFacade.Instance.Subscribe("IntegrationEventAdded 4D005C3C-4931-4D13-8686-9DE25BCACD8D", data =>
            {
                RefreshEventListsOnTopicChanges();
            }, false);

            eventAggregator.GetEvent<IntegrationEventsLoadedEvent>().Subscribe(RefreshEventLists);

            DeleteEventCommand = new DelegateCommand(DeleteTheEventMapping);
            AddEventMapCommand = new DelegateCommand(CreateEventMapping);
            SkipEventCommand = new DelegateCommand(SkipEvent);
            EnableSkippedEventCommand = new DelegateCommand(EnableEvent);
            ShowHideSkippedEventsCommand = new DelegateCommand(ShowHideSkippedEvents);
            ApplyIntegrationCommand = new DelegateCommand(ApplyChangesToModule);
            SearchExternalEventsCommand = new DelegateCommand<string>(SearchTelligenceEvents);
            SearchUniteEventsCommand = new DelegateCommand<string>(SearchUniteEvents);
            RunQuickMapCommand = new DelegateCommand(RunQuickMap);
            SkipVisibleEnableCollapsed = true;
        }

        public DelegateCommand ApplyIntegrationCommand { get; private set; }

        public DelegateCommand<string> SearchExternalEventsCommand { get; private set; }

        public DelegateCommand<string> SearchUniteEventsCommand { get; private set; }

        public DelegateCommand AddEventMapCommand { get; private set; }

        public DelegateCommand SkipEventCommand { get; private set; }

        public DelegateCommand ShowHideSkippedEventsCommand { get; private set; }

        public DelegateCommand EnableSkippedEventCommand { get; private set; }

        public DelegateCommand DeleteEventCommand { get; set; }

        public DelegateCommand RunQuickMapCommand { get; set; }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the data has been changed.
        /// </summary>
        public bool DataChanged
        {
            get => dataChanged;
            set
            {
                dataChanged = value;
                if (selectedIntegration != null)
                {
                    selectedIntegration.HasPendingChanges = dataChanged;
                }

                OnPropertyChanged(() => DataChanged);
                eventAggregator.GetEvent<CheckDataChangeInEventMappingEvent>().Publish(dataChanged);
            }
        }

        public OrganizationGuiModel SelectedIntegrationOrganization
        {
            get => selectedIntegrationOrganization;

            set
            {
                selectedIntegrationOrganization = value;
                OnPropertyChanged(() => SelectedIntegrationOrganization);
            }
        }

        public ObservableCollection<TelligenceDeptMappingModel> TelligenceEventsList
        {
            get => telligenceEventsList;

            set
            {
                telligenceEventsList = value;
                OnPropertyChanged(() => TelligenceEventsList);
            }
        }

        public ObservableCollection<TelligenceDeptMappingModel> UniteEventList
        {
            get => uniteEventList;

            set
            {
                uniteEventList = value;
                OnPropertyChanged(() => UniteEventList);
            }
        }

        /// <summary>
        /// Setting a row sets the skip/enable button from its skipped flag. Setting null while the
        /// list has rows selects a row again, using lastSelectedPosition limited to the last index.
        /// </summary>
        public TelligenceDeptMappingModel SelectedTelligenceEvent
        {
            get => selectedTelligenceEvent;
            set
            {
                selectedTelligenceEvent = value;

                if (selectedTelligenceEvent != null)
                {
                    SkipVisibleEnableCollapsed = !selectedTelligenceEvent.IsSkipped;
                }
                else
                {
                    if (TelligenceEventsList.Any())
                    {
                        if (lastSelectedPosition >= TelligenceEventsList.Count)
                        {
                            lastSelectedPosition = TelligenceEventsList.IndexOf(TelligenceEventsList.Last());
                        }

                        selectedTelligenceEvent = TelligenceEventsList.IndexOf(lastSelectedPosition);
                    }
                }

                OnPropertyChanged(() => SelectedTelligenceEvent);
            }
        }

        public TelligenceDeptMappingModel SelectedUniteEvent
        {
            get => selectedUniteEvent;

            set
            {
                selectedUniteEvent = value;
                OnPropertyChanged(() => SelectedUniteEvent);
            }
        }

        public bool SkipVisibleEnableCollapsed
        {
            get => skipVisibleEnableCollapsed;

            set
            {
                skipVisibleEnableCollapsed = value;
                OnPropertyChanged(() => SkipVisibleEnableCollapsed);
            }
        }

        public bool DisplayTheShowHideButton
        {
            get => displayTheShowHideButton;

            set
            {
                displayTheShowHideButton = value;
                OnPropertyChanged(() => DisplayTheShowHideButton);
            }
        }

        public string TempShowSkipButtonText
        {
            get => tempShowSkipButtonText;

            set
            {
                tempShowSkipButtonText = value;

                OnPropertyChanged(() => TempShowSkipButtonText);
            }
        }

        public ObservableCollection<OrganizationGuiModel> QuickMapOrganizationList
        {
            get => quickMapOrganizationList;

            set
            {
                quickMapOrganizationList = value;
                OnPropertyChanged(() => QuickMapOrganizationList);
            }
        }

        public OrganizationGuiModel SelectedQuickMapOrganization
        {
            get => selectedQuickMapOrganization;

            set
            {
                selectedQuickMapOrganization = value;
                OnPropertyChanged(() => SelectedQuickMapOrganization);
            }
        }

        public string SelectedIntegrationName
        {
            get => selectedIntegrationName;
            set
            {
                selectedIntegrationName = value;
                OnPropertyChanged(() => SelectedIntegrationName);
            }
        }

        public void OnIntegrationApplicationInfoEvent(TelligenceApplicationInfo model)
        {
            listOfSourceOrganizations = model.OrganizationList;
            mapOwner = model.MapOwner;
        }

        /// <summary>
        /// Sets up the screen for a newly selected nurse-call integration: pending state, owner
        /// name, all maps, the department list and then the event lists. The owner name is set only
        /// for the nurse-call kinds.
        /// </summary>
        public void NurseCallIntegrationSelectedEvent(NurseCallSelectedIntegrationModel model)
        {
            selectedIntegration = model.SelectedIntegration;
            DataChanged = selectedIntegration.HasPendingChanges;
            SelectedIntegrationName = IntegrationKindDataContractConverter.Name(selectedIntegration.Template.IntegrationKind);

            selectedSite = model.SelectedSite;

            if (IntegrationKindDataContractConverter.IsIntegratedNurseCall(selectedIntegration.Kind))
            {
                mapOwnerName = IntegrationKindDataContractConverter.ConvertToOwnerName(selectedIntegration.Kind);
            }

            mapOwner = model.MapOwner;

            listOfAllMaps = model.ListOfAllMaps;
            // Keeps organization maps apart from event maps, because most department lookups use
            // only organization maps.
            listOfOrganizationMaps = listOfAllMaps.Where(x => x.Kind == MapKind.Organization).ToList();

            GetUniteOrganizationsList();

            RefreshEventLists();
        }

        /// <summary>
        /// Loads the events of the nurse-call organizations mapped to the department given in the
        /// first entry. An empty collection clears all lists and maps.
        /// </summary>
        public void OnDepartmentMapped(ICollection<TelligenceDeptMappingModel> mappedDepts)
        {
            if (mappedDepts.Any())
            {
                if (int.TryParse(mappedDepts.First().AscomId, out int id))
                {
                    // Here the department is matched by Organization.Id, while CreateEventLists
                    // matches it by AscomId.
                    var deptMapping = listOfOrganizationMaps.Where(x => x.Organization.Id == id).Select(x => int.Parse(x.RemoteId)).ToList();
                    LoadSelectedDepartmentsEventsAndLocations(deptMapping);
                }
            }
            else
            {
                TelligenceEventsList.Clear();
                UniteEventList.Clear();
                listOfAllMaps.Clear();
                listOfOrganizationMaps.Clear();
                DisplayTheShowHideButton = false;
            }
        }

        /// <summary>
        /// Toggles skipped rows. showSkippedEvents is true while they are hidden, so a true value
        /// brings them back.
        /// </summary>
        public void ShowHideSkippedEvents()
        {
            if (showSkippedEvents)
            {
                AddSkippedEventsToList();
            }
            else
            {
                RemoveSkippedEventsFromList();
            }
        }

        public void SkipEvent()
        {
            CreateEventSkippedMapping();
        }

        public void EnableEvent()
        {
            EnableSkippedEvent();
        }

        /// <summary>
        /// The data changed organization mapping.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        public void DataChangedOrganizationMapping(bool data)
        {
            if (!data)
            {
                DataChanged = false;
            }
        }

        /// <summary>
        /// Clears the lists and the Apply From choice first, so a disabled or null department
        /// leaves the screen empty. Maps are fetched only when none have been loaded yet.
        /// </summary>
        public void OnDepartmentSelected(OrganizationGuiModel department)
        {
            SelectedQuickMapOrganization = null;
            UniteEventList.Clear();
            TelligenceEventsList.Clear();

            if (department == null || !department.IsEnabled)
            {
                return;
            }

            selectedUniteDepartment = department;

            if (listOfAllMaps != null)
            {
                LoadLists();
            }
            else
            {
                RefreshListOfMapsAndOwnerInfo();
            }
        }

        /// <summary>
        /// Asks the module to rebuild the integration for the selected department. DataChanged is
        /// cleared only after success. A licence fault shows the licence-limit count; any other
        /// fault shows a general error.
        /// </summary>
        public void ApplyChangesToModule()
        {
            if (selectedIntegration != null)
            {
                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

                // selectedUniteDepartment starts as a new empty model, so before any selection its
                // default Id is sent.
                AlarmManagementFacade.Instance.RebuildNurseCallIntegrationByUpdateLocations(selectedIntegration.Id, selectedUniteDepartment.Id).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                    });

                    if (!task.IsFaulted)
                    {
                        DataChanged = false;
                    }
                    else
                    {
                        if (task.Exception?.InnerException is FaultException<LicenseValidationServiceFault> ex)
                        {
                            var mesColicenses = string.Format(CultureInfo.InvariantCulture, resourceManager.GetStringSafe("Integrations.Adding.Integration.Dept.Licensed.Locations.Exceeded.Statement"), ex.Detail.Count);
                            CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Adding.Integration.Dept.Licensed.Locations.Exceeded.Title", mesColicenses.ToString, ModalDialogIconType.Information);
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Apply.Integration.Error.Title", "Integrations.Apply.Integration.Error.Statement", ModalDialogIconType.Information);
                            });
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Fetches the events from the service. Only events with ShowInMapping appear in the Unite
        /// list.
        /// </summary>
        public void RefreshEventListsOnTopicChanges()
        {
            if (selectedIntegration == null)
            {
                return;
            }

            AlarmManagementFacade.Instance.GetEventsByIntegration(selectedIntegration.Id).ContinueWith(task =>
            {
                if (task.Result != null && !task.IsFaulted)
                {
                    eventModelList.Clear();

                    eventModelList.AddRange(task.Result.ToList().Where(a => a.ShowInMapping));

                    UpdateEventLists();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Uses the events already in the selected integration instead of calling the service, then
        /// reports that loading is done.
        /// </summary>
        public void RefreshEventLists()
        {
            if (selectedIntegration == null)
            {
                return;
            }

            eventModelList.Clear();

            eventModelList.AddRange(selectedIntegration.Events.ToList().Where(a => a.ShowInMapping));
            UpdateEventLists();

            eventAggregator.GetEvent<NurseCallEventsCompletedLoadingEvent>().Publish(true);
        }

        /// <summary>
        /// Moves the selection to the row after the given event, or to null when it was the last
        /// row, which makes the setter choose a row again.
        /// </summary>
        public void SelectNextItemInListAfterSkip(TelligenceDeptMappingModel selectedEvent)
        {
            if (selectedEvent == null)
            {
                return;
            }

            foreach (var listItem in TelligenceEventsList)
            {
                if (listItem.Id != selectedEvent.Id)
                {
                    continue;
                }

                var nextIndex = TelligenceEventsList.IndexOf(listItem);
                nextIndex++;

                if (nextIndex < TelligenceEventsList.Count)
                {
                    SelectedTelligenceEvent = TelligenceEventsList.ElementAt(nextIndex);
                    return;
                }

                SelectedTelligenceEvent = null;
            }
        }

        /// <summary>
        /// Re-enabling deletes the sentinel map for the selected event. The row stays in the list
        /// and only loses its skipped flag.
        /// </summary>
        private void EnableSkippedEvent()
        {
            var mapping = listOfAllMaps.FirstOrDefault(x =>
                x.RemoteId == SelectedTelligenceEvent.RemoteId &&
                x.AscomId == SelectedTelligenceEvent.AscomId &&
                x.Kind == MapKind.Event);

            if (mapping == null)
            {
                return;
            }

            var deleteList = new List<int> { mapping.Id };

            DeleteSkippedEventMapping(deleteList);
        }

        /// <summary>
        /// Copies the event maps of another department (Apply From) to the selected one. This is
        /// allowed only when the target has no real event maps yet, and no event skipped in the
        /// target is mapped in the source.
        /// </summary>
        private void RunQuickMap()
        {
            // Id 0 or less means nothing is chosen in the Apply From list.
            if (SelectedQuickMapOrganization.Id > 0)
            {
                RelationalMappingCache.Instance.GetMapsByKind(mapOwner.Id, MapKind.Event).ContinueWith(task =>
                {
                    if (CheckForSkippedEvents(task.Result.Maps.ToList(), selectedUniteDepartment.Id)) return;

                    if (!task.IsFaulted)
                    {
                        if (task.Result.Maps != null)
                        {
                            // Any real (not skipped) event map on the target department stops the
                            // copy.
                            if (!task.Result.Maps.ToList().Select(item => item).ToList().Any(x => x.AscomId != SkippedAscomId && x.Organization.Id == selectedUniteDepartment.Id))
                            {
                                // Takes only the real event maps of the source department.
                                mapList = task.Result.Maps.ToList().Select(item => item).ToList().Where(x => x.AscomId != SkippedAscomId && x.Organization.Id == SelectedQuickMapOrganization.Id && x.Kind == MapKind.Event).ToList();

                                if (mapList.Count > 0)
                                {
                                    AddQuickMap();
                                }
                                else
                                {
                                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.QuickMap.No.Maps.To.Copy.Found.Title", "Integrations.QuickMap.No.Maps.To.Copy.Found.Statement", ModalDialogIconType.Information, () =>
                                    {
                                        selectedIntegration.HasInvalidState = true;
                                    });
                                }
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(() =>
                                {
                                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.QuickMap.Found.Maps.Title", "Integrations.QuickMap.Found.Maps.Statement", ModalDialogIconType.Information, () =>
                                    {
                                        selectedIntegration.HasInvalidState = true;
                                    });
                                });
                            }
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// True when an event skipped in the target department has a real map in the source
        /// department. Copying would then give that event both a skipped and a real map, so the
        /// copy stops and a dialog is shown.
        /// </summary>
        private bool CheckForSkippedEvents(List<RelationalMapDataContract> listOfMappings, int selectedDeptId)
        {
            var skippedEvents = listOfMappings.Where(x => x.AscomId == SkippedAscomId && x.Organization.Id == selectedDeptId);

            var filteredMap = listOfMappings.Select(item => item).ToList().Where(x => x.AscomId != SkippedAscomId && x.Organization.Id == SelectedQuickMapOrganization.Id).ToList();

            var anyResult = skippedEvents.Any(item => filteredMap.Any(x => x.RemoteId == item.RemoteId));

            if (anyResult)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, SelectedIntegrationName, "ApplyFrom.Title", "ApplyFrom.Skipped.Found.Statement", ModalDialogIconType.Information);
                });
            }

            return anyResult;
        }

        private void AddQuickMap()
        {
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Integrations.ApplyFrom", "Integrations.QuickMap.Statement", "Integrations.QuickMap.Question", result =>
            {
                if (result.HasValue && result.Value)
                {
                    CopyMapsToExistingEvents();
                }
            }, ConfirmationViewModel.DefaultButton.Yes);
        }

        /// <summary>
        /// Finds the integration that owns the source department on the same site. If it runs on a
        /// different module, the copied maps are translated to this integration's event ids first.
        /// Only the first integration holding that department is looked at.
        /// </summary>
        private void CopyMapsToExistingEvents()
        {
            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

            // mapList is never empty here; AddQuickMap is reached only when it has maps.
            int eventOrgId = mapList.First().Organization.Id;

            AlarmManagementFacade.Instance.GetIntegrationsBySite(selectedSite.Id).ContinueWith(task =>
            {
                foreach (var integration in task.Result)
                {
                    if (integration.Organizations.Any(x => x.Id == eventOrgId))
                    {
                        if (selectedIntegration.Module != null && integration.Module != null && selectedIntegration.Module.Id != integration.Module.Id)
                        {
                            FilterAndUpdateMapList(integration);
                        }

                        break;
                    }
                }

                AddCopyFromEvents();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Converts maps copied from another module. Maps of events that do not exist in this
        /// integration are dropped, and the rest get the id of the event with the same
        /// ModuleEventId. Example: source event 12 with ModuleEventId 7 becomes local event 40 if
        /// local event 40 has ModuleEventId 7.
        /// </summary>
        private void FilterAndUpdateMapList(IntegrationModel integration)
        {
            // Get all events that are in the integration, but not in the main integration
            var eventsNotInIntegration = integration.Events.Where(x => eventModelList.All(y => y.ModuleEventId != x.ModuleEventId)).ToList();

            // AscomId of an event map holds the Unite event id as invariant-culture text.
            mapList = mapList.Where(p => eventsNotInIntegration.All(x => x.Id.ToString(CultureInfo.InvariantCulture) != p.AscomId)).ToList();

            foreach (var mapListItem in mapList)
            {
                var sourceEvent = integration.Events.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == mapListItem.AscomId);
                var destinationEvent = selectedIntegration.Events.FirstOrDefault(x => sourceEvent != null && x.ModuleEventId == sourceEvent.ModuleEventId);
                if (destinationEvent != null)
                {
                    mapListItem.AscomId = destinationEvent.Id.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Keeps only copied maps whose nurse-call event is loaded for this department. If none are
        /// left, nothing is saved. If some are lost, a warning gives both counts, for example 8 of
        /// 10 maps.
        /// </summary>
        private void AddCopyFromEvents()
        {
            var countMapListBeforeFiltering = mapList.Count;
            // Read before filtering, because the filtering can empty the list.
            string targetModuleName = mapList.First().Organization.Name;

            mapList.RemoveWhere(x => TelligenceEventsList.All(y => y.Id.ToString() != x.RemoteId));

            if (!mapList.Any())
            {
                var messageString = string.Format(CultureInfo.InvariantCulture, resourceManager.GetStringSafe("Integrations.ApplyFrom.Failed.To.Create.Maps.No.Nurse.Call.Events.Statement"), targetModuleName, selectedOrganization.Description);
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.ApplyFrom.Failed.To.Create.Maps.Warning.Title", messageString.ToString, ModalDialogIconType.Warning);

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

                return;
            }

            if (countMapListBeforeFiltering > mapList.Count)
            {
                var message = string.Format(CultureInfo.InvariantCulture, resourceManager.GetStringSafe("Integrations.ApplyFrom.Failed.To.Create.All.Maps.Statement"), mapList.Count, countMapListBeforeFiltering, targetModuleName, selectedOrganization.Description);
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.ApplyFrom.Failed.To.Create.Maps.Warning.Title", message.ToString, ModalDialogIconType.Warning);
            }

            RelationalMappingCache.Instance.AddMapsByIntegrationId(mapList, mapOwner, selectedUniteDepartment.Id, selectedIntegration.Id).ContinueWith(task =>
            {
                if (task.Result != null && !task.IsFaulted)
                {
                    DataChanged = true;
                    RefreshListOfMapsAfterApplyFrom();
                }
                else
                {
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.ApplyFrom.Failed.To.Create.Maps.Title", "Telligence.ApplyFrom.Failed.To.Create.Maps.Statement", ModalDialogIconType.Information);
                }

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// After Apply From the whole map list is reloaded, and the Unite rows are sorted by Group,
        /// then GroupId, so each copied map sits with its event.
        /// </summary>
        private void RefreshListOfMapsAfterApplyFrom()
        {
            RelationalMappingCache.Instance.GetMapsByOwner(mapOwner.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result.Maps != null)
                {
                    listOfAllMaps = task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();
                    listOfOrganizationMaps = listOfAllMaps.ToList().Where(item => item.Kind == MapKind.Organization).ToList();

                    mapOwner = task.Result.MapOwner;

                    LoadLists();

                    var uniteList = UniteEventList.OrderBy(x => x.Group).ThenBy(x => x.GroupId).ToList();

                    UniteEventList.Clear();
                    UniteEventList.AddRange(uniteList);
                }

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Rebuilds the nurse-call list from all loaded events whose Description starts with the
        /// pattern, ignoring case. Events mapped for this department are left out. Skipped events
        /// are included only while skipped rows are shown (showSkippedEvents false).
        /// </summary>
        private void SearchTelligenceEvents(string pattern)
        {
            telligenceSearchPattern = pattern;
            TelligenceEventsList.Clear();

            foreach (var item in telligenceEvents.Where(x => x.Description.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)))
            {
                var existingMapping = listOfAllMaps.FirstOrDefault(x => x.RemoteId == item.Id.ToString(CultureInfo.InvariantCulture) && x.Kind == MapKind.Event && x.Organization.Id == selectedUniteDepartment.Id);
                var newEventMapping = EventMappingConverter.Convert(item);

                if (existingMapping == null)
                {
                    TelligenceEventsList.Add(newEventMapping);
                }
                else
                {
                    if (existingMapping.AscomId == SkippedAscomId && !showSkippedEvents)
                    {
                        newEventMapping.AscomId = SkippedAscomId;
                        newEventMapping.IsSkipped = true;
                        TelligenceEventsList.Add(newEventMapping);
                    }
                }
            }

            // Assigns a new sorted collection, so the property raises change notification and the
            // view rebinds.
            TelligenceEventsList = new ObservableCollection<TelligenceDeptMappingModel>(TelligenceEventsList.OrderBy(x => x.RemoteName));
        }

        private void SearchUniteEvents(string pattern)
        {
            if (!string.IsNullOrEmpty(pattern))
            {
                LoadUniteEventsAndTheMappingsUsingSearchPattern(pattern);
            }
            else
            {
                LoadUniteEventsAndTheMappings();
            }
        }

        /// <summary>
        /// Fills the Apply From list with other departments whose nurse-call organization uses the
        /// same module as the selected department's and that already have event maps. A department
        /// with no mapped nurse-call organization gets a new empty module, so only departments that
        /// share that result are offered.
        /// </summary>
        private void CreateQuickMapList()
        {
            var listOfOrgModules = GetModuleOfNurseCallOrgMappedToUniteOrg(selectedUniteDepartment.Id);

            if (listOfOrgModules == null)
            {
                return;
            }

            moduleIdOfNurseCallOrgMappedToSelectedUniteOrg = listOfOrgModules.Id;

            if (selectedUniteDepartment != null)
            {
                QuickMapOrganizationList.Clear();

                foreach (var item in organizationList)
                {
                    LoadCopyFromList(item);
                }
            }
        }

        /// <summary>
        /// Walks the department tree depth-first, so child departments are checked too.
        /// </summary>
        private void LoadCopyFromList(OrganizationGuiModel model)
        {
            var moduleOfOrg = GetModuleOfNurseCallOrgMappedToUniteOrg(model.Id);

            if (moduleOfOrg != null)
            {
                if (model.Id != selectedUniteDepartment.Id)
                {
                    if (moduleOfOrg.Id.Equals(moduleIdOfNurseCallOrgMappedToSelectedUniteOrg))
                    {
                        if (OrganizationHasMappedEvents(model.Id))
                        {
                            QuickMapOrganizationList.Add(model);
                        }
                    }
                }
            }

            foreach (var org in model.Organizations)
            {
                LoadCopyFromList(org);
            }
        }

        /// <summary>
        /// Never returns null. With no organization map, or no module on the source organization,
        /// it returns a new empty ModuleDataContract, whose Id has the type's default value.
        /// </summary>
        private ModuleDataContract GetModuleOfNurseCallOrgMappedToUniteOrg(int uniteOrganizationId)
        {
            // If no source organization matches the RemoteId, organization becomes null and the
            // empty module is returned.
            SourceOrganizationDataContract organization = new SourceOrganizationDataContract();
            ModuleDataContract module = new ModuleDataContract();

            var deptMapping = listOfOrganizationMaps.FirstOrDefault(x => x.AscomId == uniteOrganizationId.ToString(CultureInfo.InvariantCulture));

            if (deptMapping != null)
            {
                organization = listOfSourceOrganizations.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == deptMapping.RemoteId);
            }

            if (organization != null)
            {
                if (organization.Module != null)
                {
                    module = organization.Module;
                }
            }

            return module;
        }

        private bool OrganizationHasMappedEvents(int organizationId)
        {
            return listOfAllMaps.Any(x => x.Organization.Id == organizationId && x.Kind == MapKind.Event);
        }

        /// <summary>
        /// Builds both lists for the selected department. Event lists are built only when the
        /// department has an organization map. Without one, both lists are cleared, but only if
        /// some organization map exists at all.
        /// </summary>
        private void LoadLists()
        {
            if (selectedUniteDepartment != null)
            {
                listOfOrganizationMaps = listOfAllMaps.Where(x => x.Kind == MapKind.Organization).ToList();
                CheckForSkippedEvents();

                if (listOfOrganizationMaps.Count > 0)
                {
                    if (listOfOrganizationMaps.Any(x => x.AscomId == selectedUniteDepartment.Id.ToString(CultureInfo.InvariantCulture)))
                    {
                        if (listOfSourceOrganizations != null)
                        {
                            CreateEventLists(selectedUniteDepartment.Id);
                        }
                    }
                    else
                    {
                        TelligenceEventsList.Clear();
                        UniteEventList.Clear();
                    }
                }

                // Runs even when the department has no organization map; then both the Apply From
                // list and the counter come out empty.
                CreateQuickMapList();
                UnmappedEventCounter();
            }
        }

        /// <summary>
        /// Runs on every list load. It resets the toggle to "shown" and shows the button only when
        /// the department has at least one skipped event map.
        /// </summary>
        private void CheckForSkippedEvents()
        {
            showSkippedEvents = false;

            if (listOfAllMaps.Any(x => x.Organization.Id == selectedUniteDepartment.Id && x.AscomId == SkippedAscomId && x.Kind == MapKind.Event))
            {
                DisplayTheShowHideButton = true;
                TempShowSkipButtonText = "Hide Skipped";
            }
            else
            {
                DisplayTheShowHideButton = false;
            }
        }

        /// <summary>
        /// After the delete, only the local copy of the maps is trimmed. The list is not reloaded.
        /// </summary>
        private void DeleteSkippedEventMapping(List<int> deleteList)
        {
            RelationalMappingCache.Instance.DeleteMapsByIntegrationId(deleteList, mapOwner, selectedIntegration.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    DataChanged = true;

                    // Reads SelectedTelligenceEvent when the delete finishes, so a selection
                    // change while the call runs changes that other row.
                    SelectedTelligenceEvent.IsSkipped = false;
                    SkipVisibleEnableCollapsed = true;
                    var deleteId = deleteList.FirstOrDefault();
                    listOfAllMaps.RemoveAll(a => a.Id == deleteId);
                    mapOwner = task.Result.MapOwner;
                    CheckForSkippedMappings();
                    UnmappedEventCounter();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Unlike CheckForSkippedEvents, this looks at skipped maps of every department, not only
        /// the selected one.
        /// </summary>
        private void CheckForSkippedMappings()
        {
            DisplayTheShowHideButton = listOfAllMaps.Any(x => x.AscomId == SkippedAscomId && x.Kind == MapKind.Event);
        }

        /// <summary>
        /// Removes skipped rows from the visible list only. Their maps stay in listOfAllMaps, so
        /// AddSkippedEventsToList can show them again.
        /// </summary>
        private void RemoveSkippedEventsFromList()
        {
            // true means skipped rows are hidden. SearchTelligenceEvents then leaves them out.
            showSkippedEvents = true;

            foreach (var item in TelligenceEventsList.ToList())
            {
                if (item.IsSkipped)
                {
                    TelligenceEventsList.Remove(item);
                }
            }

            TempShowSkipButtonText = resourceManager.GetStringSafe("Integrations.Show.Skipped");
        }

        /// <summary>
        /// Puts skipped events of the department back into the list (they match the current search
        /// pattern, or there is no pattern). Each is inserted before the first row whose RemoteName
        /// is greater by ordinal comparison, so a list sorted by name stays sorted.
        /// </summary>
        private void AddSkippedEventsToList()
        {
            // The field is inverted: false means skipped rows are shown, so the next ShowHide
            // press hides them.
            showSkippedEvents = false;

            foreach (var item in listOfAllMaps.Where(x => x.Organization.Id == selectedUniteDepartment.Id))
            {
                if (item.AscomId == SkippedAscomId)
                {
                    foreach (var telligenceItem in telligenceEvents)
                    {
                        if (string.IsNullOrEmpty(telligenceSearchPattern) ||
                            telligenceItem.Description.StartsWith(telligenceSearchPattern, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (telligenceItem.Id.ToString(CultureInfo.InvariantCulture) == item.RemoteId)
                            {
                                var skippedItem = new TelligenceDeptMappingModel
                                {
                                    RemoteName = telligenceItem.Description,
                                    VisualMappingClue = EventMappingConverter.GenerateVisualMappingClue(telligenceItem),
                                    Id = telligenceItem.Id,
                                    RemoteId = telligenceItem.Id.ToString(CultureInfo.InvariantCulture),
                                    IsSkipped = true,
                                    AscomId = item.AscomId
                                };

                                int countBeforeAdd = TelligenceEventsList.Count;

                                foreach (var listItem in TelligenceEventsList.ToList())
                                {
                                    if (string.Compare(telligenceItem.Description, listItem.RemoteName, StringComparison.Ordinal) < 0)
                                    {
                                        var positionIndex = TelligenceEventsList.IndexOf(listItem);
                                        TelligenceEventsList.Insert(positionIndex, skippedItem);
                                        break;
                                    }
                                }

                                // No larger name was found, so the item is added at the end.
                                if (countBeforeAdd == TelligenceEventsList.Count)
                                {
                                    TelligenceEventsList.Add(skippedItem);
                                }
                            }
                        }
                    }
                }
            }

            TempShowSkipButtonText = resourceManager.GetStringSafe("Integrations.Hide.Skipped");
        }

        private void RefreshListOfMapsAndOwnerInfo()
        {
            RelationalMappingCache.Instance.GetMapsByOwner(mapOwner.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    if (task.Result.Maps != null)
                    {
                        listOfAllMaps = task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();
                        listOfOrganizationMaps = listOfAllMaps.ToList().Where(item => item.Kind == MapKind.Organization).ToList();

                        mapOwner = task.Result.MapOwner;
                        LoadLists();
                    }
                }

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Returns without action when no integration or template is selected. Otherwise the owner
        /// is found by the name set when the integration was selected.
        /// </summary>
        private void GetOwnerAndRefreshLists()
        {
            if (selectedIntegration == null || selectedIntegration.Template == null)
            {
                return;
            }

            RelationalMappingCache.Instance.GetOwnerByName(mapOwnerName).ContinueWith(task =>
            {
                if (task.Result != null && !task.IsFaulted)
                {
                    mapOwner = task.Result;
                    RefreshListOfMapsAndOwnerInfoRefreshDatGrids();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Choosing an integration that is not a nurse-call integration clears the selection, so
        /// the map and event handlers here stop acting.
        /// </summary>
        private void IntegrationSelectedEvent(IntegrationModel model)
        {
            if (!IntegrationKindDataContractConverter.IsIntegratedNurseCall(model.Kind))
            {
                selectedIntegration = null;
            }
        }

        /// <summary>
        /// Any add, update or delete of relational maps anywhere reloads the maps, but only while a
        /// nurse-call integration is selected. The owner is looked up by name first when it is not
        /// known yet.
        /// </summary>
        private void RefreshMapLists(RelationalMapNotification notificationData)
        {
            if (selectedIntegration == null)
            {
                return;
            }

            if (mapOwner == null)
            {
                GetOwnerAndRefreshLists();
            }
            else
            {
                RefreshListOfMapsAndOwnerInfoRefreshDatGrids();
            }
        }

        /// <summary>
        /// The Apply From choice is reset even when the department is disabled and the lists are
        /// left as they were.
        /// </summary>
        private void UpdateEventLists()
        {
            SelectedQuickMapOrganization = null;

            if (selectedUniteDepartment == null || !selectedUniteDepartment.IsEnabled)
            {
                return;
            }

            UniteEventList.Clear();
            TelligenceEventsList.Clear();

            if (listOfAllMaps != null)
            {
                LoadLists();
            }
            else
            {
                RefreshListOfMapsAndOwnerInfo();
            }
        }

        /// <summary>
        /// Reloads all maps of the owner. The department view is rebuilt only when the number of
        /// organization maps for the selected department has changed, so event-only changes made
        /// elsewhere do not reset the lists.
        /// </summary>
        private void RefreshListOfMapsAndOwnerInfoRefreshDatGrids()
        {
            RelationalMappingCache.Instance.GetMapsByOwner(mapOwner.Id).ContinueWith(task =>
            {
                if (task.Result != null && listOfAllMaps != null)
                {
                    // Keeps a copy of the old maps so the organization-map count can be compared
                    // after the reload.
                    var mappings = new List<TelligenceDeptMappingModel>(listOfAllMaps);
                    listOfAllMaps.Clear();

                    listOfAllMaps = task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();

                    mapOwner = task.Result.MapOwner;

                    if (!task.IsFaulted && task.Result.Maps != null)
                    {
                        if (selectedUniteDepartment != null)
                        {
                            var countOfUniteMappings = mappings.Count(x => x.Kind == MapKind.Organization && x.Organization.Id == selectedUniteDepartment.Id);

                            var countOfLoadedMappingCount = listOfAllMaps.Count(x => x.Kind == MapKind.Organization && x.Organization.Id == selectedUniteDepartment.Id);

                            if (countOfUniteMappings != countOfLoadedMappingCount)
                            {
                                // Uses the full department-selected path, which clears the lists
                                // and reloads them.
                                OnDepartmentSelected(selectedUniteDepartment);
                            }
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void CreateEventLists(int departmentId)
        {
            var ids = listOfOrganizationMaps.Where(x => x.AscomId == departmentId.ToString(CultureInfo.InvariantCulture)).Select(x => int.Parse(x.RemoteId)).ToList();

            LoadSelectedDepartmentsEventsAndLocations(ids);
        }

        /// <summary>
        /// Replaces the nurse-call event lists with the events of every nurse-call organization
        /// mapped to the department. Each id is fetched on its own, so results arrive in any order,
        /// and each arrival rebuilds the Unite rows and reloads the department list.
        /// selectedOrganization ends up as the last one fetched.
        /// </summary>
        private void LoadSelectedDepartmentsEventsAndLocations(List<int> ids)
        {
            ClearTelligenceListsOfEvents();

            foreach (var id in ids)
            {
                SourceTopologyCache.Instance.GetSourceOrganizationById(id).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        selectedOrganization = task.Result;
                        LoadTelligenceListsOfEvents(selectedOrganization);
                        LoadUniteEventsAndTheMappings();

                        GetUniteOrganizationsList();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void ClearTelligenceListsOfEvents()
        {
            telligenceEvents.Clear();
            TelligenceEventsList.Clear();
        }

        /// <summary>
        /// Adds only the events not loaded yet. Ids already in telligenceEvents are skipped, so two
        /// source organizations sharing an event give one entry.
        /// </summary>
        private void LoadTelligenceListsOfEvents(SourceOrganizationDataContract sourceOrganizationDataContract)
        {
            if (sourceOrganizationDataContract != null)
            {
                // Reads selectedOrganization rather than the parameter. The only caller passes
                // that same field.
                List<SourceEventDataContract> eventDataContracts = selectedOrganization.Events.ToList().Where(e => !telligenceEvents.Any(te => te.Id == e.Id)).ToList();

                telligenceEvents.AddRange(eventDataContracts);

                var remoteEvents = eventDataContracts.ToList().Select(x => EventMappingConverter.Convert(x)).OrderBy(x => x.RemoteName);
                TelligenceEventsList.AddRange(remoteEvents);

                // Must run after the events are added. It drops events that already have a real
                // map and marks skipped ones in place.
                RemoveEventsAlreadyMapped();
            }
        }

        /// <summary>
        /// For every event map of the department: a skipped map marks the nurse-call row as skipped
        /// and shows the show/hide button. Any other map removes the row, so the left list holds
        /// only unmapped and skipped events.
        /// </summary>
        private void RemoveEventsAlreadyMapped()
        {
            foreach (var item in listOfAllMaps.Where(x => x.Organization.Id == selectedUniteDepartment.Id && x.Kind == MapKind.Event))
            {
                string itemId = item.RemoteId;
                // RemoteId of an event map is expected to be numeric. System.Convert.ToInt32
                // throws FormatException on other text.
                var skippedItem = TelligenceEventsList.FirstOrDefault(x => x.Id == System.Convert.ToInt32(itemId));

                if (skippedItem != null)
                {
                    if (item.AscomId == SkippedAscomId)
                    {
                        DisplayTheShowHideButton = true;
                        TempShowSkipButtonText = "Hide Skipped";
                        skippedItem.IsSkipped = true;
                        skippedItem.AscomId = item.AscomId;
                    }
                    else
                    {
                        TelligenceEventsList.Remove(skippedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Saves one map from the selected nurse-call event to the selected Unite row. A Unite row
        /// that already has a RemoteId is ignored here; a free row of the same event has to be
        /// chosen instead.
        /// </summary>
        private void CreateEventMapping()
        {
            if (ValidateEventMapping())
            {
                if (!SelectedUniteEvent.RemoteId.IsNullOrEmpty())
                {
                    return;
                }

                var newModel = new RelationalMapDataContract
                {
                    AscomId = SelectedUniteEvent.AscomId.ToString(CultureInfo.InvariantCulture),
                    RemoteId = SelectedTelligenceEvent.Id.ToString(CultureInfo.InvariantCulture),
                    Kind = MapKind.Event,
                    Owner = mapOwner
                };

                var mapList = new List<RelationalMapDataContract> { newModel };

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

                RelationalMappingCache.Instance.AddMapsByIntegrationId(mapList, mapOwner, selectedUniteDepartment.Id, selectedIntegration.Id).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        DataChanged = true;

                        if (task.Result != null)
                        {
                            mapOwner = task.Result.MapOwner;
                            listOfAllMaps.AddRange(task.Result.Maps.Select(a => TelligenceMapConverter.Convert(a)));
                            AddNewMapToDisplayedList(task.Result);
                            SkipVisibleEnableCollapsed = !selectedTelligenceEvent.IsSkipped;
                            UnmappedEventCounter();
                        }

                        eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                    }
                    else
                    {
                        // On failure the full map list is reloaded. This reload path also clears
                        // the busy indicator.
                        RefreshListOfMapsAndOwnerInfo();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: no nurse-call event selected, Unite
        /// row not mappable, event skipped, event already mapped for this department. The last case
        /// gives no dialog; it only fixes the stale lists.
        /// </summary>
        private bool ValidateEventMapping()
        {
            bool valid = true;

            if (SelectedTelligenceEvent == null)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, SelectedIntegrationName, "Mapping.Error.Title", "Event.Not.Selected.Statement", ModalDialogIconType.Information, () =>
                 {
                 });
                valid = false;
            }
            else if (!SelectedUniteEvent.AllowMapping)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Mapping.Error", "Integrations.Unite.Event.Not.Mappable.Statement", ModalDialogIconType.Information, () =>
                {
                });
                valid = false;
            }
            else if (SelectedTelligenceEvent.IsSkipped)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, SelectedIntegrationName, "Mapping.To.Skipped.Event.Title", "Mapping.To.Skipped.Event.Statement", ModalDialogIconType.Information, () =>
                {
                });
                valid = false;
            }
            else if (listOfAllMaps.Any(x => x.RemoteId == SelectedTelligenceEvent.Id.ToString(CultureInfo.InvariantCulture) && x.Kind == MapKind.Event && x.Organization.Id == selectedUniteDepartment.Id))
            {
                TelligenceEventsList.Remove(SelectedTelligenceEvent);
                LoadUniteEventsAndTheMappings();
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Skipping saves an ordinary event map whose AscomId is the SkippedAscomId sentinel. The
        /// event stays in the nurse-call list, marked as skipped, instead of being removed.
        /// </summary>
        private void CreateEventSkippedMapping()
        {
            if (SelectedTelligenceEvent != null)
            {
                var newModel = new RelationalMapDataContract
                {
                    AscomId = SkippedAscomId,
                    RemoteId = SelectedTelligenceEvent.Id.ToString(CultureInfo.InvariantCulture),
                    Kind = MapKind.Event,
                    Owner = mapOwner
                };

                var mapList = new List<RelationalMapDataContract> { newModel };

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

                RelationalMappingCache.Instance.AddMapsByIntegrationId(mapList, mapOwner, selectedUniteDepartment.Id, selectedIntegration.Id).ContinueWith(task =>
                {
                    if (!task.IsFaulted && task.IsCompleted)
                    {
                        DataChanged = true;
                        DisplayTheShowHideButton = true;

                        TempShowSkipButtonText = "Hide Skipped";

                        if (task.Result != null)
                        {
                            UpdateTelligenceEventForSkippedItem(task.Result);
                            mapOwner = task.Result.MapOwner;

                            listOfAllMaps.AddRange(task.Result.Maps.Select(a => TelligenceMapConverter.Convert(a)));
                            SkipVisibleEnableCollapsed = !selectedTelligenceEvent.IsSkipped;
                            UnmappedEventCounter();
                        }
                    }
                    else
                    {
                        RefreshListOfMapsAndOwnerInfo();
                    }

                    eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Marks each returned skipped map on the row with the same RemoteId. All matching rows are
        /// changed, not only the selected one.
        /// </summary>
        private void UpdateTelligenceEventForSkippedItem(MapResultDataContract map)
        {
            foreach (var newItem in map.Maps)
            {
                foreach (var item in TelligenceEventsList)
                {
                    if (newItem.RemoteId == item.RemoteId.ToString(CultureInfo.InvariantCulture))
                    {
                        item.IsSkipped = true;
                        item.AscomId = newItem.AscomId;
                    }
                }
            }
        }

        /// <summary>
        /// Filters Unite events on Group, not Name, then lays the maps over the result.
        /// </summary>
        private void LoadUniteEventsAndTheMappingsUsingSearchPattern(string pattern)
        {
            UniteEventList.Clear();

            UniteEventList.AddRange(eventModelList.OrderBy(item => item.Name).Select(item => EventMappingConverter.ConvertToMapModel(item))
                .Where(item => item.Group.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)));

            LoadTheMappings();
        }

        private void LoadUniteEventsAndTheMappings()
        {
            UniteEventList.Clear();

            UniteEventList.AddRange(eventModelList.OrderBy(item => item.Name).Select(item => EventMappingConverter.ConvertToMapModel(item)));

            LoadTheMappings();
        }

        /// <summary>
        /// Lays the saved event maps of the selected department over the freshly built Unite rows.
        /// If exactly one row has the map's AscomId and that row is still free (RemoteId empty or
        /// "0"), the map fills that row. Otherwise the map gets an extra row in the same group.
        /// </summary>
        private void LoadTheMappings()
        {
            foreach (var map in listOfAllMaps.Where(x => x.Organization.Id == selectedUniteDepartment.Id && x.Kind == MapKind.Event))
            {
                var listOfUniteEvents = UniteEventList.Where(x => x.AscomId == map.AscomId);

                // Materialises the query once. UniteEventList changes inside this loop, and the
                // count and the row used below must come from the same snapshot.
                var tempListOfUniteEvent = listOfUniteEvents as IList<TelligenceDeptMappingModel> ?? listOfUniteEvents.ToList();

                if (tempListOfUniteEvent.Count() == 1)
                {
                    var eventToMap = tempListOfUniteEvent.SingleOrDefault();

                    if (eventToMap != null)
                    {
                        if (string.IsNullOrEmpty(eventToMap.RemoteId) || eventToMap.RemoteId == "0")
                        {
                            AddMapToExistingRowLoadingMaps(tempListOfUniteEvent, map);
                        }
                        else
                        {
                            AddMapToNewRowLoadingMaps(tempListOfUniteEvent, map);
                        }
                    }
                }
                else
                {
                    // No matching Unite row (zero) or several rows (the event is already mapped
                    // more than once): the map always gets a new row. With zero rows
                    // AddMapToNewRowLoadingMaps adds nothing.
                    AddMapToNewRowLoadingMaps(tempListOfUniteEvent, map);
                }
            }

            IEnumerable<TelligenceDeptMappingModel> mappedEvents = AddEmptyRowToMappedEvents();

            // Replaces the contents of the same collection instance instead of swapping it, so
            // views bound to UniteEventList keep their binding.
            UniteEventList.Clear();
            UniteEventList.AddRange(mappedEvents);

            UnmappedEventCounter();
        }

        /// <summary>
        /// Inserts one blank row after the last row of each group whose last row already has a
        /// RemoteId (even an empty one), so a mapped group always keeps a free row to drop another
        /// nurse-call event on. The new row copies Id and AscomId from that last row and has no
        /// RemoteId. Example: group "Fall" with rows A(mapped) and B(mapped) becomes A, B, blank.
        /// </summary>
        private IEnumerable<TelligenceDeptMappingModel> AddEmptyRowToMappedEvents()
        {
            var listOfLists = UniteEventList.GroupBy(x => x.Group).Select(y => y.ToList()).ToList();

            foreach (var list in listOfLists)
            {
                // Takes the last row of a group that has more than one row, otherwise its only
                // row. The blank row is inserted right after it.
                var model = (list != null && list.Count > 1) ? list.LastOrDefault() : list.FirstOrDefault();

                if (model != null && model.RemoteId != null)
                {
                    if (list != null)
                    {
                        TelligenceDeptMappingModel mapping = new TelligenceDeptMappingModel
                        {
                            Id = model.Id,
                            Group = model.Group,
                            GroupId = model.Id,
                            AllowMapping = true,
                            AscomId = model.AscomId
                        };

                        var positionIndex = list.IndexOf(model);
                        positionIndex = positionIndex + 1;
                        list.Insert(positionIndex, mapping);
                    }
                }
            }

            // Flattens the groups back into one sequence in their original group order. It is
            // lazy, so it is read when the caller adds it to UniteEventList.
            return listOfLists.SelectMany(x => x, (x, y) => y);
        }

        /// <summary>
        /// Fills the single free row for this AscomId with the map's Id and RemoteId. The
        /// nurse-call name and visual clue are added only when the event belongs to the currently
        /// loaded nurse-call events.
        /// </summary>
        private void AddMapToExistingRowLoadingMaps(IEnumerable<TelligenceDeptMappingModel> listOfUniteEvents, TelligenceDeptMappingModel eventModel)
        {
            var item = listOfUniteEvents.FirstOrDefault();

            if (item != null)
            {
                item.Id = eventModel.Id;
                item.RemoteId = eventModel.RemoteId;
                item.AllowMapping = true;
            }

            var selectedItem = telligenceEvents.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == eventModel.RemoteId);

            if (selectedItem != null && item != null)
            {
                item.RemoteName = selectedItem.Description;
                item.VisualMappingClue = EventMappingConverter.GenerateVisualMappingClue(selectedItem);
                item.AllowMapping = true;
            }
        }

        /// <summary>
        /// Adds a separate row for a second or later map of one Unite event. Group takes the
        /// AscomName of the first matching row, and GroupId takes the map Id, so rows of one Unite
        /// event stay together when sorted by Group and then GroupId.
        /// </summary>
        private void AddMapToNewRowLoadingMaps(IEnumerable<TelligenceDeptMappingModel> listOfUniteEvents, TelligenceDeptMappingModel eventModel)
        {
            var tempList = listOfUniteEvents as IList<TelligenceDeptMappingModel> ?? listOfUniteEvents.ToList();

            if (tempList.Any())
            {
                var masterItem = tempList.FirstOrDefault();

                if (masterItem != null)
                {
                    var group = masterItem.AscomName;

                    var newMapping = new TelligenceDeptMappingModel
                    {
                        AscomId = eventModel.AscomId,
                        RemoteId = eventModel.RemoteId,
                        Id = eventModel.Id,
                        Group = group,
                        GroupId = eventModel.Id,
                        AllowMapping = true,
                    };

                    var item = telligenceEvents.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == eventModel.RemoteId);

                    if (item != null)
                    {
                        newMapping.RemoteName = item.Description;
                        newMapping.VisualMappingClue = EventMappingConverter.GenerateVisualMappingClue(item);
                    }

                    UniteEventList.Add(newMapping);
                }
            }
        }

        /// <summary>
        /// Updates the grid after one new map is saved, without reloading. If the last row for this
        /// AscomId is free, that row is filled and a new blank row is inserted after it. Otherwise
        /// the filled row is inserted after that last row.
        /// </summary>
        private void AddNewMapToDisplayedList(MapResultDataContract map)
        {
            if (SelectedTelligenceEvent == null)
            {
                return;
            }

            // Retrieve the map based on the Ascom Id.
            TelligenceDeptMappingModel eventBeingMapped = TelligenceMapConverter.Convert(map.Maps.FirstOrDefault());

            var itemToUpdate = UniteEventList.LastOrDefault(x => x.AscomId == eventBeingMapped.AscomId);

            var newMapping = new TelligenceDeptMappingModel
            {
                Id = eventBeingMapped.Id,
                AscomId = eventBeingMapped.AscomId,
                RemoteId = eventBeingMapped.RemoteId,
                AscomName = SelectedUniteEvent.AscomName,
                RemoteName = SelectedTelligenceEvent.RemoteName,
                VisualMappingClue = SelectedTelligenceEvent.VisualMappingClue,
                Group = SelectedUniteEvent.Group,
                GroupId = eventBeingMapped.Id
            };

            if (itemToUpdate != null && string.IsNullOrEmpty(itemToUpdate.RemoteId))
            {
                itemToUpdate.Id = newMapping.Id;
                itemToUpdate.RemoteId = newMapping.RemoteId;
                itemToUpdate.RemoteName = newMapping.RemoteName;
                itemToUpdate.VisualMappingClue = newMapping.VisualMappingClue;
                itemToUpdate.AllowMapping = true;

                var emptyMapping = new TelligenceDeptMappingModel
                {
                    Id = eventBeingMapped.Id,
                    Group = SelectedUniteEvent.Group,
                    GroupId = eventBeingMapped.Id,
                    AllowMapping = true,
                    AscomId = eventBeingMapped.AscomId
                };

                int getPosition = UniteEventList.IndexOf(itemToUpdate);
                getPosition = getPosition + 1;

                UniteEventList.Insert(getPosition, emptyMapping);
            }
            else
            {
                // If no row has this AscomId, IndexOf returns -1, so the row is inserted at
                // position 0.
                int getPosition = UniteEventList.IndexOf(itemToUpdate) + 1;
                UniteEventList.Insert(getPosition, newMapping);

                // Clears AscomName on the first row with this RemoteId. Rows with an empty
                // AscomName are treated by RemoveMappingFromUniteMappingDataGridSource as
                // standalone extra rows.
                var itemToDisable = UniteEventList.FirstOrDefault(x => x.RemoteId == newMapping.RemoteId);

                if (itemToDisable != null)
                {
                    itemToDisable.AscomName = null;
                    itemToDisable.AllowMapping = true;
                }
            }

            // Stores the index of the event that was just mapped before it is removed. The
            // SelectedTelligenceEvent setter uses this position to pick a neighbour when the
            // selection becomes null.
            lastSelectedPosition = TelligenceEventsList.IndexOf(TelligenceEventsList.FirstOrDefault(x => x.Id.Equals(SelectedTelligenceEvent.Id)));

            TelligenceEventsList.Remove(SelectedTelligenceEvent);
        }

        /// <summary>
        /// Deletes the map behind the selected Unite row. Row Id equals map Id for filled rows, so
        /// it is passed as the map id. The nurse-call event goes back to the left list, sorted by
        /// name.
        /// </summary>
        private void DeleteTheEventMapping()
        {
            if (!ValidateBeforeDeletingMap())
            {
                return;
            }

            var deleteList = new List<int> { SelectedUniteEvent.Id };

            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

            RelationalMappingCache.Instance.DeleteMapsByIntegrationId(deleteList, mapOwner, selectedIntegration.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    DataChanged = true;
                    var getId = deleteList.FirstOrDefault();

                    var deletedItem = listOfAllMaps.FirstOrDefault(x => x.Id == getId && x.Kind == MapKind.Event);

                    listOfAllMaps.RemoveAll(a => a.Id == getId);
                    mapOwner = task.Result.MapOwner;

                    // If the deleted map is not found locally or its event is not loaded,
                    // FirstOrDefault gives null and the converter receives null.
                    var newItemToAdd = EventMappingConverter.Convert(telligenceEvents.FirstOrDefault(x => deletedItem != null && x.Id.ToString(CultureInfo.InvariantCulture) == deletedItem.RemoteId));
                    var element = new TelligenceDeptMappingModel
                    {
                        Id = newItemToAdd.Id,
                        RemoteId = newItemToAdd.RemoteId,
                        RemoteName = newItemToAdd.RemoteName,
                        VisualMappingClue = newItemToAdd.VisualMappingClue
                    };

                    TelligenceEventsList.Add(element);
                    TelligenceEventsList = new ObservableCollection<TelligenceDeptMappingModel>(TelligenceEventsList.OrderBy(i => i.RemoteName));

                    RemoveMappingFromUniteMappingDataGridSource(newItemToAdd);
                    UnmappedEventCounter();
                }
                else
                {
                    RefreshListOfMapsAndOwnerInfo();
                }

                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Only rows whose Id matches an event map can be deleted. Blank rows and unmapped rows
        /// fail here without a dialog.
        /// </summary>
        private bool ValidateBeforeDeletingMap()
        {
            bool valid = true;

            if (SelectedUniteEvent == null)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Mapping.Delete.Error.Title", "Integrations.Event.Mapping.Deleting.Error.Statement", ModalDialogIconType.Information, () =>
                {
                });
                valid = false;
            }
            else if (!listOfAllMaps.Any(x => x.Id == SelectedUniteEvent.Id && x.Kind == MapKind.Event))
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Undoes one map in the Unite grid. A row with no AscomName (an extra row) is removed
        /// outright. In a group with more rows, the row is removed and its AscomName and
        /// AllowMapping move to the first row of the group. A lone row stays and only loses its
        /// nurse-call fields.
        /// </summary>
        private void RemoveMappingFromUniteMappingDataGridSource(TelligenceDeptMappingModel eventInfo)
        {
            var listOfItemsWithTheSameRemoteId = UniteEventList.Where(x => x.RemoteId == eventInfo.RemoteId);
            // Stays a blank model unless exactly one row has the RemoteId. A blank model has no
            // AscomName, so with zero or several matches the first branch tries to remove an
            // instance that is not in the list.
            var removeMapppingInfo = new TelligenceDeptMappingModel();

            var tempListOfItemsWithTheSameRemoteId = listOfItemsWithTheSameRemoteId as IList<TelligenceDeptMappingModel> ?? listOfItemsWithTheSameRemoteId.ToList();

            if (tempListOfItemsWithTheSameRemoteId.Count() == 1)
            {
                removeMapppingInfo = tempListOfItemsWithTheSameRemoteId.FirstOrDefault();
            }

            // Check if the maping is on its own
            if (removeMapppingInfo != null && string.IsNullOrEmpty(removeMapppingInfo.AscomName))
            {
                UniteEventList.Remove(removeMapppingInfo);
            }
            else
            {
                var searchForItemsInGroup = UniteEventList.Where(x => removeMapppingInfo != null && x.Group == removeMapppingInfo.Group);
                var tempListOfSearchForItemsInGroup = searchForItemsInGroup as IList<TelligenceDeptMappingModel> ?? searchForItemsInGroup.ToList();

                if (tempListOfSearchForItemsInGroup.Count() > 1)
                {
                    UniteEventList.Remove(removeMapppingInfo);

                    // updateItem comes from the snapshot taken before the removal, so it can be a
                    // row that is no longer in UniteEventList.
                    var updateItem = tempListOfSearchForItemsInGroup.FirstOrDefault();

                    var ascomNameReplacement = UniteEventList.FirstOrDefault(x => updateItem != null && x.AscomId == updateItem.AscomId);

                    if (removeMapppingInfo != null)
                    {
                        if (ascomNameReplacement != null)
                        {
                            ascomNameReplacement.AscomName = removeMapppingInfo.AscomName;
                            ascomNameReplacement.AllowMapping = removeMapppingInfo.AllowMapping;
                        }

                        if (updateItem != null)
                        {
                            updateItem.AscomName = removeMapppingInfo.AscomName;
                            updateItem.AllowMapping = removeMapppingInfo.AllowMapping;
                        }
                    }
                }
                else
                {
                    if (removeMapppingInfo != null)
                    {
                        removeMapppingInfo.RemoteId = null;
                        removeMapppingInfo.RemoteName = null;
                        removeMapppingInfo.VisualMappingClue = null;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts departments by name with natural order, for example "Ward 2" before "Ward 10".
        /// </summary>
        private void GetUniteOrganizationsList()
        {
            CacheFacade.Instance.Organizations.GetDepartments().ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    var list = Mapper.Map<IEnumerable<OrganizationModel>>(task.Result.OrderBy(org => org.Name, new NaturalSortComparer()));

                    organizationList.Clear();
                    organizationList.AddRange(list.Select(OrganizationGuiConverter.Convert));
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// When the integrations change and nothing is changed locally, the pending flags of the
        /// selected integration are cleared.
        /// </summary>
        private void IntegrationUpdated()
        {
            if (!DataChanged)
            {
                if (selectedIntegration != null)
                {
                    selectedIntegration.HasPendingChanges = false;
                    selectedIntegration.HasChangesToApplyToModule = false;
                }
            }
        }

        /// <summary>
        /// Publishes the unmapped-event figures for the selected department, or null to clear them.
        /// Null is also sent when the template uses the event manager or the department has no
        /// nurse-call organization.
        /// </summary>
        private void UnmappedEventCounter()
        {
            if (selectedUniteDepartment == null || selectedIntegration.Template.UsesEventManager)
            {
                PublishEventCounter(null);
                return;
            }

            if (listOfOrganizationMaps.Any(x => x.AscomId == selectedUniteDepartment.Id.ToString(CultureInfo.InvariantCulture)))
            {
                // An event counts as mapped if any event map anywhere has its id as RemoteId,
                // skipped maps included. Maps of other departments count as well.
                var unmappedEvents = telligenceEvents.Where(e => !listOfAllMaps.Any(m => m.Kind == MapKind.Event && m.RemoteId == e.Id.ToString())).ToList();

                // The label is fixed, not localised.
                var nurseCallEventsName = "Events";

                NurseCallUnmappedEventsCounterModel eventsCounterModel = new NurseCallUnmappedEventsCounterModel
                {
                    UnmappedEventCount = unmappedEvents.Count,
                    NurseCallEventsName = nurseCallEventsName,
                    ListOfUnmappedEvents = unmappedEvents,
                    TotalNumberOfEvents = telligenceEvents.Count
                };

                UpdateEventCounter(eventsCounterModel);
            }
            else
            {
                PublishEventCounter(null);
            }
        }

        /// <summary>
        /// Lets the filter build the text of unmapped names from the descriptions. The loop stops
        /// as soon as the filter returns true.
        /// </summary>
        private void UpdateEventCounter(NurseCallUnmappedEventsCounterModel eventsCounterModel)
        {
            string stringToFilter = string.Empty;

            foreach (var item in eventsCounterModel.ListOfUnmappedEvents)
            {
                if (ListItemsFilter.FilterUnmappedItemsList(item.Description, ref stringToFilter))
                {
                    break;
                }
            }

            eventsCounterModel.UnmappedEvents = stringToFilter;

            PublishEventCounter(eventsCounterModel);
        }

        private void PublishEventCounter(NurseCallUnmappedEventsCounterModel eventsCounterModel)
        {
            if (eventsCounterModel == null)
            {
                eventAggregator.GetEvent<TelligenceUnmappedEventsEvent>().Publish(null);
                return;
            }

            NurseCallUnmappedItemsCounterModel model = new NurseCallUnmappedItemsCounterModel
            {
                Name = eventsCounterModel.NurseCallEventsName,
                UnmappedItems = eventsCounterModel.UnmappedEvents,
                CountOfAllItems = eventsCounterModel.TotalNumberOfEvents,
                CountOfMappedItems = eventsCounterModel.TotalNumberOfEvents - eventsCounterModel.UnmappedEventCount,
                CountOfUnmappedItems = eventsCounterModel.UnmappedEventCount,
                MapKind = MapKind.Event
            };

            eventAggregator.GetEvent<TelligenceUnmappedEventsEvent>().Publish(model);
        }
    }
}
