/*
 * Keeps the configuration screen in step with the selected integration: it loads its events (only
 * for event manager versions below 2), checks it with the service and flags an invalid state, and
 * marks organizations that have empty location conditions. It also derives the unit and department
 * check states of the organization tree from the integration's organizations and builds the
 * integration's own organization list. Most service calls continue through
 * TaskScheduler.FromCurrentSynchronizationContext, so their results are applied on the context
 * that was current when the call started. Each continuation works against SelectedIntegration,
 * which is read again when it runs.
 */
using AutoMapper;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Mef.Regions;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Regions.Behaviors;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INotifyServiceFaultInfo, INavigationAware
    {
        private void RefreshEvents()
        {
            if (SelectedIntegration == null)
            {
                return;
            }

            if (SelectedIntegration.Template.EventManagerVersion >= 2)
            {
                return;
            }

            // The selection at call time is captured so the continuation can tell whether the user
            // switched integrations while the load was running.
            var integration = SelectedIntegration;

            AlarmManagementFacade
                .Instance
                .GetEventsByIntegration(SelectedIntegration.Id)
                .ContinueWith(task =>
                {
                    // A failed load, or one for an integration no longer selected, leaves the
                    // current events, event kinds and lists in place, and no loaded event is
                    // published.
                    if (task.IsFaulted || integration != SelectedIntegration)
                    {
                        return;
                    }

                    // The mapping list shows only events with ShowInMapping set, while the
                    // configuration list below gets every event. Each list converts the results
                    // separately.
                    EventsViewModel.Events.Source = new ObservableCollection<EventGuiModel>(task.Result.Select(item => EventGuiConverter.Convert(item)).Where(item => item.ShowInMapping));
                    EventConfigViewModel.Events.Source = new ObservableCollection<EventGuiModel>(task.Result.Select(item => EventGuiConverter.Convert(item)));
                    EventsViewModel.Events.View.MoveCurrentToFirst();
                    EventConfigViewModel.Events.View.MoveCurrentToFirst();

                    // The raw models are stored on the integration before event kinds are rebuilt,
                    // because GetEventKinds reads from SelectedIntegration.
                    SelectedIntegration.Events = new ObservableCollection<EventModel>(task.Result.ToList());

                    EventKinds.Clear();
                    EventKinds.AddRange(GetEventKinds(SelectedIntegration).OrderBy(x => x.Name));

                    eventAggregator
                        .GetEvent<IntegrationEventsLoadedEvent>()
                        .Publish();

                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Reacts to property changes on the selected integration. A rename is sent to
        /// UpdateIntegration, and a change of HasInvalidState refreshes whether the rebuild command
        /// can run. Other properties are ignored.
        /// </summary>
        private void OnSelectedIntegrationPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            switch (eventArgs.PropertyName)
            {
                case nameof(IntegrationUiModel.Name):
                    UpdateIntegration(selectedIntegration);
                    break;

                case nameof(IntegrationUiModel.HasInvalidState):
                    RebuildIntegrationCommand.RaiseCanExecuteChanged();
                    break;
            }
        }

        private async Task ValidateIntegration()
        {
            // The flag is cleared first, so it is reset even when nothing is selected and no
            // validation runs.
            needsValidation = false;

            if (SelectedIntegration == null)
            {
                return;
            }

            await AlarmManagementFacade.Instance.ValidateIntegration(SelectedIntegration.Id).ContinueWith(async (task) =>
            {
                // A failed validation only shows the rebuild dialog. The empty location check
                // below still runs either way.
                if (!task.Result)
                {
                    SetInvalidIntegrationState();
                }

                await SetOrganizationsWithEmptyLocationConditions().ConfigureAwait(true);

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        
        /// <summary>
        /// Returns true and flags the integration when the exception is the service's invalid
        /// integration state fault, so the caller can treat it as handled. Any other exception
        /// returns false and is left to the caller.
        /// </summary>
        private bool HandleInvalidIntegrationStateFault(Exception exception)
        {
            if (exception is FaultException<InvalidIntegrationStateServiceFault> _)
            {
                SetInvalidIntegrationState();

                return true;
            }

            return false;
        }

        private void SetValidIntegrationState()
        {
            if (SelectedIntegration == null)
            {
                return;
            }

            // Writes only when the flag is set, which avoids a redundant property change when the
            // state is already valid.
            if (SelectedIntegration.HasInvalidState)
            {
                SelectedIntegration.HasInvalidState = false;
            }
        }

        private void SetInvalidIntegrationState()
        {
            if (SelectedIntegration != null)
            {
                // The dialog is queued on the dispatcher. HasInvalidState becomes true only in the
                // callback given to the dialog, not when this method returns.
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(
                    () =>
                        {
                            CommonDialogHelpers.ShowInformationDialog(
                                resourceManager,
                                "Integrations.Confirmation.RebuildIntegration.Title",
                                "Integrations.Confirmation.RebuildIntegration.Statement",
                                ModalDialogIconType.Error,
                                () =>
                                    {
                                        // Reads SelectedIntegration when the callback runs, which
                                        // may differ from the integration that was checked above.
                                        SelectedIntegration.HasInvalidState = true;
                                        return;
                                    });
                        });
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private async Task SetOrganizationsWithEmptyLocationConditions()
        {
            if (SelectedIntegration != null)
            {
                // The busy handle is disposed when the using block ends. Because the continuation
                // is awaited inside it, the handle stays active until the flags are updated.
                using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
                {
                    await AlarmManagementFacade.Instance.GetOrganizationsWithEmptyLocationConditions(SelectedIntegration.Id).ContinueWith(
                            task =>
                                {
                                    // First clears the flag on every organization in the flattened
                                    // integration tree whose Id is not in the result. The loop
                                    // below then sets it for those that are. Example: with result
                                    // {5} and organizations 3 and 5, 3 ends false and 5 ends true.
                                    foreach (var organization in integrationOrganizationCollection.SelectMany(
                                        item => item.FlattenHierarchy(model => model.Organizations)).Where(
                                        item => !task.Result.Contains(item.Id)))
                                    {
                                        organization.HasEmptyLocationConditions = false;
                                    }

                                    foreach (var organizationId in task.Result)
                                    {
                                        // Result Ids that match no organization are ignored.
                                        // SingleOrDefault throws if an Id occurs more than once in
                                        // the flattened tree.
                                        var found = integrationOrganizationCollection.SelectMany(
                                            item => item.FlattenHierarchy(model => model.Organizations)).SingleOrDefault(
                                                item => item.Id == organizationId);
                                        if (found != null)
                                        {
                                            found.HasEmptyLocationConditions = true;
                                        }
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        private void PublishOrganizationRemovedFromIntegrationEvent(OrganizationModel organization)
        {
            eventAggregator.GetEvent<OrganizationRemovedFromIntegrationEvent>().Publish(organization);
        }

        private void ClearOrganizationSelection()
        {
            // Walks the whole organization hierarchy, not only the top level, and unchecks every
            // node.
            organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                .ForEach(x => { x.IsSelected = false; });
        }

        /// <summary>
        /// Nothing is marked when no integration is selected. The recursive overload relies on this
        /// check, because it dereferences SelectedIntegration without testing it.
        /// </summary>
        private void SetSelectedUnits()
        {
            if (SelectedIntegration == null)
            {
                return;
            }

            SetSelectedUnits(organizations);
        }

        /// <summary>
        /// Recursively checks each child whose Id is among the selected integration's
        /// organizations. Top-level nodes are never checked themselves, only their descendants.
        /// Nodes are only ever set to selected, never cleared, so ClearOrganizationSelection has to
        /// run beforehand for a fresh state. Example: an integration holding unit 7 checks unit 7
        /// wherever it appears under any node.
        /// </summary>
        private void SetSelectedUnits(ObservableCollection<OrganizationGuiModel> organizations)
        {
            if (organizations == null)
            {
                return;
            }

            foreach (var departmentModel in organizations)
            {
                foreach (var unitModel in departmentModel.Organizations.Where(
                    child => SelectedIntegration.Organizations.Select(item => item.Id).Contains(child.Id)))
                {
                    unitModel.IsSelected = true;
                }

                SetSelectedUnits(departmentModel.Organizations);
            }
        }

        private void SetSelectedDepartments()
        {
            if (SelectedIntegration == null)
            {
                return;
            }

            SetSelectedDepartments(organizations);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Review this method later.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed by UX/F")]
        private void SetSelectedDepartments(ObservableCollection<OrganizationGuiModel> organizations)
        {
            if (organizations == null)
            {
                return;
            }

            foreach (var buildingModel in organizations)
            {
                // Departments are taken from the collection at the current level, not from
                // buildingModel's children. Their own level is handled when the recursion reaches
                // it.
                foreach (var departmentModel in organizations.Where(item => item.Kind == OrganizationKindModel.Department))
                {
                    if (departmentModel.Organizations.Any(item => item.IsSelected))
                    {
                        if (departmentModel.Organizations.Any(item => !item.IsSelected))
                        {
                            departmentModel.IsSelected = false;
                            departmentModel.IsIndeterminate = true;
                        }
                        else
                        {
                            departmentModel.IsSelected = true;
                            departmentModel.IsIndeterminate = false;
                        }
                    }
                    else if (departmentModel.Organizations.Any())
                    {
                        if (departmentModel.Organizations.All(item => item.IsSelected))
                        {
                            departmentModel.IsSelected = true;
                            departmentModel.IsIndeterminate = false;
                        }
                        else
                        {
                            departmentModel.IsSelected = false;
                            departmentModel.IsIndeterminate = false;
                        }
                    }
                    else
                    {
                        departmentModel.IsSelected = false;
                        departmentModel.IsIndeterminate = false;
                    }
                }

                SetSelectedDepartments(buildingModel.Organizations);
            }
        }

        private void CreateIntegrationOrganizationList()
        {
            // The list is cleared before the null check, so with no integration selected it stays
            // empty rather than showing the previous integration's organizations.
            integrationOrganizationCollection.Clear();

            if (SelectedIntegration == null)
            {
                return;
            }

            var querriedTree = CreateIntegrationOrganizationTree(SelectedIntegration.Organizations);
            // The converted tree is handed to SortIntegrationOrganizations, which fills
            // integrationOrganizationCollection again.
            SortIntegrationOrganizations(querriedTree.Select(OrganizationGuiConverter.Convert));
        }

        /// <summary>
        /// Passes each of the integration's organizations, with the full organization list and the
        /// full tree of organizations on screen, to GetLocationOrgs. All of these calls share the
        /// single madeTree list, which is returned as the result.
        /// </summary>
        private List<OrganizationModel> CreateIntegrationOrganizationTree(ObservableCollection<OrganizationModel> integrationOrganizations)
        {
            var madeTree = new List<OrganizationModel>();

            IEnumerable<OrganizationGuiModel> _activeOrgs = this.organizations;

            foreach (var integrationOrg in integrationOrganizations)
            {
                GetLocationOrgs(integrationOrg, madeTree, integrationOrganizations, _activeOrgs);
            }

            return madeTree;
        }
    }
}
