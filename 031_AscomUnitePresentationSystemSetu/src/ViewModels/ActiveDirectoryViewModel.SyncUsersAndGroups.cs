/*
 * Turns the Active Directory sync user rows returned by the service into display rows and handles
 * deleting those rows and adding or removing Active Directory groups. When a fetch completes,
 * OnSyncActiveDirectoryUsers resolves each row's ids to names through the lookup dictionaries,
 * sets a status icon and tooltip through DisplaySyncUserStatus, swaps the new rows into
 * SyncActiveDirectoryUsers and queues a re-search. Adding a group depends on
 * allActiveDirectoryGroups, which ReadAvailableGroups loads, because a typed name is accepted only
 * if it is in that list. Each delete or removal first asks for confirmation, and every service
 * call sets a busy key that its continuation clears.
 */
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Caches;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Extensions;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Prism.Commands;
using Prism.Regions;
using System.ComponentModel.Composition;
using Ascom.Unite.ApplicationProperties;
using DefaultButton = Ascom.Unite.Presentation.ViewModels.ConfirmationViewModel.DefaultButton;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>,
        INavigationAware
    {
        /// <summary>
        /// Method executed when Database sync active directory users are retrieved
        /// </summary>
        /// <param name="task">Request and answer context</param>
        private void OnSyncActiveDirectoryUsers(Task<IEnumerable<SyncActiveDirectoryUserModel>> task)
        {
            // Queued on the dispatcher so the busy indicator is reset on the UI thread. It comes
            // before the fault check, so the indicator also clears when the request fails.
            Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("GetSyncActiveDirectoryUsers", false));

            // Reset before the fault check so the flag is not left set after a failed request.
            isGettingSyncActiveDirectoryUsers = false;

            // On a fault the displayed rows stay as they were, since reading task.Result would
            // throw. The refresh check still runs.
            if (task.IsFaulted)
            {
                CheckForRefreshNeeds();
                return;
            }

            // Rows are built into a separate collection and swapped in together, so the bound
            // collection is cleared only once every row is ready.
            var syncActiveDirectoryUsers = new ObservableCollection<SyncActiveDirectoryUserUiModel>();

            // With a null result, nothing changes: the row list, LastImport and the refresh check
            // are all left alone.
            if (task.Result != null)
            {
                // Cleared so that the latest import time comes only from this result. If the
                // result is empty it stays null, and null is then written to the model.
                lastestImport = null;
                foreach (var row in task.Result)
                {
                    // Each row starts with no feedback icon, and DisplaySyncUserStatus may replace
                    // it. The image column shows a localized Yes or No.
                    var uiRow = new SyncActiveDirectoryUserUiModel(row)
                    {
                        ShowWarning = FeedbackType.None,
                        HasImageString = row.HasImage
                            ? resourceManager.GetStringSafe("Infrastructure.Yes")
                            : resourceManager.GetStringSafe("Infrastructure.No"),
                    };

                    // Extra devices are added only when the main device type resolves. ContainsKey
                    // is checked first because the dictionary indexer would throw on a missing
                    // key.
                    if (row.DeviceTypeWithCategory != null && DeviceTypesWithCategory.ContainsKey(row.DeviceTypeWithCategory.Value))
                    {
                        var deviceType = DeviceTypesWithCategory[row.DeviceTypeWithCategory.Value];
                        uiRow.DeviceTypeWithCategoryString = deviceType.Name;

                        //check for other devices
                        foreach (var extraDevice in row.ExtraDevices)
                        {
                            // An extra device is skipped entirely when its type id is unknown, so
                            // each line of the address text still matches a line of the type text.
                            // Example: main number 100 of type A plus an extra device 200 of type
                            // B gives "100\n200" and "A\nB".
                            if (DeviceTypesWithCategory.TryGetValue(extraDevice.DeviceTypeWithCategoryId, out var edType))
                            {
                                uiRow.NumberAddress = uiRow.NumberAddress + Environment.NewLine + extraDevice.NumberAddress;
                                uiRow.DeviceTypeWithCategoryString = uiRow.DeviceTypeWithCategoryString + Environment.NewLine + edType?.Name;
                            }
                        }
                    }

                    // This list and the ones below follow the same rule: ids missing from their
                    // lookup are dropped, a null list leaves the display string untouched, and an
                    // empty list gives an empty string.
                    if (row.DefaultSharedDeviceTypeWithCategoryIds != null)
                    {
                        var deviceTypesString = new List<string>();
                        foreach (var defaultShare in row.DefaultSharedDeviceTypeWithCategoryIds)
                        {
                            if (DeviceTypesWithCategory.ContainsKey(defaultShare))
                            {
                                deviceTypesString.Add(DeviceTypesWithCategory[defaultShare].Name);
                            }
                        }

                        // Example: ids [3, 9] where only 3 is a known device type give the single
                        // name of type 3, with no separator.
                        uiRow.SharedDeviceTypesWithCategoryString = string.Join(", ", deviceTypesString);
                    }

                    if (row.Organizations != null)
                    {
                        var organizationsString = new List<string>();
                        foreach (var organization in row.Organizations)
                        {
                            // Organization ids are resolved against the Organizations dictionary.
                            // Unknown ids are skipped.
                            if (Organizations.ContainsKey(organization))
                            {
                                organizationsString.Add(Organizations[organization].Name);
                            }
                        }

                        uiRow.OrganizationsString = string.Join(", ", organizationsString);
                    }

                    if (row.SettingsGroups != null)
                    {
                        var settingsGroupsString = new List<string>();
                        foreach (var messagingGroup in row.SettingsGroups)
                        {
                            // Settings group ids are resolved against the SettingsGroups
                            // dictionary. Unknown ids are skipped.
                            if (SettingsGroups.ContainsKey(messagingGroup))
                            {
                                settingsGroupsString.Add(SettingsGroups[messagingGroup].Name);
                            }
                        }

                        uiRow.SettingsGroupsString = string.Join(", ", settingsGroupsString);
                    }

                    if (row.CompetenceCredentialIds != null)
                    {
                        var competenceCredentialsString = new List<string>();
                        foreach (var competenceCredential in row.CompetenceCredentialIds)
                        {
                            // TryGetValue does the lookup and the fetch in one step. Credentials
                            // missing from existingCompetenceCredentials are left out of the text.
                            if (existingCompetenceCredentials.TryGetValue(competenceCredential, out var credential))
                            {
                                competenceCredentialsString.Add(credential.Name);
                            }
                        }

                        uiRow.CompetenceCredentialsString = string.Join(", ", competenceCredentialsString);
                    }

                    if (row.AccessRightGroups != null)
                    {
                        var accessRights = new List<string>();
                        var licenseRights = new List<string>();
                        foreach (var accessRight in row.AccessRightGroups)
                        {
                            // Each known group goes into exactly one of two columns, chosen by
                            // whether its Id is in the application's licensing group list.
                            if (existingAccessRightsGroups.TryGetValue(accessRight, out var right))
                            {
                                // Example: groups with Ids 5 and 7, where only 7 is a licensing
                                // group, put 5's name in the access rights column and 7's name in
                                // the licensing column.
                                if (ApplicationPropertiesSingleton.Instance.LicensingAccessRightGroups.Contains(right.Id))
                                {
                                    licenseRights.Add(right.Name);
                                }
                                else
                                {
                                    accessRights.Add(right.Name);
                                }
                            }
                        }

                        uiRow.AccessRightsGroupsString = string.Join(", ", accessRights);
                        uiRow.LicensingGroupsString = string.Join(", ", licenseRights);
                    }

                    if (row.ActiveDirectoryGroups != null)
                    {
                        var activeDirectoryGroupNames = new List<string>();

                        foreach (var activeDirectoryGroupId in row.ActiveDirectoryGroups)
                        {
                            // SingleOrDefault throws if more than one loaded group has the same
                            // Id, so Ids in currentActiveDirectoryGroups must be unique. Groups
                            // that are not found, or have no name, are skipped.
                            var activeDirectoryGroup = currentActiveDirectoryGroups.SingleOrDefault(a => a.Id == activeDirectoryGroupId);
                            if (activeDirectoryGroup != null && activeDirectoryGroup.GroupName != null)
                            {
                                activeDirectoryGroupNames.Add(activeDirectoryGroup.GroupName);
                            }
                        }

                        // Unlike the other columns, this one is left unchanged rather than set to
                        // an empty string when no group name resolves.
                        if (activeDirectoryGroupNames.Any())
                        {
                            uiRow.ActiveDirectoryGroupsString = string.Join(", ", activeDirectoryGroupNames);
                        }
                    }

                    // Running maximum. The first row sets the value, and later rows replace it
                    // only when their import time is greater. Example: times 10:00, 12:00 and
                    // 11:00 end at 12:00.
                    if (lastestImport == null)
                    {
                        lastestImport = row.LastImport;
                    }
                    else if (row.LastImport > lastestImport)
                    {
                        lastestImport = row.LastImport;
                    }

                    // Runs after the name columns are filled. It can change the icon and tooltip
                    // that were set when the row was created.
                    DisplaySyncUserStatus(row, uiRow);

                    syncActiveDirectoryUsers.Add(uiRow);
                }

                // The filtered list is emptied together with the main list so it keeps no rows
                // from the previous result.
                SyncActiveDirectoryUsers.Clear();
                filtredActiveDirectoryUsers.Clear();
                SyncActiveDirectoryUsers.AddRange(syncActiveDirectoryUsers);

                // Queued rather than run at once, so the search runs after this callback has
                // finished replacing the rows.
                Dispatcher.BeginInvoke(() => ReSearchCommand.Execute());
                DeleteSyncUserCommand.RaiseCanExecuteChanged();
                // The delete command's enabled state and the ShowAdSyncUsers binding are updated
                // because the row count may have changed.
                OnPropertyChanged(() => ShowAdSyncUsers);

                // Copies the latest import time into the current Active Directory model, when
                // there is one.
                if (activeDirectoryModel != null)
                {
                    activeDirectoryModel.LastImport = lastestImport;
                }

                // On success this runs only after the new rows are in place.
                CheckForRefreshNeeds();
            }
        }

        /// <summary>
        /// Continuation shared by both delete paths. On a fault the selection is kept, so the user
        /// can try again. On success the selection is cleared and the delete command re-evaluated.
        /// The rows are not reloaded here.
        /// </summary>
        private void OnDeleteSyncActiveDirectoryUsers(Task task)
        {
            Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("DeleteSyncActiveDirectoryUsers", false));

            if (task.IsFaulted)
            {
                return;
            }

            SelectedSyncActiveDirectoryUsers?.Clear();

            DeleteSyncUserCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sets the row's icon and tooltip in two stages. The first matching duplicate check, in
        /// the order shown, sets a Warning. A status listed in the switch then overrides that
        /// warning. Example: a row whose SID already exists and whose status is Failed ends as
        /// Error with the Failed text. A status not in the switch keeps the earlier warning, or
        /// None.
        /// </summary>
        private void DisplaySyncUserStatus(SyncActiveDirectoryUserModel row, SyncActiveDirectoryUserUiModel uiRow)
        {
            if (row.SidAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Warning;
                uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImport.SidAlreadyExistInDatabase");
            }
            else if (row.UsernameAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Warning;
                uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImport.UsernameAlreadyExistInDatabase");
            }
            else if (row.UserWithCallIdAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Warning;
                // The localized text is a format string, and the row's call id fills its
                // placeholder.
                uiRow.WarningToolTip = string.Format(resourceManager.GetStringSafe("SyncActiveDirectoryUserImport.UserWithCallIdAlreadyExistInDatabase"), row.CallId);
            }
            else if (row.DeviceWithCallIdAlreadyExistInDatabase)
            {
                uiRow.ShowWarning = FeedbackType.Warning;
                // The device conflict message is filled with the row's number address, not its
                // call id.
                uiRow.WarningToolTip = string.Format(resourceManager.GetStringSafe("SyncActiveDirectoryUserImport.DeviceWithCallIdAlreadyExistInDatabase"), row.NumberAddress);
            }

            switch (row.Status)
            {
                // A row still pending its Active Directory check is shown as information with the
                // "ready to import" text.
                case SyncActiveDirectoryUserImportStateModel.CheckingOnActiveDirectoryPending:
                    uiRow.ShowWarning = FeedbackType.Information;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.ReadyToImport");
                    break;

                // NA -> Not checked
                case SyncActiveDirectoryUserImportStateModel.NotChecked:
                    // Not-checked rows get the information icon with an empty tooltip, so they
                    // clear any earlier duplicate warning text.
                    uiRow.ShowWarning = FeedbackType.Information;
                    uiRow.WarningToolTip = string.Empty;
                    break;

                case SyncActiveDirectoryUserImportStateModel.Succeeded:
                    uiRow.ShowWarning = FeedbackType.Success;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.Succeeded");
                    break;

                case SyncActiveDirectoryUserImportStateModel.Failed:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.Failed");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedDeviceTypeLicenseCountReached:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedDeviceTypeLicenseCountReached");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserCallIdAlreadyInUse:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserCallIdAlreadyInUse");
                    break;

                case SyncActiveDirectoryUserImportStateModel.PendingDelete:
                    // PendingDelete is shown as an error, while MarkedAsPendingDelete below is
                    // only a warning.
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.PendingDelete");
                    break;

                case SyncActiveDirectoryUserImportStateModel.MarkedAsPendingDelete:
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.MarkedAsPendingDelete");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserDeviceUpdateDeviceAddressInUse:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserDeviceUpdateDeviceAddressInUse");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserDeviceTypeOnMultipleModules:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserDeviceTypeOnMultipleModules");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserImportLicenseError:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserImportLicenseError");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdAlreadyInUse:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdAlreadyInUse");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdMalformed:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserNumericalUserIdMalformed");
                    break;

                case SyncActiveDirectoryUserImportStateModel.MarkedAsPendingGroupFix:
                    // A row waiting for a group fix is shown as a warning rather than an error.
                    uiRow.ShowWarning = FeedbackType.Warning;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.MarkedAsPendingGroupFix");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserPinMalformed:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserPinMalformed");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserSysAdminConflict:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserSysAdminConflict");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserSyncDelete:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserSyncDelete");
                    break;

                case SyncActiveDirectoryUserImportStateModel.FailedUserCallIdCollideWithModulePrefix:
                    uiRow.ShowWarning = FeedbackType.Error;
                    uiRow.WarningToolTip = resourceManager.GetStringSafe("SyncActiveDirectoryUserImportStateModel.FailedUserCallIdCollideWithModulePrefix");
                    break;
            }
        }

        /// <summary>
        /// Must be called on the UI thread, since FromCurrentSynchronizationContext captures the
        /// caller's context and the continuation then runs there. On a fault the existing group
        /// list is kept. On success the list is replaced with the names sorted by the default
        /// string comparer, and the filter is cleared.
        /// </summary>
        private void ReadAvailableGroups()
        {
            SystemSetupFacade.Instance.GetAvailableActiveDirectoryGroups(activeDirectoryModel, site.ServerEndpoint).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    return;
                }

                allActiveDirectoryGroups.Clear();
                allActiveDirectoryGroups.AddRange(task.Result.OrderBy(i => i));
                GroupFilter = string.Empty;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Adds the group whose name is in GroupFilter. It does nothing when the filter is empty or
        /// no Active Directory is loaded. The name must match an available group, ignoring case. It
        /// is sent exactly as typed, so its casing can differ from the listed name. The new group
        /// starts with zero counts, no default access rights and the InitializingSync state.
        /// </summary>
        private void AddActiveDirectoryGroup()
        {
            if (string.IsNullOrEmpty(GroupFilter))
            {
                return;
            }

            if (activeDirectoryModel == null)
            {
                return;
            }

            if (!allActiveDirectoryGroups.Any(name => name.Equals(GroupFilter, StringComparison.OrdinalIgnoreCase)))
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "ActiveDirectory_GroupDoesNotExist_Title", "ActiveDirectory_GroupDoesNotExist_Statement", ModalDialogIconType.ExclamationMark);
                return;
            }

            Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("AddActiveDirectoryGroup", true));
            // Recorded before the service call starts.
            lastAddedGroupName = GroupFilter;
            var activeDirectoryGroup = new ActiveDirectoryGroupModel
            {
                GroupName = GroupFilter,
                ActiveDirectory = activeDirectoryModel,
                CurrentCount = 0,
                TotalCount = 0,
                SyncTitleWithActiveDirectory = true,
                SyncThumbnailWithActiveDirectory = false,
                DefaultAccessRightsGroups = new List<AccessRightGroupModel>(),
                State = ActiveDirectoryImportStateModel.InitializingSync
            };

            SystemSetupFacade.Instance.AddActiveDirectoryGroup(activeDirectoryGroup, site.ServerEndpoint).ContinueWith(
                task =>
                {
                    // This runs whether the add succeeded or failed, so the busy state and the
                    // filter are reset in both cases.
                    Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("AddActiveDirectoryGroup", false));

                    GroupFilter = string.Empty;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Removes the selected group, by its Id, after confirmation. The default button is No, and
        /// a null dialog result counts as No. The selected group is read again inside the callback,
        /// so the group removed is whichever one is selected when the user confirms.
        /// </summary>
        private void RemoveActiveDirectoryGroup()
        {
            if (selectedGroupForConfiguration != null)
            {
                CommonDialogHelpers.ShowConfirmationDialog(resourceManager, string.Empty, "ActiveDirectory_DeleteGroupQuestion", string.Empty,
                    result =>
                    {
                        if (!result.HasValue || !result.Value)
                        {
                            return;
                        }

                        Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("RemoveActiveDirectoryGroup", true));

                        SystemSetupFacade.Instance.DeleteActiveDirectoryGroups(new List<int> { selectedGroupForConfiguration.Id }, site.ServerEndpoint).ContinueWith(
                            task =>
                            {
                                Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("RemoveActiveDirectoryGroup", false));
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    , DefaultButton.No);
            }
        }

        #region Button actions

        /// <summary>
        /// Nothing happens without a loaded Active Directory model. With an empty selection, every
        /// currently filtered row is deleted. Otherwise only the selected rows are deleted. Both
        /// paths ask for confirmation first and finish in OnDeleteSyncActiveDirectoryUsers.
        /// </summary>
        private void DeleteSyncActiveDirectoryUsers()
        {
            if (ActiveDirectoryModel == null)
            {
                return;
            }

            //DELETE EVERYTHING
            if (selectedSyncActiveDirectoryUsers.Count <= 0)
            {
                // The delete-all dialog defaults to No, and a null dialog result cancels.
                CommonDialogHelpers.ShowConfirmationDialog(resourceManager, string.Empty, "ActiveDirectory_NoUsersSelectedDelete", string.Empty,
                result =>
                {
                    if (!result.HasValue || !result.Value)
                    {
                        return;
                    }

                    Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("DeleteSyncActiveDirectoryUsers", true));
                    // The filtered rows are copied into a new list before the call, so later
                    // changes to the filtered collection do not change what is sent.
                    SynchronizationFacade.Instance.DeleteSyncActiveDirectoryUsers(
                            new List<SyncActiveDirectoryUserModel>(filtredActiveDirectoryUsers), site).
                        ContinueWith(
                            OnDeleteSyncActiveDirectoryUsers, TaskScheduler.FromCurrentSynchronizationContext());
                }, DefaultButton.No);
                return;
            }

            //delete selected
            CommonDialogHelpers.ShowConfirmationDialog(string.Empty, resourceManager.GetString("ActiveDirectory_DeleteSyncUser"), string.Empty,
            result =>
            {
                if (!result.HasValue || !result.Value)
                {
                    return;
                }

                Dispatcher.BeginInvoke(() => BusyWaiter.SetBusyState("DeleteSyncActiveDirectoryUsers", true));
                // The selection is copied as well, because OnDeleteSyncActiveDirectoryUsers clears
                // the live selection collection.
                SynchronizationFacade.Instance.DeleteSyncActiveDirectoryUsers(new List<SyncActiveDirectoryUserModel>(selectedSyncActiveDirectoryUsers), site).ContinueWith(
                    OnDeleteSyncActiveDirectoryUsers, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        #endregion
    }
}
