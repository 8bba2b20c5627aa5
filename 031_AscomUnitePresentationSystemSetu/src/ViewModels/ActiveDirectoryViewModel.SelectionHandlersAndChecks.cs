/*
 * Holds the Active Directory screen's selection handlers, command checks, user import flow and
 * part of its data loading. Selection handlers on the group configuration rows set each row's
 * IsValid, keep the main device fields (mainDeviceModuleId, mainDeviceTypeWithCategory,
 * mainDeviceCallIdMapping) up to date, flag conflicting extra devices, and then re-query
 * UpdateActiveDirectoryGroupCommand, whose OkTo check reads that state. Adding users runs through
 * a chain of dialogs: a filter warning, then a no-selection prompt, then an error or warning
 * summary, and only then SynchronizationFacade imports the users. Data loading uses shared
 * isGetting and needs flags, clears them when a load finishes, and then calls
 * CheckForRefreshNeeds.
 */
using AutoMapper;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts.Extensions;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Commands;
using Prism.Regions;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.Commands;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using System.Text;
using System;
using Ascom.Unite.Presentation.ViewModels;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
    {

        #region private events handlers

        private void CompetenceCredentials_SelectionChanged(object sender, EventArgs e)
        {
            // Rows are found by their localized header text, so a header resource that matches no
            // row, or matches more than one row, gives null or an exception here. The row is valid
            // only once an item is selected; a null SelectedItemIndex makes it invalid.
            var cCGroupConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.CompetenceCredentials"));
            cCGroupConfiguration.IsValid = cCGroupConfiguration.SelectedItemIndex.HasValue;
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Creates a dictionary which keys are the index of the enum value and the values are their names 
        /// </summary>
        /// <param name="enumType">The enum type that will be used to create the dictionary</param>
        /// <returns>A dictionary with the keys being the indexes for the enum values and the values their names</returns>
        private static Dictionary<int, string> GetKeyValuePairsFromEnum(Type enumType)
        {
            // Enum.GetNames and Enum.GetValues return their entries in the same order, so names[i]
            // belongs to values[i]. Unboxing to int needs an int-based enum, and an enum with two
            // names for one value makes Add throw.
            var enumNames = Enum.GetNames(enumType);
            var enumValues = Enum.GetValues(enumType);

            var keyValuePairs = new Dictionary<int, string>();

            for (int i = 0; i < enumValues.Length; i++)
            {
                keyValuePairs.Add((int)enumValues.GetValue(i), enumNames[i]);
            }

            // GetValues sorts by unsigned magnitude, so negative values come last. Copying the
            // pairs in signed key order fixes that: values 0, 5 and -1 come back as keys -1, 0, 5.
            var orderedKVPairs = new Dictionary<int, string>();
            
            foreach(var kv in keyValuePairs.OrderBy(a => a.Key))
                orderedKVPairs.Add(kv.Key, kv.Value);

            return orderedKVPairs;
        }

        private void MessagingNumberOrDeviceType_SelectionChanged(object sender, EventArgs e)
        {
            // Cleared first so that the early return below leaves extra devices reported as not
            // configurable.
            callIdContainerAndDeviceTypeWithCategoryIsSelected = false;

            var messagingNumberGroupConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.MessagingNumber"));
            var selectedDeviceType = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.DeviceTypeWithCategoryName"));
            if (messagingNumberGroupConfiguration == null || selectedDeviceType == null)
            {
                // One of the rows is absent from the configuration, so only the visibility binding
                // is refreshed before leaving.
                OnPropertyChanged(() => ShowExtraDevices);
                return;
            }
            // A nullable index that is null fails "> 0", so no selection and index 0 both give
            // module id 0.
            mainDeviceModuleId = selectedDeviceType.SelectedItemIndex > 0
                ? DeviceTypesWithCategory.FirstOrDefault(item => item.Key == selectedDeviceType.SelectedItemIndex).Value.Category.Module.Id
                : 0;
            // The extra device type view is refreshed after mainDeviceModuleId has been updated.
            ExtraDeviceTypesWithCategory.View.Refresh();
            // The messaging number and the device type must be set together or left out together.
            // Index 0 with 0 is valid and 2 with 3 is valid, but 2 with 0 marks both rows invalid.
            // A null index satisfies neither comparison, so null with null is also invalid.
            if ((messagingNumberGroupConfiguration.SelectedItemIndex <= 0 && selectedDeviceType.SelectedItemIndex <= 0) ||
                (messagingNumberGroupConfiguration.SelectedItemIndex > 0 && selectedDeviceType.SelectedItemIndex > 0))
            {
                messagingNumberGroupConfiguration.IsValid = true;
                selectedDeviceType.IsValid = true;
            }
            else
            {
                messagingNumberGroupConfiguration.IsValid = false;
                selectedDeviceType.IsValid = false;
            }
            // Both values are kept in fields because the extra-device checks below and other
            // handlers compare against the main device.
            mainDeviceTypeWithCategory = DeviceTypesWithCategory.FirstOrDefault(item => item.Key == selectedDeviceType.SelectedItemIndex).Value;
            mainDeviceCallIdMapping = messagingNumberGroupConfiguration.SelectedItemIndex.GetValueOrDefault();
            
            // Callidcontainer and device type must be selected for extra devices to be valid
            callIdContainerAndDeviceTypeWithCategoryIsSelected = messagingNumberGroupConfiguration.SelectedItemIndex.GetValueOrDefault() > 0 && selectedDeviceType.SelectedItemIndex.GetValueOrDefault() > 0;

            // Reads SelectedItemIndex with a default of 0 when the messaging number row has no
            // selection, and Single throws when that row is missing or appears twice.
            var callIdAttributeContainer = (CallIdAttributeContainerModel)groupConfiguration.Single(item => item.Index == ConfigurationIndexMessagingNumber).SelectedItemIndex.GetValueOrDefault();

            // Raised after callIdContainerAndDeviceTypeWithCategoryIsSelected is updated, so
            // bindings and the add command see the new value.
            OnPropertyChanged(() => ShowExtraDevices);
            AddExtraDeviceCommand.RaiseCanExecuteChanged();

            // An extra device collides when it uses the same call ID container as the main device
            // and its category matches the main category's Service and Ip but sits on a different
            // module. Each condition must hold, and a main device with no call ID mapping never
            // collides.
            selectedGroupForConfiguration.ExtraDevices.ForEach(item =>
            {
                item.ExtraNumberCollidesWithMainDevice = mainDeviceCallIdMapping > 0 && mainDeviceTypeWithCategory.Category != null && item.DeviceTypeWithCategory.Category != null &&
                                                         item.DeviceTypeWithCategory.Category.Module.Id != mainDeviceTypeWithCategory.Category.Module.Id &&
                                                         item.DeviceTypeWithCategory.Category.Service == mainDeviceTypeWithCategory.Category.Service &&
                                                         item.DeviceTypeWithCategory.Category.Ip == mainDeviceTypeWithCategory.Category.Ip &&
                                                         item.CallIdAttributeContainer == callIdAttributeContainer;
            });

            // An extra device on a different module from the main device is flagged whenever a
            // main call ID mapping exists, so every colliding item also gets this flag.
            // OkToUpdateActiveDirectoryGroup refuses while either flag is set on any extra device.
            selectedGroupForConfiguration.ExtraDevices.ForEach(item =>
            {
                item.ExtraNumberNotSameModuleAsMainDevice = mainDeviceCallIdMapping > 0 && mainDeviceTypeWithCategory.Category != null && item.DeviceTypeWithCategory.Category != null &&
                                                            item.DeviceTypeWithCategory.Category.Module.Id != mainDeviceTypeWithCategory.Category.Module.Id;
            });

            // Raised last so the update command is judged on the new validity and extra-device
            // flags.
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }

        private void SipId_SelectionChanged(object sender, EventArgs e)
        {
            // Nothing about this row is validated here; the handler only makes the update command
            // re-run OkToUpdateActiveDirectoryGroup.
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }

        private void DeviceTypeSharedConfiguration_SelectionChanged(object sender, EventArgs e)
        {
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }

        private void SettingsGroupConfiguration_SelectionChanged(object sender, EventArgs e)
        {
            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
        }

        private void SettingsGroupId_EditableComboboxEdited(object sender, EventArgs e)
        {
            // For an editable combo box, typed text counts as a value. With no list item chosen,
            // the row is valid only when the text is not blank. When a list item is selected,
            // IsValid is left as it is.
            var settingsGroupIdGroupConfiguration = GroupConfiguration.SingleOrDefault(g => g.RowHeader == resourceManager.GetStringSafe("ActiveDirectory.Header.SettingsGroupId"));
            if (settingsGroupIdGroupConfiguration == null) return;
            if (settingsGroupIdGroupConfiguration.SelectedItemIndex == null)
            {
                settingsGroupIdGroupConfiguration.IsValid = !string.IsNullOrWhiteSpace(settingsGroupIdGroupConfiguration.ComboboxStringContent);
            }
        }

        #endregion

        #region private methods

        private void OnMiscDataComplete()
        {
            // Without a loaded Active Directory model there is nothing to fill, and the busy state
            // and flags are left untouched.
            if (activeDirectoryModel == null) return;

            // Sync users are only fetched after the groups task completes. The continuation is not
            // tied to the UI context, and this method does not wait for it.
            GetGroups().ContinueWith(task =>
            {
                GetSyncActiveDirectoryUsers();
            });

            PopulateGroupConfiguration();

            ReadAvailableGroups();

            BusyWaiter.SetBusyState("RefreshActiveDirectory", false);
            // Every loading flag is cleared before CheckForRefreshNeeds. While these flags or
            // isDoingFullRefresh were set, loaders such as GetCompetenceCredentials only recorded
            // a needs flag instead of querying.
            isDoingFullRefresh = false;

            isGettingDeviceTypeWithCategories = false;
            isGettingOrganizations = false;
            isGettingSettingsGroups = false;
            isGettingGroups = false;
            isGettingSyncActiveDirectoryUsers = false;
            isGettingCompetenceCredentials = false;

            CheckForRefreshNeeds();
        }

        private bool OkToAddToUniteAdmin()
        {
            if (activeDirectoryModel == null) return false;
            // In manual sync mode only the five "already exist" statuses block the import, and any
            // other status is allowed. An empty selection returns true in both modes.
            if (activeDirectoryModel.EnableAutomaticSync == false)
            {
                foreach (var suser in selectedSyncActiveDirectoryUsers)
                {
                    if ((suser.Status == SyncActiveDirectoryUserImportStateModel.UsernameAlreadyExist) ||
                        (suser.Status == SyncActiveDirectoryUserImportStateModel.CallIdAlreadyExist) ||
                        (suser.Status == SyncActiveDirectoryUserImportStateModel.DeviceAndCallIdAlreadyExist) ||
                        (suser.Status == SyncActiveDirectoryUserImportStateModel.DeviceWithCallIdAlreadyExist) ||
                        (suser.Status == SyncActiveDirectoryUserImportStateModel.NumericalUserIdAlreadyExist)
                       )
                    {
                        return false;
                    }
                }
                return true;
            }

            foreach (var suser in selectedSyncActiveDirectoryUsers)
            {
                // With automatic sync on, every selected user must carry a status that allows
                // import; None, CallIdCreated, UserDisabled, all "already exist" states and users
                // being imported or deleted block it, while a failed import may be tried again.
                switch (suser.Status)
                {
                    case SyncActiveDirectoryUserImportStateModel.None:
                    case SyncActiveDirectoryUserImportStateModel.CallIdCreated:
                    case SyncActiveDirectoryUserImportStateModel.UsernameAlreadyExist:
                    case SyncActiveDirectoryUserImportStateModel.UserDisabled:
                    case SyncActiveDirectoryUserImportStateModel.CallIdAlreadyExist:
                    case SyncActiveDirectoryUserImportStateModel.DeviceAndCallIdAlreadyExist:
                    case SyncActiveDirectoryUserImportStateModel.DeviceWithCallIdAlreadyExist:
                    case SyncActiveDirectoryUserImportStateModel.NumericalUserIdAlreadyExist:
                    case SyncActiveDirectoryUserImportStateModel.InProgress:
                    case SyncActiveDirectoryUserImportStateModel.PendingDelete:
                    case SyncActiveDirectoryUserImportStateModel.MarkedAsPendingDelete:
                    case SyncActiveDirectoryUserImportStateModel.MarkedAsPendingGroupFix:
                        return false;
                    case SyncActiveDirectoryUserImportStateModel.UserOverwritten:
                    case SyncActiveDirectoryUserImportStateModel.DeviceOverwritten:
                    case SyncActiveDirectoryUserImportStateModel.UserAndDeviceOverwritten:
                    case SyncActiveDirectoryUserImportStateModel.Success:
                    case SyncActiveDirectoryUserImportStateModel.ThumbnailMissing:
                    case SyncActiveDirectoryUserImportStateModel.MessagingNumberNotSet:
                    case SyncActiveDirectoryUserImportStateModel.DeviceTypeNotValid:
                    case SyncActiveDirectoryUserImportStateModel.OrganizationsNotSet:
                    case SyncActiveDirectoryUserImportStateModel.AccessRightsNotSet:
                    case SyncActiveDirectoryUserImportStateModel.SipIdNeeded:
                    case SyncActiveDirectoryUserImportStateModel.LicenseNeeded:
                    case SyncActiveDirectoryUserImportStateModel.PinIsNotValid:
                    case SyncActiveDirectoryUserImportStateModel.Succeeded:
                    case SyncActiveDirectoryUserImportStateModel.Failed:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserWithCallIdHasNoDefaultDeviceType:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserDeviceUpdateDeviceAddressInUse:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserImportLicenseError:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdMalformed:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserSysAdminConflict:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserSyncDelete:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserCallIdCollideWithModulePrefix:
                    case SyncActiveDirectoryUserImportStateModel.FailedUserDeviceTypeOnMultipleModules:
                        break;
                    default:
                        // Every status must appear in one of the lists above. A new enum member
                        // reaches this throw when a selected user carries it.
                        throw new NotImplementedException("Programming Error: Need to add explicit case for each enum status.");
                }
            }
            return true;
        }

        private bool OkToDeleteFromSyncTable()
        {
            // Deleting also needs at least one sync user to be present.
            return CheckEnableAutomaticSync() && AnySyncActiveDirectoryUsersAvailable;
        }

        private bool OkToAddActiveDirectoryGroup()
        {
            return CheckEnableAutomaticSync();
        }

        private bool OkToRemoveActiveDirectoryGroup()
        {
            return CheckEnableAutomaticSync();
        }

        private bool OkToUpdateActiveDirectoryGroup()
        {
            if (CheckEnableAutomaticSync() && GroupConfiguration != null)
            {
                // Disabled rows are skipped when checking validity. An open multi-select combo or
                // a missing selected group blocks the update whatever the rows say.
                if (GroupConfiguration.Where(g => g.IsEnabled).All(g => g.IsValid) && !multiComboIsOpen && selectedGroupForConfiguration != null)
                {
                    return !selectedGroupForConfiguration.ExtraDevices.Any(item => item.ExtraNumberCollidesWithMainDevice || item.ExtraNumberNotSameModuleAsMainDevice);
                }
            }
            return false;
        }


        /// <summary>
        /// Returns true when automatic sync is turned off, not when it is on, and false without a
        /// model. The add, remove, update and delete checks therefore allow these actions only in
        /// manual sync mode.
        /// </summary>
        private bool CheckEnableAutomaticSync()
        {
            if (activeDirectoryModel == null) return false;
            return activeDirectoryModel.EnableAutomaticSync == false;
        }

        private void AddToUniteAdmin()
        {
            if (ActiveDirectoryModel == null) return;

            // An active search filter means the visible rows may not be all the users, so the user
            // must confirm first. A null result (dialog closed) counts as No.
            if (!string.IsNullOrEmpty(SearchText))
            {
                CommonDialogHelpers.ShowConfirmationDialog(string.Empty, resourceManager.GetString("ActiveDirectory_FilterIsActive"), string.Empty,
                    result =>
                    {
                        if (!result.HasValue || !result.Value)
                            return;
                        CheckIfAllRowsAreSelected();
                    });
            }
            else
            {
                CheckIfAllRowsAreSelected();
            }
        }

        private void CheckIfAllRowsAreSelected()
        {
            // With nothing selected, the user is asked whether to import every row in
            // filtredActiveDirectoryUsers instead, and No is the default button.
            if (selectedSyncActiveDirectoryUsers.Count <= 0)
            {           
                CommonDialogHelpers.ShowConfirmationDialog(resourceManager, string.Empty, "ActiveDirectory_NoUsersSelected", string.Empty,                    result =>
                    {
                        if (!result.HasValue || !result.Value) 
                            return;
                        CheckIfAddUserWarningDialogIsNeeded(filtredActiveDirectoryUsers);
                    },
                    ConfirmationViewModel.DefaultButton.No);
            }
            else
            {
                CheckIfAddUserWarningDialogIsNeeded(selectedSyncActiveDirectoryUsers);
            }
        }

        private void CheckIfAddUserWarningDialogIsNeeded(IEnumerable<SyncActiveDirectoryUserUiModel> selectedUsers)
        {
            var usersToImport = new List<SyncActiveDirectoryUserModel>();

            var disabledCount = 0;
            var newCount = 0;
            var sidAlreadyExistsCount = 0;
            var sipIdAlreadyExistsCount = 0;
            var usernameAlreadyExistsCount = 0;
            var userWithCallIdAlreadyExistsCount = 0;
            var deviceWithCallIdAlreadyExistsCount = 0;
            var numericalUserIdFormatIsWrongCount = 0;
            var pinIsNotValid = 0;

            if (selectedUsers != null)
            {
                foreach (var user in selectedUsers)
                {
                    // Disabled users are only counted. They are never added to usersToImport, so
                    // they are not imported.
                    if (user.Status == SyncActiveDirectoryUserImportStateModel.UserDisabled)
                    {
                        disabledCount++;
                    }
                    else
                    {
                        // The SID, username and user-with-call-ID checks form a priority chain, so
                        // each user lands in at most one of these counts. newCount grows only when
                        // none of them applies.
                        if (user.SidAlreadyExistInDatabase)
                        {
                            sidAlreadyExistsCount++;
                        }
                        else if (user.UsernameAlreadyExistInDatabase)
                        {
                            usernameAlreadyExistsCount++;
                        }
                        else if (user.UserWithCallIdAlreadyExistInDatabase)
                        {
                            userWithCallIdAlreadyExistsCount++;
                        }
                        else
                        {
                            newCount++;
                        }

                        // Device and numerical user ID conflicts are counted on their own, so a
                        // user can also count here while being counted as new.
                        if (user.DeviceWithCallIdAlreadyExistInDatabase)
                        {
                            deviceWithCallIdAlreadyExistsCount++;
                        }
                        if (user.NumericalUserIdAlreadyExistInDatabase)
                        {
                            sipIdAlreadyExistsCount++;
                        }
                        // A null numerical user ID is skipped, and an empty string passes because
                        // All is true for no characters. "12a4" counts as malformed.
                        if (user.NumericalUserId != null && !user.NumericalUserId.All(c => char.IsDigit(c)))
                        {
                            numericalUserIdFormatIsWrongCount++;
                        }

                        // A null or empty PIN means no PIN and is not checked.
                        if (!string.IsNullOrEmpty(user.Pin))
                        {
                            // Must be at least 4 characters
                            if (user.Pin.Length < 4)
                            {
                                pinIsNotValid++;
                            }
                            // Can only contain letters a-z or A-Z or numbers 0-9
                            else if (!Regex.IsMatch(user.Pin, "^[a-zA-Z0-9]+$"))
                            {
                                pinIsNotValid++;
                            }
                        }

                        usersToImport.Add(user);
                    }
                }
            }


            // Format errors stop the import outright: an error dialog is shown and usersToImport
            // is dropped. Each resource string takes the count as {0} and a line break as {1}.
            if (numericalUserIdFormatIsWrongCount > 0 || pinIsNotValid > 0)
            {
                var details = new StringBuilder();
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteErrorDetails_NumericalUserIdMalformed"), numericalUserIdFormatIsWrongCount, Environment.NewLine);
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteErrorDetails_PinMalformed"), pinIsNotValid, Environment.NewLine);
                CommonDialogHelpers.ShowErrorDialog(resourceManager, "ActiveDirectory_AddToUniteErrors", details.ToString());
            }
            else if (sidAlreadyExistsCount > 0 || usernameAlreadyExistsCount > 0 || userWithCallIdAlreadyExistsCount > 0 || deviceWithCallIdAlreadyExistsCount > 0 || sipIdAlreadyExistsCount > 0)
            {
                var details = new StringBuilder();
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteWarningsDetails1"), newCount, Environment.NewLine);
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteWarningsDetails2"), sidAlreadyExistsCount, Environment.NewLine);
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteWarningsDetails3"), usernameAlreadyExistsCount, Environment.NewLine);
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteWarningsDetails4"), deviceWithCallIdAlreadyExistsCount, Environment.NewLine);
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteWarningsDetails_NumericalUserIdTaken"), sipIdAlreadyExistsCount, Environment.NewLine);
                details.AppendFormat(resourceManager.GetString("ActiveDirectory_AddToUniteWarningsDetails"), disabledCount, Environment.NewLine);
                CommonDialogHelpers.ShowConfirmationDialog(string.Empty, resourceManager.GetString("ActiveDirectory_AddToUniteWarnings"), details.ToString(),
                    result =>
                    {
                        if (!result.HasValue || !result.Value) 
                            return;
                        SynchronizationFacade.Instance.ImportSyncActiveDirectoryUsers(usersToImport, site);
                    });
            }
            else
            {
                // With no errors or conflicts the import starts at once, even if every selected
                // user was disabled and usersToImport is empty.
                SynchronizationFacade.Instance.ImportSyncActiveDirectoryUsers(usersToImport, site);
            }
        }

        private Task[] GetMiscData()
        {
            // The domain validation and access rights callbacks are scheduled on the caller's
            // synchronization context, so this must run on a thread that has one, such as the UI
            // thread.
            List<Task> tasks = new()
            {
                SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(activeDirectoryModel, site).ContinueWith(OnValidateActiveDirectoryDomain, TaskScheduler.FromCurrentSynchronizationContext())
            };
            
            // The flag is set here, before GetDeviceTypeWithCategories is called, rather than
            // inside that call.
            isGettingDeviceTypeWithCategories = true;
            tasks.AddRange(GetDeviceTypeWithCategories());
            tasks.Add(GetOrganizations());
            tasks.Add(SystemSetupFacade.Instance.GetAccessRightGroups(site.ServerEndpoint).ContinueWith(OnGetAccessRightsGroups, TaskScheduler.FromCurrentSynchronizationContext()));
            tasks.Add(GetSettingsGroups());
            tasks.Add(GetCompetenceCredentials());

            // The tasks are returned for the caller to wait on. Some of them may already be
            // complete when their loader only deferred the work.
            return tasks.ToArray();
        }

        private Task GetCompetenceCredentials()
        {
            if (ActiveDirectoryModel == null)
            {
                return Task.CompletedTask;
            }

            // While the view is hidden, a full refresh is running or a query is already in flight,
            // the request is only remembered in needsCompetenceCredentialsRefresh. A completed
            // task is returned, so waiting callers do not block.
            if (!isVisible || isDoingFullRefresh || isGettingCompetenceCredentials)
            {
                needsCompetenceCredentialsRefresh = true;
                return Task.CompletedTask;
            }

            // The busy indicator is switched through the dispatcher so that it changes on the UI
            // thread.
            Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("GetCompetenceCredentials", true));
            
            isGettingCompetenceCredentials = true;
            return CommandFacade.SendQuery<CompetenceCredentialQueryResult>(new CompetenceCredentialQuery
            {
                IncludeAssignmentRoleOrganizations = false
            }).ContinueWith(OnGetCompetenceCredentials, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Both paths clear the busy state and isGettingCompetenceCredentials before
        /// CheckForRefreshNeeds runs.
        /// </summary>
        private void OnGetCompetenceCredentials(Task<CompetenceCredentialQueryResult> task)
        {
            // On failure existingCompetenceCredentials keeps its earlier contents.
            if (task.IsFaulted)
            {
                Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("GetCompetenceCredentials", false));

                isGettingCompetenceCredentials = false;
                CheckForRefreshNeeds();
                return;
            }

            // The credentials are keyed by Id, so two credentials with the same Id make
            // ToDictionary throw.
            existingCompetenceCredentials = task.Result.CompetenceCredentials.ToDictionary(cc => cc.Id, cc => cc);
            
            Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("GetCompetenceCredentials", false));

            isGettingCompetenceCredentials = false;
            CheckForRefreshNeeds();
        }
        #endregion
    }
}
