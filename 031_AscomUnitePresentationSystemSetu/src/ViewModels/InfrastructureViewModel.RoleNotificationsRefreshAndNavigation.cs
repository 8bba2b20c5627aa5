/*
 * Keeps the module list in step with module-role notifications and refreshes every module in turn
 * from the server. An added or deleted role updates the matching module's `ModuleRoles`. If that
 * module is the selected one, the matching `Is...` property and its "changed externally" flag are
 * raised. A refresh is a chain of continuations: `RefreshModule` refreshes capabilities and then
 * categories, and `NextModule` either starts the next index or calls `RefreshModulesDone`. Errors
 * collect in the shared `moduleRefreshErrors` list, which `RefreshModulesDone` reads to mark
 * modules and build one error dialog. Navigation callbacks publish whether the view is shown.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
  using System;
  using System.Globalization;
  using System.Linq;
  using System.Resources;
  using System.ServiceModel;
  using System.Windows;

  using Ascom.Unite.Presentation.Events;
  using Ascom.Unite.Presentation.SystemSetup.Converters;
  using Ascom.Unite.Presentation.SystemSetup.Models;
  using Ascom.Unite.Services.DataContracts;
  using Ascom.Unite.Services.DataContracts.Notification;

  using Prism.Events;
  using Prism.Regions;

  using ResourceManager = System.Resources.ResourceManager;

  using Prism.Commands;

  using Ascom.Unite.Presentation.ServiceFaults;
  using Ascom.Unite.Presentation.Facades;

  using Ascom.Unite.Presentation.Facades.Extensions;

  using Ascom.Unite.Presentation.Facades.Models;

  /// <summary>
  /// The infrastructure view model.
  /// </summary>
  public partial class InfrastructureViewModel : Prism.Mvvm.BindableBase, Ascom.Unite.Presentation.ServiceFaults.INotifyServiceFaultInfo, Prism.Regions.INavigationAware
  {
    private void ModuleRoleAdded(Ascom.Unite.Services.DataContracts.Notification.NotificationData data)
    {
      var addedModuleRoleNotification = Services.DataContracts.Notification.ModuleRoleNotification.Parse(data);

      // `SingleOrDefault` throws if two modules share the id. A notification for a module not in
      // the list is ignored.
      var foundInModules = this.modules.SingleOrDefault(m => m.Id == addedModuleRoleNotification.ModuleId);
      if (foundInModules == null)
      {
        return;
      }

      string roleKey = addedModuleRoleNotification.RoleKey;

      // The role is already listed, matched case-insensitively, so nothing changes. The selected
      // module still refreshes its bindings, with the external flag cleared.
      if (foundInModules.ModuleRoles.Any(mr => mr.Equals(roleKey, StringComparison.InvariantCultureIgnoreCase)))
      {
        if (this.selectedModule != null && addedModuleRoleNotification.ModuleId == this.selectedModule.Id)
        {
          this.RaisePropertyChangedByRoleKey(roleKey);
          this.RaiseChangedExternallyByRoleKey(roleKey, false);
        }

        return;
      }

      // Only these four role keys are stored, and they are compared case-sensitively. Any other
      // key is not added, but the notifications below still run and do nothing for it.
      if (roleKey == ModuleRoleDataContract.RoleKeys.FaultHandler.Key || roleKey == ModuleRoleDataContract.RoleKeys.MessageGroups.Key || roleKey == ModuleRoleDataContract.RoleKeys.DeviceManager.Key || roleKey == ModuleRoleDataContract.RoleKeys.ActivityLogger.Key)
      {
        foundInModules.ModuleRoles.Add(roleKey);
      }

      // Setting the flag to true marks that the role was changed by another client rather than by
      // this view.
      if (this.selectedModule != null && addedModuleRoleNotification.ModuleId == this.selectedModule.Id)
      {
        this.RaisePropertyChangedByRoleKey(roleKey);
        this.RaiseChangedExternallyByRoleKey(roleKey, true);
      }
    }

    /// <summary>
    /// Maps a role key to its "changed externally" property. Unknown keys are ignored.
    /// </summary>
    private void RaiseChangedExternallyByRoleKey(string roleKey, bool changedExternally)
    {
      if (roleKey == ModuleRoleDataContract.RoleKeys.FaultHandler.Key)
      {
        this.FaultHandlerChangedExternally = changedExternally;
        return;
      }

      if (roleKey == ModuleRoleDataContract.RoleKeys.MessageGroups.Key)
      {
        this.MessageGroupModuleChangedExternally = changedExternally;
        return;
      }

      if (roleKey == ModuleRoleDataContract.RoleKeys.DeviceManager.Key)
      {
        this.DeviceManagerModuleChangedExternally = changedExternally;
        return;
      }

      if (roleKey == ModuleRoleDataContract.RoleKeys.ActivityLogger.Key)
      {
        this.ActivityLoggerChangedExternally = changedExternally;
      }
    }

    /// <summary>
    /// Maps a role key to the bound `Is...` property so the view re-reads it from `ModuleRoles`.
    /// Unknown keys raise nothing.
    /// </summary>
    private void RaisePropertyChangedByRoleKey(string roleKey)
    {
      if (roleKey == ModuleRoleDataContract.RoleKeys.FaultHandler.Key)
      {
        this.OnPropertyChanged(() => this.IsFaultHandler);
        return;
      }

      if (roleKey == ModuleRoleDataContract.RoleKeys.MessageGroups.Key)
      {
        this.OnPropertyChanged(() => this.IsGroupModule);
        return;
      }

      if (roleKey == ModuleRoleDataContract.RoleKeys.DeviceManager.Key)
      {
        this.OnPropertyChanged(() => this.IsDeviceManagerModule);
        return;
      }

      if (roleKey == ModuleRoleDataContract.RoleKeys.ActivityLogger.Key)
      {
        this.OnPropertyChanged(() => this.IsActivityLogger);
      }
    }

    private void ModuleRoleDeleted(Services.DataContracts.Notification.NotificationData data)
    {
      var deletedModuleRoleNotification = Services.DataContracts.Notification.ModuleRoleNotification.Parse(data);

      var foundInModules = this.modules.SingleOrDefault(m => m.Id == deletedModuleRoleNotification.ModuleId);
      if (foundInModules == null)
      {
        return;
      }

      string roleKey = deletedModuleRoleNotification.RoleKey;

      // The role is already absent, so the list is left alone. Only the selected module's bindings
      // are refreshed, with the external flag cleared.
      if (!foundInModules.ModuleRoles.Any(mr => mr.Equals(roleKey, StringComparison.InvariantCultureIgnoreCase)))
      {
        if (this.selectedModule != null && deletedModuleRoleNotification.ModuleId == this.selectedModule.Id)
        {
          this.RaisePropertyChangedByRoleKey(roleKey);
          this.RaiseChangedExternallyByRoleKey(roleKey, false);
        }

        return;
      }

      // Removes every case-insensitive match, so entries that differ only in case all go.
      foundInModules.ModuleRoles.RemoveAll(s => s.Equals(roleKey, StringComparison.InvariantCultureIgnoreCase));

      if (this.selectedModule != null && deletedModuleRoleNotification.ModuleId == this.selectedModule.Id)
      {
        this.RaisePropertyChangedByRoleKey(roleKey);
        this.RaiseChangedExternallyByRoleKey(roleKey, true);
      }
    }

    /// <summary>
    /// Starts the next module only when more remain and a full refresh is running. With 3 modules
    /// and index 2, `2 &lt; 2` is false, so the chain ends; a single refresh always ends here.
    /// </summary>
    private void NextModule(int index, bool recursive)
    {
      if ((index < this.modules.Count - 1) & recursive)
      {
        this.RefreshModule(index + 1);
        return;
      }

      this.RefreshModulesDone(recursive);
    }

    /// <summary>
    /// An index past the end finishes the refresh. An empty module list with index 0 therefore goes
    /// straight to done, after clearing collected errors.
    /// </summary>
    private void RefreshModule(int index, bool recursive = true)
    {
      ModuleUiModel currentModel = index >= this.modules.Count ? null : this.modules[index];
      if (currentModel == null)
      {
        this.moduleRefreshErrors.Clear();
        this.RefreshModulesDone(recursive);
        return;
      }

      // Runs on the UI dispatcher because this method is also reached from task continuations.
      // Index 0 of 3 modules named X shows "Module 1 of 3 (X)".
      Dispatcher.BeginInvoke(() =>
      {
        this.BusyMessage = recursive ? $"Module {index + 1} of {this.modules.Count} ({currentModel.Name})" : "Please wait...";
      });

      SystemSetupFacade.Instance.RefreshModuleCapabilties(currentModel, null).ContinueWith(capTask =>
      {
        if (capTask.IsFaulted)
        {
          // An empty message records that the module could not be reached. `RefreshModulesDone`
          // later turns such entries into the Unknown state and offline statements.
          this.moduleRefreshErrors.Add(new Tuple<int, string>(currentModel.Id, string.Empty));

          this.NextModule(index, recursive);
        }
        else
        {
          // Categories are refreshed only after capabilities succeed. The handler returns true for
          // every exception, and only a category-in-use fault adds a message naming the category
          // and the module's host.
          SystemSetupFacade.Instance.RefreshModuleCategories(currentModel, (exception) =>
          {
            if (exception is FaultException<Services.DataContracts.ServiceFaults.CategoryInUseServiceFault> categoryInUseServiceFaultException)
            {
              string categoryInUseErrorMessage = this.resourceManager.GetStringSafe("Infrastructure_CategoryInUseErrorMessage");
              string error = string.Format(CultureInfo.CurrentUICulture, categoryInUseErrorMessage, categoryInUseServiceFaultException.Detail.CategoryName, currentModel.Uri.Host);
              this.moduleRefreshErrors.Add(new Tuple<int, string>(currentModel.Id, error));
            }

            return true;
          }).ContinueWith(task =>
          {
            // Moves on whatever the outcome of the category task, so one failing module does not
            // stop the chain.
            this.NextModule(index, recursive);
          });
        }
      });
    }

    private void RefreshModulesDone(bool recursive)
    {
      // Busy flags, the message and commands are touched on the dispatcher. A full refresh reloads
      // the site, while a single refresh only re-applies the selected module.
      Dispatcher.BeginInvoke(() =>
      {
        BusyWaiter.SetBusyState("OnRefresh", false);
        BusyWaiter.SetBusyState("OnRefreshSingle", false);
        this.BusyMessage = "Please wait...";

        if (recursive)
        {
          this.SiteChangedCommand.Execute();
        }
        else
        {
          this.OnSelectedModuleChanged();
        }

        this.ModuleEnableEditUriCommand.RaiseCanExecuteChanged();
      });

      // Both queries are deferred, so they are evaluated against the current error list each time
      // they are enumerated. Empty messages give unreachable module ids; non-empty ones give
      // displayable errors.
      var moduleIdsWithErrors = this.moduleRefreshErrors.Where(item => string.IsNullOrEmpty(item.Item2)).Select(item => item.Item1);
      var errorsOccured = this.moduleRefreshErrors.Where(item => !string.IsNullOrEmpty(item.Item2)).Select(item => item.Item2);
      foreach (ModuleUiModel module in this.modules)
      {
        // Modules that failed in this run are marked Unknown.
        if (moduleIdsWithErrors.Contains(module.Id))
        {
          module.State = ModuleStateKind.Unknown;
        }
        else if (!moduleIdsWithErrors.Contains(module.Id) && module.State == ModuleStateKind.Unknown)
        {
          // A module left Unknown from earlier that refreshed cleanly now has its state and
          // timestamp fetched again. A failed fetch leaves it Unknown.
          SystemSetupFacade.Instance.GetModule(module.Id, this.selectedSite).ContinueWith(gm =>
          {
            if (!gm.IsFaulted)
            {
              this.modules.FirstOrDefault(m => m.Id == module.Id).State = gm.Result.State;
              this.modules.FirstOrDefault(m => m.Id == module.Id).Timestamp = gm.Result.Timestamp;
            }
          });
        }
      }

      // Offline statements and category errors are merged with `Union`, which drops duplicate
      // lines, into one error dialog.
      if (this.moduleRefreshErrors.Any())
      {
        var offlineStatementsFromModuleIds = this.GetOfflineStatementsFromModuleIds(moduleIdsWithErrors);
        string errorMessages = string.Join(Environment.NewLine, offlineStatementsFromModuleIds.Union(errorsOccured));
        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Error_Title", () => errorMessages, ModalDialogIconType.Error);
      }
    }

    /// <summary>
    /// Called when the implementer has been navigated to.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    public void OnNavigatedTo(NavigationContext navigationContext)
    {
      // Publishes true so listeners know the infrastructure view is now active.
      this.navigatedTo = true;
      this.eventAggregator.GetEvent<InfrastructureNavigationEvent>().Publish(this.navigatedTo);
    }

    /// <summary>
    /// Gets a value indicating whether the infrastructure view model can handle the navigation request.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    /// <returns>
    /// A value indicating whether the infrastructure view model can handle the navigation request.
    /// </returns>
    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      // Always true, so Prism reuses this instance for every navigation to the view.
      return true;
    }

    /// <summary>
    /// Called when the implementer is being navigated away from.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
      // Publishes false so listeners know the view is no longer active.
      this.navigatedTo = false;
      this.eventAggregator.GetEvent<InfrastructureNavigationEvent>().Publish(this.navigatedTo);
    }
  }
}
