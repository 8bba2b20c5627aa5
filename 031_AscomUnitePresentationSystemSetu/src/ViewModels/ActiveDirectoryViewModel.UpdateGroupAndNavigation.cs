/*
 * Writes the edited group configuration rows back onto the selected Active Directory group and
 * sends it to the server. It also saves sync option changes and refreshes the screen's state after
 * them, tracks whether the view is visible, and runs deferred data refreshes.
 * UpdateActiveDirectoryGroup reads each row of groupConfiguration by its index constant, copies
 * the value into the group, marks the group as needing a sync, then calls the facade
 * asynchronously while a busy indicator is shown. The navigation callbacks set navigatedTo and
 * isVisible, and CheckForRefreshNeeds consumes the needs* flags only while the view is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Commands;
using Prism.Regions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
  /// <summary>
  /// The View Model for viewing Active Directory.
  /// </summary>
  public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
  {
    /// <summary>
    /// Does nothing when no group is selected. Every lookup through Single expects exactly one
    /// configuration row per index and throws if that row is missing or duplicated.
    /// </summary>
    private void UpdateActiveDirectoryGroup()
    {
      if (selectedGroupForConfiguration != null)
      {
        if (activeDirectoryModel?.EnableDeviceTypeSetting == true)
        {
          // SelectedItemIndex must have a value here, because .Value on a null index throws before
          // the cast to the container enum.
          selectedGroupForConfiguration.CallIdAttributeContainer = (CallIdAttributeContainerModel)groupConfiguration
            .Single(item => item.Index == ConfigurationIndexMessagingNumber).SelectedItemIndex.Value;
          // Takes the entry whose non-negative key equals the device type row's selected index. If
          // the row is missing, the ?. yields null, so no key matches and the Value of the default
          // pair is used.
          selectedGroupForConfiguration.DefaultDeviceTypeCategory = DeviceTypesWithCategory
            .SingleOrDefault(u => u.Key == groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexDeviceType)?.SelectedItemIndex && u.Key >= 0).Value;
        }

        selectedGroupForConfiguration.SipIdAttributeContainer = (CallIdAttributeContainerModel)groupConfiguration
          .Single(item => item.Index == ConfigurationIndexSipId).SelectedItemIndex.Value;

        // Numerical user id, PIN and competence credentials all follow the same three-way rule. A
        // null index means typed text, so ComboboxStringContent is stored. Index 0 clears the
        // attribute to null. Any other index stores that item's text; for example, index 2 stores
        // ComboBoxItems[2].
        var numericalUserIdAttributeModel = groupConfiguration.Single(item => item.Index == ConfigurationIndexNumericalUserId);
        if (numericalUserIdAttributeModel.SelectedItemIndex == null)
        {
          selectedGroupForConfiguration.NumericalUserIdAttribute =
            groupConfiguration.Single(item => item.Index == ConfigurationIndexNumericalUserId).ComboboxStringContent;
        }
        else if (numericalUserIdAttributeModel.SelectedItemIndex.Value == 0)
        {
          selectedGroupForConfiguration.NumericalUserIdAttribute = null;
        }
        else
        {
          selectedGroupForConfiguration.NumericalUserIdAttribute = numericalUserIdAttributeModel.ComboBoxItems[numericalUserIdAttributeModel.SelectedItemIndex.Value];
        }

        // Same null / 0 / other index rule as the numerical user id, applied to the PIN attribute.
        var pinAttributeModel = groupConfiguration.Single(item => item.Index == ConfigurationIndexPin);
        if (pinAttributeModel.SelectedItemIndex == null)
        {
          selectedGroupForConfiguration.PinAttribute = groupConfiguration.Single(item => item.Index == ConfigurationIndexPin).ComboboxStringContent;
        }
        else if (pinAttributeModel.SelectedItemIndex.Value == 0)
        {
          selectedGroupForConfiguration.PinAttribute = null;
        }
        else
        {
          selectedGroupForConfiguration.PinAttribute = pinAttributeModel.ComboBoxItems[pinAttributeModel.SelectedItemIndex.Value];
        }

        // Same null / 0 / other index rule, applied to the competence credentials attribute.
        var competenceCredentialsAttributeModel = groupConfiguration.Single(item => item.Index == ConfigurationIndexCompetenceCredentials);
        if (competenceCredentialsAttributeModel.SelectedItemIndex == null)
        {
          selectedGroupForConfiguration.CompetenceCredentialsAttribute = groupConfiguration.Single(item => item.Index == ConfigurationIndexCompetenceCredentials).ComboboxStringContent;
        }
        else if (competenceCredentialsAttributeModel.SelectedItemIndex.Value == 0)
        {
          selectedGroupForConfiguration.CompetenceCredentialsAttribute = null;
        }
        else
        {
          selectedGroupForConfiguration.CompetenceCredentialsAttribute = competenceCredentialsAttributeModel.ComboBoxItems[competenceCredentialsAttributeModel.SelectedItemIndex.Value];
        }

        // Any saved edit puts the group back into SyncRequired, shows the "settings changed"
        // description and clears LastImport, so the group has to be imported again.
        selectedGroupForConfiguration.State = ActiveDirectoryImportStateModel.SyncRequired;

        OnPropertyChanged(() => ShowGroupSettingsChangedWarning);
        selectedGroupForConfiguration.ResultDescription = resourceManager.GetString("ActiveDirectory_GroupSettingsChanged");
        selectedGroupForConfiguration.LastImport = null;

        if (activeDirectoryModel?.EnableSharedDeviceTypesWithCategorySetting == true)
        {
          if (selectedGroupForConfiguration.DefaultSharedDeviceTypeWithCategories == null)
          {
            selectedGroupForConfiguration.DefaultSharedDeviceTypeWithCategories = new List<DeviceTypeWithCategoryModel>();
          }

          // The list is emptied before it is refilled, so an item the user deselected does not
          // stay from an earlier save.
          selectedGroupForConfiguration.DefaultSharedDeviceTypeWithCategories.Clear();

          foreach (var selectedItem in groupConfiguration.Single(item => item.Index == ConfigurationIndexSharedWithDeviceExt).ComboBoxMultiItemsSelected)
          {
            // Each selected item is cast to int and used to look up an entry in
            // DeviceTypesWithCategory.
            selectedGroupForConfiguration.DefaultSharedDeviceTypeWithCategories.Add(DeviceTypesWithCategory[(int)selectedItem]);
          }
        }

        if (activeDirectoryModel?.EnableOrganizationSetting ?? false)
        {
          if (selectedGroupForConfiguration.DefaultOrganizations == null)
          {
            selectedGroupForConfiguration.DefaultOrganizations = new List<OrganizationModel>();
          }

          selectedGroupForConfiguration.DefaultOrganizations.Clear();

          groupConfiguration.Single(item => item.Index == ConfigurationIndexOrganizations).SelectedOrganizations
            .ForEach(selectedItem => selectedGroupForConfiguration.DefaultOrganizations.Add(selectedItem));
        }

        if (activeDirectoryModel?.EnableAccessRightsSetting ?? false)
        {
          if (selectedGroupForConfiguration.DefaultAccessRightsGroups == null)
          {
            selectedGroupForConfiguration.DefaultAccessRightsGroups = new List<AccessRightGroupModel>();
          }

          selectedGroupForConfiguration.DefaultAccessRightsGroups.Clear();

          // The access rights, custom access rights and licensing rows all append to the one
          // DefaultAccessRightsGroups list, in that order. Each selected item is cast to Guid and
          // looked up in existingAccessRightsGroups.
          groupConfiguration.Single(item => item.Index == ConfigurationIndexAccessRights).ComboBoxMultiItemsSelected
            .ForEach(selectedItem => selectedGroupForConfiguration.DefaultAccessRightsGroups.Add(existingAccessRightsGroups[(Guid)selectedItem]));

          groupConfiguration.Single(item => item.Index == ConfigurationIndexCustomAccessRights).ComboBoxMultiItemsSelected
            .ForEach(selectedItem => selectedGroupForConfiguration.DefaultAccessRightsGroups.Add(existingAccessRightsGroups[(Guid)selectedItem]));

          groupConfiguration.Single(item => item.Index == ConfigurationIndexLicensing).ComboBoxMultiItemsSelected
            .ForEach(selectedItem => selectedGroupForConfiguration.DefaultAccessRightsGroups.Add(existingAccessRightsGroups[(Guid)selectedItem]));
        }

        if (activeDirectoryModel?.EnableTitleSetting ?? false)
        {
          // Only index 1 turns title sync on. A null index becomes 0 through GetValueOrDefault, so
          // with nothing selected title sync is off.
          selectedGroupForConfiguration.SyncTitleWithActiveDirectory = groupConfiguration.Single(item => item.Index == ConfigurationIndexTitle).SelectedItemIndex.GetValueOrDefault() == 1;
        }

        // Unlike the title, the thumbnail flag is written whatever the feature flags on
        // activeDirectoryModel say, using the same "1 means on" rule.
        selectedGroupForConfiguration.SyncThumbnailWithActiveDirectory =
          groupConfiguration.Single(item => item.Index == ConfigurationIndexThumbnail).SelectedItemIndex.GetValueOrDefault() == 1;

        if (activeDirectoryModel?.EnableSettingsGroups ?? false)
        {
          if (selectedGroupForConfiguration.SettingsGroups == null)
          {
            selectedGroupForConfiguration.SettingsGroups = new List<MessagingGroupModel>();
          }

          selectedGroupForConfiguration.SettingsGroups.Clear();

          // The settings groups list is cleared and rebuilt from the selected items, each cast to
          // Int32 and looked up in existingSettingsGroups.
          groupConfiguration.Single(item => item.Index == ConfigurationIndexSettingsGroups).ComboBoxMultiItemsSelected
            .ForEach(selectedItem => selectedGroupForConfiguration.SettingsGroups.Add(existingSettingsGroups[(Int32)selectedItem]));
        }

        // The busy key must match the one used in the continuation, or the indicator would stay
        // on.
        Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("AddActiveDirectoryGroup", true));

        // The continuation runs on the captured synchronization context. It turns the busy state
        // off whether the call succeeded or failed.
        SystemSetupFacade.Instance.AddActiveDirectoryGroup(selectedGroupForConfiguration, site.ServerEndpoint).ContinueWith(task =>
        {
          Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("AddActiveDirectoryGroup", false));

          if (task.IsFaulted)
          {
            // On failure the exception goes to the facade's handler, and GetGroups fetches the
            // groups again in place of the locally edited group.
            SystemSetupFacade.Instance.HandleUnknownExceptions(task.Exception, "UpdateActiveDirectoryGroup");
            GetGroups();
          }
        }, TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    /// <summary>
    /// Saves the whole activeDirectoryModel for the site when a sync option changes. The handler
    /// returns early while no model is loaded.
    /// </summary>
    private void ActiveDirectoryModelOnSyncOptionValueChanged(object sender, EventArgs eventArgs)
    {
      if (activeDirectoryModel == null)
      {
        return;
      }

      Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState(nameof(ActiveDirectoryModelOnSyncOptionValueChanged), true));

      SystemSetupFacade.Instance.SaveActiveDirectory(activeDirectoryModel, site).ContinueWith(task =>
      {
        Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState(nameof(ActiveDirectoryModelOnSyncOptionValueChanged), false));

        // Runs even if the save faulted: the configuration rows are rebuilt and the selected group
        // is cleared.
        PopulateGroupConfiguration();
        SelectedGroupForConfiguration = null; // Clear selection after an save operation
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Saves the model when the automatic sync value changes. The busy state is keyed by this
    /// method's name.
    /// </summary>
    private void ActiveDirectoryModelOnAutomaticSyncValueChanged(object sender, EventArgs eventArgs)
    {
      if (activeDirectoryModel == null)
      {
        return;
      }

      Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState(nameof(ActiveDirectoryModelOnAutomaticSyncValueChanged), true));

      SystemSetupFacade.Instance.SaveActiveDirectory(activeDirectoryModel, site).ContinueWith(task =>
      {
        Dispatcher.BeginInvoke(() =>
        {
          BusyWaiter.SetBusyState(nameof(ActiveDirectoryModelOnAutomaticSyncValueChanged), false);
          // After the save, these commands re-query CanExecute and IsGroupEnabled is raised again,
          // so bound controls update their enabled state.
          DeleteSyncUserCommand.RaiseCanExecuteChanged();
          AddToUniteAdminCommand.RaiseCanExecuteChanged();
          AddActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
          RemoveActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
          UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
          OnPropertyChanged(() => IsGroupEnabled);
        });
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Method that gets called when the component is navigated to for the first time or from the outside.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    public void OnNavigatedTo(NavigationContext navigationContext)
    {
      // Both flags are set before the check, because CheckForRefreshNeeds returns immediately when
      // isVisible is false.
      navigatedTo = true;
      isVisible = true;

      // Only this URI triggers a refresh check on arrival; any other URI just marks the view as
      // visible.
      if (navigationContext.Uri.OriginalString == "ADGroupConfiguration")
      {
        // navigated from outside; check if a refresh is needed
        CheckForRefreshNeeds();
      }
    }

    /// <summary>
    /// Applies the refresh requests that were queued while the view was hidden. While hidden it
    /// returns without touching the flags, so the work waits for the next time the view becomes
    /// visible.
    /// </summary>
    private void CheckForRefreshNeeds()
    {
      if (!isVisible)
      {
        return;
      }

      Dispatcher.BeginInvoke(() =>
      {
        // A full refresh replaces every partial one, so all flags are cleared before
        // RefreshActiveDirectory runs.
        if (needsFullRefresh)
        {
          needsFullRefresh = false;
          needsOrganizationsRefresh = false;
          needsDeviceTypeWithCategoriesRefresh = false;
          needsSettingsGroupsRefresh = false;
          needsGroupsRefresh = needsSyncActiveDirectoryUsersRefresh = needsCompetenceCredentialsRefresh = false;
          RefreshActiveDirectory(ActiveDirectoryModel);
          return;
        }

        // Each flag is cleared before its fetch starts, so a request raised during the fetch is
        // not lost.
        var tasks = new List<Task>();

        if (needsOrganizationsRefresh)
        {
          needsOrganizationsRefresh = false;
          tasks.Add(GetOrganizations());
        }

        if (needsDeviceTypeWithCategoriesRefresh)
        {
          needsDeviceTypeWithCategoriesRefresh = false;
          // This fetch returns several tasks, so they are added with AddRange.
          tasks.AddRange(GetDeviceTypeWithCategories());
        }

        if (needsSettingsGroupsRefresh)
        {
          needsSettingsGroupsRefresh = false;
          tasks.Add(GetSettingsGroups());
        }

        if (needsCompetenceCredentialsRefresh)
        {
          needsCompetenceCredentialsRefresh = false;
          tasks.Add(GetCompetenceCredentials());
        }

        // If any fetch has not finished, OnMiscDataComplete runs on the dispatcher after all of
        // them complete. The group and user flags are cleared because that completion covers them.
        // When no fetch was started, the list is empty and this branch is skipped.
        if (tasks.Any(task => task.Status != TaskStatus.RanToCompletion))
        {
          needsGroupsRefresh = needsSyncActiveDirectoryUsersRefresh = false;
          Task.Factory.ContinueWhenAll(tasks.ToArray(), completedTasks =>
            Dispatcher.BeginInvoke(OnMiscDataComplete));
          return;
        }

        // Reached when no fetch is pending, for example when only a groups or users refresh was
        // queued. OnMiscDataComplete then runs at once.
        if (needsGroupsRefresh || needsSyncActiveDirectoryUsersRefresh)
        {
          needsGroupsRefresh = needsSyncActiveDirectoryUsersRefresh = false;
          OnMiscDataComplete();
        }
      });
    }

    /// <summary>
    /// Method called to determine, if the view can be reused.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    /// <returns>True, if this instance is the navigation target; otherwise, false.</returns>
    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      // Returns true for every navigation context, so the existing view instance is always reused.
      return true; // Yes, reuse the existing view
    }

    /// <summary>
    /// Method that gets called when a navigation from the component occurs.
    /// </summary>
    /// <param name="navigationContext">The navigation context.</param>
    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
      // Leaving the view makes it hidden, so later refresh requests stay queued.
      isVisible = navigatedTo = false;
    }

    /// <summary>
    /// Infrastructure navigation only changes visibility while this view is the navigated one.
    /// Becoming visible again runs the deferred refresh check.
    /// </summary>
    private void OnInfrastructureNavigation(bool navigatedToInfrastructure)
    {
      if (navigatedTo)
      {
        isVisible = navigatedToInfrastructure;

        // see if a refresh is needed
        if (isVisible)
        {
          CheckForRefreshNeeds();
        }
      }
    }

    /// <summary>
    /// Gets the add extra device command.
    /// </summary>
    public DelegateCommand AddExtraDeviceCommand
    {
      get
      {
        // Created on first access and cached, so bindings always get the same command instance.
        return addExtraDeviceCommand ?? (addExtraDeviceCommand = new DelegateCommand(AddExtraDevice, CanAddExtraDevice));
      }
    }

    /// <summary>
    /// Gets the delete extra device command.
    /// </summary>
    public DelegateCommand<ActiveDirectoryGroupExtraDeviceModel> DeleteExtraDeviceCommand
    {
      get
      {
        // Also created lazily. It can execute only for a non-null model.
        return deleteExtraDeviceCommand ?? (deleteExtraDeviceCommand = new DelegateCommand<ActiveDirectoryGroupExtraDeviceModel>(DeleteExtraDevice, CanDeleteExtraDevice));
      }
    }

    private bool CanDeleteExtraDevice(ActiveDirectoryGroupExtraDeviceModel model)
    {
      return model != null;
    }

    private void DeleteExtraDevice(ActiveDirectoryGroupExtraDeviceModel model)
    {
      // Removes the device from the selected group. If the removed device was flagged for a number
      // collision or a module mismatch, the collision indicators are recomputed by calling the
      // selection handler with null arguments.
      selectedGroupForConfiguration?.ExtraDevices.Remove(model);
      if (model.ExtraNumberCollidesWithMainDevice || model.ExtraNumberNotSameModuleAsMainDevice)
      {
        // update of the communication type collision indications
        MessagingNumberOrDeviceType_SelectionChanged(null, null);
      }
    }

    /// <summary>
    /// Adding an extra device requires a non-zero call id mapping, a selected device type with an
    /// Id above 0, and no device type collision. For example, Id 0 or a mapping of 0 disables the
    /// command.
    /// </summary>
    private bool CanAddExtraDevice()
    {
      return ExtraDeviceCallIdMapping != 0
        && SelectedExtraDeviceTypeWithCategory != null
        && !ExtraDeviceTypeCollision()
        && SelectedExtraDeviceTypeWithCategory.Id > 0;
    }
  }
}
