/*
 * Keeps an integration's driver settings in an edit, save and cancel cycle, reloads the
 * organization tree from the cache, refreshes event and location data when integration events are
 * added or deleted, and formats the event-mapping counter text. Server work goes through facade
 * calls that return tasks. Their continuations run on the synchronization context captured when
 * each chain is built, so properties bound to the view are changed on that thread. Driver editing
 * follows one order: EditDriverSettings clears dirty flags and turns editing on, setting changes
 * re-query the commands through UpdateDriverSettingsCommands, and SaveDriverSettings or
 * CancelDriverSettings turns editing off again.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.Presentation.DataCache;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using AutoMapper;
    using Microsoft.Practices.ServiceLocation;
    using Prism.Commands;
    using Prism.Mvvm;
    using Prism.Regions;

    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Updates the configured nurse call counter.
        /// </summary>
        /// <param name="updatedCounters">The nurse call counter models.</param>
        private void UpdateEventMappingCounter(
            IEnumerable<NurseCallUnmappedItemsCounterModel> updatedCounters)
        {
            // With no department there is no name to put in the text, so the previous counter
            // value is left as it is rather than cleared.
            if (this.Department == null)
            {
                return;
            }

            // Only the first counter of kind Event is used and other kinds are ignored; when none
            // is present the counter text becomes empty.
            var result = updatedCounters.FirstOrDefault(x => x.MapKind == MapKind.Event);
            if (result == null)
            {
                this.EventMappingCounter = string.Empty;
                return;
            }

            // Invariant culture keeps the digits unlocalized. For example, 3 mapped items out of
            // 10 for a department named Ward A gives "3/10 <resource text> Ward A".
            this.EventMappingCounter =
                $"{result.CountOfMappedItems.ToString(CultureInfo.InvariantCulture)}/{result.CountOfAllItems.ToString(CultureInfo.InvariantCulture)} " +
                $"{this.resourceManager.GetStringSafe("Integrations.Events.Mapping.Counter.Text")} {this.Department.Name}";
        }

        /// <summary>
        /// Called when an integration event is added.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void OnIntegrationEventAdded(NotificationData data)
        {
            // Events and procedures are refreshed first, whatever the selection; the location
            // reload below happens only when an integration organization is selected.
            this.RefreshEvents();
            this.RefreshCatchNetProcedures();
            if (this.SelectedIntegrationOrganization == null)
            {
                this.IsBusy = false;
                return;
            }

            // The first continuation reads task.Result, which throws inside that continuation if
            // the fetch failed. The second continuation runs whether or not the first completed
            // normally, so IsBusy is reset either way.
            AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(this.SelectedIntegration.Id, this.SelectedIntegrationOrganization.Id)
                .ContinueWith(
                    task => this.AddLocationsWithCondition(task.Result),
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(
                    completed => this.IsBusy = false,
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Called when an integration event is deleted.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void OnIntegrationEventDeleted(NotificationData data)
        {
            // Follows the same steps as OnIntegrationEventAdded: refresh, then reload locations
            // for the selected organization and clear IsBusy at the end.
            this.RefreshEvents();
            this.RefreshCatchNetProcedures();

            if (this.SelectedIntegrationOrganization == null)
            {
                this.IsBusy = false;
                return;
            }

            AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(this.selectedIntegration.Id, this.SelectedIntegrationOrganization.Id)
                .ContinueWith(
                    task => this.AddLocationsWithCondition(task.Result),
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(
                    completed => this.IsBusy = false,
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Updates the integration to latest template.
        /// </summary>
        private void UpdateIntegrationToLatestTemplate()
        {
            if (this.SelectedIntegration != null)
            {
                // The id is captured before the asynchronous call, so the reload after success
                // uses the integration that was updated even if the selection changes meanwhile.
                var integrationId = this.SelectedIntegration.Id;
                this.IsBusy = true;

                AlarmManagementFacade.Instance.UpdateIntegrationToLatestTemplate(integrationId)
                    .ContinueWith(
                        task =>
                            {
                                // Busy is cleared before any dialog is shown, on both the success
                                // path and the fault path.
                                this.IsBusy = false;
                                if (!task.IsFaulted)
                                {
                                    CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Template.Updated.Title", "Integrations.Template.Updated.Statement", ModalDialogIconType.Warning);

                                    // After a successful update the model is reloaded by the
                                    // captured id, so the view shows the integration as the server
                                    // now has it.
                                    this.RefreshIntegrationModel(integrationId);
                                }
                                else
                                {
                                    CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Template.Updated.Title", "Integrations.Template.Updated.Error", ModalDialogIconType.Error);
                                }
                            },
                        CancellationToken.None,
                        TaskContinuationOptions.None,
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Determines whether this instance can save driver settings.
        /// </summary>
        /// <returns><c>true</c> if this instance can save driver settings; otherwise, <c>false</c>.</returns>
        private bool CanSaveDriverSettings()
        {
            // Save is enabled only while editing and with at least one dirty setting. A null
            // integration or driver makes the comparison null == true, which is false.
            return this.SelectedIntegration?.Driver?.IsEditing == true &&
                   this.SelectedIntegration.Driver.Settings.Any(s => s.IsDirty);
        }

        /// <summary>
        /// Edits the driver settings.
        /// </summary>
        private void EditDriverSettings()
        {
            if (this.SelectedIntegration?.Driver != null)
            {
                // Dirty flags are reset on entering edit mode, so Save stays disabled until the
                // user changes a setting.
                this.SelectedIntegration.Driver.Settings.ForEach(s => s.IsDirty = false);
                this.SelectedIntegration.Driver.IsEditing = true;
                // Editing has just been turned on, so Save, Cancel and Edit must re-query whether
                // they can execute.
                this.UpdateDriverSettingsCommands();
            }
        }

        /// <summary>
        /// Determines whether this instance can edit driver settings.
        /// </summary>
        /// <returns><c>true</c> if this instance can edit driver settings; otherwise, <c>false</c>.</returns>
        private bool CanEditDriverSettings()
        {
            // A null integration or driver yields null == false, which is false, so Edit is
            // disabled until a driver is present.
            return this.SelectedIntegration?.Driver?.IsEditing == false;
        }

        /// <summary>
        /// Saves the driver settings.
        /// </summary>
        private void SaveDriverSettings()
        {
            if (this.SelectedIntegration != null)
            {
                this.IsBusy = true;

                // fill empty attribute settings with their default values then save
                foreach (var setting in this.SelectedIntegration.Driver.Settings)
                {
                    // Only Attribute-kind settings with a null or empty value take their default
                    // before saving; settings of other kinds are sent with their empty values.
                    if (string.IsNullOrEmpty(setting.Value) && setting.Kind == SettingKindModel.Attribute)
                    {
                        setting.Value = setting.DefaultValue;
                    }
                }

                // The fault callback tries the event-manager fault handler first. Because of the
                // short-circuit ||, the unknown-exception handler runs only when the first one
                // returns false.
                AlarmManagementFacade.Instance.UpdateDriverSettings(this.SelectedIntegration.Driver, exception => ServiceFaultHelper.HandleEventManagerFault("SaveSettingsServiceFault", exception, this.ServiceFaultInfoHandler, this.resourceManager) || ServiceFaultHelper.HandleUnknownException("UnknownException", exception, this.ServiceFaultInfoHandler, this.resourceManager))
                    .ContinueWith(
                        task =>
                        {
                            this.IsBusy = false;

                            // A faulted or canceled save returns here with editing still on and
                            // the dirty flags kept, so the user can retry or cancel.
                            if (task.Status != TaskStatus.RanToCompletion)
                            {
                                return;
                            }

                            if (!task.IsFaulted)
                            {
                                // Clears both fault keys that the fault callback above can
                                // register, so a successful save removes earlier error messages.
                                this.ServiceFaultInfoHandler.RemoveFault("SaveSettingsServiceFault");
                                this.ServiceFaultInfoHandler.RemoveFault("UnknownException");
                                // The timestamp is taken from the saved result; then the dirty
                                // flags and edit mode are reset and the commands re-queried.
                                this.SelectedIntegration.Driver.Timestamp = task.Result.Timestamp;
                                this.SelectedIntegration.Driver.Settings.ForEach(s => s.IsDirty = false);
                                this.SelectedIntegration.Driver.IsEditing = false;
                                this.UpdateDriverSettingsCommands();
                            }
                        },
                        CancellationToken.None,
                        TaskContinuationOptions.None,
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Updates the driver settings commands.
        /// </summary>
        private void UpdateDriverSettingsCommands()
        {
            // Each command re-evaluates its can-execute method (CanSaveDriverSettings,
            // CanCancelDriverSettings, CanEditDriverSettings), so the call order here does not
            // matter.
            this.SaveDriverSettingsCommand.RaiseCanExecuteChanged();
            this.CancelDriverSettingsCommand.RaiseCanExecuteChanged();
            this.EditDriverSettingsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Determines whether this instance can cancel driver settings.
        /// </summary>
        /// <returns><c>true</c> if this instance can cancel driver settings; otherwise, <c>false</c>.</returns>
        private bool CanCancelDriverSettings()
        {
            // Cancel is available whenever editing is on, even with no dirty settings, unlike
            // Save.
            return this.SelectedIntegration?.Driver?.IsEditing == true;
        }

        /// <summary>
        /// Cancels the driver settings.
        /// </summary>
        private void CancelDriverSettings()
        {
            if (this.SelectedIntegration != null)
            {
                // Cancel discards local edits by fetching the integration from the server again
                // instead of restoring a local copy. A faulted fetch leaves edit mode on.
                AlarmManagementFacade.Instance.GetIntegration(this.SelectedIntegration.Id)
                    .ContinueWith(
                        task =>
                            {
                                if (!task.IsFaulted)
                                {
                                    // The server's settings replace the local list. The new
                                    // setting objects carry no handlers yet, so the lambda
                                    // attached below re-queries the commands on each change. These
                                    // lambdas are separate from OnSettingPropertyChanged and are
                                    // not removed by DetachSettingChangedHandler.
                                    this.SelectedIntegration.Driver.Settings = task.Result.Driver.Settings;
                                    this.SelectedIntegration.Driver.Settings.ForEach(s => s.IsDirty = false);
                                    this.SelectedIntegration.Driver.Timestamp = task.Result.Driver.Timestamp;
                                    this.SelectedIntegration.Driver.Settings.ForEach(
                                        s => s.PropertyChanged +=
                                                 (sender, args) =>
                                                     {
                                                         this.UpdateDriverSettingsCommands();
                                                     });
                                    this.SelectedIntegration.Driver.IsEditing = false;
                                    this.UpdateDriverSettingsCommands();
                                    // With the edits discarded, any save or unknown-exception
                                    // faults still shown are cleared.
                                    this.ServiceFaultInfoHandler.RemoveFault("UnknownException");
                                    this.ServiceFaultInfoHandler.RemoveFault("SaveSettingsServiceFault");
                                }
                            },
                        CancellationToken.None,
                        TaskContinuationOptions.None,
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Organizations the refresh.
        /// </summary>
        private void OrganizationsRefresh(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
        {
            // Cache refresh notifications are ignored while no site is selected.
            if (this.selectedSite == null)
            {
                return;
            }

            // The returned task is not awaited, so this handler returns before the reload
            // completes.
            this.RefreshOrganizations();
        }

        /// <summary>
        /// Refreshes the organizations.
        /// </summary>
        private async Task RefreshOrganizations()
        {
            this.IsBusy = true;
            this.IsEditingOrganizations = false;
            // The handler is unsubscribed for the length of the reload, so a cache refresh raised
            // meanwhile does not start a second reload. It is subscribed again in the final
            // continuation.
            CacheFacade.Instance.Organizations.Refreshed -= this.OrganizationsRefresh;
            // Ids of expanded nodes are collected across the whole hierarchy before the collection
            // is cleared, so expansion can be restored on the new nodes.
            var expanded = this.organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                                  .Where(item => item.IsExpanded).Select(item => item.Id).ToList();
            this.ClearOrganizationSelection();
            this.organizations.Clear();
            await CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith(
                    task =>
                        {
                            // Cached root nodes are mapped to OrganizationModel; this mapped list
                            // also feeds the projection onto integration organizations further
                            // down.
                            var orgCasted = Mapper.Map<IEnumerable<OrganizationModel>>(task.Result);

                            // Natural sorting orders names with numbers by value, so "Org 2" comes
                            // before "Org 10".
                            this.organizations.AddRange(orgCasted.Select(OrganizationGuiConverter.Convert).OrderBy(org => org.Name, new NaturalSortComparer()));

                            // With nothing expanded before, as on a first load, the root-level
                            // nodes of Kind 0 that have no parent or a parent with id 0 are
                            // expanded. Otherwise each node is expanded exactly when its id was
                            // expanded before.
                            if (!expanded.Any())
                            {
                                this.organizations.Where(org => org.Kind == 0 && (org.Parent == null || org.Parent?.Id == 0))
                                    .ForEach(org => org.IsExpanded = true);
                            }
                            else
                            {
                                this.organizations.SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                    .ForEach(org => org.IsExpanded = expanded.Contains(org.Id));
                            }

                            // Selections and department maps are reapplied because the
                            // organization nodes were recreated.
                            this.SetSelectedUnits();
                            this.SetSelectedDepartments();
                            this.RefreshListOfDeptMaps(this.mapOwner);

                            // Existing integration organization nodes are updated in place from
                            // the fresh data with the same id. SingleOrDefault throws if an id
                            // occurs twice in the flattened hierarchy, and passes null when there
                            // is no match.
                            this.integrationOrganizationCollection.SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                                .ForEach(
                                    x => OrganizationGuiConverter.Project(
                                        orgCasted.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).SingleOrDefault(org => org.Id == x.Id),
                                        x));

                            // Re-sorted after projection, since projected names may change the
                            // order.
                            this.SortIntegrationOrganizations(this.integrationOrganizationCollection);
                        },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(
                    completed =>
                        {
                            // Runs after the first continuation however it ended, so IsBusy is
                            // cleared and the cache subscription restored even when the mapping
                            // step throws.
                            this.IsBusy = false;
                            CacheFacade.Instance.Organizations.Refreshed += this.OrganizationsRefresh;
                        },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Gets the event levels.
        /// </summary>
        private void GetEventLevels()
        {
            // With no assignment area selected, EventLevels keeps its current value.
            if (this.SelectedIntegrationAssignmentArea == null)
            {
                return;
            }

            UserAssignmentFacade.Instance.GetEventLevelsByAssignmentArea(this.SelectedIntegrationAssignmentArea.Id)
                .ContinueWith(
                    task1 =>
                        {
                            if (!task1.IsFaulted)
                            {
                                // A new collection replaces the old one; on a fault the previous
                                // levels stay.
                                this.EventLevels = new ObservableCollection<EventLevelModel>(task1.Result.ToList());
                            }
                        },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Called when an assignment role is updated.
        /// </summary>
        /// <param name="data">The data.</param>
        private void OnAssignmentRoleUpdated(NotificationData data)
        {
            var notification = AssignmentRoleNotification.Parse(data);

            // Only notifications for the selected assignment area refresh the procedures.
            if (notification.AssignmentAreaId == this.selectedIntegrationAssignmentArea?.Id)
            {
                this.RefreshCatchNetProcedures();
            }
        }

        /// <summary>
        /// Determines whether this instance can integration add plugins.
        /// </summary>
        /// <returns>Returns <c>true</c> if this instance can add plugins; otherwise <c>false</c></returns>
        private bool VerifyIntegrationPluginsCanAdd()
        {
            // They can add only if all items in required plugins inside the manifest start with '*'
            if (!this.IntegrationAddPluginsCanAdd)
            {
                // When the flag is false, adding is still allowed if the template lists required
                // plugins and every entry starts with '*'. An empty list passes, because All is
                // true on an empty sequence.
                if (!this.IntegrationAddPluginsCanAdd && this.Integration.Template.RequiredPlugins != null)
                {
                    return this.Integration.Template.RequiredPlugins.All(x => x.StartsWith("*"));
                }

                // A null required-plugins list with the flag off means plugins cannot be added.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Detaches the property changed handler from a setting.
        /// </summary>
        /// <param name="s">The setting.</param>
        private void DetachSettingChangedHandler(SettingModel s)
        {
            // Removes the same method group that AttachSettingChangedHandler adds, so each detach
            // undoes one matching attach.
            s.PropertyChanged -= this.OnSettingPropertyChanged;
        }

        /// <summary>
        /// Attaches the property changed handler to a setting.
        /// </summary>
        /// <param name="s">The setting.</param>
        private void AttachSettingChangedHandler(SettingModel s)
        {
            // Attaching twice to one setting adds the handler twice and re-queries the commands
            // twice per change, so attach and detach should be paired.
            s.PropertyChanged += this.OnSettingPropertyChanged;
        }

        /// <summary>
        /// Called when a setting property changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnSettingPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Any property change on a setting, such as a value or dirty flag, re-queries the
            // driver settings commands.
            this.UpdateDriverSettingsCommands();
        }
    }
}
