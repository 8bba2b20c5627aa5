/*
 * Loads locations into the two location lists for the selected department, counts how many
 * reference locations of each type are mapped, and reports service faults from applying changes.
 * CreateUniteLocationLists checks the selection, clears the lists, then fetches locations once per
 * organization (or once for the department itself), filling uniteLocations in continuations that
 * run on the captured synchronization context. After all fetches finish it calls
 * LoadMappedUniteList and then UnmappedLocationCounter, which publishes one counter per location
 * type through the event aggregator. ApplyChangesToModule asks the alarm management facade to
 * rebuild the integration and passes any fault to HandleModuleServiceFault, which turns known
 * fault contracts into a recorded fault and a warning dialog.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Filters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Mvvm;

public partial class TelligenceLocationMappingViewModel : BindableBase
{
    /// <summary>
    /// Rebuilds the location lists only when a department with a nonzero Id and an integration are
    /// selected. For a nurse-call integration the department also needs at least one organization.
    /// Any early return happens before the lists are cleared, so the earlier contents stay in
    /// place.
    /// </summary>
    private async Task CreateUniteLocationLists()
    {
        using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
        {
            if (selectedDepartment == null || selectedDepartment.Id == 0)
            {
                return;
            }

            if (selectedIntegration == null)
            {
                return;
            }

            if (selectedIntegration.Kind == IntegrationKindModel.TelligenceNurseCall)
            {
                if (selectedDepartment.Organizations.Count <= 0)
                {
                    return;
                }
            }

            // Both lists are emptied before fetching because each fetch appends with AddRange;
            // skipping this would duplicate every location on reload.
            uniteLocations.Clear();
            uniteLocationsWithUnits.Clear();
            // The refresh button stays disabled while the fetches run; each fetch continuation
            // enables it again, whether or not its call faulted.
            EnbableRefreshButton = false;
            if (!selectedDepartment.Organizations.Any())
            {
             // A department without organizations is passed in as the organization, so its own Id
             // is used for the lookup. Only a non-nurse-call integration reaches this branch,
             // because the check above returns first for nurse call.
             await GetLocationsAndCreateList(selectedDepartment);
            }
            else
            {
                // Organizations are fetched one after another, so uniteLocations holds each
                // organization's block, sorted by name, in the order of the organizations.
                foreach (var organization in selectedDepartment.Organizations)
                {
                    await GetLocationsAndCreateList(organization);
                }
            }


            // Runs only after every awaited fetch has finished, so the mapping list and the
            // counters see the complete location list.
            LoadMappedUniteList();
            UnmappedLocationCounter();
        }
    }

    private async Task GetLocationsAndCreateList(OrganizationGuiModel organization)
    {
        using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
        {
            // The await covers the continuation as well as the fetch, so a caller that awaits this
            // method sees the list already updated. Scheduling on the current synchronization
            // context keeps the list updates on the context that started the call.
            await SystemSetupFacade.Instance.GetLocationsByOrganization(organization.Id, selectedSite).ContinueWith(task =>
            {
                // A faulted fetch or an empty result adds nothing and raises no error; the refresh
                // button is still enabled below.
                if (!task.IsFaulted && task.Result.Any())
                {
                    var currentOrganization = organization;
                    // Each location from the service is converted together with the Id of the
                    // organization it was fetched for. The sort by name applies only within this
                    // organization's batch.
                    uniteLocations.AddRange(task.Result.OrderBy(item => item.Name).Select(item => LocationMappingConverter.Convert(item, currentOrganization.Id)));
                    if (selectedIntegration.Kind == IntegrationKindModel.TelligenceNurseCall)
                    {
                        // Re-marks the whole list, including locations added by earlier
                        // organizations, not only the batch just added.
                        SetFontWeighForTelligenceLocations();
                    }

                    AddUnitToList(currentOrganization);
                }
                EnbableRefreshButton = true;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    private void SetFontWeighForTelligenceLocations()
    {
        // Walks every node at every depth. Facility, HealthSystem and Unit nodes are flagged as
        // not mappable, and every other type is explicitly cleared, so a flag left from an earlier
        // pass is reset.
        foreach (var locationModel in uniteLocations.SelectMany(item => item.FlattenHierarchy(model => model.Locations)))
        {
            switch (locationModel.Type)
            {
                case SourceLocationTypeModel.Facility:
                case SourceLocationTypeModel.HealthSystem:
                case SourceLocationTypeModel.Unit:
                    locationModel.IsNotMappable = true;
                    break;
                default:
                    locationModel.IsNotMappable = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Depth-first walk that adds each location type once, in the order it is first met. For
    /// example, a top node of type Facility with Unit children holding Room children gives
    /// [Facility, Unit, Room].
    /// </summary>
    private void CreateListOfLocationTypesInUse(LocationUiMappingModel node)
    {
        if (!listOfLocationTypesInUse.Any(x => x.Equals(node.Type)))
        {
            listOfLocationTypesInUse.Add(node.Type);
        }

        foreach (var cat in node.Locations)
        {
            CreateListOfLocationTypesInUse(cat);
        }
    }

    /// <summary>
    /// Builds one counter per location type found under the first reference node and publishes the
    /// whole set. The types come only from that first node's subtree, but locations are counted
    /// across the flattened list of all reference roots.
    /// </summary>
    private void UnmappedLocationCounter()
    {
        var topNode = telligenceLocationsReferenceList.ToList().FirstOrDefault();
        bool isNurseCall = selectedIntegration.Kind == IntegrationKindModel.TelligenceNurseCall;

        if (topNode != null && isNurseCall)
        {
            // The top-node flag is set only for a nurse-call integration; otherwise it is left as
            // it was.
            topNode.IsTopNode = true;
        }

        var locationFlatternList = telligenceLocationsReferenceList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

        listOfLocationTypesInUse.Clear();
        if (topNode != null)
        {
            CreateListOfLocationTypesInUse(topNode);
        }

        // These are the existing location maps for the selected department, excluding entries
        // whose AscomId equals SkippedAscomId. A reference location counts as unmapped when none
        // of these maps has a RemoteId equal to its PkId.
        var unmappedList = listOfLocationMaps.Where(x => x.Kind == MapKind.Location && x.Organization.Id == selectedDepartment.Id && x.AscomId != SkippedAscomId);

        // Materializing once stops the deferred Where query from running again for every location
        // in the inner loop.
        var unmappedLocationMaps = unmappedList as IList<TelligenceDeptMappingModel> ?? unmappedList.ToList();

        var counter = new List<NurseCallUnmappedItemsCounterModel>();

        foreach (var item in listOfLocationTypesInUse)
        {
            var categoryLocations = locationFlatternList.Where(x => x.Type == item).ToList();

            int countOfUnmappedItems = 0;
            var itemsUnmappedBuilder = string.Empty;
            var unitfound = false;

            foreach (var loc in categoryLocations)
            {
                // PkId is formatted with the invariant culture so the comparison with the RemoteId
                // string does not depend on the user's culture settings.
                if (!unmappedLocationMaps.Any(x => x.RemoteId == loc.PkId.ToString(CultureInfo.InvariantCulture)))
                {
                    countOfUnmappedItems += 1;

                    var unMappeditem =
                        locationFlatternList.FirstOrDefault(x => x.Id == loc.Id && x.ModuleId == loc.ModuleId);
                    // Names are passed to the filter only until it returns true. After that the
                    // unmapped count still grows, but no more names are added to the text.
                    if (unMappeditem != null && !unitfound)
                    {
                        unitfound = ListItemsFilter.FilterUnmappedItemsList(unMappeditem.Name, ref itemsUnmappedBuilder);
                    }
                }
            }

            // The counter's display name is the location type's enum name.
            var unmappedItemsCounterModel = item.ToString();

            // Mapped is derived as all minus unmapped. For example, 5 Room locations with maps for
            // 2 of them give CountOfAllItems 5, CountOfUnmappedItems 3 and CountOfMappedItems 2.
            var nurseCallUnmappedItemsCounterModel = new NurseCallUnmappedItemsCounterModel()
            {
                Name = unmappedItemsCounterModel,
                UnmappedItems = itemsUnmappedBuilder,
                CountOfAllItems = categoryLocations.Count(),
                CountOfUnmappedItems = countOfUnmappedItems,
                CountOfMappedItems = categoryLocations.Count - countOfUnmappedItems,
                MapKind = MapKind.Location
            };

            counter.Add(nurseCallUnmappedItemsCounterModel);
        }

        // Published even when empty, which happens when there is no reference node, so subscribers
        // always get the current state.
        eventAggregator.GetEvent<TelligenceUnmappedLocationsEvent>().Publish(counter);
    }

    /// <summary>
    /// Publishing an empty list gives subscribers the same result as a count with no location
    /// types, which clears the counters they show.
    /// </summary>
    private void ClearLocationAndEventMappingCounters()
    {
        var counter = new List<NurseCallUnmappedItemsCounterModel>();

        eventAggregator.GetEvent<TelligenceUnmappedLocationsEvent>().Publish(counter);
    }

    /// <summary>
    /// Asks the alarm management facade to rebuild the selected integration from its updated
    /// locations for the selected department. Success clears DataChanged. A fault goes first to
    /// HandleModuleServiceFault; only a fault it does not recognize gets the generic apply-error
    /// dialog.
    /// </summary>
    private async void ApplyChangesToModule()
    {
        if (selectedIntegration == null)
        {
            return;
        }

        using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
        {
            await AlarmManagementFacade.Instance.RebuildNurseCallIntegrationByUpdateLocations(selectedIntegration.Id, selectedDepartment.Id).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    DataChanged = false;

                    return;
                }

                // The task's exception wraps the service fault, so the inner exception is the one
                // tested against the fault contracts.
                var isHandled = this.HandleModuleServiceFault("UpdateLocationsFault", task.Exception.InnerException);

                if (!isHandled)
                {
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                    {
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Apply.Integration.Error.Title", "Integrations.Apply.Integration.Error.Statement", ModalDialogIconType.Warning);
                    });
                }

                return;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>
    /// Clears HasInvalidState on the selected integration. This is the only response to an
    /// invalid-integration-state fault, and that fault shows no dialog.
    /// </summary>
    private void SetValidIntegrationState()
    {
        if (selectedIntegration == null)
        {
            return;
        }

        if (selectedIntegration.HasInvalidState)
        {
            selectedIntegration.HasInvalidState = false;
        }
    }

    /// <summary>
    /// Tests the exception against four fault contracts in a fixed order and returns true for the
    /// first match. Each match except the invalid-state one records a critical fault under the
    /// given key and shows a warning dialog through the dispatcher. Any other exception returns
    /// false, leaving the caller to report it.
    /// </summary>
    private bool HandleModuleServiceFault(string key, Exception exception)
    {
        var integrationStateFault = exception as FaultException<InvalidIntegrationStateServiceFault>;
        if (integrationStateFault != null)
        {
            SetValidIntegrationState();
            return true;
        }

        var moduleOperationFault = exception as FaultException<ModuleOperationServiceFault>;
        if (moduleOperationFault != null)
        {
            string statusLocalizedStringKey;
            // Each known operation status code selects its own resource key; any other code, for
            // example 110, falls back to the Generic key.
            switch (moduleOperationFault.Detail.OperationStatus)
            {
                case 100:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_NotConnected";
                    break;
                case 101:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_OtherConnected";
                    break;
                case 102:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_DataModified";
                    break;
                case 103:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_InternalError";
                    break;
                case 104:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_InputValidationFailed";
                    break;
                case 105:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_ItemExists";
                    break;
                case 106:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_ItemNotFound";
                    break;
                case 107:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_ItemIsReadOnly";
                    break;
                case 108:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_CapacityLimitReached";
                    break;
                case 120:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_NoMessagingEndpointsForUser";
                    break;
                case 121:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_MessagingEndpointAlreadyExists";
                    break;
                case 122:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_InvalidInterface";
                    break;
                default:
                    statusLocalizedStringKey = "IntegrationsViewModel_NurseCall_ModuleOperationServiceFault_Generic";
                    break;
            }

            // The localized text is formatted with the host of the fault's Uri, using the current
            // UI culture.
            var msg = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe(statusLocalizedStringKey), moduleOperationFault.Detail.Uri.Host);
            ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.CriticalError, msg));

            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "IntegrationsViewModel_ModuleOperationServiceFault_Title", () => msg, ModalDialogIconType.Warning);
            });

            return true;
        }

        var moduleCommunicationFault = exception as FaultException<ModuleCommunicationServiceFault>;
        if (moduleCommunicationFault != null)
        {
            // The numeric status code is turned into invariant text and parsed as a
            // ModuleStateKind, ignoring case. A numeric string parses even when no enum member has
            // that value, so a status code of 3 gives (ModuleStateKind)3.
            var moduleStateKind = (ModuleStateKind)Enum.Parse(typeof(ModuleStateKind), moduleCommunicationFault.Detail.StatusCode.ToString(CultureInfo.InvariantCulture), true);
            var msg = string.Format(CultureInfo.CurrentUICulture, this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleCommunicationServiceFault"), moduleCommunicationFault.Detail.Uri.Host, moduleStateKind);
            ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.CriticalError, msg));

            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "IntegrationsViewModel_ModuleCommunication_Title", () => msg, ModalDialogIconType.Warning);
            });

            return true;
        }

        var licenseFault = exception as FaultException<LicenseValidationServiceFault>;
        if (licenseFault != null)
        {
            string msg;
            // With a positive Count the dialog shows the count in its text, while the recorded
            // fault uses a separate count message without it. Otherwise both use the general
            // license message.
            if (licenseFault.Detail.Count > 0)
            {
                msg = string.Format(resourceManager.GetStringSafe("Integrations.Adding.Integration.Dept.Licensed.Locations.Exceeded.Statement"), licenseFault.Detail.Count);
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.CriticalError, resourceManager.GetStringSafe("IntegrationsViewModel_BuildIntegration_LicenseValidationFault_Count")));
            }
            else
            {
                msg = resourceManager.GetStringSafe("IntegrationsViewModel_BuildIntegration_LicenseValidationFault_General");
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.CriticalError, msg));
            }

            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Adding.Integration.Dept.Licensed.Locations.Error.Title", () => msg, ModalDialogIconType.Warning);
            });

            return true;
        }

        return false;
    }
}
}
