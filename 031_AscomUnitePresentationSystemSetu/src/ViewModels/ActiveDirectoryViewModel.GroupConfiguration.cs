/*
 * Builds the rows of the Active Directory group configuration grid and handles edits to its
 * editable combo boxes. PopulateGroupConfiguration clears the GroupConfiguration collection and
 * rebuilds it in a fixed order from activeDirectoryModel, SelectedGroupForConfiguration and the
 * cached device type, access rights and settings group dictionaries. Some rows subscribe handlers
 * from this class to SelectionChanged or EditableComboboxEdited. Each handler finds its row again
 * by its localized header, updates the row's IsValid flag and then calls RaiseCanExecuteChanged on
 * UpdateActiveDirectoryGroupCommand, so the command's enabled state follows the validity of the
 * rows.
 */
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Services;
using Ascom.Unite.Presentation.Facades.ViewModels;
using Ascom.Unite.Presentation.SystemSetup.Attributes;
using Ascom.Unite.Presentation.SystemSetup.Models.Enums;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Extensions;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Mapping;
using Ascom.Unite.UtilityLibrary.Mvvm;
using Ascom.Unite.UtilityLibrary.Services;
using AutoMapper;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Models = Ascom.Unite.Presentation.SystemSetup.Models;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class ActiveDirectoryViewModel : SearchViewModel<Models.SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
    {
        /// <summary>
        /// Rebuilds every configuration row from scratch, so it can run again whenever the selected
        /// group or the feature switches change. The rows are added in display order: text rows for
        /// directory attributes, editable combo boxes, fixed choice combo boxes, a divider, device
        /// type rows, organizations, the three access right rows and settings groups. Each row
        /// carries an Index constant that identifies it apart from its position, since the initials
        /// row is optional and shifts the positions of the rows after it.
        /// </summary>
        private void PopulateGroupConfiguration()
        {
            // Clearing first means repeated calls never duplicate rows. The handlers hooked onto
            // the old row objects stay attached to those discarded objects.
            this.GroupConfiguration.Clear();

            // Fixed text rows: StringContent holds the directory attribute read for that column,
            // and IsTextField makes the row display it as plain text, not a choice.
            var securityIdentifier = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.Sid"),
                StringContent = "securityIdentifier",
                IsTextField = true,
                Index = ConfigurationIndexSid,
            };
            this.GroupConfiguration.Add(securityIdentifier);

            var userName = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.UserName"),
                StringContent = "samAccountName",
                IsTextField = true,
                Index = ConfigurationIndexUserName,
            };
            this.GroupConfiguration.Add(userName);
            var firstName = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.FirstName"),
                StringContent = "givenName",
                IsTextField = true,
                Index = ConfigurationIndexFirstName,
            };
            this.GroupConfiguration.Add(firstName);

            var middleName = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.MiddleName"),
                StringContent = "middleName",
                IsTextField = true,
                Index = ConfigurationIndexMiddleName,
            };
            this.GroupConfiguration.Add(middleName);

            var lastName = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.LastName"),
                StringContent = "sn",
                IsTextField = true,
                Index = ConfigurationIndexLastName,
            };
            this.GroupConfiguration.Add(lastName);

            // The initials row exists only when initials are imported; in any other mode it is
            // left out entirely, not merely disabled.
            if (activeDirectoryModel.EnableInitialSetting == ActiveDirectoryImportInitialsModeEnumModel.Import)
            {
                var initialsModel = new Models.ActiveDirectoryGroupConfigurationModel()
                {
                    RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.Initials"),
                    StringContent = "initials",
                    IsTextField = true,
                    Index = ConfigurationIndexInitials,
                };
                this.GroupConfiguration.Add(initialsModel);
            }

            var employeeId = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.EmployeeId"),
                StringContent = "employeeID",
                IsTextField = true,
                Index = ConfigurationIndexEmployeeId,
            };
            this.GroupConfiguration.Add(employeeId);

            var email = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory_Header_Email"),
                StringContent = "mail",
                IsTextField = true,
                Index = ConfigurationIndexEmail,
            };
            this.GroupConfiguration.Add(email);

            // Editable combo box: the user either picks a predefined attribute or types a custom
            // attribute name. IsEnabled follows the matching feature switch, and WarningToolTip
            // carries the localized warning text for the row.
            var numericalUserId = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.NumericalUserId"),
                IsComboBox = true,
                Index = ConfigurationIndexNumericalUserId,
                IsEditableCombobox = true,
                ComboBoxItems = PredefinedNumericalUserIdValues,
                IsEnabled = activeDirectoryModel.EnableNumericalUserIdSetting,
                WarningToolTip = resourceManager.GetStringSafe("ActiveDirectory.Header.NumericalUserIdWarning"),
            };
            // Picks the initial state in three cases. With no group or no stored attribute, the
            // first entry (key 0) is selected. A stored attribute equal to a predefined value
            // selects that entry's key. Any other stored text is shown as typed content with no
            // selected entry.
            if (SelectedGroupForConfiguration == null || SelectedGroupForConfiguration.NumericalUserIdAttribute == null)
            {
                //No configuration value set yet - using default value
                numericalUserId.SelectedItemIndex = 0;
            }
            else if (PredefinedNumericalUserIdValues.Values.Contains(SelectedGroupForConfiguration.NumericalUserIdAttribute))
            {
                // Reverse lookup from value to key. For example, if the predefined values were {0:
                // "a", 1: "b"} and the stored attribute were "b", the selected index would become
                // 1. The Contains check above guarantees First finds a match.
                numericalUserId.SelectedItemIndex = PredefinedNumericalUserIdValues.First(x => x.Value == SelectedGroupForConfiguration.NumericalUserIdAttribute).Key;
            }
            else
            {
                // A null SelectedItemIndex is the marker the edit handlers use to mean that the
                // row holds free text, not a list selection.
                numericalUserId.SelectedItemIndex = null;
                numericalUserId.ComboboxStringContent = SelectedGroupForConfiguration.NumericalUserIdAttribute;
            }
            // Both events are hooked so that picking an entry and typing text each revalidate the
            // row and refresh the update command.
            numericalUserId.SelectionChanged += NumericalUserId_SelectionChanged;
            numericalUserId.EditableComboboxEdited += NumericalUserId_EditableComboboxEdited;
            this.GroupConfiguration.Add(numericalUserId);

            // Same three-way initial selection as the numerical user id row, applied to the PIN
            // attribute and PredefinedPinValues.
            var pin = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.Pin"),
                IsComboBox = true,
                Index = ConfigurationIndexPin,
                IsEditableCombobox = true,
                ComboBoxItems = PredefinedPinValues,
                IsEnabled = activeDirectoryModel.EnablePinSetting,
                WarningToolTip = resourceManager.GetStringSafe("ActiveDirectory.Header.PinWarning"),
            };
            if (SelectedGroupForConfiguration == null || SelectedGroupForConfiguration.PinAttribute == null)
            {
                //No configuration value set yet - using default value
                pin.SelectedItemIndex = 0;
            }
            else if (PredefinedPinValues.Values.Contains(SelectedGroupForConfiguration.PinAttribute))
            {
                pin.SelectedItemIndex = PredefinedPinValues.First(x => x.Value == SelectedGroupForConfiguration.PinAttribute).Key;
            }
            else
            {
                pin.SelectedItemIndex = null;
                pin.ComboboxStringContent = SelectedGroupForConfiguration.PinAttribute;
            }
            pin.SelectionChanged += Pin_SelectionChanged;
            pin.EditableComboboxEdited += Pin_EditableComboboxEdited;
            this.GroupConfiguration.Add(pin);

            // Same pattern again for competence credentials, using
            // PredefinedCompetenceCredentialsValues and its own handlers.
            var competenceCredentials = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.CompetenceCredentials"),
                IsComboBox = true,
                Index = ConfigurationIndexCompetenceCredentials,
                IsEditableCombobox = true,
                ComboBoxItems = PredefinedCompetenceCredentialsValues,
                IsEnabled = activeDirectoryModel.EnableCompetenceCredentialsSetting,
                WarningToolTip = resourceManager.GetStringSafe("ActiveDirectory.Header.CompetenceCredentialsWarning"),
            };
            if (SelectedGroupForConfiguration == null || SelectedGroupForConfiguration.CompetenceCredentialsAttribute == null)
            {
                //No configuration value set yet - using default value
                competenceCredentials.SelectedItemIndex = 0;
            }
            else if (PredefinedCompetenceCredentialsValues.Values.Contains(SelectedGroupForConfiguration.CompetenceCredentialsAttribute))
            {
                competenceCredentials.SelectedItemIndex = PredefinedCompetenceCredentialsValues.First(x => x.Value == SelectedGroupForConfiguration.CompetenceCredentialsAttribute).Key;
            }
            else
            {
                competenceCredentials.SelectedItemIndex = null;
                competenceCredentials.ComboboxStringContent = SelectedGroupForConfiguration.CompetenceCredentialsAttribute;
            }
            competenceCredentials.SelectionChanged += CompetenceCredentials_SelectionChanged;
            competenceCredentials.EditableComboboxEdited += CompetenceCredentials_EditableComboboxEdited;
            this.GroupConfiguration.Add(competenceCredentials);

            // The items come from the CallIdAttributeContainerModel enum, so the selected index is
            // the enum value cast to int. With no group selected, the row defaults to
            // TelephoneNumber. This row is always enabled and has no warning text.
            var sipId = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.SipId"),
                IsComboBox = true,
                ComboBoxItems = GetKeyValuePairsFromEnum(typeof(CallIdAttributeContainerModel)),
                Index = ConfigurationIndexSipId,
                SelectedItemIndex = SelectedGroupForConfiguration != null ? (int?)SelectedGroupForConfiguration.SipIdAttributeContainer : (int?)CallIdAttributeContainerModel.TelephoneNumber,
                IsEnabled = true,
            };
            sipId.SelectionChanged += SipId_SelectionChanged;
            this.GroupConfiguration.Add(sipId);

            // Two fixed choices keyed 0 and 1. With no group selected the default is 0, meaning no
            // image, while the title row below defaults to 1 in the same case.
            var thumbnail = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory_Image"),
                Index = ConfigurationIndexThumbnail,
                IsComboBox = true,
                ComboBoxItems = new Dictionary<int, string>(),
                SelectedItemIndex =
                    (SelectedGroupForConfiguration != null && SelectedGroupForConfiguration.SyncThumbnailWithActiveDirectory) ?
                        1 : 0,
                IsEnabled = true,
            };
            // Keys must match the 0 and 1 values produced by SelectedItemIndex above.
            thumbnail.ComboBoxItems.Add(0, "Do not use image");
            thumbnail.ComboBoxItems.Add(1, "Sync with Active directory CN=thumbnail");
            this.GroupConfiguration.Add(thumbnail);

            // With no group selected, or with the group's title sync flag set, choice 1 (sync
            // title) is selected; only a group with the flag cleared gets 0.
            var title = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.Title"),
                Index = ConfigurationIndexTitle,
                IsComboBox = true,
                ComboBoxItems = new Dictionary<int, string>(),
                SelectedItemIndex =
                    (SelectedGroupForConfiguration == null || SelectedGroupForConfiguration.SyncTitleWithActiveDirectory) ?
                        1 : 0,
                IsEnabled = activeDirectoryModel.EnableTitleSetting,
            };
            title.ComboBoxItems.Add(0, "Do not use title");
            title.ComboBoxItems.Add(1, "Sync with Active directory CN=title");
            this.GroupConfiguration.Add(title);

            // The group's stored container is used only when a group exists and device type
            // settings are enabled; otherwise the row shows TelephoneNumber. It shares its
            // selection handler with the device type row.
            var messagingNumberConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.MessagingNumber"),
                IsComboBox = true,
                ComboBoxItems = GetKeyValuePairsFromEnum(typeof(CallIdAttributeContainerModel)),
                Index = ConfigurationIndexMessagingNumber,
                SelectedItemIndex = SelectedGroupForConfiguration != null && activeDirectoryModel.EnableDeviceTypeSetting ?
                    (int?)SelectedGroupForConfiguration.CallIdAttributeContainer :
                    (int?)CallIdAttributeContainerModel.TelephoneNumber,
                WarningToolTip = resourceManager.GetStringSafe("ActiveDirectory.Header.MessagingNumberWarning"),
                IsEnabled = activeDirectoryModel.EnableDeviceTypeSetting,
            };
            messagingNumberConfiguration.SelectionChanged += MessagingNumberOrDeviceType_SelectionChanged;
            this.GroupConfiguration.Add(messagingNumberConfiguration);

            // A row that only sets IsDivider, used as a visual separator; it has no Index, header
            // or items.
            var devicePriority = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                IsDivider = true,
            };
            this.GroupConfiguration.Add(devicePriority);

            // Items are filled below from non-system device types, keyed by device type Id, so
            // SelectedItemIndex holds a device type Id, not a list position.
            var deviceTypeConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.DeviceTypeWithCategoryName"),
                IsComboBox = true,
                ComboBoxItems = new Dictionary<int, string>(),
                Index = ConfigurationIndexDeviceType,
                WarningToolTip = resourceManager.GetStringSafe("ActiveDirectory.Header.DeviceTypeWarning"),
                IsEnabled = activeDirectoryModel.EnableDeviceTypeSetting
            };
            // Both branches that have no usable category fall back to -1, which matches no Id in
            // the items, so the combo box starts with nothing selected.
            if (activeDirectoryModel.EnableDeviceTypeSetting)
            {
                if (SelectedGroupForConfiguration != null && SelectedGroupForConfiguration.DefaultDeviceTypeCategory != null)
                {
                    deviceTypeConfiguration.SelectedItemIndex = SelectedGroupForConfiguration.DefaultDeviceTypeCategory.Id;
                }
                else
                {
                    deviceTypeConfiguration.SelectedItemIndex = -1;
                }
            }
            else
            {
                deviceTypeConfiguration.SelectedItemIndex = -1;
            }
            
            // existingPersonalDeviceTypesWithCategory is rebuilt alongside the combo items, so
            // both always hold the same non-system device types.
            existingPersonalDeviceTypesWithCategory.Clear();
            // Only device types whose ShareKind is not System go into this single-choice row;
            // system types go into the shared multi-select row below.
            foreach (var deviceType in DeviceTypesWithCategory.Values.Where(d => d.ShareKind != DeviceShareKindModel.System))
            {
                deviceTypeConfiguration.ComboBoxItems.Add(deviceType.Id, deviceType.Name);
                existingPersonalDeviceTypesWithCategory.Add(deviceType);
            }
            // The view is refreshed after the personal list has been rebuilt, so that it is
            // evaluated against the new contents.
            this.ExtraDeviceTypesWithCategory.View.Refresh();
            deviceTypeConfiguration.SelectionChanged += MessagingNumberOrDeviceType_SelectionChanged;
            this.GroupConfiguration.Add(deviceTypeConfiguration);

            // Multi-select row listing only device types with ShareKind System, each as a name and
            // Id list item.
            var sharedDeviceExtConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.SharedDeviceTypesWithCategory"),
                IsComboBoxMultiSelect = true,
                Index = ConfigurationIndexSharedWithDeviceExt,
                ComboBoxMultiItems = new ObservableCollection<GenericListItem<object>>(),
                IsEnabled = activeDirectoryModel.EnableSharedDeviceTypesWithCategorySetting,
            };
            // Each GenericListItem carries the display name plus the Id as its value.
            sharedDeviceExtConfiguration.ComboBoxMultiItems.AddRange(DeviceTypesWithCategory.Values.Where(dt => dt.ShareKind == DeviceShareKindModel.System).Select(dt => new GenericListItem<object>(dt.Name, dt.Id)));
            sharedDeviceExtConfiguration.SelectionChanged += DeviceTypeSharedConfiguration_SelectionChanged;
            this.GroupConfiguration.Add(sharedDeviceExtConfiguration);

            // Organization tree picker; it starts with an empty selection here, and nothing in
            // this method fills it.
            var organizationsConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.Organizations"),
                IsOrganizationComboBoxTreeView = true,
                Index = ConfigurationIndexOrganizations,
                SelectedOrganizations = new ObservableCollection<OrganizationModel>(),
                IsEnabled = activeDirectoryModel.EnableOrganizationSetting,
            };
            this.GroupConfiguration.Add(organizationsConfiguration);

            // The three access right rows are all switched on and off by
            // EnableAccessRightsSetting. They are filled together by one loop below, and only then
            // added to the grid.
            var accessRightsGroupsConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.AccessRightsGroups"),
                IsComboBoxMultiSelect = true,
                Index = ConfigurationIndexAccessRights,
                ComboBoxMultiItems = new ObservableCollection<GenericListItem<object>>(),
                IsEnabled = activeDirectoryModel.EnableAccessRightsSetting,
            };

            var customAccessRightsGroupsConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.CustomAccessRightsGroups"),
                IsComboBoxMultiSelect = true,
                Index = ConfigurationIndexCustomAccessRights,
                ComboBoxMultiItems = new ObservableCollection<GenericListItem<object>>(),
                IsEnabled = activeDirectoryModel.EnableAccessRightsSetting,
            };

            var licensingGroupsConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory.Header.LicensingGroups"),
                IsComboBoxMultiSelect = true,
                Index = ConfigurationIndexLicensing,
                ComboBoxMultiItems = new ObservableCollection<GenericListItem<object>>(),
                IsEnabled = activeDirectoryModel.EnableAccessRightsSetting,
            };

            // Groups are sorted by name before being split, so each of the three rows lists its
            // groups alphabetically.
            foreach (var accessRightGroup in existingAccessRightsGroups.Values.OrderBy(a => a.Name))
            {
                GenericListItem<object> listItem = new GenericListItem<object>(accessRightGroup.Name, accessRightGroup.Id);
                // Each group goes into the row that matches its Kind. A group whose Kind is none
                // of Licensing, CustomRights or UserRights is left out of all three rows.
                if (accessRightGroup.Kind == AccessRightGroupModel.GroupKind.Licensing)
                {
                    licensingGroupsConfiguration.ComboBoxMultiItems.Add(listItem);
                }
                else if (accessRightGroup.Kind == AccessRightGroupModel.GroupKind.CustomRights)
                {
                    customAccessRightsGroupsConfiguration.ComboBoxMultiItems.Add(listItem);
                }
                else if (accessRightGroup.Kind == AccessRightGroupModel.GroupKind.UserRights)
                {
                    accessRightsGroupsConfiguration.ComboBoxMultiItems.Add(listItem);
                }
            }
            // Added after the loop in the order user rights, custom rights, licensing, whatever
            // order the groups came in.
            this.GroupConfiguration.Add(accessRightsGroupsConfiguration);
            this.GroupConfiguration.Add(customAccessRightsGroupsConfiguration);
            this.GroupConfiguration.Add(licensingGroupsConfiguration);

            // Settings groups multi-select, enabled by EnableSettingsGroups and filled from
            // existingSettingsGroups sorted by name.
            var settingsGroupsConfiguration = new Models.ActiveDirectoryGroupConfigurationModel()
            {
                RowHeader = resourceManager.GetStringSafe("ActiveDirectory_SyncSettingsGroups"),
                IsComboBoxMultiSelect = true,
                Index = ConfigurationIndexSettingsGroups,
                ComboBoxMultiItems = new ObservableCollection<GenericListItem<object>>(),
                IsEnabled = activeDirectoryModel.EnableSettingsGroups,
            };
            foreach (var messagingGroup in existingSettingsGroups.Values.OrderBy(a => a.Name))
            {
                GenericListItem<object> listItem = new GenericListItem<object>(messagingGroup.Name, messagingGroup.Id);
                settingsGroupsConfiguration.ComboBoxMultiItems.Add(listItem);
            }
            // This row hooks both a selection handler and an edit handler, unlike the other
            // multi-select rows.
            settingsGroupsConfiguration.SelectionChanged += SettingsGroupConfiguration_SelectionChanged;
            settingsGroupsConfiguration.EditableComboboxEdited += SettingsGroupId_EditableComboboxEdited;
            this.GroupConfiguration.Add(settingsGroupsConfiguration);
        }

        /// <summary>
        /// Runs when the user types in the numerical user id combo box. It finds the row by its
        /// localized header, marks it valid only while typed text is present and no list entry is
        /// selected, then refreshes the update command.
        /// </summary>
        private void NumericalUserId_EditableComboboxEdited(object sender, EventArgs e)
        {
            // The lookup matches on the localized header text, so it depends on the header string
            // being identical to the one used when the row was built. SingleOrDefault throws if
            // two rows share that header.
            var groupForConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.NumericalUserId"));
            if (groupForConfiguration == null)
            {
                return;
            }
            // When a list entry is selected, typing does not change IsValid; the selection handler
            // owns validity in that case. For example, if the user clears the entry and types "
            // ", IsValid becomes false.
            if (!groupForConfiguration.SelectedItemIndex.HasValue)
            {
                //No selection chosen - may be text
                groupForConfiguration.IsValid = !string.IsNullOrWhiteSpace(groupForConfiguration.ComboboxStringContent);
            }
            // Makes bound controls query CanExecute again, so the update button reflects the new
            // IsValid value.
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Runs when the selected entry changes. The row counts as valid exactly when an entry is
        /// selected; clearing the selection marks it invalid until text is typed and the edit
        /// handler runs.
        /// </summary>
        private void NumericalUserId_SelectionChanged(object sender, EventArgs e)
        {
            var groupForConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.NumericalUserId"));

            // This handler dereferences the lookup result directly; the edit handler guards
            // against a missing row instead.
            groupForConfiguration.IsValid = groupForConfiguration.SelectedItemIndex.HasValue;
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Same rule as the numerical user id edit handler, for the PIN row. Typed text counts only
        /// while no list entry is selected, and empty or whitespace text is invalid.
        /// </summary>
        private void Pin_EditableComboboxEdited(object sender, EventArgs e)
        {
            var groupForConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.Pin"));
            if (groupForConfiguration == null)
            {
                return;
            }
            // A row with a selected entry keeps its current IsValid, since the selection handler
            // set it.
            if (!groupForConfiguration.SelectedItemIndex.HasValue)
            {
                //No selection chosen - may be text
                groupForConfiguration.IsValid = !string.IsNullOrWhiteSpace(groupForConfiguration.ComboboxStringContent);
            }
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// PIN row selection handler: valid exactly when an entry is selected, then the update
        /// command is refreshed.
        /// </summary>
        private void Pin_SelectionChanged(object sender, EventArgs e)
        {
            var groupForConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.Pin"));

            groupForConfiguration.IsValid = groupForConfiguration.SelectedItemIndex.HasValue;
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Same rule for competence credentials typed text: with no entry selected, the row is
        /// valid only when the text is not empty or whitespace.
        /// </summary>
        private void CompetenceCredentials_EditableComboboxEdited(object sender, EventArgs e)
        {
            var groupForConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.CompetenceCredentials"));
            if (groupForConfiguration == null)
            {
                return;
            }
            // With an entry selected, IsValid is left unchanged here.
            if (!groupForConfiguration.SelectedItemIndex.HasValue)
            {
                //No selection chosen - may be text
                groupForConfiguration.IsValid = !string.IsNullOrWhiteSpace(groupForConfiguration.ComboboxStringContent);
            }
            // Refreshes the update command even when IsValid did not change, so the command's
            // state is re-read after every edit.
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }
    }
}
