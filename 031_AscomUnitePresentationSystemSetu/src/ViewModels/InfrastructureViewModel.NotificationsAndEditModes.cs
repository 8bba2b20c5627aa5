using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using ModuleConverter = Ascom.Unite.Presentation.SystemSetup.Converters.ModuleConverter;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// The view model for the infrastructure summary.
    /// </summary>
    public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Handles the notification signal received when a category (scheduling category) was added, removed, updated or synchronized.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void CategoryNotificationSignalReceived(NotificationData data)
        {
            // Notifications caused by this session's own actions are skipped, because this client
            // has already applied those changes itself.
            string currentNotificationOriginatorId = ClaimsIdentitySessionManager.Current.OriginatorId;
            if (data.OriginatorId == currentNotificationOriginatorId)
            {
                return; // only handle notifications from another operator
            }

            CategoryNotification notification = CategoryNotification.Parse(data);
            // Categories are reloaded only when the notification is for the selected site and a
            // module is selected; otherwise there is no visible category list to refresh.
            if (this.selectedSite == null || this.selectedSite.Id != notification.SiteId || this.SelectedModule == null)
            {
                return;
            }

            // load categories
            this.CategoriesGet();
        }

        /// <summary>
        /// Handles the notification signal received when a module was added, removed or updated.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleNotification notification = ModuleNotification.Parse(data);
                // Parsing and the originator check run on the dispatcher, unlike the category
                // handler, which checks before parsing.
                if (notification.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    return; // only handle notifications from another operator
                }

                // Only unknown modules are fetched here; changes to known modules go through the
                // module updated notification.
                ModuleUiModel module = modules.SingleOrDefault(item => item.Id == notification.ModuleId);
                if (module != null)
                {
                    return;
                }

                Task<ModuleModel> modelTask = SystemSetupFacade.Instance.GetModule(notification.ModuleId, this.selectedSite);
                modelTask.ContinueWith((task) =>
                {
                    // IsFaulted is checked before Result because reading Result on a faulted task
                    // throws. A null result means there is nothing to add.
                    if (task.IsFaulted || task.Result == null)
                    {
                        return;
                    }

                    // just to be safe in rare occasions where the module could be added twice
                    if (modules.Any(m => m.Id == task.Result.Id))
                    {
                        return;
                    }

                    ModuleUiModel uiModel = ModuleConverter.ConvertUi(task.Result);
                    modules.Add(uiModel);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Handles the notification signal received when a known module was updated.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleUpdatedNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleNotification notification = ModuleNotification.Parse(data);
                ModuleUiModel module = modules.SingleOrDefault(item => item.Id == notification.ModuleId);
                if (module == null)
                {
                    return;
                }

                SystemSetupFacade.Instance.GetModule(notification.ModuleId, this.selectedSite).ContinueWith(
                    (task) =>
                    {
                        // This continuation has no scheduler, so it may run off the UI thread; the
                        // dispatcher brings the projection and change notifications back onto it.
                        Dispatcher.BeginInvoke(() =>
                        {
                            // On a fault the module keeps its current values, but the refresh
                            // button and command state are still re-evaluated below.
                            if (!task.IsFaulted && task.Result != null)
                            {
                                // The UI model is updated in place, so existing bindings and the
                                // instance held as SelectedModule stay valid.
                                ModuleConverter.Project(task.Result, module);
                            }

                            OnPropertyChanged(() => this.ShowRefreshButton);
                            RefreshSingleCommand.RaiseCanExecuteChanged();
                        });
                    });
            });
        }

        /// <summary>
        /// Handles the notification signal received when a module was synchronized.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleSynchronizationNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleSyncNotification notification = ModuleSyncNotification.Parse(data);
                ModuleUiModel module = modules.FirstOrDefault(item => item.Id == notification.ModuleId);
                if (module == null)
                {
                    return;
                }

                // load the module synchronization based on its id, and check which tab it belongs to
                SystemSetupFacade.Instance.GetModuleSynchronization(notification.ModuleSynchronizationIds.First(), this.selectedSite)
                    .ContinueWith(task =>
                    {
                        // The counts are set before the synchronization is assigned to the module.
                        SetModuleSynchronizationCounts(task.Result.CurrentCount, task.Result.TotalCount, task.Result.ModuleId);

                        module.ModuleSynchronization = task.Result;
                        // A new instance is assigned above, so the change event is raised again to
                        // let the latest entities tab bind to it.
                        if (this.SelectedModule != null && this.SelectedModule.Id == module.Id)
                        {
                            // raise the selected module changed event to make the synchronization visible in the latest entities tab
                            RaiseSelectedModuleChanged();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Handles the notification signal received when the module synchronization progress changes.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleSynchronizationProgressNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleSyncNotification notification = ModuleSyncNotification.Parse(data);

                // get the module instance from the known modules
                ModuleUiModel module = modules.FirstOrDefault(item => item.Id == notification.ModuleId);
                if (module == null)
                {
                    return; // ignore as it is not known
                }

                // load the module synchronization based on its id, and check which tab it belongs to
                SystemSetupFacade.Instance.GetModuleSynchronization(notification.ModuleSynchronizationIds.First(), this.selectedSite)
                    .ContinueWith(task =>
                    {
                        // If no synchronization is known yet, the fetched one is adopted first, so
                        // the Id check below passes and the counts are updated from it. Once one
                        // is known, progress for any other synchronization id is ignored.
                        if (module.ModuleSynchronization == null)
                        {
                            module.ModuleSynchronization = task.Result;
                        }

                        // only update the module synchronization that is currently known
                        if (module.ModuleSynchronization == null || module.ModuleSynchronization.Id != task.Result.Id)
                        {
                            return;
                        }

                        SetModuleSynchronizationCounts(task.Result.CurrentCount, task.Result.TotalCount, task.Result.ModuleId);
                        ModuleSynchronizationConverter.Project(task.Result, module.ModuleSynchronization);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Handles the notification signal received when a module synchronization is completed.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleSynchronizationCompletedNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleSyncNotification notification = ModuleSyncNotification.Parse(data);

                // get the module instance from the known modules
                ModuleUiModel module = modules.FirstOrDefault(item => item.Id == notification.ModuleId);
                if (module == null)
                {
                    return; // ignore as it is not known
                }

                // load the module synchronization based on its id, and check which tab it belongs to
                SystemSetupFacade.Instance.GetModuleSynchronization(notification.ModuleSynchronizationIds.First(), this.selectedSite)
                    .ContinueWith(task =>
                    {
                        // once the module synchronization has completed, then make sure the properties are up to date with the new state
                        if (module.ModuleSynchronization != null && module.ModuleSynchronization.Id == task.Result.Id)
                        {
                            ModuleSynchronizationConverter.Project(task.Result, module.ModuleSynchronization);
                        }

                        // now add the synchronization to the proper completed collection
                        this.AddMissingCompletedModuleSynchronizations(new[] { task.Result.Kind }, module);

                        if (this.SelectedModule != null && this.SelectedModule.Id == module.Id)
                        {
                            // raise the selected module changed event to make the synchronization ended visible in the latest entities tab
                            RaiseSelectedModuleChanged();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Handles the notification signal received when all completed module synchronizations were cleared.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleSynchronizationCompletedAllNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleSyncNotification notification = ModuleSyncNotification.Parse(data);

                // get the module instance from the known modules
                ModuleUiModel module = modules.FirstOrDefault(item => item.Id == notification.ModuleId);
                if (module == null)
                {
                    return; // ignore as it is not known
                }

                // clear the completed synchronizations
                module.CompletedModuleSynchronizations.Clear();
                // The completed list has already been cleared. Counts and the current
                // synchronization are only touched when the module has one.
                if (module.ModuleSynchronization == null)
                {
                    return;
                }

                // Counts are shared view state for the selected module, so they are cleared only
                // when the notification concerns that module.
                if (this.SelectedModule != null && this.SelectedModule.Id == module.Id)
                {
                    // clear the synchronization counts of the selected module
                    this.ClearModuleSynchronizationCounts();
                }

                // the module synchronization belongs to the removed completed synchronizations
                if (notification.ModuleSynchronizationIds.Any(id => id == module.ModuleSynchronization.Id))
                {
                    module.ModuleSynchronization = null;
                }
            });
        }

        /// <summary>
        /// Handles the notification signal received when an ActiveDirectory was created, updated or deleted.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ActiveDirectoryNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                Task<ActiveDirectoryModel> modelTask = SystemSetupFacade.Instance.GetActiveDirectory(this.selectedSite, this.selectedSite.ServerEndpoint);
                modelTask.ContinueWith((task) =>
                {
                    if (task.IsFaulted || task.Result == null)
                    {
                        return;
                    }

                    // The directory is matched by id. A known entry is updated in place so
                    // bindings survive; an unknown one is appended.
                    ActiveDirectoryModel currentAd = this.ActiveDirectories.SingleOrDefault(ad => ad.Id == task.Result.Id);
                    if (currentAd != null)
                    {
                        ActiveDirectoryConverter.Project(task.Result, currentAd);
                    }
                    else
                    {
                        currentAd = task.Result;
                        this.ActiveDirectories.Add(task.Result);
                    }

                    // Validating is shown while the domain check runs. The result then sets
                    // Available when valid or Unknown otherwise; on a fault or null result the
                    // state stays Validating.
                    currentAd.State = ModuleStateKind.Validating;
                    SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(currentAd, this.selectedSite)
                        .ContinueWith((validationTask) =>
                        {
                            if (validationTask.IsFaulted || validationTask.Result == null)
                            {
                                return;
                            }

                            // The synchronize command's availability depends on the directory
                            // state, so it is re-queried once validation has finished.
                            currentAd.State = validationTask.Result.IsValid ? ModuleStateKind.Available : ModuleStateKind.Unknown;
                            SynchronizeCommand.RaiseCanExecuteChanged();
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    
                    // These are raised right after the add or update, without waiting for
                    // validation, so the card and refresh button appear at once.
                    OnPropertyChanged(() => this.ShowActiveDirectoriesCard);
                    OnPropertyChanged(() => this.ShowRefreshButton);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Called when the active directory's inner view selection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event args.</param>
        private void OnActiveDirectoryInnerViewChanged(object sender, EventArgs args)
        {
            // CurrentItem is cast with as, so an empty selection or an item of another type gives
            // null.
            this.SelectedActiveDirectory = this.activeDirectoriesViewSource.View.CurrentItem as ActiveDirectoryModel;
            // The summary visibility flags are raised before the null check, so the summaries
            // update even when the selection was cleared.
            OnPropertyChanged(() => ShowActiveDirectorySummary);
            OnPropertyChanged(() => ShowModuleSummary);

            if (this.SelectedActiveDirectory == null)
            {
                return;
            }

            // All three regions are navigated together so the synchronization, information and
            // configuration areas show the directory views as a set.
            this.regionManager.RequestNavigate(
                "SynchronizationRegion",
                new Uri("ADExportImport", UriKind.Relative));
            this.regionManager.RequestNavigate(
                "ModuleInformationRegion",
                new Uri("ADInformation", UriKind.Relative));
            this.regionManager.RequestNavigate(
                "DataSyncConfigurationRegion",
                new Uri("ADGroupConfiguration", UriKind.Relative));

            this.IsActiveDirectory = true;
            this.ShowDataSyncConfiguration = true;

            // The tab is reset to the first one each time another directory is selected.
            this.SelectedTabIndex = 0;

            this.SynchronizeCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Handles the notification signal received when an ActiveDirectory Sync import file is about to begin.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ActiveDirectoryImportStartedNotificationSignalReceived(NotificationData data)
        {
            ActiveDirectorySyncNotification notification = ActiveDirectorySyncNotification.Parse(data);
            // Each import notification is passed on with its own label; the four handlers differ
            // only in that label.
            ParseActiveDirectorySummary("ActiveDirectoryImportStarted C8BA62G2-F8C5-4965-A1A1-29FB051DBAC0", notification);
        }

        /// <summary>
        /// Handles the notification signal received when an ActiveDirectory Sync import file is in progress.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ActiveDirectoryImportInProgressNotificationSignalReceived(NotificationData data)
        {
            ActiveDirectorySyncNotification notification = ActiveDirectorySyncNotification.Parse(data);
            ParseActiveDirectorySummary("ActiveDirectoryImportInProgress C8BA62G2-F8C5-4965-A1A1-29FB051ABAD1", notification);
        }

        /// <summary>
        /// Handles the notification signal received when an ActiveDirectory Sync import for a user is in progress.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ActiveDirectoryUserImportInProgressNotificationSignalReceived(NotificationData data)
        {
            ActiveDirectorySyncNotification notification = ActiveDirectorySyncNotification.Parse(data);
            ParseActiveDirectorySummary("SyncActiveDirectoryUserImported D16A23BC-D9FA-49AA-A598-D2D3D05DA647", notification);
        }

        /// <summary>
        /// Handles the notification signal received of the number of users added/updated in the UAM.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ActiveDirectoryUserInUamProgressNotificationSignalReceived(NotificationData data)
        {
            ActiveDirectorySyncNotification notification = ActiveDirectorySyncNotification.Parse(data);
            ParseActiveDirectorySummary("SyncActiveDirectoryAddUserToUniteAmProgress CF02BD37-D9BA-4D9A-8248-CBF00A365071", notification);
        }

        /// <summary>
        /// Handles the notification signal received when a module fault was added.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleFaultNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleFaultNotification notification = ModuleFaultNotification.Parse(data);
                // SingleOrDefault assumes module ids are unique in the list; the remove handler
                // looks up with FirstOrDefault.
                ModuleUiModel module = modules.SingleOrDefault(item => item.Id == notification.ModuleId);

                // in case the module is not part of the application
                if (module == null)
                {
                    return;
                }

                // load the fault and then the change is done in the event
                SystemSetupFacade.Instance.GetModuleFault(notification.FaultIds.First(), this.selectedSite).ContinueWith(
                    (task) =>
                    {
                        // This continuation also has no scheduler, so adding to the bound
                        // collection is marshalled back to the dispatcher.
                        Dispatcher.BeginInvoke(() =>
                        {
                            if (task.IsFaulted)
                            {
                                return;
                            }

                            // add the fault to the related module
                            module.ModuleFaults.Add(task.Result);
                            
                            if (this.SelectedModule != null && this.SelectedModule.Id == module.Id)
                            {
                                // raise the selected module changed event to make the related faults visible in the latest entities tab
                                RaiseSelectedModuleChanged();
                            }
                        });
                    });
            });
        }

        /// <summary>
        /// Handles the notification signal received when a module fault was removed.
        /// </summary>
        /// <param name="data">The notification data.</param>
        private void ModuleFaultRemoveNotificationSignalReceived(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                ModuleFaultNotification notification = ModuleFaultNotification.Parse(data);
                ModuleUiModel module = modules.FirstOrDefault(item => item.Id == notification.ModuleId);
                if (module == null)
                {
                    return;
                }

                // Removal clears every fault of the module, whatever fault ids the notification
                // carries.
                module.ModuleFaults.Clear();

                if (this.SelectedModule != null && this.SelectedModule.Id == module.Id)
                {
                    // raise the selected module changed event to make the cleared faults visible in the latest entities tab
                    RaiseSelectedModuleChanged();
                }
            });
        }

        /// <summary>
        /// Edits the selected module Uri.
        /// </summary>
        private void ModuleUriEdit()
        {
            // Without a selected module nothing happens and edit mode stays off.
            if (this.selectedModule != null)
            {
                this.ModuleIsEditingUri = true;
                // Only the host part of the module Uri is offered for editing, not its scheme,
                // port or path.
                this.ModuleNewUri = this.selectedModule.Uri.Host;
            }
        }

        /// <summary>
        /// Cancels the currently selected module Uri edit state.
        /// </summary>
        private void ModuleUriEditCancel()
        {
            // The field's fault is removed before leaving edit mode, so an error from an abandoned
            // edit does not stay visible.
            this.ServiceFaultInfoHandler.RemoveFault(ModuleUriFaultConstant);
            this.ModuleIsEditingUri = false;
        }

        /// <summary>
        /// Determines whether the module Uri is in edit state.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module Uri is in edit state; otherwise, <c>false</c>.
        /// </returns>
        private bool ModuleUriIsEditing()
        {
            return this.ModuleIsEditingUri;
        }

        /// <summary>
        /// Edits the selected module prefix.
        /// </summary>
        private void ModulePrefixEdit()
        {
            if (this.selectedModule != null)
            {
                this.ModuleIsEditingPrefix = true;
                this.ModuleNewPrefix = this.selectedModule.Prefix;
            }
        }

        /// <summary>
        /// Determines whether the module prefix can be edited.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module prefix can be edited; otherwise, <c>false</c>.
        /// </returns>
        private bool ModulePrefixCanEdit()
        {
            // Prefix, operating mode and forwarding address edits all depend on the same number
            // plan capability of the selected module.
            return this.SelectedModuleHasNumberPlanCapability;
        }

        /// <summary>
        /// Cancels the currently selected module prefix edit state.
        /// </summary>
        private void ModulePrefixEditCancel()
        {
            this.ServiceFaultInfoHandler.RemoveFault(ModulePrefixFaultConstant);
            this.ModuleIsEditingPrefix = false;
        }

        /// <summary>
        /// Determines whether the module prefix is in edit state.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module prefix is in edit state; otherwise, <c>false</c>.
        /// </returns>
        private bool ModulePrefixIsEditing()
        {
            return this.ModuleIsEditingPrefix;
        }
        /// <summary>
        /// Edits the selected module operating mode.
        /// </summary>
        private void ModuleOperatingModeEdit()
        {
            if (this.selectedModule != null)
            {
                this.ModuleIsEditingOperatingMode = true;
                this.ModuleNewOperatingMode = this.selectedModule.Mode;
            }
        }

        /// <summary>
        /// Determines whether the module operating mode can be edited.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module operating mode can be edited; otherwise, <c>false</c>.
        /// </returns>
        private bool ModuleOperatingModeCanEdit()
        {
            return this.SelectedModuleHasNumberPlanCapability;
        }

        /// <summary>
        /// Cancels the currently selected module operating mode edit state.
        /// </summary>
        private void ModuleOperatingModeEditCancel()
        {
            this.ServiceFaultInfoHandler.RemoveFault(ModuleOperatingModeFaultConstant);
            this.ModuleIsEditingOperatingMode = false;
        }

        /// <summary>
        /// Determines whether the module operating mode is in edit state.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module operating mode is in edit state; otherwise, <c>false</c>.
        /// </returns>
        private bool ModuleOperatingModeIsEditing()
        {
            return this.ModuleIsEditingOperatingMode;
        }

        /// <summary>
        /// Edits the selected module forwarding address.
        /// </summary>
        private void ModuleForwardingAddressEdit()
        {
            if (this.selectedModule != null)
            {
                this.ModuleIsEditingForwardingAddress = true;
                this.ModuleNewForwardingAddress = this.selectedModule.ForwardingAddress;
            }
        }

        /// <summary>
        /// Determines whether the module forwarding address can be edited.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module forwarding address can be edited; otherwise, <c>false</c>.
        /// </returns>
        private bool ModuleForwardingAddressCanEdit()
        {
            return this.SelectedModuleHasNumberPlanCapability;
        }

        /// <summary>
        /// Cancels the currently selected module forwarding address edit state.
        /// </summary>
        private void ModuleForwardingAddressEditCancel()
        {
            this.ServiceFaultInfoHandler.RemoveFault(ModuleForwardingAddressFaultConstant);
            this.ModuleIsEditingForwardingAddress = false;
        }

        /// <summary>
        /// Determines whether the module forwarding address is in edit state.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the module forwarding address is in edit state; otherwise, <c>false</c>.
        /// </returns>
        private bool ModuleForwardingAddressIsEditing()
        {
            return this.ModuleIsEditingForwardingAddress;
        }
    }
}
