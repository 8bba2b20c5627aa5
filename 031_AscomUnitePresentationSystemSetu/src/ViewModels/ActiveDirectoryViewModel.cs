/*
 * Supplies the bound state for an Active Directory import screen: a sorted, paged view of the
 * filtered sync users, the current user selection, the per-group configuration rows, and
 * visibility flags. The flags are computed from the feature switches on activeDirectoryModel and
 * from selectedGroupForConfiguration. Setting SelectedGroupForConfiguration is the main data path:
 * it copies the chosen group's stored attributes into the matching groupConfiguration rows,
 * located by their Index constants, and then raises change notifications so the dependent flags
 * are re-read. Rows that the Single lookups target must exist exactly once in groupConfiguration
 * before a group is selected.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Prism.Commands;
using Prism.Regions;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Mvvm;

public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
{
    /// <summary>
    /// Each read builds a fresh CollectionViewSource. Sorting puts users with ShowWarning false
    /// before true, then newest LastImport first. Lists shorter than BatchCount are shown whole.
    /// Otherwise one page is cut: with BatchCount 50 and CurrentPageIndex 2, items 100 to 149 are
    /// taken. A list of exactly BatchCount items goes through the paging branch, and page 0 returns
    /// all of them.
    /// </summary>
    public CollectionViewSource FiltredSyncActiveDirectoryUsersPages
        {
            get
            {
                var cvs = new CollectionViewSource();
                cvs.SortDescriptions.Add(new SortDescription(nameof(SyncActiveDirectoryUserUiModel.ShowWarning), ListSortDirection.Ascending));
                cvs.SortDescriptions.Add(new SortDescription(nameof(SyncActiveDirectoryUserUiModel.LastImport), ListSortDirection.Descending));

                if (filtredActiveDirectoryUsers.Count < BatchCount)
                {
                    cvs.Source = filtredActiveDirectoryUsers;
                }
                else
                {
                    cvs.Source = filtredActiveDirectoryUsers.Skip(CurrentPageIndex * BatchCount).Take(BatchCount);
                }

                // Clearing the current item makes the view start with no row marked as current.
                cvs.View.MoveCurrentTo(null);

                return cvs;
            }
        }

/// <summary>
/// List&lt;T&gt; does not override Equals, so this is a reference check. Assigning the same list
/// instance raises no notification, even if its contents changed.
/// </summary>
public List<SyncActiveDirectoryUserUiModel> SelectedSyncActiveDirectoryUsers
        {
            get => selectedSyncActiveDirectoryUsers;
            set
            {
                if (Equals(value, selectedSyncActiveDirectoryUsers))
                {
                    return;
                }

                selectedSyncActiveDirectoryUsers = value;

                OnPropertyChanged(() => SelectedSyncActiveDirectoryUsers);
            }
        }

public ObservableCollection<ActiveDirectoryGroupConfigurationModel> GroupConfiguration
        {
            get => groupConfiguration;
            set
            {
                if (Equals(value, groupConfiguration))
                {
                    return;
                }

                groupConfiguration = value;

                OnPropertyChanged(() => GroupConfiguration);
            }
        }

/// <summary>
/// Only refreshes the command's CanExecute state; no property-changed notification is raised for
/// this property.
/// </summary>
public bool MultiComboIsOpen
        {
            get => multiComboIsOpen;

            set
            {
                multiComboIsOpen = value;
                UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
            }
        }

/// <summary>
/// True only when a group is selected and its State is SyncRequired; no selection gives false.
/// </summary>
public bool ShowGroupSettingsChangedWarning
        {
            get
            {
                if (this.selectedGroupForConfiguration == null)
                {
                    return false;
                }

                return this.selectedGroupForConfiguration.State == ActiveDirectoryImportStateModel.SyncRequired;
            }
        }

/// <summary>
/// Needs three things at once: the device-type-with-category flag, a selected group, and
/// EnableDeviceTypeSetting. A null activeDirectoryModel falls back to false.
/// </summary>
public bool ShowExtraDevices
        {
            get
            {
                if (callIdContainerAndDeviceTypeWithCategoryIsSelected && selectedGroupForConfiguration != null)
                {
                    return activeDirectoryModel?.EnableDeviceTypeSetting ?? false;
                }

                return false;
            }
        }

public bool ShowAdGroups
        {
            // Checks for null before Any, so a missing group list counts as empty.
            get { return currentActiveDirectoryGroups != null && currentActiveDirectoryGroups.Any(); }
        }

public bool ShowAdSyncUsers
        {
            get { return SyncActiveDirectoryUsers != null && SyncActiveDirectoryUsers.Any(); }
        }

public string GroupFilter
        {
            get
            {
                return groupFilter;
            }

            set
            {
                groupFilter = value;
                OnPropertyChanged(() => GroupFilter);
            }
        }

public Dictionary<Guid, AccessRightGroupModel> AccessRightsGroups
        {
            get
            {
                return existingAccessRightsGroups;
            }
        }

public Dictionary<int, MessagingGroupModel> SettingsGroups
        {
            get
            {
                return existingSettingsGroups;
            }
        }

public bool IsGroupSelected
        {
            get
            {
                return selectedGroupForConfiguration != null;
            }
        }

public bool IsGroupEnabled
        {
            get
            {
                // Comparing the nullable result with false makes a null activeDirectoryModel yield
                // false. The result is true only when the model exists and automatic sync is off.
                return activeDirectoryModel?.EnableAutomaticSync == false;
            }
        }

public bool AnySyncActiveDirectoryUsersAvailable
        {
            // Returns the same result as ShowAdSyncUsers: false for a null or empty user
            // collection.
            get { return SyncActiveDirectoryUsers != null ? SyncActiveDirectoryUsers.Any() : false; }
        }

/// <summary>
/// activeDirectoryModel must be non-null whenever a non-null group is assigned, because its
/// switches are read without a null check.
/// </summary>
public ActiveDirectoryGroupModel SelectedGroupForConfiguration
        {
            get
            {
                return this.selectedGroupForConfiguration;
            }

            set
            {
                // The field is stored before the null test. Assigning null clears the selection
                // but leaves the rows holding the previous group's values; the notifications below
                // still fire.
                selectedGroupForConfiguration = value;
                if (selectedGroupForConfiguration != null)
                {
                    if (activeDirectoryModel.EnableTitleSetting)
                    {
                        // Boolean sync flags map to combo positions: true gives 1, while false or
                        // null gives 0.
                        groupConfiguration.Single(item => item.Index == ConfigurationIndexTitle).SelectedItemIndex = selectedGroupForConfiguration.SyncTitleWithActiveDirectory == true ? 1 : 0;
                    }

                    groupConfiguration.Single(item => item.Index == ConfigurationIndexThumbnail).SelectedItemIndex = selectedGroupForConfiguration.SyncThumbnailWithActiveDirectory == true ? 1 : 0;
                    // The enum is cast straight to an index, so its numeric values must match the
                    // order of that row's combo items.
                    groupConfiguration.Single(item => item.Index == ConfigurationIndexSipId).SelectedItemIndex = (int)selectedGroupForConfiguration.SipIdAttributeContainer;

                    if (activeDirectoryModel.EnableNumericalUserIdSetting)
                    {
                        // Attribute rows use three cases. Null selects item 0. A value found among
                        // the predefined values selects the key of the first entry holding that
                        // value. Any other text clears SelectedItemIndex and is shown as free text
                        // through ComboboxStringContent.
                        if (selectedGroupForConfiguration.NumericalUserIdAttribute == null)
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexNumericalUserId).SelectedItemIndex = 0;
                        }
                        else if (PredefinedNumericalUserIdValues.Values.Contains(SelectedGroupForConfiguration.NumericalUserIdAttribute))
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexNumericalUserId).SelectedItemIndex = PredefinedNumericalUserIdValues.First(x => x.Value == SelectedGroupForConfiguration.NumericalUserIdAttribute).Key;
                        }
                        else
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexNumericalUserId).SelectedItemIndex = null;
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexNumericalUserId).ComboboxStringContent = SelectedGroupForConfiguration.NumericalUserIdAttribute;
                        }
                    }

                    if (activeDirectoryModel.EnablePinSetting)
                    {
                        if (selectedGroupForConfiguration.PinAttribute == null)
                        {
                            // Same three-way mapping as the numerical user id row, using
                            // PredefinedPinValues.
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexPin).SelectedItemIndex = 0;
                        }
                        else if (PredefinedPinValues.Values.Contains(SelectedGroupForConfiguration.PinAttribute))
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexPin).SelectedItemIndex = PredefinedPinValues.First(x => x.Value == SelectedGroupForConfiguration.PinAttribute).Key;
                        }
                        else
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexPin).SelectedItemIndex = null;
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexPin).ComboboxStringContent = SelectedGroupForConfiguration.PinAttribute;
                        }
                    }

                    if (activeDirectoryModel.EnableCompetenceCredentialsSetting)
                    {
                        if (selectedGroupForConfiguration.CompetenceCredentialsAttribute == null)
                        {
                            // Same three-way mapping, using PredefinedCompetenceCredentialsValues.
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexCompetenceCredentials).SelectedItemIndex = 0;
                        }
                        else if (PredefinedCompetenceCredentialsValues.Values.Contains(SelectedGroupForConfiguration.CompetenceCredentialsAttribute))
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexCompetenceCredentials).SelectedItemIndex = PredefinedCompetenceCredentialsValues.First(x => x.Value == SelectedGroupForConfiguration.CompetenceCredentialsAttribute).Key;
                        }
                        else
                        {
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexCompetenceCredentials).SelectedItemIndex = null;
                            groupConfiguration.Single(item => item.Index == ConfigurationIndexCompetenceCredentials).ComboboxStringContent = SelectedGroupForConfiguration.CompetenceCredentialsAttribute;
                        }
                    }

                    if (activeDirectoryModel.EnableDeviceTypeSetting)
                    {
                        // CallIdAttributeContainer is cast to int, so its values must line up with
                        // the messaging number combo order.
                        groupConfiguration.Single(item => item.Index == ConfigurationIndexMessagingNumber).SelectedItemIndex = (int)selectedGroupForConfiguration.CallIdAttributeContainer;
                        // When the group has no default category, -1 is used so that no device
                        // type item is selected.
                        groupConfiguration.Single(item => item.Index == ConfigurationIndexDeviceType).SelectedItemIndex = selectedGroupForConfiguration.DefaultDeviceTypeCategory != null ? selectedGroupForConfiguration.DefaultDeviceTypeCategory.Id : -1;
                    }

                    if (activeDirectoryModel.EnableSharedDeviceTypesWithCategorySetting)
                    {
                        // Unlike the Single lookups above, SingleOrDefault with null-conditional
                        // calls tolerates a missing row. A row index that appears twice still
                        // throws.
                        var sharedWithDeviceExtGroup = groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexSharedWithDeviceExt);
                        sharedWithDeviceExtGroup?.ComboBoxMultiItemsSelected.Clear();

                        // The row's items carry int ids in Model; those matching any of the
                        // group's shared device type categories become the selection.
                        sharedWithDeviceExtGroup?.ComboBoxMultiItemsSelected.AddRange(
                            sharedWithDeviceExtGroup.ComboBoxMultiItems
                                .Where(item => selectedGroupForConfiguration?.DefaultSharedDeviceTypeWithCategories.Any(a => a.Id == (int)item.Model) == true)
                                .Select(item => item.Model));
                    }

                    if (activeDirectoryModel.EnableOrganizationSetting)
                    {
                        var organizations = groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexOrganizations);
                        if (organizations is not null)
                        {
                            // The row gets a new collection copied from the group, so later edits
                            // to the row's selection do not change the group's list.
                            organizations.SelectedOrganizations = new ObservableCollection<OrganizationModel>(selectedGroupForConfiguration.DefaultOrganizations);
                        }
                    }

                    if (activeDirectoryModel.EnableAccessRightsSetting)
                    {
                        // Three rows are filled against the same DefaultAccessRightsGroups,
                        // matched by Guid id: access rights, custom access rights and licensing.
                        // Each row selects only the items present in its own ComboBoxMultiItems,
                        // so one group id lands in whichever row offers it.
                        var accessRightsGroup = groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexAccessRights);
                        // The selection is cleared even when the group has no access rights list,
                        // so selections left from a previously chosen group do not carry over.
                        accessRightsGroup?.ComboBoxMultiItemsSelected.Clear();

                        if (selectedGroupForConfiguration.DefaultAccessRightsGroups != null && accessRightsGroup != null)
                        {
                            accessRightsGroup?.ComboBoxMultiItemsSelected.AddRange(
                                accessRightsGroup.ComboBoxMultiItems.Where(item =>
                                        selectedGroupForConfiguration.DefaultAccessRightsGroups.Any(a => a.Id == (Guid)item.Model))
                                    .Select(genericListItem => genericListItem.Model));
                        }

                        // Cleared and refilled like the access rights row, drawing on the same
                        // group list.
                        var customAccessRightsGroup = groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexCustomAccessRights);
                        customAccessRightsGroup?.ComboBoxMultiItemsSelected.Clear();

                        if (selectedGroupForConfiguration.DefaultAccessRightsGroups != null && customAccessRightsGroup != null)
                        {
                            customAccessRightsGroup?.ComboBoxMultiItemsSelected.AddRange(
                                customAccessRightsGroup.ComboBoxMultiItems.Where(item =>
                                        selectedGroupForConfiguration.DefaultAccessRightsGroups.Any(a => a.Id == (Guid)item.Model))
                                    .Select(genericListItem => genericListItem.Model));
                        }

                        // Licensing items are matched by Guid against DefaultAccessRightsGroups as
                        // well.
                        var licensingGroups = groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexLicensing);
                        licensingGroups?.ComboBoxMultiItemsSelected.Clear();

                        if (selectedGroupForConfiguration.DefaultAccessRightsGroups != null && licensingGroups != null)
                        {
                            licensingGroups?.ComboBoxMultiItemsSelected.AddRange(
                                licensingGroups.ComboBoxMultiItems.Where(item =>
                                        selectedGroupForConfiguration.DefaultAccessRightsGroups.Any(a => a.Id == (Guid)item.Model))
                                    .Select(genericListItem => genericListItem.Model));
                        }
                    }

                    if (activeDirectoryModel.EnableSettingsGroups)
                    {
                        // Settings group items carry int ids in Model and are matched against the
                        // group's SettingsGroups. The row is cleared first, as with the access
                        // rights rows.
                        var settingsConfigurationModel = groupConfiguration.SingleOrDefault(item => item.Index == ConfigurationIndexSettingsGroups);
                        settingsConfigurationModel?.ComboBoxMultiItemsSelected.Clear();

                        if (selectedGroupForConfiguration.SettingsGroups != null && settingsConfigurationModel != null)
                        {
                            settingsConfigurationModel?.ComboBoxMultiItemsSelected.AddRange(
                                settingsConfigurationModel.ComboBoxMultiItems.Where(item =>
                                        selectedGroupForConfiguration.SettingsGroups.Any(a => a.Id == (int)item.Model))
                                    .Select(genericListItem => genericListItem.Model));
                        }
                    }
                }

                // Notifications are raised after every row has been updated, so bound controls
                // read the fully applied configuration.
                OnPropertyChanged(() => IsGroupSelected);
                OnPropertyChanged(() => IsGroupEnabled);
                OnPropertyChanged(() => SelectedGroupForConfiguration);
                OnPropertyChanged(() => ShowExtraDevices);
                OnPropertyChanged(() => ShowGroupSettingsChangedWarning);
            }
        }
    }
