/*
 * Loads the catch net procedures of the selected integration organization and keeps them current
 * when pub/sub notifications report changed or deleted procedures. It also checks that a module
 * exists for the integration, asks before navigating away, and loads Telligence map owners and
 * their department maps. RefreshCatchNetProcedures starts three service requests at once and fills
 * listOfDevicesForCurrentOrganization from them. It then rebuilds eventCatchNetProcedureCollection
 * on the dispatcher from the events of SelectedIntegration. The notification handlers edit the
 * CatchNetProcedures of those same events and set IsCatchNetChanged on the selected assignment
 * area. Map owners are cached in listOfmapOwners, and mapOwner must be set before its maps are
 * fetched.
 */
using AutoMapper;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using GalaSoft.MvvmLight.Command;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    /// The integrations view model.
    /// </summary>
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Refreshes all catch net procedures
        /// </summary>
        private void RefreshCatchNetProcedures()
        {
            if (SelectedIntegrationOrganization != null)
            {
                // Raised first, so bindings read the copy-target organizations again for the
                // organization now selected.
                OnPropertyChanged(() => CatchNetCopyOrganizations);

                // A one-element array, so the device and user searches both return results for the
                // selected organization only.
                int[] orgId = new[] { SelectedIntegrationOrganization.Id };

                DeviceAddressSearchFilterModel searchFilterModel = new DeviceAddressSearchFilterModel
                {
                    OrganizationIds = orgId,
                    ServerEndpoint = selectedSite.ServerEndpoint
                };

                UserSearchFilterModel userSearchFilterModel = new UserSearchFilterModel
                {
                    OrganizationIds = orgId,
                    Converter = UserSearchFilterDataContract.ConverterKind.LocationUserModel,
                    ServerEndpoint = selectedSite.ServerEndpoint
                };

                // The three requests run at the same time. ContinueWhenAll waits for every one of
                // them, faulted or not, so one failed request does not stop the others' results
                // from being used.
                Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>> deviceSearchTask = SystemSetupFacade.Instance.SearchDeviceAddresses(string.Empty, SearchStateModel.Empty(1000), new[] { searchFilterModel });
                Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> userSearchTask = UserFacade.Instance.SearchUsers(string.Empty, SearchStateModel.Empty(1000), new[] { userSearchFilterModel });
                Task<AssignmentAreaModel> getAssignmentAreaTask = UserAssignmentFacade.Instance.GetAssignmentAreaByOrganization(SelectedIntegrationOrganization.Id);
                Task.Factory.ContinueWhenAll(new Task[] { deviceSearchTask, userSearchTask, getAssignmentAreaTask },
                    tasks =>
                    {
                        // The list is cleared before it is filled, so devices of a previously
                        // selected organization do not remain. If both searches fault, the list
                        // stays empty.
                        listOfDevicesForCurrentOrganization.Clear();

                        if (!deviceSearchTask.IsFaulted)
                        {
                            listOfDevicesForCurrentOrganization.AddRange(deviceSearchTask.Result.Item1);
                        }

                        if (!userSearchTask.IsFaulted)
                        {
                            // Only users with a main device address add an entry; each such user
                            // adds exactly that one address.
                            listOfDevicesForCurrentOrganization.AddRange(userSearchTask.Result.Item1.Where(user => user.MainDeviceAddress != null).Select(user => user.MainDeviceAddress));
                        }

                        // The continuation was not given a UI scheduler, so properties bound to
                        // the view are set through the dispatcher.
                        Dispatcher.BeginInvoke(() =>
                        {
                            // A faulted lookup leaves no assignment area selected. Otherwise the
                            // returned area is matched in, or updated into, the assignment area
                            // list.
                            SelectedIntegrationAssignmentArea = getAssignmentAreaTask.IsFaulted ? null : SelectFromAndUpdateInAssignmentAreaList(getAssignmentAreaTask.Result);
                            GetEventLevels();
                        });
                    })
                .ContinueWith(task =>
                {
                    // This action is queued after the one above, once the first continuation has
                    // run, and it rebuilds the procedure rows.
                    Dispatcher.BeginInvoke(() =>
                    {
                        eventCatchNetProcedureCollection.ClearWithNotification();
                        // Checked again because the selection can change between the refresh
                        // starting and this action running.
                        if (SelectedIntegrationOrganization == null) { return; }
                        var catchNetProcedures = GetCatchNetProceduresForOrganization(SelectedIntegrationOrganization.Id);

                        foreach (var model in catchNetProcedures.Where(cnp => cnp.BaseModel.Id < 0))
                        {
                            // A negative ID means this catch net procedure is new.
                            model.BaseModel.Id = 0;
                            // The id is reset to 0 before the model is attached to its event.
                            // Single throws unless exactly one event of the integration has the
                            // procedure's event id.
                            SelectedIntegration.Events.Single(ev => ev.Id == model.BaseModel.Event.Id).CatchNetProcedures.Add(model.BaseModel);
                        }

                        // Rows are shown sorted by event name.
                        eventCatchNetProcedureCollection.AddRange(catchNetProcedures.OrderBy(cnp => cnp.EventName));
                    });
                });
            }
            else
            {
                // no org - no data to show
                eventCatchNetProcedureCollection.ClearWithNotification();
            }
        }

        /// <summary>
        /// Returns all catch net procedures for a specific organization id.
        /// </summary>
        /// <param name="orgId"></param>
        /// <returns></returns>
        private List<CatchNetGuiModel> GetCatchNetProceduresForOrganization(int orgId)
        {
            // Collects the event kinds that are enabled under an enabled condition at any
            // location. Duplicates are removed by Id, so if two locations both enable kind 7, one
            // entry remains.
            var enabledEventKinds = locationsWithConditionCollection
                .Where(lwc => lwc.Condition != null)
                .Where(lwc => lwc.Condition.IsEnabled)
                .SelectMany(lwc => lwc.Condition.EventKinds)
                .Where(kind => kind.IsEnabled)
                .Select(kind => kind.EventKind)
                .Distinct(Equality.With<EventKindModel>((kind1, kind2) => kind1.Id == kind2.Id, kind => kind.Id.GetHashCode()))
                .ToList();

            // The events, with their procedure for this organization or a new default one, are built as in
            // CreateCatchNetGuiModels.
            return CreateCatchNetGuiModels(SelectedIntegration.Events, orgId, enabledEventKinds);
        }

        /// <summary>
        /// Refreshes one catch net procedure model, identified by catch net procedure id.
        /// </summary>
        /// <param name="data">The notification data containing catch net procedure ids whose data shall be refreshed.</param>
        private void RefreshCatchNetProcedureFromPubSub(NotificationData data)
        {
            // The notification carries only procedure ids and organization ids; the full
            // procedures are fetched further down.
            CatchNetNotification notification = CatchNetNotification.Parse(data);

            // Only the first item's organization is compared, so the whole notification is treated
            // as belonging to the organization of its first item. Without a selected assignment
            // area, nothing is done.
            if (selectedIntegrationAssignmentArea != null
                && notification.CatchNetProcedures.Any()
                && notification.CatchNetProcedures.First().OrganizationId == selectedIntegrationOrganization.Id)
            {
                // Marks the assignment area as having catch net changes before the new data
                // arrives.
                SelectedIntegrationAssignmentArea.IsCatchNetChanged = true;

                RaiseCatchNetPropertiesChanged();

                // The continuation runs on the captured synchronization context, so the event
                // collections and rows are changed on the calling thread. A faulted request
                // changes nothing beyond the flag set above.
                AlarmManagementFacade.Instance.GetCatchNetProcedures(notification.CatchNetProcedures.Select(cnp => cnp.CatchNetProcedureId))
                    .ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            foreach (CatchNetProcedureModel cnpModel in task.Result)
                            {
                                var eventId = cnpModel.Event.Id;
                                var orgId = cnpModel.Organization.Id;
                                // Procedures for events that are not in the selected integration
                                // are ignored.
                                if (SelectedIntegration.Events.Any(ev => ev.Id == eventId))
                                {
                                    var eventModel = SelectedIntegration.Events.Single(ev => ev.Id == eventId);
                                    // Each event holds at most one procedure per organization;
                                    // SingleOrDefault throws if more than one matches.
                                    var catchNetProcedure = eventModel.CatchNetProcedures.SingleOrDefault(cnp => cnp.Organization.Id == orgId);

                                    // If the event has no procedure for this organization yet, the
                                    // fetched model is added as it is. No row is refreshed here.
                                    if (catchNetProcedure == null)
                                    {
                                        eventModel.CatchNetProcedures.Add(cnpModel);
                                    }
                                    else
                                    {
                                        // Carefully merge catch net procedures.
                                        CatchNetProcedureConverter.Project(cnpModel, catchNetProcedure);
                                        // The device addresses are taken over from the fetched
                                        // model after the projection.
                                        catchNetProcedure.DeviceAddresses = cnpModel.DeviceAddresses;

                                        // The row is found by event id, and the existing procedure
                                        // instance is passed in, so the row reads the merged data.
                                        CatchNetGuiModel eventCatchNetProcedure = CatchNetProcedures.SingleOrDefault(model => model.BaseModel.Event.Id == catchNetProcedure.Event.Id);
                                        eventCatchNetProcedure?.RefreshFromSource(catchNetProcedure);
                                    }
                                }
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Called when catch net procedure pub/sub events were received.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void OnCatchNetProceduresDeleted(NotificationData data)
        {
            // Uses the same guard as the change handler: an assignment area must be selected, and
            // the first item must belong to the selected organization.
            CatchNetNotification notification = CatchNetNotification.Parse(data);

            if (selectedIntegrationAssignmentArea != null
                && notification.CatchNetProcedures.Any()
                && notification.CatchNetProcedures.First().OrganizationId == selectedIntegrationOrganization.Id)
            {
                SelectedIntegrationAssignmentArea.IsCatchNetChanged = true;

                RaiseCatchNetPropertiesChanged();

                foreach (CatchNetNotification.Item cnProcedureId in notification.CatchNetProcedures)
                {
                    // An id that no event holds is skipped, for example when it was
                    // already removed locally or belongs to another integration.
                    var cnProcedures = SelectedIntegration.Events.FirstOrDefault(ev => ev.CatchNetProcedures.Any(cnp => cnp.Id == cnProcedureId.CatchNetProcedureId))?.CatchNetProcedures;
                    // Only the first event holding the id has it removed.
                    cnProcedures?.RemoveWhere(cnp => cnp.Id == cnProcedureId.CatchNetProcedureId);
                }
            }
        }

        /// <summary>
        /// Checks that Module for the selected integration was added
        /// </summary>
        /// <returns></returns>
        private bool ModuleForIntegrationNotAdded()
        {
            // Returns true only when the integration's kind maps to a module kind other than
            // Unknown and no loaded module has that kind. In that case an information dialog is
            // also shown.
            bool moduleIsNotAdded = false;
            var moduleKind = IntegrationKindDataContractConverter.ConvertToModuleKind(Integration.Template.IntegrationKind);

            // A kind that maps to ModuleKind.Unknown needs no module, so no dialog is shown for it.
            if (!allModulesCollection.Any(x => x.Kind == moduleKind) && moduleKind != ModuleKind.Unknown)
            {
                // The dialog's close callback does nothing, so the caller acts only on the
                // returned value.
                CommonDialogHelpers.ShowInformationDialog(resourceManager, IntegrationKindDataContractConverter.Name(Integration.Template.IntegrationKind), "Error.System.Not.Added.Title", "Error.System.Not.Added.Statement", ModalDialogIconType.Exclamation, () => { });
                moduleIsNotAdded = true;
            }

            return moduleIsNotAdded;
        }

        /// <summary>
        /// Raises confirm navigation event for Telligence
        /// </summary>
        /// <param name="continuationCallback">The continuation callback.</param>
        private void RaiseNavigationRequestForTelligence(Action<bool> continuationCallback)
        {
            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, 
                "Integrations.Warning", 
                "Integrations.Confirm.Navigate.Statement", 
                "Integrations.Confirm.Navigate.Question", 
                (confirmResult =>
                {
                    // A null result, from a dialog closed without a choice, counts as declining
                    // the navigation.
                    bool isNavigationAccepted = (confirmResult ?? false);
                    continuationCallback?.Invoke(isNavigationAccepted);
                }));
        }

        /// <summary>
        /// Loads the owners by name and then the maps with those owners
        /// </summary>
        /// <param name="integrationName">Name of the integration.</param>
        private async void LoadListAndSetDeptList(string integrationName)
        {
            // The busy handle is disposed only after the awaited owner request and its
            // continuation finish, so the busy indicator covers the whole load.
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                // The owner is looked up by name in the cache first. Only on a miss is it
                // requested from the service and added to the cache.
                MapOwnerDataContract ownerById = listOfmapOwners.FirstOrDefault(x => x.Name == integrationName);
                if (ownerById == null)
                {
                    await RelationalMappingFacade.Instance.GetOwnerByName(integrationName).ContinueWith(task =>
                    {
                        if (!task.IsFaulted && task.Result != null)
                        {
                            // A faulted request or a null owner leaves mapOwner unchanged, and no
                            // maps are loaded.
                            mapOwner = task.Result;

                            listOfmapOwners.Add(mapOwner);
                            GetListOfAllMapsAndPublishSelectedIntegrationEvent(mapOwner);
                            RefreshListOfDeptMaps(mapOwner);

                            // Pending changes are checked only after the owner is set and both map
                            // loads have been started.
                            CheckForPendingChanges();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    mapOwner = ownerById;
                    GetListOfAllMapsAndPublishSelectedIntegrationEvent(mapOwner);
                    RefreshListOfDeptMaps(mapOwner);
                    CheckForPendingChanges();
                }
            }
        }

        /// <summary>
        /// Caches the owner of the given integration name and refreshes its department maps. It
        /// neither sets mapOwner nor publishes the selected-integration event.
        /// </summary>
        private void AddIntegrationsMapOwners(string integrationName)
        {
            RelationalMappingFacade.Instance.GetOwnerByName(integrationName).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result != null)
                {
                    listOfmapOwners.Add(task.Result);
                    RefreshListOfDeptMaps(task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Gets the list of maps for the selected owner and publishes selected integration event.
        /// </summary>
        /// <param name="mapOwnerData">The owner ID data contract.</param>
        private void GetListOfAllMapsAndPublishSelectedIntegrationEvent(MapOwnerDataContract mapOwnerData)
        {
            // The null check and the id come from the mapOwner field, and the parameter is only
            // passed on. The callers in this class pass mapOwner itself.
            if (mapOwner != null)
            {
                RelationalMappingCache.Instance.GetMapsByOwner(mapOwner.Id).ContinueWith(task =>
                {
                    // A faulted request or a result with no maps publishes nothing.
                    if (!task.IsFaulted && task.Result.Maps != null)
                    {
                        // Each map is converted to a TelligenceDeptMappingModel and the list is
                        // then passed on with the owner.
                        List<TelligenceDeptMappingModel> listOfMaps =
                            task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();

                        LoadListOfModulesAndPublishTelligenceEvent(listOfMaps, mapOwnerData);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }
}
