/*
 * This partial view model handles the assignment-area and catch-net side of the integrations
 * screen, and the switching between integrations. It loads the selected site's assignment areas
 * once into a local list. Server notifications (area added or deleted, catch-net changes applied,
 * workshift activated) keep that list current. From the list it derives per-integration and
 * per-organization flags that say a catch net needs activation. Facade tasks finish off the UI
 * thread, so their results reach bound state through Dispatcher.BeginInvoke. When the current
 * integration changes, it asks before discarding unsaved work, then reloads organizations, events
 * and the accordion tab for the new selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using GalaSoft.MvvmLight.Messaging;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Mef.Wpf;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Navigation;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation.ServiceFaults;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
    {
        public void EhrMappingBusyChanged(bool busyState)
        {
            BusyWaiter.SetBusyState("EhrMapping", busyState);
        }

        public void OnCurrentIntegrationOrganizationChanged(object newValue)
        {
            // The `as` cast leaves the selection null when the new value is null or not an
            // OrganizationGuiModel, and the refresh still runs.
            SelectedIntegrationOrganization = newValue as OrganizationGuiModel;
            // The counter is reset before the refresh, so it starts from zero for the newly
            // selected organization.
            NbrOfConditionsWithoutEventValue = 0;
            RefreshLocationConditionsAndCatchNets();
        }

        public bool IntegrationAddPluginsCanAdd
        {
            get
            {
                // When the instances content control is not shown there are no add plugins to ask,
                // so adding is allowed.
                if (!DisplayInstancesContentControl)
                {
                    return true;
                }
                // Only views that are ContentControls whose DataContext implements
                // IUniteAdminIntegrationAddPlugin are checked; All returns true when there are
                // none, so an empty region also allows adding.
                return RegionManager.Regions["IntegrationInstancesRegion"].Views.Cast<object>().Where(v => v is ContentControl).Select(v => ((ContentControl)v).DataContext).Where(d => d is IUniteAdminIntegrationAddPlugin).Select(d => d as IUniteAdminIntegrationAddPlugin).ToList().Select(p => p).ToList().All(p => p.CanAdd);
            }
        }

        private void SetIntegrationDeviceName(IntegrationUiModel integration)
        {
            // Templates that use the event manager take the name from the extension data;
            // otherwise the module name is used, and with no module the existing DeviceName is
            // left unchanged.
            if (integration.Template.UsesEventManager)
            {
                integration.DeviceName = GetInstanceName(integration.ExtensionData);
            }
            else if (integration.Module != null)
            {
                integration.DeviceName = integration.Module.Name;
            }
        }

        private void InstanceSelected(bool isSelected)
        {
            // A change in instance selection only affects whether a new integration can be added,
            // so that command is re-evaluated.
            AddIntegrationCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Collects Unit nodes whose IsSelected differs from add: add = true returns unselected
        /// units, add = false returns selected ones.
        /// </summary>
        private static IList<OrganizationGuiModel> GetUnits(OrganizationGuiModel organization, bool add)
        {
            List<OrganizationGuiModel> units = new List<OrganizationGuiModel>();
            GetUnits(organization, units, add);
            return units;
        }

        private static void GetUnits(OrganizationGuiModel organization, ICollection<OrganizationGuiModel> list, bool add)
        {
            // A null organization contributes nothing, so a null root yields an empty list.
            if (organization == null)
            {
                return;
            }

            // A matching unit is added and its subtree is not searched; any other node, including
            // a unit that does not match, is searched through its children.
            if (organization.Kind == OrganizationKindModel.Unit && organization.IsSelected != add)
            {
                list.Add(organization);
            }
            else
            {
                foreach (OrganizationGuiModel childOrganization in organization.Organizations)
                {
                    GetUnits(childOrganization, list, add);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that moves each child of root from list into sortedList in natural name
        /// order, so "Room 2" sorts before "Room 10". It gives each child a Level one deeper than
        /// its parent and places its subtree right after it, so sortedList ends in pre-order. Nodes
        /// whose parent is never reached stay in list.
        /// </summary>
        private static void BuildTree(LocationWithConditionModel root, ICollection<LocationWithConditionModel> list, ICollection<LocationWithConditionModel> sortedList)
        {
            // The children are copied with ToList before the loop, because the loop body removes
            // items from list.
            foreach (LocationWithConditionModel child in list
                .Where(l => l.ParentId == root.Id)
                .OrderBy(o => o.Name,
                    new NaturalSortComparer())
                    .ToList())
            {
                child.Level = root.Level + 1;
                sortedList.Add(child);
                list.Remove(child);
                BuildTree(child, list, sortedList);
            }
        }

        private void GetAssignmentAreasIfNecessary()
        {
            // A non-empty list counts as already loaded, so the server is only asked when the list
            // is empty, including when an earlier request returned no areas.
            if (assignmentAreas.Any())
            {
                return;
            }

            // A faulted request is ignored and the list stays empty, so the next call tries again.
            UserAssignmentFacade.Instance.GetAssignmentAreasBySite(selectedSite.Id, false).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Clearing before AddRange keeps the list free of duplicates if areas were
                        // added while the request was running.
                        assignmentAreas.Clear();
                        assignmentAreas.AddRange(task.Result);

                        AssignmentAreaStatusToIntegrations();
                    });
                }
            });
        }

        private void AssignmentAreaStatusToIntegrations()
        {
            Dispatcher.BeginInvoke(() =>
            {
                // Both queries are deferred, so they are evaluated again for each item inside the
                // ForEach calls below.
                IEnumerable<int> unavailableIntegrationIds = assignmentAreas.SelectMany(aa => aa.UnavailableIntegrationIdList).Distinct();
                IEnumerable<int> organizationsIdsWithCatchNetChanges = assignmentAreas.Where(item => item.IsCatchNetChanged).Select(item => item.Organization.Id).Distinct();

                // An integration is flagged when any of its organizations has a changed catch net,
                // or when any area lists the integration as unavailable. Example: with changed
                // organizations {5}, an integration owning {2, 5} is flagged.
                integrationCollection.ForEach(item => item.HasCatchNetThatNeedsActivation = item.Organizations.Select(o => o.Id).Intersect(organizationsIdsWithCatchNetChanges).Any() || unavailableIntegrationIds.Contains(item.Id));

                if (SelectedIntegration != null)
                {
                    // For the selected integration's organizations, a flag is also raised when
                    // that organization's area lists this integration as unavailable.
                    IEnumerable<int> unavailableOrganizationIds = assignmentAreas.Where(aa => aa.UnavailableIntegrationIdList.Contains(SelectedIntegration.Id)).Select(aa => aa.Organization.Id);
                    integrationOrganizationCollection.ForEach(item => item.HasCatchNetThatNeedsActivation = organizationsIdsWithCatchNetChanges.Contains(item.Id) || unavailableOrganizationIds.Contains(item.Id));
                }
            });
        }

        /// <summary>
        /// Will search the local collection of assignment areas for one with Id belonging to result.
        /// If not found, will add to the local collection
        /// If found, will project data into it.
        /// Will always select the assignment area from the local collection
        /// </summary>
        /// <param name="result">Assignment area that may not be present in local collection</param>
        /// <returns>Corresponding assignment area from local collection</returns>
        private AssignmentAreaModel SelectFromAndUpdateInAssignmentAreaList(AssignmentAreaModel result)
        {
            if (result == null)
            {
                return null;
            }

            AssignmentAreaModel local = assignmentAreas.FirstOrDefault(item => item.Id == result.Id);
            if (local == null)
            {
                // An unknown area is added as is and becomes the local instance that is returned.
                assignmentAreas.Add(result);
                local = result;
            }
            else
            {
                // Data is copied into the existing instance instead of replacing it, so other
                // holders of that object see the update.
                Ascom.Unite.Presentation.Facades.Converters.AssignmentAreaConverter.Project(result, local);
            }

            return local;
        }

        private void RaiseCatchNetPropertiesChanged()
        {
            // Notifies every catch-net binding, re-evaluates the apply command and recomputes the
            // flags on integrations and organizations, which queues one more dispatcher call.
            Dispatcher.BeginInvoke(() =>
            {
                OnPropertyChanged(() => CatchNetUnitFeedbackText);
                OnPropertyChanged(() => CatchNetUnitFeedbackType);
                OnPropertyChanged(() => CatchNetChangedFeedbackText);
                OnPropertyChanged(() => CatchNetChangedFeedbackType);
                OnPropertyChanged(() => NeedsCatchNetActivation);
                OnPropertyChanged(() => IsPartiallyActivated);
                ApplyCatchNetChangesCommand.RaiseCanExecuteChanged();
                AssignmentAreaStatusToIntegrations();
            });
        }

        private void ApplyCatchNetChanges()
        {
            // Nothing is sent when no area is selected or no activation is pending.
            if (SelectedIntegrationAssignmentArea == null || !NeedsCatchNetActivation)
            {
                return;
            }

            IsBusy = true;

            // The current state is saved so it can be restored if the server call faults.
            bool isCatchNetChanged = SelectedIntegrationAssignmentArea.IsCatchNetChanged;
            string unavailableIntegrationIds = SelectedIntegrationAssignmentArea.UnavailableIntegrationIds;

            // The flags are cleared before the call, so the UI shows the area as activated while
            // the request runs.
            SelectedIntegrationAssignmentArea.IsCatchNetChanged = false;
            SelectedIntegrationAssignmentArea.UnavailableIntegrationIds = null;

            UserAssignmentFacade.Instance.ApplyCatchNetChanges(SelectedIntegrationAssignmentArea.Id).ContinueWith((task) =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    // Only a faulted task restores the saved flags. IsBusy is cleared and the
                    // properties are raised whatever the outcome.
                    if (task.IsFaulted)
                    {
                        SelectedIntegrationAssignmentArea.IsCatchNetChanged = isCatchNetChanged;
                        SelectedIntegrationAssignmentArea.UnavailableIntegrationIds = unavailableIntegrationIds;
                    }
                    IsBusy = false;
                    RaiseCatchNetPropertiesChanged();
                });
            });
        }

        private void OnAssignmentAreaAdded(NotificationData data)
        {
            // The notification carries only the area id, so the full area is fetched before it is
            // added to the list.
            AssignmentAreaNotification notification = AssignmentAreaNotification.Parse(data);

            UserAssignmentFacade.Instance.GetAssignmentArea(notification.AssignmentAreaId).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            assignmentAreas.Add(task.Result);
                            // Catch-net procedures are reloaded only when the new area belongs to
                            // the selected organization; with no selection the `?.` yields null
                            // and nothing is reloaded.
                            if (task.Result.Organization.Id == SelectedIntegrationOrganization?.Id)
                            {
                                RefreshCatchNetProcedures();
                            }
                        });
                    }
                });
        }

        private void IntegrationPluginDirtyChanged(IUniteAdminPlugin plugin)
        {
            // The view with keyboard focus or the mouse over it counts as active. Every view in
            // the region is cast to ContentControl.
            object activeView = regionManager.Regions["IntegrationItemsRegion"].ActiveViews.FirstOrDefault(v => ((ContentControl)v).IsKeyboardFocusWithin || ((ContentControl)v).IsMouseOver);

            // CurrentPlugin changes only when the dirty change comes from the plugin behind that
            // active view.
            if (activeView != null && plugin == ((ContentControl)activeView).DataContext)
            {
                CurrentPlugin = (IUniteAdminIntegrationItemPlugin)plugin;
            }
        }

        private void OnAssignmentAreaDeleted(NotificationData data)
        {
            AssignmentAreaNotification notification = AssignmentAreaNotification.Parse(data);
            // Removes by id, so an unknown id leaves the list unchanged.
            assignmentAreas.RemoveAll(item => item.Id == notification.AssignmentAreaId);
            if (SelectedIntegrationAssignmentArea != null && notification.AssignmentAreaId == SelectedIntegrationAssignmentArea.Id)
            {
                SelectedIntegrationAssignmentArea = null;
            }

            RaiseCatchNetPropertiesChanged();
        }

        private void OnCatchNetChangesApplied(NotificationData data)
        {
            // Only the selected area's state is tracked here, so notifications for other areas are
            // ignored.
            if (SelectedIntegrationAssignmentArea == null)
            {
                return;
            }

            AssignmentAreaNotification notification = AssignmentAreaNotification.Parse(data);
            if (notification.AssignmentAreaId == SelectedIntegrationAssignmentArea.Id)
            {
                // The ids are stored as a comma-separated string; for example [3, 7] becomes
                // "3,7".
                SelectedIntegrationAssignmentArea.UnavailableIntegrationIds = string.Join(",", notification.UnavailableIntegrationIds);
                SelectedIntegrationAssignmentArea.IsCatchNetChanged = false;
                RaiseCatchNetPropertiesChanged();

                CheckForPartiallyActivatedCatchNet(notification.IsPartiallyActivated, notification.UnavailableIntegrationIds);
            }
        }

        private void CheckForPartiallyActivatedCatchNet(bool partiallyActivated, ICollection<int> unavailableIntegrationIds)
        {
            // A fully activated catch net needs no dialog.
            if (!partiallyActivated)
            {
                return;
            }

            // The last delegate sets HasInvalidState on the selected integration;
            // SetSelectedIntegration clears it again on the next selection.
            Dispatcher.BeginInvoke(() => CommonDialogHelpers.ShowInformationDialog(
                () => "Activation error",
                () => "The catch net could not be properly activated due to connection problems. Please try again or contact your system administrator.",
                ModalDialogIconType.Warning,
                () => SelectedIntegration.HasInvalidState = true)); 
        }

        private void OnWorkshiftActivated(NotificationData data)
        {
            // The notification is ignored unless the selected area is waiting for activation.
            if (SelectedIntegrationAssignmentArea == null || !SelectedIntegrationAssignmentArea.NeedsCatchNetActivation)
            {
                return;
            }

            WorkShiftNotification notification = WorkShiftNotification.Parse(data);
            if (notification.AssignmentAreaId == SelectedIntegrationAssignmentArea.Id)
            {
                SelectedIntegrationAssignmentArea.UnavailableIntegrationIds = string.Join(",", notification.UnavailableIntegrationIds);
                SelectedIntegrationAssignmentArea.IsCatchNetChanged = false;
                RaiseCatchNetPropertiesChanged();

                CheckForPartiallyActivatedCatchNet(notification.IsPartiallyActivated, notification.UnavailableIntegrationIds);
            }
        }

        private void IntegrationsViewCurrentChanged(object sender, EventArgs e)
        {
            IntegrationModel integrationModel = integrations.View.CurrentItem as IntegrationModel;
            if (integrationModel != null)
            {
                // The continuation runs on the synchronization context that is current when this
                // handler runs, so CurrentLicense is set on the UI thread when it is called from
                // there.
                LicensingFacade.Instance.GetLocationsConditionLicenseInfo(integrationModel.Id).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        CurrentLicense = task.Result;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            // When the selected integration has left the collection, the switch happens without
            // any unsaved-change prompt. The returned task is not awaited.
            if (SelectedIntegration != null && !integrationCollection.Select(item => item.Id).Contains(SelectedIntegration.Id))
            {
                SetSelectedIntegration();
                return;
            }

            // The prompts are checked in order (location-condition edits, then a dirty plugin,
            // then organizations with empty conditions), and only the first that applies is shown.
            if (integrationModel != SelectedIntegration && IsEditingLocationConditions)
            {
                RaiseSelectIntegrationRequest(SelectIntegrationNotSavedStatement, "Are you sure you want to change integration?", 4);
            }
            else if (integrationModel != SelectedIntegration && CurrentPlugin != null && CurrentPlugin.IsDirty)
            {
                // The current accordion index is saved before the prompt, which is then told to
                // return to that same index.
                PreviousAccordionIndex = SelectedAccordionIndex;
                RaiseSelectIntegrationRequest(
                    CurrentPlugin.Label + " " + resourceManager.GetStringSafe("Plugin.NotSaved.Statement"),
                    resourceManager.GetStringSafe("Plugin.NotSaved.Question"),
                    SelectedAccordionIndex);
            }
            else if (integrationModel != SelectedIntegration && SelectedIntegration != null &&
                     OrganizationsWithEmptyLocationConditions)
            {
                RaiseSelectIntegrationRequest("There are still enabled locations without condition.",
                    "Are you sure you want to change integration?", 4);
            }
            else
            {
                if (integrationModel != SelectedIntegration)
                {
                    SetSelectedIntegration();
                }
            }
        }

        /// <summary>
        /// Fetch locations tree for selected integration and select the current organization (or first, if not exists)
        /// </summary>
        private async Task SetSelectedIntegration()
        {
            // The busy handle is disposed only when the whole method finishes, including after the
            // awaited validation.
            using (eventAggregator.CreateBusyHandle())
            {
                // Every organization at every level is enabled again, so state left by the
                // previous integration is cleared.
                organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).ForEach(x =>
                {
                    x.IsEnabled = true;
                    x.Organizations.ForEach(c =>
                    {
                        c.IsEnabled = true;
                    });
                });
                SelectedIntegration = integrations.View.CurrentItem as IntegrationUiModel;
                // Invalid-state flags from a partial activation are cleared for all integrations
                // when the selection changes.
                foreach (IntegrationUiModel item in integrationCollection.Where(item => item.HasInvalidState == true))
                {
                    item.HasInvalidState = false;
                }
                CreateIntegrationOrganizationList();
                // Validation is awaited, so navigation URIs and event kinds are set only after it
                // completes.
                await ValidateIntegration();
                SetNavigateUris();
                EventKinds.Clear();
                EventKinds.AddRange(GetEventKinds(SelectedIntegration).OrderBy(x => x.Name));
                IsEditingLocationConditions = false;
                AddOrganizationToIntegrationCommand.RaiseCanExecuteChanged();
                RemoveOrganizationFromIntegrationCommand.RaiseCanExecuteChanged();
                ClearOrganizationSelection();

                SetSelectedUnits();
                SetSelectedDepartments();
                RefreshEvents();
                eventCatchNetProcedureCollection.ClearWithNotification();
                DetectIntegration();

                // The EHR integration opens its data-mapping tab. Otherwise the Telligence
                // telecare organization tab is opened when the default accordion is hidden, and
                // the organizations tab is opened when it is shown.
                if (SelectedIntegrationName == "EHR")
                {
                    SelectedAccordionIndex = EHRDataMappingAccordionIndex;
                }
                else if (!ShowDefaultAccordion)
                {
                    SelectedAccordionIndex = TelligenceTelecareOrganizationAccordionIndex;
                }
                else
                {
                    SelectedAccordionIndex = OrganizationsAccordionIndex;
                }
            }
        }
    }
}
