/*
 * Keeps the infrastructure page's module, Active Directory and synchronization data in step with
 * the selected site and with server notifications. A site change or a site-list save clears the
 * module collections, then reloads them in two stages. The second stage fetches the modules and
 * the directory entry. The first stage waits for the module list, then attaches synchronizations,
 * faults and roles to those modules and clears the busy flag. Incoming notifications are routed by
 * code to handlers that re-fetch one module or directory entry and project it onto the existing
 * objects. Every change to bound collections is marshalled to the dispatcher or the current
 * synchronization context.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using Ascom.Unite.Presentation.Commands;
    using Ascom.Unite.Presentation.Converters;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Properties;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.TelemetryActivity;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.UtilityLibrary.Utility;
    using Ascom.Unite.Services.DataContracts.Common;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Prism.Mvvm;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    /// <summary>
    /// Implements the view model for the infrastructure page
    /// </summary>
    public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Raised after site models are saved, so the selected site is matched against the new site
        /// list before any reload.
        /// </summary>
        private void SystemSetup_SiteModelsChanged(object sender, SaveSettingsEventArgs e)
        {
            this.ReloadDataAfterUpdatingSites();
        }

        /// <summary>
        /// Unless forced, a selection with the same Id as the current site returns early and leaves
        /// the loaded data untouched. Otherwise the page is marked busy and every module-related
        /// collection and count is emptied. When reloadData is true the data is then fetched again.
        /// </summary>
        private void OnSiteChanged(bool force, bool reloadData = true)
        {
            if (!force && this.SelectedSite != null && this.CurrentSite.Id == this.SelectedSite.Id)
            {
                return;
            }

            this.BusyWaiter.IsBusy = true;

            this.CurrentSite = this.SelectedSite;

            this.Modules.Clear();
            this.ActiveDirectories.Clear();
            this.ModuleFaults.Clear();
            this.ModuleSynchronizations.Clear();
            this.ModuleRoles.Clear();
            this.ClearModuleSynchronizationCounts();

            // With reloadData false, the collections stay empty and nothing is fetched.
            if (reloadData)
            {
                this.ReloadDataPartOne();
            }
        }

        /// <summary>
        /// Starts the synchronization, fault and role requests at once, alongside the module
        /// request inside ReloadDataPartTwo. Their results are applied only after the task returned
        /// by that method completes. By then the module list has already been posted to the
        /// dispatcher, so the Id lookups below run after the converted modules are added.
        /// </summary>
        private void ReloadDataPartOne()
        {
            var getModuleSynchronizationsTask = SystemSetupFacade.Instance.GetModuleSynchronizations(this.selectedSite);
            var getModuleFaultsTask = SystemSetupFacade.Instance.GetModuleFaults(this.selectedSite);
            var getModuleRolesTask = SystemSetupFacade.Instance.GetModuleRoles(this.selectedSite);

            Task.Factory.ContinueWhenAll(new[] { this.ReloadDataPartTwo() }, tasks =>
            {
                getModuleSynchronizationsTask.ContinueWith(t =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Per module, only the first in-progress synchronization is kept; a module
                        // with none gets null. Groups whose ModuleId matches no loaded module are
                        // dropped.
                        foreach (var moduleSyncGroup in t.Result.GroupBy(item => item.ModuleId))
                        {
                            var module = this.modules
                                .FirstOrDefault(item => item.Id == moduleSyncGroup.Key);
                            var moduleSync = moduleSyncGroup
                                .FirstOrDefault(item => item.State == ModuleSynchronizationStateModel.InProgress);
                            if (module != null)
                            {
                                module.ModuleSynchronization = moduleSync;
                            }
                        }
                    });
                });

                getModuleFaultsTask.ContinueWith(t =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        foreach (var moduleFaultGroup in t.Result.GroupBy(item => item.ModuleId))
                        {
                            var module = this.modules
                                .FirstOrDefault(item => item.Id == moduleFaultGroup.Key);
                            if (module != null)
                            {
                                // Faults are appended to the module's list rather than replacing
                                // it; the module list itself was rebuilt in ReloadDataPartTwo.
                                module.ModuleFaults.AddRange(moduleFaultGroup);
                            }
                        }
                    });
                });

                getModuleRolesTask.ContinueWith(t =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        foreach (var moduleRoleGroup in t.Result.GroupBy(item => item.ModuleId))
                        {
                            var module = this.modules
                                .FirstOrDefault(item => item.Id == moduleRoleGroup.Key);
                            if (module != null)
                            {
                                // Roles are replaced, and only the role key is stored, so a module
                                // ends up with exactly the roles from this response.
                                module.ModuleRoles.Clear();
                                module.ModuleRoles.AddRange(moduleRoleGroup.Select(item => item.RoleKey.Key));
                            }
                        }

                        // The role-dependent flags are raised only after every module has its
                        // roles, since their values come from the freshly loaded roles.
                        this.OnPropertyChanged(() => this.IsActivityLogger);
                        this.OnPropertyChanged(() => this.IsFaultHandler);
                        this.OnPropertyChanged(() => this.IsGroupModule);
                        this.OnPropertyChanged(() => this.IsDeviceManagerModule);
                    });
                });

                // Clears the busy flag and refreshes the page-level bindings. This is posted once
                // the module task is done, independently of the synchronization, fault and role
                // callbacks.
                Dispatcher.BeginInvoke(() =>
                {
                    this.BusyWaiter.IsBusy = false;
                    this.OnPropertyChanged(() => this.ShowModuleInformation);
                    this.OnPropertyChanged(() => this.ShowRefreshButton);
                    this.RaiseSelectedModuleChanged();
                    this.AddUnitePlatformServerIfNecessary();
                });
            });
        }

        /// <summary>
        /// Fetches the modules and the site's directory entry in parallel. Only the module
        /// continuation is returned, so callers wait for the modules but not for the directory
        /// entry or its validation.
        /// </summary>
        private Task ReloadDataPartTwo()
        {
            var getModulesTask = SystemSetupFacade.Instance.GetModules(this.selectedSite);
            var getActiveDirectoriesTask = SystemSetupFacade.Instance.GetActiveDirectory(this.selectedSite, this.selectedSite.ServerEndpoint);

            // A faulted or null directory result leaves the directory collection as OnSiteChanged
            // cleared it, and the card is not refreshed.
            getActiveDirectoriesTask.ContinueWith(task =>
            {
                if (task.IsFaulted || task.Result == null)
                {
                    return;
                }

                Dispatcher.BeginInvoke(() =>
                {
                    this.ActiveDirectories.Clear();
                    // The entry is shown as valid straight away and corrected once domain
                    // validation reports back.
                    task.Result.State = ModuleStateKind.VALID;
                    this.ActiveDirectories.Add(task.Result);
                    this.activeDirectoriesViewSource.View.MoveCurrentTo(this.ActiveDirectories.FirstOrDefault());

                    // This call is made on the dispatcher, so the validation continuation comes
                    // back to the UI context when it writes the state.
                    SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(task.Result, this.selectedSite)
                        .ContinueWith(
                            validationTask =>
                            {
                                if (validationTask.IsFaulted || validationTask.Result == null)
                                {
                                    return;
                                }

                                task.Result.State = validationTask.Result.IsValid ? ModuleStateKind.VALID : ModuleStateKind.ERROR;
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());

                    this.OnPropertyChanged(() => this.ShowActiveDirectoriesCard);
                });
            });

            return getModulesTask.ContinueWith(task =>
            {
                // A faulted or null module result leaves the modules empty, but the returned task
                // still completes, so ReloadDataPartOne continues.
                if (task.IsFaulted || task.Result == null)
                {
                    return;
                }

                Dispatcher.BeginInvoke(() =>
                {
                    this.Modules.Clear();
                    // Managed-integration modules are added first and all other kinds after them.
                    // For example, a response of [other, managed, other] is shown as [managed,
                    // other, other].
                    this.Modules.AddRange(task.Result.Where(m => m.Kind == ModuleKind.ManagedIntegration).Select(m => ModuleConverter.ConvertUi(m)));
                    this.Modules.AddRange(task.Result.Where(m => m.Kind != ModuleKind.ManagedIntegration).Select(m => ModuleConverter.ConvertUi(m)));
                    CheckModulesAndIndicateWichAreMissingPrefix(this.Modules);
                    // After the rebuild, index-based bindings are refreshed and the first module
                    // becomes the current item, or none if the list is empty.
                    this.modulesViewSource.RaiseIndexPropertyChangedForAllItems();
                    this.modulesViewSource.View.MoveCurrentTo(this.Modules.FirstOrDefault());
                });
            });
        }

        /// <summary>
        /// Handles a synchronization notification for a module already on the page; unknown modules
        /// are ignored.
        /// </summary>
        private void OnModuleSynchronized(ModuleNotification notification)
        {
            var module = this.Modules.SingleOrDefault(item => item.Id == notification.ModuleId);
            if (module != null)
            {
                // Records the module in the update cache before fetching, so later synchronization
                // notifications can be checked against it in OnNotification.
                this.IncrementUpdateCache(module.Id.ToString());
                SystemSetupFacade.Instance.GetModule(notification.ModuleId, this.currentSite).ContinueWith(
                    task =>
                        {
                            var updatedModule = task.Result;
                            // The fetched module is projected onto the existing UI object rather
                            // than replacing it, so bindings and selection stay on the same
                            // instance. The callback lets the projection toggle subscribeUpdating.
                            ModuleConverter.Project(updatedModule, module, (protect) => this.subscribeUpdating = protect);
                            CheckModulesAndIndicateWichAreMissingPrefix(this.Modules);
                        });
            }
        }

        private void OnActiveDirectoryChanged(NotificationData data)
        {
            // Notifications for any site other than the selected one are ignored.
            if (ActiveDirectoryNotification.Parse(data).SiteId != this.selectedSite.Id)
            {
                return;
            }

            // The continuation runs on the synchronization context captured here, so it can change
            // the bound collection directly.
            SystemSetupFacade.Instance.GetActiveDirectory(this.selectedSite, this.selectedSite.ServerEndpoint).ContinueWith(
                    task =>
                    {
                        if (task.IsFaulted || task.Result == null)
                        {
                            return;
                        }

                        // The new copy inherits the state of the current entry, so the card does
                        // not flash while revalidation runs. If no entry has the same Id,
                        // the new copy is added as valid.
                        var currentAd = this.activeDirectories.FirstOrDefault(ad => ad.Id == task.Result.Id);
                        if (currentAd == null)
                        {
                            task.Result.State = ModuleStateKind.VALID;
                            this.ActiveDirectories.Add(task.Result);
                            this.OnPropertyChanged(() => this.ShowActiveDirectoriesCard);
                        }
                        else
                        {
                            task.Result.State = currentAd.State;

                            // Replacing at the same index keeps the entry's position in the list.
                            var index = this.ActiveDirectories.IndexOf(currentAd);
                            this.ActiveDirectories.RemoveAt(index);
                            this.ActiveDirectories.Insert(index, task.Result);
                        }

                        SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(task.Result, this.selectedSite)
                            .ContinueWith(
                                validationTask =>
                                {
                                    if (validationTask.IsFaulted || validationTask.Result == null)
                                    {
                                        return;
                                    }

                                    // Re-evaluates whether synchronization can run once a valid
                                    // validation result arrives.
                                    this.SynchronizeCommand.RaiseCanExecuteChanged();
                                    // The validation result is written to the newly inserted entry.
                                    task.Result.State = validationTask.Result.IsValid ? ModuleStateKind.VALID : ModuleStateKind.ERROR;
                                },
                                TaskScheduler.FromCurrentSynchronizationContext());

                        // Called immediately with the new entry, before the domain validation
                        // above has finished.
                        this.OnAdInstalled(task.Result);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Skips notifications for modules not on the page and those that carry no state.
        /// </summary>
        private void OnModuleStatusChanged(NotificationData data)
        {
            var notification = ModuleNotification.Parse(data);
            var module = this.modules.SingleOrDefault(m => m.Id == notification.ModuleId);
            if (module == null || !notification.ModuleState.HasValue)
            {
                return;
            }

            var moduleState = notification.ModuleState.Value;

            // Only a change into BUSY from another state resets the counts and the module's
            // current and completed synchronizations. Repeated BUSY notifications keep what was
            // gathered since the first one.
            if (module.State != ModuleStateKind.BUSY && moduleState == ModuleStateKind.BUSY)
            {
                this.ClearModuleSynchronizationCounts();
                module.ModuleSynchronization = null;
                module.CompletedModuleSynchronizations.Clear();
            }

            // The selected module's dependent bindings are refreshed before the re-fetch, so they
            // reflect the current object right away.
            if (this.SelectedModule != null && this.SelectedModule.Id == module.Id)
            {
                this.RaiseSelectedModuleChanged();
            }

            // The module is re-read from its own site and projected onto the existing object, as
            // in OnModuleSynchronized.
            SystemSetupFacade.Instance.GetModule(module.Id, module.Site).ContinueWith(task =>
            {
                ModuleConverter.Project(task.Result, module, (protect) => this.subscribeUpdating = protect);
            });
        }

        private void OnNotification(NotificationData data)
        {
            // Every notification is reported to telemetry before dispatch, including codes no case
            // handles.
            this.usageTelemetryService?.TrackReceiveNotification(data);

            switch (data.NotificationCode)
            {
                case (int)NotificationCode.ModuleSynchronized:
                    // If the cache holds an entry keyed by the code, "+" and the source server
                    // name, the entry is removed and this notification is skipped. Otherwise the
                    // module is re-fetched.
                    if (this.modulesUpdateCache.TryRemove(data.NotificationCode + "+" + data.Source.ServerName, out _))
                    {
                        break;
                    }

                    this.OnModuleSynchronized(ModuleNotification.Parse(data));
                    break;

                case (int)NotificationCode.ModuleUpdating:
                    // Marks every loaded module as having an in-progress synchronization requested
                    // by the current user at the local time. The request has no response yet.
                    this.GetBusyState("HandleModuleUpdateStarted").SetBusyState(() =>
                    {
                        foreach (var module in this.Modules)
                        {
                            module.ModuleSynchronization = new ModuleSynchronizationModel(module.Id)
                            {
                                RequestedBy = ServerSessionInfo.Instance.UserDisplayName,
                                RequestedOn = DateTime.Now,
                                RespondedOn = null,
                                State = ModuleSynchronizationStateModel.InProgress
                            };
                        }
                    }, false);
                    break;

                case (int)NotificationCode.ModuleStatusChanged:
                    {
                        // Status changes are dropped while either subscription counter is above
                        // zero. This return leaves the method just as a break would.
                        if (this.subscribingCounter > 0 || this.subscribingDeviceCounter > 0)
                        {
                            return;
                        }

                        this.OnModuleStatusChanged(data);
                    }

                    break;

                case (int)NotificationCode.ActiveDirectoryChanged:
                    this.OnActiveDirectoryChanged(data);

                    break;

                case (int)NotificationCode.ModuleFaultOccurred:
                    this.OnModuleFaultOccurred(ModuleFaultNotification.Parse(data));

                    break;
            }
        }

        /// <summary>
        /// Finds the module the fault notification refers to.
        /// </summary>
        private void OnModuleFaultOccurred(ModuleFaultNotification notification)
        {
            var module = this.Modules.SingleOrDefault(item => item.Id == notification.ModuleId);
            if (module != null)
            {
            }
        }

        /// <summary>
        /// Picks the site to show after the site list changes. The local site is matched by Id
        /// against the local settings. Any other site is replaced by the entry with the same Id,
        /// falling back to the first site and then to the local one. With no prior selection or an
        /// empty list, the first site or the local one is used.
        /// </summary>
        private void ReloadDataAfterUpdatingSites()
        {
            if (this.selectedSite != null && App.Data.Sites.Any())
            {
                if (this.selectedSite.Id == SiteModel.Local.Settings.Id)
                {
                    this.selectedSite = SiteModel.Local;
                }
                else
                {
                    var equivalentSite = App.Data.Sites.FirstOrDefault(x => this.selectedSite.Id == x.Id);
                    this.selectedSite = equivalentSite ?? App.Data.Sites.FirstOrDefault() ?? SiteModel.Local;
                }
            }
            else
            {
                this.selectedSite = App.Data.Sites.FirstOrDefault() ?? SiteModel.Local;
            }

            // A save coming from the module UI source does not reload the page. Any other save
            // forces a reload, even when the site Id is unchanged.
            if (App.Data.SavingSettingsSource != ModuleUiModel.SaveSettingsSource)
            {
                this.OnSiteChanged(true);
            }
        }

        /// <summary>
        /// Rebuilds the list of in-progress synchronizations for the given site and hands it to the
        /// server session service.
        /// </summary>
        private void LoadModuleSyncStatus(SiteModel site)
        {
            var moduleSynchronizations = SystemSetupFacade.Instance.GetModuleSynchronizations(site);
            Task.WhenAll(new Task[] { moduleSynchronizations }).ContinueWith(task =>
            {
                var itemSources = this.serverSessionService.ModuleSynchronizations;
                this.ModuleSynchronizations.Clear();
                foreach (var item in moduleSynchronizations.Result)
                {
                    if (item.State != ModuleSynchronizationStateModel.InProgress)
                    {
                        continue;
                    }

                    // Modules that already have a synchronization in the session service's list
                    // are skipped. A new one is added only when the site's access kind is
                    // Synchronized or IndividuallySynchronized; other kinds add nothing.
                    if (!itemSources.Any(s => s.ModuleId == item.ModuleId))
                    {
                        switch (site.Service.ModuleAccessKind)
                        {
                            case ModuleAccessKind.Synchronized:
                                this.ModuleSynchronizations.Add(item);
                                break;
                            case ModuleAccessKind.IndividuallySynchronized:
                                this.ModuleSynchronizations.Add(item);
                                break;
                        }
                    }
                }

                // The session service receives this view model's own collection, so it sees the
                // items gathered here.
                this.serverSessionService.ModuleSynchronizations = this.ModuleSynchronizations;
            });
        }
    }
}
