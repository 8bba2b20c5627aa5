using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.ServiceModel;
using Prism.Commands;
using Prism.Regions;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// View Model for <see cref="MessagingGroupView"/>
    /// </summary>
    public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>, INavigationAware
    {
        private void ChangeSearchMode()
        {
            // The state of the mode being left is stored before the new mode's state is restored,
            // so each cache holds that mode's last state. Nothing happens when the mode has not
            // changed.
            if (searchMode != previousSearchMode)
            {
                StoreToSearchModeCache(previousSearchMode);
                RestoreFromSearchModeCache(searchMode);
                previousSearchMode = searchMode;
            }
        }

        /// <summary>
        /// Restore the search mode state from the cache
        /// </summary>
        /// <param name="searchModeToRestoreTo"></param>
        private void RestoreFromSearchModeCache(SearchModeEnum searchModeToRestoreTo)
        {
            switch (searchModeToRestoreTo)
            {
                case SearchModeEnum.Users:
                    RestoreFromSearchModeCache(usersSearchModeCache);
                    break;

                case SearchModeEnum.Groups:
                    RestoreFromSearchModeCache(groupsSearchModeCache);
                    break;

                case SearchModeEnum.AssignmentRoles:
                    RestoreFromSearchModeCache(assignmentRolesSearchModeCache);
                    break;

                case SearchModeEnum.Members:
                    RestoreFromSearchModeCache(membersSearchModeCache);
                    break;
            }
        }

        /// <summary>
        /// Store the current search mode state to the cache.
        /// This uses a search-mode switch to accommodate different types of grids.
        /// </summary>
        /// <param name="searchModeToStore"></param>
        private void StoreToSearchModeCache(SearchModeEnum searchModeToStore)
        {
            switch (searchModeToStore)
            {
                case SearchModeEnum.Users:
                    StoreToSearchModeCache(searchModeToStore, usersSearchModeCache);
                    break;

                case SearchModeEnum.Groups:
                    StoreToSearchModeCache(searchModeToStore, groupsSearchModeCache);
                    break;

                case SearchModeEnum.AssignmentRoles:
                    StoreToSearchModeCache(searchModeToStore, assignmentRolesSearchModeCache);
                    break;

                case SearchModeEnum.Members:
                    StoreToSearchModeCache(searchModeToStore, membersSearchModeCache);
                    break;
            }
        }

        /// <summary>
        /// Toggles search mode between 'Candidates search mode' and 'Members search mode' (which search mode is active determines how items are displayed in the list)
        /// </summary>
        private void MembersSearchModeToggle()
        {
            if (SearchMode == SearchModeEnum.Members)
            {
                // Members is recorded as the previous mode so that ChangeSearchMode caches the
                // members view's state before restoring the search mode.
                previousSearchMode = SearchMode;
                SearchMode = searchModeBeforeMembersSearchMode;
            }
            else
            {
                // The mode being left is remembered twice: previousSearchMode lets
                // ChangeSearchMode store its state, and searchModeBeforeMembersSearchMode is where
                // the next toggle returns to, for example from Users to Members and back to Users.
                previousSearchMode = searchModeBeforeMembersSearchMode = SearchMode;
                SearchMode = SearchModeEnum.Members;
            }
            ChangeSearchMode();
        }

        /// <summary>
        /// Restores the viewModel's search mode state.
        /// Note that we need two search modes because flicking back and forth between the users/groups view and the members view is currently done via a toggle button.
        /// </summary>
        /// <param name="restoreFrom">Indicates which saved search state should be restored to</param>
        private void RestoreFromSearchModeCache(SearchModeCache restoreFrom)
        {
            NeedsResearch = restoreFrom.NeedsResearch;
            HiddenColumns = restoreFrom.HiddenColumns;
            OrderBy = restoreFrom.OrderBy;
            if (SearchMode != SearchModeEnum.Members)
            {
                // restore CurrentBatchStart index:
                // temporarily bind BatchCountChangedCommand to a DelegateCommand dummy (i.e. without consequences) ...
                var currentBatchCountChangedCommand = BatchCountChangedCommand;
                // BatchCounts.MoveCurrentToPosition would otherwise run the real
                // BatchCountChangedCommand and start a new search for the restored page. The no-op
                // command absorbs that one change, and the real command is put back right after.
                BatchCountChangedCommand = new DelegateCommand(() => { });
                // ... and set back current page
                BatchCounts.MoveCurrentToPosition(restoreFrom.BatchCountPosition);
                // finally restore BatchCountChangedCommand
                BatchCountChangedCommand = currentBatchCountChangedCommand;

                // RefreshCore restores the saved search state before SearchText is assigned. The
                // property change is then raised explicitly so the search box shows the restored
                // text.
                RefreshCore(restoreFrom.SearchState);
                SearchText = restoreFrom.SearchText;
                OnPropertyChanged(() => SearchText);
            }
            else
            {
                // Access and settings groups hide the name, organization, groups, device type,
                // send kind and member count columns in the members view. This overrides the
                // HiddenColumns value restored from the cache just above.
                if (MessagingGroupModel.IsAccess || MessagingGroupModel.IsSettings) HiddenColumns = new[] { NameField, "Organization", "Groups", "DeviceType", "SendKind", "MemberCount" };
            }
            // This switch reads the searchMode field, not the cache it was given. The sort
            // descriptions are restored into the collection view of the mode that is now active,
            // and the members mode has no case here.
            switch (searchMode)
            {
                case SearchModeEnum.Users:
                    // restore sorting:
                    messagingGroupUsersMemberOrCandidateCollectionView.SortDescriptions.Clear();
                    messagingGroupUsersMemberOrCandidateCollectionView.SortDescriptions.AddRange(restoreFrom.SortDescriptions);
                    break;

                case SearchModeEnum.Groups:
                    // restore sorting:
                    messagingGroupGroupsMemberOrCandidateCollectionView.SortDescriptions.Clear();
                    messagingGroupGroupsMemberOrCandidateCollectionView.SortDescriptions.AddRange(restoreFrom.SortDescriptions);
                    break;

                case SearchModeEnum.AssignmentRoles:
                    // restore sorting:
                    messagingGroupAssignmentRolesMemberOrCandidateCollectionView.SortDescriptions.Clear();
                    messagingGroupAssignmentRolesMemberOrCandidateCollectionView.SortDescriptions.AddRange(restoreFrom.SortDescriptions);
                    break;
            }

            // The members view is always rebuilt from the model. Search modes query the server
            // again only when the cache said a new search was pending.
            if (SearchMode == SearchModeEnum.Members || NeedsResearch)
            {
                RefreshList();
            }
        }

        /// <summary>
        /// Executes search (if in search mode) or refreshes lists (if in members mode)
        /// </summary>
        private void RefreshList()
        {
            if (SearchMode == SearchModeEnum.Members)
            {
                MessagingGroupMembersToList();
            }
            else
            {
                SearchCommand.Execute();
                NeedsResearch = false;
            }
        }

        /// <summary>
        /// Uses current model to create lists of unchecked and ckecked members; this method is run when the members view is selected and the reload button all pressed.
        /// </summary>
        private void MessagingGroupMembersToList()
        {
            // recreate and reset lists
            messagingGroupMemberList.Clear();

            // add lists of children messaging groups, users, and assignment roles to respective lists
            messagingGroupMemberList.AddRange(messagingGroupModel.MessagingGroupChildren.Select(item => item.ConvertToMessagingGroupMemberOrCandidate(messagingGroupModel.Id, messagingGroupModel.SendKind))
                                                               .Concat(messagingGroupModel.Users.Select(item => item.ConvertToMessagingGroupMemberOrCandidate(messagingGroupModel)))
                                                               .Concat(messagingGroupModel.AssignmentRoles.Select(item => item.ConvertToMessagingGroupMemberOrCandidate(messagingGroupModel.Id)))
                                                               .ToList());
            // Locks are applied after the rebuild, because the converted rows carry no locks from
            // earlier.
            FixEnabledInGui(messagingGroupMemberList);
        }

        /// <summary>
        /// Marks rows that are locked in the GUI: members synced from Active Directory, every row
        /// while access rights conflict, users without a site, and users of a paging group who have
        /// an OpenId subject. The checks only ever disable a row or flag it; none re-enables one.
        /// </summary>
        private void FixEnabledInGui(ObservableCollection<MessagingGroupMemberOrCandidateModel> memberOrCandidateCollection)
        {
            // Update user models that are managed by the AD (Active Directory)
            if ((MessagingGroupModel.IsSettings && (activeDirectory?.EnableSettingsGroups ?? false))
                         || (MessagingGroupModel.IsAccess && (activeDirectory?.EnableAccessRightsSetting ?? false)))
            {
                foreach (var memberOrCandidate in memberOrCandidateCollection)
                {
                    // memberOrCandidate.User is read on every row here, including group and
                    // assignment role rows, without an IsUser check.
                    if (memberOrCandidate.User.SidAd != null)
                    {
                        // Disable the checkbox for the user
                        memberOrCandidate.IsEnabledInGui = false;
                    }
                }
            }

            // Update access right group members if the user has an access right conflict in the Azure AD
            if (ConflictingAccessRights)
            {
                foreach (var memberOrCandidate in memberOrCandidateCollection)
                {
                    // Disable the checkbox for the user
                    memberOrCandidate.IsEnabledInGui = false;
                }
            }

            // Update messaging groups (paging groups) that are managed by the OpenId 
            if ((OpenIdRoleEnabled) && MessagingGroupModel?.SendKind == MessagingGroupSendKindModel.Paging)
            {
                foreach (var memberOrCandidate in memberOrCandidateCollection)
                {
                    // A paging member with an OpenId subject is flagged as OpenId-managed. This
                    // branch does not change IsEnabledInGui.
                    if (!string.IsNullOrEmpty(memberOrCandidate.User.OpenIdSubject))
                    {
                        memberOrCandidate.IsManagedByOpenId = true;
                    }
                }
            }

            // Disable the 'select', or 'check-mark' checkbox if none of the sites of the users has a site
            // This means that such users are not in any group, so they cannot be managed
            foreach (var member in memberOrCandidateCollection)
            {
                // A user with no Site is disabled whatever the checks above decided.
                if (member.IsUser && member.User.Site is null)
                {
                    member.IsEnabledInGui = false;
                }
            }
        }

        /// <summary>
        /// Store the current search mode state to the cache.
        /// This uses an explicit search-mode as a parameter (rather than the view model's mode property), in order to store the search mode state before and after they're changed
        /// </summary>
        /// <param name="searchModeToStore"></param>
        /// <param name="storeTo"></param>
        private void StoreToSearchModeCache(SearchModeEnum searchModeToStore, SearchModeCache storeTo)
        {
            storeTo.NeedsResearch = NeedsResearch;
            // SearchState and SearchText are saved on every store, even in members mode, but
            // RestoreFromSearchModeCache reads them back only for the non-members modes.
            storeTo.SearchState = SearchState;
            storeTo.SearchText = SearchText;
            storeTo.BatchCountPosition = BatchCounts.CurrentPosition;
            storeTo.OrderBy = OrderBy;
            storeTo.SortDescriptions.Clear();

            // Sort descriptions are copied only for the users and assignment roles views. For the
            // groups and members modes the cache's sort list stays empty after the Clear above, so
            // restoring one of those caches clears the groups view's sorting.
            switch (searchModeToStore)
            {
                case SearchModeEnum.Users:
                    storeTo.SortDescriptions.AddRange(messagingGroupUsersMemberOrCandidateCollectionView.SortDescriptions);
                    break;

                case SearchModeEnum.AssignmentRoles:
                    storeTo.SortDescriptions.AddRange(messagingGroupAssignmentRolesMemberOrCandidateCollectionView.SortDescriptions);
                    break;
            }
        }

        /// <summary>
        /// Add or remove user member or candidate member or candidate message group from message group
        /// </summary>
        /// <param name="o"></param>
        private void AddOrRemoveMember(object o)
        {
            // We are using Dispatcher to avoid possible deadlocks during CheckIsMember. The list view has a IsSynchronizedWithCurrentItem="True" binding in XAML, and the current item cannot be changed while 'CheckIsMember' is starting.
            // The underlying cause is that something else, triggered by the CIS usage, causes the Current Item to change. Using Dispatcher will execute after everything else in order to avoid deadlock.
            Facades.Dispatcher.BeginInvoke(() => IsBusy = true);

            if (o is MessagingGroupMemberOrCandidateModel memberOrCandidate)
            {
                // Disable user interaction in the GUI before saving the member, to avoid multiple clicks
                memberOrCandidate.IsEnabledInGui = false;


                // Add or remove user member
                if (memberOrCandidate.IsUser)
                {
                    if (!memberOrCandidate.IsMember)
                    {
                        if (messagingGroupModel.IsAccess)
                        {
                            UserFacade.Instance.AddUserToAccessRightGroup(memberOrCandidate.User.Id, messagingGroupModel.AccessRightGroup.Id, CacheFacade.Instance.CurrentSite.ServerEndpoint,
                                exception => RemoveMemberExceptionHandler(exception, memberOrCandidate))
                                          .ContinueWith(task =>
                                          {
                                              //If a fault occured, the member shouldn't be added
                                              if (task.IsFaulted)
                                              {
                                                  // A failed add reverts IsMember to false. The
                                                  // access-right add is routed to
                                                  // RemoveMemberExceptionHandler, not
                                                  // AddMemberExceptionHandler.
                                                  memberOrCandidate.IsMember = false;
                                              }

                                              // Leave busy state
                                              IsBusy = false;
                                          }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            UserFacade.Instance.AddUserToMessagingGroup(memberOrCandidate.User,
                                // make a private copy of the messaging group and strip it of member and candidates (we need just Id, SendType & ModuleId for the service request, not the bulkier list of members and candidates)
                                new MessagingGroupModel { Id = messagingGroupModel.Id, SendKind = messagingGroupModel.SendKind, ModuleId = messagingGroupModel.ModuleId },
                                exception => AddMemberExceptionHandler(exception, memberOrCandidate))
                                          .ContinueWith(task =>
                                          {
                                              //If the task is faulted, revert the change that was done in the GUI
                                              if (!task.IsFaulted)
                                              {
                                                  // The paging warning and the model refresh run only
                                                  // after the server accepted the add. On a fault only
                                                  // the checkbox is reverted.
                                                  ShowPagingUserAddedWarningIfNecessary(memberOrCandidate.User);

                                                  // No need to refresh whole list - only need to update model of added user
                                                  RefreshModelAndView(false);
                                              }
                                              else
                                              {
                                                  memberOrCandidate.IsMember = false;
                                              }

                                              // Leave busy state
                                              IsBusy = false;
                                          }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                    else
                    {
                        if (messagingGroupModel.IsAccess)
                        {
                            UserFacade.Instance.RemoveUserFromAccessRightGroup(memberOrCandidate.User.Id, messagingGroupModel.AccessRightGroup.Id, CacheFacade.Instance.CurrentSite.ServerEndpoint,
                                exception => RemoveMemberExceptionHandler(exception, memberOrCandidate))
                                          .ContinueWith(task =>
                                          {
                                              //If the task is faulted, revert the change that was done in the GUI
                                              if (task.IsFaulted)
                                              {
                                                  memberOrCandidate.IsMember = true;
                                              }

                                              // Leave busy state
                                              IsBusy = false;
                                          }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            UserFacade.Instance.RemoveUserFromMessagingGroup(memberOrCandidate.User,
                                     // make a private copy of the messaging group and strip it of member and candidates (we need just Id, SendType & ModuleId for the service request, not the bulkier list of members and candidates)
                                     new MessagingGroupModel { Id = messagingGroupModel.Id, SendKind = messagingGroupModel.SendKind, ModuleId = messagingGroupModel.ModuleId },
                                     exception => RemoveMemberExceptionHandler(exception, memberOrCandidate))
                                          .ContinueWith(task =>
                                          {
                                              //If the task is faulted, revert the change that was done in the GUI
                                              if (task.IsFaulted)
                                              {
                                                  memberOrCandidate.IsMember = true;
                                              }

                                              // Leave busy state
                                              IsBusy = false;
                                          }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                }
                // Add or remove assignment role member
                else if (memberOrCandidate.IsAssignmentRole)
                {
                    if (!memberOrCandidate.IsMember)
                    {
                        // Modify the GUI straight away to indicate to the user that the call to the server has been started
                        memberOrCandidate.IsMember = true;


                        UserFacade.Instance.AddAssignmentRoleToMessagingGroup(memberOrCandidate.AssignmentRole, messagingGroupModel, 
                                exception => AddMemberExceptionHandler(exception, memberOrCandidate))
                                      .ContinueWith(task =>
                                      {
                                          //If the task is faulted, revert the change that was done in the GUI
                                          if (task.IsFaulted)
                                          {
                                              memberOrCandidate.IsMember = false;
                                          }

                                          // Enable user interaction in the GUI again
                                          memberOrCandidate.IsEnabledInGui = true;

                                          // Leave busy state
                                          IsBusy = false;
                                      }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        // Modify the GUI straight away to indicate to the user that the call to the server has been started
                        memberOrCandidate.IsMember = false;


                        UserFacade.Instance.RemoveAssignmentRoleFromMessagingGroup(memberOrCandidate.AssignmentRole, messagingGroupModel, 
                                exception => RemoveMemberExceptionHandler(exception, memberOrCandidate))
                                          .ContinueWith(task =>
                                          {
                                              //If the task is faulted, revert the change that was done in the GUI
                                              if (task.IsFaulted)
                                              {
                                                  memberOrCandidate.IsMember = true;
                                              }

                                              // Enable user interaction in the GUI again
                                              memberOrCandidate.IsEnabledInGui = true;

                                              // Leave busy state
                                              IsBusy = false;
                                          }, TaskScheduler.FromCurrentSynchronizationContext());
                    }                    
                }
                // Add or remove messaging group (group/device) member
                else
                {
                    if (!memberOrCandidate.IsMember)
                    {
                        UserFacade.Instance.AddMessagingGroupToMessagingGroup(memberOrCandidate.MessagingGroup, messagingGroupModel, 
                                exception => AddMemberExceptionHandler(exception, memberOrCandidate))
                                      .ContinueWith(task =>
                                      {
                                          //If the task is faulted, revert the change that was done in the GUI
                                          if (task.IsFaulted)
                                          {
                                              memberOrCandidate.IsMember = false;
                                          }

                                          // Leave busy state
                                          IsBusy = false;
                                      }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        UserFacade.Instance.RemoveMessagingGroupFromMessagingGroup(memberOrCandidate.MessagingGroup, messagingGroupModel, 
                            exception => RemoveMemberExceptionHandler(exception, memberOrCandidate))
                                          .ContinueWith(task =>
                                          {
                                              //If the task is faulted, revert the change that was done in the GUI
                                              if (task.IsFaulted)
                                              {
                                                  memberOrCandidate.IsMember = true;
                                              }

                                              // Leave busy state
                                              IsBusy = false;
                                          }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
            }
        }

        /// <summary>
        /// When a user is added to a multicast paging group for the first time, a message box is displayed, this method will return if the message box has already been displayed at least once
        /// </summary>
        /// <param name="user">The user that is being added to the group</param>
        private void ShowPagingUserAddedWarningIfNecessary(UserModel user)
        {
            // The warning shows at most once for this view model: only for multicast groups and
            // only when the user's first device address is not of the DECT service, compared
            // case-insensitively.
            if (!pagingUserAddedWarningHasBeenShown && (MessagingGroupModel.IsMulticast) && (user.DeviceAddresses != null) && (user.DeviceAddresses.Any()) && (!string.Equals(user.DeviceAddresses.ToArray()[0].DeviceTypeWithCategory.Category.Service, ServiceDect, StringComparison.InvariantCultureIgnoreCase)))
            {
                var details = new StringBuilder();
                details.AppendLine(LocalizationResource.Users_MessagingGroups_PagingUserAdded_Statement);
                details.AppendLine();
                details.Append(LocalizationResource.Users_MessagingGroups_MulticastGroupWithPagingUsers_Advice);

                CommonDialogHelpers.ShowInformationDialog(LocalizationResource.ResourceManager,
                    "Users.MessagingGroups.PagingUserAdded.Title", details.ToString, ModalDialogIconType.Warning);

                pagingUserAddedWarningHasBeenShown = true;
            }
        }

        /// <summary>
        /// Gets or refreshes broadcast members or candidates (the collection representing broadcast groups)
        /// </summary>
        private void GetOrRefreshMessagingGroupBroadcastMemberOrCandidates()
        {
            // An empty collection means the categories were never loaded, so they are fetched from
            // the server. Otherwise only the membership and enabled flags are recalculated from
            // the current model.
            if (messagingGroupBroadcastMemberOrCandidates.Count == 0)
            {
                SystemSetupFacade.Instance.GetBroadcastCategoriesForMessagingGroup(MessagingGroupModel, MessagingGroupModel.Site).ContinueWith(task =>
                {
                    // The continuation runs off the UI thread, so the collection and its rows are
                    // updated through the dispatcher. A faulted fetch leaves the collection empty,
                    // which makes the next call try again.
                    Facades.Dispatcher.BeginInvoke(() =>
                    {
                        if (!task.IsFaulted)
                        {
                            // Only categories whose module matches the group's ModuleId are kept.
                            MessagingGroupBroadcastMemberOrCandidates = task.Result.Where(group => group.Category.Module.Id == messagingGroupModel.ModuleId);

                            foreach (var messagingGroupBroadcastMemberOrCandidate in MessagingGroupBroadcastMemberOrCandidates)
                            {
                                messagingGroupBroadcastMemberOrCandidate.IsEnabledInGui = Facades.ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId);
                            }
                        }
                    });
                });
            }
            else
            {
                foreach (var messagingGroupBroadcastMemberOrCandidateModel in MessagingGroupBroadcastMemberOrCandidates)
                {
                    messagingGroupBroadcastMemberOrCandidateModel.IsMember = MessagingGroupModel.BroadcastCategories.Any(item => item.Id == messagingGroupBroadcastMemberOrCandidateModel.Category.Id);
                    messagingGroupBroadcastMemberOrCandidateModel.IsEnabledInGui = Facades.ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId);
                }
            }
        }

        /// <summary>
        /// Handles check/unchecking of messaging group broadcast member or candidate
        /// </summary>
        /// <param name="messagingGroupBroadcastMemberOrCandidate"></param>
        private void AddOrRemoveBroadcastCategory(MessagingGroupBroadcastMemberOrCandidateModel messagingGroupBroadcastMemberOrCandidate)
        {
            var categoriesBeforeChange = MessagingGroupModel.BroadcastCategories.ToList();
            if (!messagingGroupBroadcastMemberOrCandidate.IsMember)
            {
                // Adding is skipped if a category with the same Id is already present, which keeps
                // the list free of duplicates. SingleOrDefault throws if the list already holds
                // two categories with that Id.
                if (MessagingGroupModel.BroadcastCategories.AsQueryable().SingleOrDefault(item => item.Id == messagingGroupBroadcastMemberOrCandidate.Category.Id) == null)
                {
                    MessagingGroupModel.BroadcastCategories.Add(messagingGroupBroadcastMemberOrCandidate.Category);
                }
            }
            else
            {
                var broadcastCategory = MessagingGroupModel.BroadcastCategories.AsQueryable().SingleOrDefault(item => item.Id == messagingGroupBroadcastMemberOrCandidate.Category.Id);
                if (broadcastCategory != null)
                {
                    MessagingGroupModel.BroadcastCategories.Remove(broadcastCategory);
                }
            }
            // The row stays disabled after the save, because neither continuation branch
            // re-enables it.
            messagingGroupBroadcastMemberOrCandidate.IsEnabledInGui = false;

            // Save member to database
            UserFacade.Instance.UpdateMessagingGroup(MessagingGroupModel, MessagingGroupExceptionHandler)
                                .ContinueWith(task =>
                                {
                                    if (!task.IsFaulted)
                                    {
                                        // On success the model takes the server's new timestamp,
                                        // so the next update is sent with the current timestamp.
                                        MessagingGroupModel.Refresh(task.Result.Timestamp);
                                    }
                                    else
                                    {
                                        // On failure the checkbox is flipped back, and
                                        // MessagingGroupModel.BroadcastCategories is restored to
                                        // its content from before the change.
                                        messagingGroupBroadcastMemberOrCandidate.IsMember = !messagingGroupBroadcastMemberOrCandidate.IsMember;
                                        MessagingGroupModel.BroadcastCategories.Clear();
                                        foreach (var category in categoriesBeforeChange)
                                        {
                                            MessagingGroupModel.BroadcastCategories.Add(category);
                                        }
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void RefreshSettingsGroupsPrioritiesWithReload()
        {
            // If the messagingGroupModel is not of type Settings, return without refreshing
            if (MessagingGroupModel?.SendKind != MessagingGroupSendKindModel.Settings) { return; }

            // Refresh the SettingsGroupPriorities
            RefreshSettingsGroupsPriorities(() =>
            {
                // Get setting groups that are of SendKind Settings
                var queryParams = new SettingGroupPriorityQuery { SendKind = (int)MessagingGroupSendKindModel.Settings };
                // Send SettingGroupPriorityQuery to server
                var settingGroups = ((SettingGroupPriorityQueryResult)CommandFacade.Instance.SendQuery(queryParams).Result).SettingGroups.OrderBy(x => x.SettingGroupPriority)?.ToList();
                // Add fictive row last for correct drag-drop behaviour
                if (settingGroups != null && settingGroups.Count() > 0)
                {
                    int? maxPrio = settingGroups.Last().SettingGroupPriority;
                    // The placeholder row uses Id int.MaxValue and priority one above the current
                    // maximum, so it always sorts last and gives drag-drop a target after the
                    // final real group. It is added only when the query returns at least one
                    // group. With priorities 1, 2 and 3, the placeholder gets priority 4.
                    settingGroups.Add(new SettingGroupPriorityDataContract {Id = int.MaxValue, SettingGroupPriority = maxPrio + 1 });
                }

                SettingsGroupPriorities.Clear();
                SettingsGroupPriorities.AddRange(settingGroups);
            });
        }
    }
}
