/*
 * Keeps the integration editor's organization tree in step with department mappings and with
 * changes other administrators make to integrations. Department maps come from the relational
 * mapping cache, are converted to Telligence mapping models, and then drive a recomputation of
 * each organization's enabled and selected flags for the selected integration. Notification
 * handlers add, refresh or remove entries in IntegrationCollection, and ask the user first when
 * the selected integration is affected. Every server call continues on
 * TaskScheduler.FromCurrentSynchronizationContext, so these methods must be started on a thread
 * with a synchronization context, usually the UI thread, and the continuations update bound state
 * there.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Threading.Tasks;
    using System.Windows;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using GalaSoft.MvvmLight.Messaging;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;

    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo {
        /// <summary>
        /// Fetches the modules of the selected site and publishes the selected integration, its
        /// matching modules, the map owner and all maps to nurse call subscribers; if the fetch
        /// faults nothing is published and listOfModules keeps its old contents.
        /// </summary>
        private void LoadListOfModulesAndPublishTelligenceEvent(List<TelligenceDeptMappingModel> listOfAllMaps, MapOwnerDataContract mapOwnerData) {
            SystemSetupFacade.Instance.GetModules(selectedSite).ContinueWith(task => {
                if (!task.IsFaulted) {
                    listOfModules.Clear();
                    // The list is cleared and refilled so it mirrors only the latest server result
                    // for this site.
                    listOfModules.AddRange(task.Result.Select(item => item));

                    var moduleKind = IntegrationKindDataContractConverter.ConvertToModuleKind(selectedIntegration.Kind);
                    // The Where query is deferred, so subscribers see whatever listOfModules holds
                    // when they enumerate it, not a snapshot taken here.
                    var selectedModulesList = listOfModules.Where(x => x.Kind == moduleKind);

                    var nurseCallSelectedIntegrationModel = new NurseCallSelectedIntegrationModel {
                        SelectedModuleList = selectedModulesList,
                        SelectedIntegration = SelectedIntegration,
                        SelectedSite = selectedSite,
                        MapOwner = mapOwnerData,
                        ListOfAllMaps = listOfAllMaps
                    };

                    // The busy state is raised just before publishing; nothing in this method
                    // clears it, so a subscriber is expected to end it.
                    BusyWaiter.SetBusyState("NurseCallEventsLoading", true);
                    eventAgg.GetEvent<NurseCallSelectedIntegrationEvent>().Publish(nurseCallSelectedIntegrationModel);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// With a null owner nothing is loaded and the tree flags are left as they are.
        /// </summary>
        private void RefreshListOfDeptMaps(MapOwnerDataContract currentMapOwner) {
            if (currentMapOwner != null) {
                RelationalMappingCache.Instance.GetMapsByKind(currentMapOwner.Id, MapKind.Department).ContinueWith(task => {
                    // A faulted load or a null Maps collection keeps the previous
                    // listOfDepartmentMaps.
                    if (!task.IsFaulted && task.Result.Maps != null) {
                        listOfDepartmentMaps = task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed => {
                    // This continuation runs once the first one finishes, whether it loaded maps
                    // or not, so the tree is recomputed even from the old list.
                    DisableMappedDepartments();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Recomputes enabled and selected flags across the organization tree; it does nothing
        /// unless the selected integration is an integrated nurse call kind.
        /// </summary>
        private void DisableMappedDepartments() {
            if (selectedIntegration == null) {
                return;
            }

            if (!IntegrationKindDataContractConverter.IsIntegratedNurseCall(selectedIntegration.Kind)) {
                return;
            }

            // Template is read without a null check, so a nurse call integration is expected to
            // always carry one.
            var isTelligenceIntegration = selectedIntegration.Template.IntegrationKind == IntegrationKindModel.Telligence;

            // First we clear/enable/disable all departments that can't be mapped while adding Telligence/Teleconnect Nursecall Device Integration
            organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).ForEach(x => {
                // Example: for a Telligence integration a department stays enabled and a ward
                // above it is disabled; for any other nurse call kind every node is enabled again.
                x.IsEnabled = x.Kind == OrganizationKindModel.Department || !isTelligenceIntegration;
            });

            // Next, we disable only mapped departments to the Telligence aswell
            var mappedOrgList = listOfDepartmentMaps.Where(x => !SelectedIntegration.Organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).Select(y => y.Id.ToString(CultureInfo.InvariantCulture)).ToList().Contains(x.AscomId)).ToList();

            // mappedOrgList holds only maps whose AscomId is not among the selected integration's
            // own flattened organization ids, compared as invariant strings; if the integration
            // owns department 12 and maps exist for "12" and "15", only 15 gets disabled.
            foreach (var orgs in organizations) {
                CheckListForAndDisableMappedDepartments(orgs, mappedOrgList);
            }

            // Ensuring that all parents to children are enabled and selected, if it has a child that's selected
            // Exception is if we're editing a telligence integration that has only mapped or unmapped departments.
            // Example if there exists only a unmapped department in an ward we should not select the ward, because we're editing a telligence integration.
            if (!isTelligenceIntegration) {
                // Only top-level organizations are adjusted, and each one's flags are overwritten
                // from its direct children: enabled if any child is enabled, selected if any child
                // is selected.
                foreach (var orgs in organizations) {
                    if (orgs.Organizations.Any()) {
                        orgs.IsEnabled = orgs.Organizations.Any(y => y.IsEnabled.Equals(true));
                        orgs.IsSelected = orgs.Organizations.Any(y => y.IsSelected.Equals(true));
                    }
                }
            }
        }

        /// <summary>
        /// Walks one organization subtree depth first, disabling department-kind mappings that
        /// belong elsewhere and resetting selection from the selected integration.
        /// </summary>
        private void CheckListForAndDisableMappedDepartments(OrganizationGuiModel org, IEnumerable<TelligenceDeptMappingModel> mappedOrgList) {
            // The cast reuses an existing list so the repeated Any checks and the recursion do not
            // enumerate the query again.
            var mappedOrgs = mappedOrgList as IList<TelligenceDeptMappingModel> ?? mappedOrgList.ToList();

            // This step only disables; re-enabling was already done by the first pass in
            // DisableMappedDepartments.
            if (mappedOrgs.Any(x => x.AscomId == org.Id.ToString(CultureInfo.InvariantCulture) && x.Kind == MapKind.Department)) {
                org.IsEnabled = false;
            }

            // Selection is true only when the id appears directly in
            // selectedIntegration.Organizations; a null integration or collection yields false.
            org.IsSelected = selectedIntegration?.Organizations?.Any(o => o.Id == org.Id) == true;

            // Cleanup Disabled and check for mapped children
            foreach (var child in org.Organizations.ToList()) {
                // The recursion iterates a copy of the children so the walk does not depend on the
                // live collection.
                CheckListForAndDisableMappedDepartments(child, mappedOrgs);
            }
        }

        private void CheckForPendingChanges() {
            CheckForPendingChanges(SelectedIntegration);
        }

        /// <summary>
        /// Copies a pending-changes flag into HasChangesToApplyToModule; the flag is only ever set
        /// to true here, never cleared.
        /// </summary>
        private void CheckForPendingChanges(IntegrationUiModel integration) {
            if (integration.HasPendingChanges) {
                integration.HasChangesToApplyToModule = integration.HasPendingChanges;
                if (integration == SelectedIntegration) {
                    // The department mapping views are told about the change only when the
                    // integration is the one currently shown.
                    eventAggregator.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Publish(true);
                }
            }
        }

        private void OnIntegrationOrganizationsUpdated(NotificationData data) {
            // Notifications raised by this session are ignored, since its own edits are already
            // reflected locally.
            if (data.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId) {
                return;
            }

            var notificationData = OrganizationsNotification.Parse(data);
            var notificationDataId = notificationData.IntegrationId;

            if (selectedIntegration != null && selectedIntegration.Id == notificationDataId) {
                // While the user is editing, the remote change waits behind a dialog; on dismissal
                // editing is turned off first, then the server state replaces the local selection.
                if (isEditingOrganizations) {
                    CommonDialogHelpers.ShowInformationDialog(
                        resourceManager,
                        "Settings.AnotherAdmin.Mirroring.Information.Title",
                        "Integrations.AnotherAdmin.Mirroring.Update.Information.Statement",
                        ModalDialogIconType.Information,
                        () => {
                            IsEditingOrganizations = false;
                            ReflectOtherAdminSelectedIntegrationOrganizationChanges();
                        });
                } else {
                    ReflectOtherAdminSelectedIntegrationOrganizationChanges();
                }
            }
        }

        /// <summary>
        /// Clears the current selection, then rebuilds it from the organization ids the server now
        /// links to the selected integration.
        /// </summary>
        private void ReflectOtherAdminSelectedIntegrationOrganizationChanges() {
            ClearOrganizationSelection();

            AlarmManagementFacade.Instance.GetOrganizationIdsByIntegration(SelectedIntegration.Id).ContinueWith(task => {
                var integrationOrganizationIds = task.Result;
                if (integrationOrganizationIds.Count() > 0) {
                    foreach (var org in Organizations) {
                        // Candidates are the children of each top-level organization that are in
                        // the server set and are not top-level organizations themselves.
                        var addOrgs = org.Organizations.Where(i => integrationOrganizationIds.Contains(i.Id) && !Organizations.Any(x => x.Id == i.Id));

                        addOrgs.ToList().ForEach(item => {
                            item.IsSelected = true;
                            var model = OrganizationGuiConverter.Convert(item);
                            // The id check keeps SelectedIntegration.Organizations free of
                            // duplicates when the same child is reached again.
                            if (!SelectedIntegration.Organizations.Any(y => y.Id == item.Id)) {
                                SelectedIntegration.Organizations.Add(model);
                            }
                        });

                        AddOrganizationsToIntegrationOrganizationCollection(addOrgs);

                        // Children absent from the server set are deselected and taken out of the
                        // integration collections.
                        var removeOrgs = org.Organizations.Where(i => !integrationOrganizationIds.Contains(i.Id)).ToList();
                        removeOrgs.ToList().ForEach(item => {
                            item.IsSelected = false;
                        });

                        foreach (var model in removeOrgs) {
                            SelectedIntegration.Organizations.Remove(model);
                        }

                        SetSelectedDepartments();

                        RemoveOrganizationsFromIntegrationOrganizationCollection(removeOrgs);
                    }
                } else {
                    // An empty id set means the integration now has no organizations, so every
                    // child under each top-level organization is deselected and removed.
                    foreach (var org in Organizations) {
                        var removeOrgs = org.Organizations;
                        removeOrgs.ToList().ForEach(item => {
                            item.IsSelected = false;
                        });
                        foreach (var model in removeOrgs) {
                            RemoveOrganizationFromIntegrationOrganizationCollection(model);
                        }

                        SetSelectedDepartments();
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// An unknown id is fetched and appended with its device name set; a known id is reloaded
        /// in place by RefreshIntegrationModel.
        /// </summary>
        private void OnIntegrationsUpdated(NotificationData data) {
            if (data.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId) {
                return;
            }

            var notificationData = IntegrationNotification.Parse(data);
            var notificationDataId = notificationData.IntegrationId;

            if (!IntegrationCollection.Any(x => x.Id == notificationDataId)) {
                AlarmManagementFacade.Instance.GetIntegration(notificationDataId).ContinueWith(task => {
                    var integrationModel = IntegrationConverter.Convert(task.Result);
                    IntegrationCollection.Add(integrationModel);
                    SetIntegrationDeviceName(integrationModel);
                    OnPropertyChanged(() => IntegrationCollection);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            } else {
                RefreshIntegrationModel(notificationDataId);
            }
        }

        /// <summary>
        /// Unlike the update handlers there is no originator check, so deletions made by this
        /// session also pass through here.
        /// </summary>
        private void OnIntegrationsDeleted(NotificationData data) {
            var notificationData = IntegrationNotification.Parse(data);
            var notificationDataId = notificationData.IntegrationId;

            if (selectedIntegration != null && selectedIntegration.Id == notificationDataId) {
                CommonDialogHelpers.ShowInformationDialog(
                    resourceManager,
                    "Integrations.AnotherAdmin.Mirroring.Information.Title",
                    "Integrations.AnotherAdmin.Mirroring.Delete.Information.Statement",
                    ModalDialogIconType.Information,
                    () => {
                        // The id is checked again because the entry may already be gone by the
                        // time the user closes the dialog.
                        if (IntegrationCollection.Any(x => x.Id == notificationDataId)) {
                            IntegrationCollection.RemoveWhere(x => x.Id == notificationDataId);

                            // Clearing the selection and moving the view's current item to null
                            // leaves no item selected in the list.
                            SelectedIntegration = null;
                            Integrations.View.MoveCurrentTo(null);
                            OnPropertyChanged(() => IntegrationCollection);
                            AddIntegrationCommand.RaiseCanExecuteChanged();
                        }
                    });
            } else {
                // A deletion of an unselected integration is applied at once without asking the
                // user.
                IntegrationCollection.RemoveWhere(x => x.Id == notificationDataId);
                OnPropertyChanged(() => IntegrationCollection);
                AddIntegrationCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Reloads one integration and swaps it into the same index, so list order is kept; if the
        /// entry disappeared meanwhile the fetched model is dropped.
        /// </summary>
        private void RefreshIntegrationModel(int integrationIdToRefresh) {
            AlarmManagementFacade.Instance.GetIntegration(integrationIdToRefresh).ContinueWith(task => {
                var integrationModel = IntegrationConverter.Convert(task.Result);

                var integrationToRefresh = IntegrationCollection.FirstOrDefault(x => x.Id == integrationIdToRefresh);
                if (integrationToRefresh != null) {
                    var index = IntegrationCollection.IndexOf(integrationToRefresh);
                    // As in OnIntegrationReset, the handler is detached during the swap so the removal
                    // does not select a neighbour; a selected integration stays selected as its refreshed model.
                    Integrations.View.CurrentChanged -= IntegrationsViewCurrentChanged;
                    IntegrationCollection.RemoveAt(index);
                    IntegrationCollection.Insert(index, integrationModel);

                    SetIntegrationDeviceName(integrationModel);
                    if (integrationToRefresh == SelectedIntegration) {
                        // The view is moved to the new model before SelectedIntegration is set, so
                        // both point at the refreshed object once the handler is attached again.
                        Integrations.View.MoveCurrentTo(integrationModel);
                        SelectedIntegration = integrationModel;
                    }
                    Integrations.View.CurrentChanged += IntegrationsViewCurrentChanged;
                    OnPropertyChanged(() => IntegrationCollection);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
