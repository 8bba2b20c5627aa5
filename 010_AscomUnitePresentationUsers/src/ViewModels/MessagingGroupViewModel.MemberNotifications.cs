/*
 * Keeps the messaging group editor's member list and candidate views in step with server
 * notifications about groups, users and assignment roles joining or leaving messaging groups. Each
 * handler parses the NotificationData into a MessagingGroupNotification, or expands a settings or
 * access group notification into one. It then checks whether the change touches the edited group
 * or one of its sibling groups. For such a change from another originator it calls
 * ExternalChangeOccurred and stops; for one from this session it reloads the group with
 * RefreshMessagingGroupFromServer and patches the lists in that call's callback. Changes to other
 * groups patch flags, parent entries and counts in place, without a reload.
 */
namespace Ascom.Unite.Presentation.Users.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using AutoMapper;

    using Ascom.Unite.ApplicationProperties;
    using Ascom.Unite.Presentation.Common.ViewModels;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Users.Events;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;
    using Ascom.Unite.UtilityLibrary.Extensions;

    using Prism.Events;
    using Prism.Regions;

    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.UtilityLibrary;

    public partial class MessagingGroupViewModel :
        SearchViewModel<Ascom.Unite.Presentation.Facades.Models.MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>,
        System.ComponentModel.INotifyDataErrorInfo,
        Prism.Regions.INavigationAware,
        Ascom.Unite.Presentation.ServiceFaults.INotifyServiceFaultInfo
    {
        /// <summary>
        /// Builds the callback for a messaging group being removed from another group. The match
        /// test is wider than for users: the edited group may be the container (MessagingGroupId),
        /// the removed member itself (MemberId), or a sibling of the container.
        /// </summary>
        private Action<NotificationData> HandleMessagingGroupRemovedFromMessagingGroup()
        {
            return data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                if (notification.MessagingGroupId == this.messagingGroupModel.Id || notification.MemberId == this.messagingGroupModel.Id || this.messagingGroupModel.AllSiblingGroupIds.Contains(notification.MessagingGroupId))
                {
                    // A change made under another originator id is not merged into the lists;
                    // ExternalChangeOccurred deals with it, and the early return leaves every list
                    // untouched.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        this.ExternalChangeOccurred();
                        return;
                    }

                    // All list patching happens in the callback, so it works on the group state
                    // after the reload rather than on the state held before the notification.
                    this.RefreshMessagingGroupFromServer(() =>
                    {
                        if (this.searchMode == SearchModeEnum.Members)
                        {
                            // When the edited group is the container, the removed child group's
                            // row is dropped from the member list by matching its
                            // MessagingGroup.Id to MemberId; SingleOrDefault expects at most one
                            // such row.
                            if (notification.MessagingGroupId == this.messagingGroupModel.Id)
                            {
                                var removedMessagingGroup = this.messagingGroupMemberList.SingleOrDefault(item => item.MessagingGroup.Id == notification.MemberId);
                                if (removedMessagingGroup != null)
                                {
                                    this.messagingGroupMemberList.Remove(removedMessagingGroup);
                                }
                            }
                            else
                            {
                                // Otherwise the edited group is the removed member or a sibling of
                                // the container, so its row is kept and only its membership flag
                                // and parent group link are reset.
                                this.ResetIsMemberEnableInGuiAndTryToRemoveParentMessagingGroup(this.messagingGroupMemberList, notification.MessagingGroupId, notification.MemberId.Value);
                            }
                        }

                        // The groups candidate view is patched in both search modes, while the
                        // member list above is patched only in Members mode.
                        this.ResetIsMemberEnableInGuiAndTryToRemoveParentMessagingGroup(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, notification.MemberId.Value);

                        // The container group's member count drops by one wherever that group
                        // shows as a row. For example, a container showing 4 members shows 3.
                        this.ChangeMemberCountIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, -1);
                        this.ChangeMemberCountIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, -1);

                        // Asks the members data grid to take focus again after the lists have
                        // changed.
                        this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                    });
                }
                else if (notification.MessagingGroupId != this.messagingGroupModel.Id)
                {
                    // In this branch the member list keeps its rows and only its counts change;
                    // the flags and parent links are reset in the groups candidate view alone.
                    this.ResetIsMemberEnableInGuiAndTryToRemoveParentMessagingGroup(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, notification.MemberId.Value);

                    this.ChangeMemberCountIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, -1);
                    this.ChangeMemberCountIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, -1);
                }
            };
        }

        /// <summary>
        /// Mirrors the removal handler for a group being added to another group, with the same
        /// three-way match on container, member and sibling.
        /// </summary>
        private Action<NotificationData> HandleMessagingGroupAddedToMessagingGroup()
        {
            return data =>
            {
                var idsAndNames = MessagingGroupNotification.Parse(data);
                if (idsAndNames.MessagingGroupId == this.messagingGroupModel.Id || idsAndNames.MemberId == this.messagingGroupModel.Id || this.messagingGroupModel.AllSiblingGroupIds.Contains(idsAndNames.MessagingGroupId))
                {
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        this.ExternalChangeOccurred();
                        return;
                    }

                    this.RefreshMessagingGroupFromServer(() =>
                    {
                        if (this.searchMode == SearchModeEnum.Members)
                        {
                            // When the call returns null and the edited group is itself the added
                            // member, RefreshList reloads the whole list. Otherwise the list was
                            // patched in place and only focus is requested.
                            if (this.SetIsMemberEnableInGuiAndAddMessagingGroupParentIfNecessary(this.messagingGroupMemberList, idsAndNames.MessagingGroupId, idsAndNames.MemberId.Value, idsAndNames.Name) == null &&
                                idsAndNames.MemberId == this.messagingGroupModel.Id)
                            {
                                this.RefreshList();
                            }
                            else
                            {
                                this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                            }
                        }

                        // The groups candidate view gets the same flag and parent update in both
                        // search modes, and then both lists raise the container's count by one.
                        this.SetIsMemberEnableInGuiAndAddMessagingGroupParentIfNecessary(this.messagingGroupGroupsMemberOrCandidateCollectionView, idsAndNames.MessagingGroupId, idsAndNames.MemberId.Value, idsAndNames.Name);

                        this.ChangeMemberCountIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, idsAndNames.MessagingGroupId, 1);
                        this.ChangeMemberCountIfInList(this.messagingGroupMemberList, idsAndNames.MessagingGroupId, 1);
                    });
                }
                else if (idsAndNames.MessagingGroupId != this.messagingGroupModel.Id)
                {
                    // For other groups there is no flag to set, so only the parent group entry is
                    // added. The member list gets it only in Members mode; the candidate view
                    // always gets it.
                    if (this.searchMode == SearchModeEnum.Members)
                    {
                        this.AddMessagingGroupParentIfNecessary(this.messagingGroupMemberList, idsAndNames.MessagingGroupId, idsAndNames.MemberId.Value, idsAndNames.Name);
                    }

                    this.AddMessagingGroupParentIfNecessary(this.messagingGroupGroupsMemberOrCandidateCollectionView, idsAndNames.MessagingGroupId, idsAndNames.MemberId.Value, idsAndNames.Name);

                    this.ChangeMemberCountIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, idsAndNames.MessagingGroupId, 1);
                    this.ChangeMemberCountIfInList(this.messagingGroupMemberList, idsAndNames.MessagingGroupId, 1);
                }
            };
        }

        /// <summary>
        /// Forwards to the shared removal handler. Settings and access group changes go through
        /// that same handler, so all user removals follow one path.
        /// </summary>
        private Action<NotificationData> HandleUserRemovedFromMessagingGroup()
        {
            return data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                this.HandleUserRemovedFromMessagingGroupNotification(data.OriginatorId, notification);
            };
        }

        /// <summary>
        /// Assignment role changes count only for the edited group or its siblings; a role is never
        /// matched through MemberId. There is no branch for other groups, so notifications about
        /// them are ignored.
        /// </summary>
        private void HandleAssignmentRoleRemovedFromMessagingGroup(NotificationData data)
        {
            var notification = MessagingGroupNotification.Parse(data);
            if (notification.MessagingGroupId == this.messagingGroupModel.Id ||
                this.messagingGroupModel.AllSiblingGroupIds.Contains(notification.MessagingGroupId))
            {
                if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    this.ExternalChangeOccurred();
                    return;
                }

                this.RefreshMessagingGroupFromServer(() =>
                {
                    // The role row stays in the candidate view. It is marked as not a member, the
                    // container is taken out of its MessagingGroups, and the parent properties are
                    // raised so the bound columns refresh.
                    var removedAssignmentRole = this.messagingGroupAssignmentRolesMemberOrCandidateCollectionView.FirstOrDefault(item => item.AssignmentRole.Id == notification.MemberId);
                    if (removedAssignmentRole != null)
                    {
                        removedAssignmentRole.IsMember = false;
                        removedAssignmentRole.AssignmentRole.MessagingGroups.RemoveWhere(item => item.Id == notification.MessagingGroupId);
                        removedAssignmentRole.RaiseMessagingGroupParentsPropertiesChanged();
                    }

                    if (this.searchMode == SearchModeEnum.Members)
                    {
                        // In Members mode the member list is rebuilt from the reloaded model, not
                        // patched row by row as for users and groups.
                        this.MessagingGroupMembersToList();
                    }

                    this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                });
            }
        }

        /// <summary>
        /// Handles a role being added to the edited group or a sibling, under the same originator
        /// rule as the other handlers.
        /// </summary>
        private void HandleAssignmentRoleAddedToMessagingGroup(NotificationData data)
        {
            var notification = MessagingGroupNotification.Parse(data);
            if (notification.MessagingGroupId == this.messagingGroupModel.Id ||
                this.messagingGroupModel.AllSiblingGroupIds.Contains(notification.MessagingGroupId))
            {
                if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    this.ExternalChangeOccurred();
                    return;
                }

                this.RefreshMessagingGroupFromServer(() =>
                                                     {
                                                         var changedAssignmentRole = this.messagingGroupAssignmentRolesMemberOrCandidateCollectionView.FirstOrDefault(item => item.AssignmentRole.Id == notification.MemberId);
                                                         if (changedAssignmentRole != null)
                                                         {
                                                             // The row is enabled in the GUI. Its parent group
                                                             // list is then copied from the matching role in the
                                                             // reloaded model's AssignmentRoles; if the model has
                                                             // no such role, the row's MessagingGroups stay as
                                                             // they were.
                                                             changedAssignmentRole.IsEnabledInGui = true;

                                                             var changedMessagingGroupAssignment = this.messagingGroupModel.AssignmentRoles.FirstOrDefault(item => item.Id == notification.MemberId);
                                                             if (changedMessagingGroupAssignment != null)
                                                             {
                                                                 changedAssignmentRole.AssignmentRole.MessagingGroups = changedMessagingGroupAssignment.MessagingGroups;
                                                                 changedAssignmentRole.RaiseMessagingGroupParentsPropertiesChanged();
                                                             }

                                                         }

                                                         this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                                                     });
            }
        }

        /// <summary>
        /// Shared handler for user removals. notification.UserIds may hold several users, and counts change
        /// by their number, so removing 3 users from a group of 10 leaves 7.
        /// </summary>
        private void HandleUserRemovedFromMessagingGroupNotification(string originatorId, MessagingGroupNotification notification)
        {
            // Unlike the group handlers, MemberId is not compared here, because users are carried
            // in UserIds rather than MemberId.
            if (notification.MessagingGroupId == this.messagingGroupModel.Id ||
                this.messagingGroupModel.AllSiblingGroupIds.Contains(notification.MessagingGroupId))
            {
                if (originatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    this.ExternalChangeOccurred();
                    return;
                }

                this.RefreshMessagingGroupFromServer(() =>
                {
                    if (this.searchMode == SearchModeEnum.Members)
                    {
                        if (notification.MessagingGroupId == this.messagingGroupModel.Id)
                        {
                            // When the edited group is the container, the whole UserIds collection
                            // goes to RemoveMemberIfNecessary in one call, not one call per user.
                            this.RemoveMemberIfNecessary(notification.UserIds);
                        }
                        else
                        {
                            this.ResetIsMemberAndRemoveUserMessagingGroupIfNecessary(this.messagingGroupMemberList, notification.MessagingGroupId, notification.UserIds);
                        }
                    }

                    // The users candidate view has its flags and parent links reset in both search
                    // modes.
                    this.ResetIsMemberAndRemoveUserMessagingGroupIfNecessary(this.messagingGroupUsersMemberOrCandidateCollectionView, notification.MessagingGroupId, notification.UserIds);

                    // NeedToCheckStatus is passed through so the container's multicast status is
                    // re-evaluated together with its count.
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, -notification.UserIds.Count(), notification.NeedToCheckStatus);
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, -notification.UserIds.Count(), notification.NeedToCheckStatus);

                    this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                });
            }
            else if (notification.MessagingGroupId != this.messagingGroupModel.Id)
            {
                // For other groups the member list is patched only in Members mode. In the other
                // mode the edited model's Users and MessagingGroupChildren are patched directly
                // instead.
                if (this.searchMode == SearchModeEnum.Members)
                {
                    this.ResetIsMemberAndRemoveUserMessagingGroupIfNecessary(this.messagingGroupMemberList, notification.MessagingGroupId, notification.UserIds);
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, -notification.UserIds.Count(), notification.NeedToCheckStatus);
                }
                else
                {
                    this.RemoveUserMessagingGroupIfNecessary(this.messagingGroupModel.Users, notification.MessagingGroupId, notification.UserIds);
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupModel.MessagingGroupChildren, notification.MessagingGroupId, -notification.UserIds.Count(), notification.NeedToCheckStatus);
                }

                this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, -notification.UserIds.Count(), notification.NeedToCheckStatus);
            }
        }

        /// <summary>
        /// Handles a pending user removal. It matches only the edited group itself, not siblings,
        /// and each count call passes 0, so only the multicast status is re-evaluated.
        /// UserIds.Single() needs exactly one user id and throws InvalidOperationException
        /// otherwise.
        /// </summary>
        private Action<NotificationData> HandleUserRemovedFromMessagingGroupPending()
        {
            return data =>
            {
                var notification = MessagingGroupNotification.Parse(data);

                if (notification.MessagingGroupId == this.messagingGroupModel.Id)
                {
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        this.ExternalChangeOccurred();
                        return;
                    }

                    this.RefreshMessagingGroupFromServer(() =>
                    {
                        if (this.searchMode == SearchModeEnum.Members)
                        {
                            // Only the user's membership flag is reset. Unlike a full removal, no
                            // parent group link is removed here.
                            this.ResetIsMemberIfNecessary(this.messagingGroupMemberList, notification.MessagingGroupId, notification.UserIds.Single());
                        }

                        this.ResetIsMemberIfNecessary(this.messagingGroupUsersMemberOrCandidateCollectionView, notification.MessagingGroupId, notification.UserIds.Single());

                        this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, 0, notification.NeedToCheckStatus);
                        this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, 0, notification.NeedToCheckStatus);

                        this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                    });
                }
                else
                {
                    // For any other group the candidate view is always updated. The second target
                    // depends on the mode: the member list in Members mode, otherwise the model's
                    // MessagingGroupChildren.
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, 0, notification.NeedToCheckStatus);
                    if (this.searchMode == SearchModeEnum.Members)
                    {
                        this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, 0, notification.NeedToCheckStatus);
                    }
                    else
                    {
                        this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupModel.MessagingGroupChildren, notification.MessagingGroupId, 0, notification.NeedToCheckStatus);
                    }
                }
            };
        }

        /// <summary>
        /// Forwards to the shared add handler, the same one the settings and access group handlers
        /// call once per added user.
        /// </summary>
        private Action<NotificationData> HandleUserAddedToMessagingGroup()
        {
            return data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                this.HandleUserAddedToMessagingGroupNotification(data.OriginatorId, notification);
            };
        }

        /// <summary>
        /// Expands a settings group notification into per-group messaging group notifications. Each
        /// added user becomes its own UserAdded call, because the add handler takes a single user
        /// id. All removed users of a group are batched into one UserRemoved call with
        /// NeedToCheckStatus false. For example, an entry with 2 added and 3 removed users makes
        /// three handler calls.
        /// </summary>
        private Action<NotificationData> HandleUsersChangedForSettingsGroups()
        {
            return data =>
            {
                var notification = SettingsGroupsNotification.Parse(data);
                foreach (var settingsGroupUsers in notification.Users)
                {
                    foreach (var user in settingsGroupUsers.AddedUsers)
                    {
                        HandleUserAddedToMessagingGroupNotification(data.OriginatorId, MessagingGroupNotification.UserAdded(settingsGroupUsers.GroupId, settingsGroupUsers.Name, user));
                    }

                    // Groups with no removed users skip the removal call, so the counts are not
                    // touched with a change of zero.
                    if (settingsGroupUsers.RemovedUsers.Any())
                    {
                        this.HandleUserRemovedFromMessagingGroupNotification(data.OriginatorId, MessagingGroupNotification.UserRemoved(settingsGroupUsers.GroupId, false, settingsGroupUsers.RemovedUsers));
                    }
                }
            };
        }

        /// <summary>
        /// Same expansion as for settings groups, applied to the users of an access group
        /// notification.
        /// </summary>
        private Action<NotificationData> HandleUsersChangedForAccessGroups()
        {
            return data =>
            {
                var notification = AccessGroupsNotification.Parse(data);
                foreach (var accessGroupUsers in notification.Users)
                {
                    foreach (var user in accessGroupUsers.AddedUsers)
                    {
                        HandleUserAddedToMessagingGroupNotification(data.OriginatorId, MessagingGroupNotification.UserAdded(accessGroupUsers.GroupId, accessGroupUsers.Name, user));
                    }

                    if (accessGroupUsers.RemovedUsers.Any())
                    {
                        this.HandleUserRemovedFromMessagingGroupNotification(data.OriginatorId, MessagingGroupNotification.UserRemoved(accessGroupUsers.GroupId, false, accessGroupUsers.RemovedUsers));
                    }
                }
            };
        }

        /// <summary>
        /// Shared add handler for a single user. It expects UserIds to hold exactly one id, because
        /// every branch calls Single().
        /// </summary>
        private void HandleUserAddedToMessagingGroupNotification(string originatorId, MessagingGroupNotification notification)
        {
            if (notification.MessagingGroupId == this.messagingGroupModel.Id ||
                this.messagingGroupModel.AllSiblingGroupIds.Contains(notification.MessagingGroupId))
            {
                // The multicast flag is set before the originator check, so it is set even when
                // another originator made the change and the method returns early.
                if (this.messagingGroupModel.IsMulticast)
                {
                    this.messagingGroupModel.NeedToCheckMulticastStatus = true;
                }

                if (originatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    this.ExternalChangeOccurred();
                    return;
                }

                this.RefreshMessagingGroupFromServer(() =>
                {
                    if (this.searchMode == SearchModeEnum.Members)
                    {
                        // In Members mode the member list gets the membership flag and parent
                        // entry, and the container's count goes up by one with the multicast
                        // status check always requested.
                        var changedMessagingGroupUser = this.SetIsMemberAndAddUserMessagingGroupIfNecessary(this.messagingGroupMemberList, notification.MessagingGroupId, notification.UserIds.Single(), notification.Name);
                        this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, 1, true);

                        // If the user was added to the edited group itself and no existing row was
                        // updated, the call returned null and RefreshList reloads the list.
                        // Otherwise only focus is requested.
                        if (notification.MessagingGroupId == this.messagingGroupModel.Id && changedMessagingGroupUser == null)
                        {
                            this.RefreshList();
                        }
                        else
                        {
                            this.eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Publish(0);
                        }
                    }

                    // The users candidate view is updated in both modes, and then the groups
                    // candidate view raises the container's count by one.
                    this.SetIsMemberAndAddUserMessagingGroupIfNecessary(this.messagingGroupUsersMemberOrCandidateCollectionView, notification.MessagingGroupId, notification.UserIds.Single(), notification.Name);

                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, 1, true);
                });
            }
            else if (notification.MessagingGroupId != this.messagingGroupModel.Id)
            {
                // For other groups the users candidate view is patched first in both modes. The
                // member list, or in the other mode the model's Users and MessagingGroupChildren,
                // is then patched as well.
                this.SetIsMemberAndAddUserMessagingGroupIfNecessary(this.messagingGroupUsersMemberOrCandidateCollectionView, notification.MessagingGroupId, notification.UserIds.Single(), notification.Name);

                if (this.searchMode == SearchModeEnum.Members)
                {
                    this.SetIsMemberAndAddUserMessagingGroupIfNecessary(this.messagingGroupMemberList, notification.MessagingGroupId, notification.UserIds.Single(), notification.Name);
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupMemberList, notification.MessagingGroupId, 1, true);
                }
                else
                {
                    this.AddUserMessagingGroupIfNecessary(this.messagingGroupModel.Users, notification.MessagingGroupId, notification.UserIds.Single(), notification.Name);
                    this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupModel.MessagingGroupChildren, notification.MessagingGroupId, 1, true);
                }

                this.ChangeMemberCountAndMulticastStatusIfInList(this.messagingGroupGroupsMemberOrCandidateCollectionView, notification.MessagingGroupId, 1, true);
            }
        }

        /// <summary>
        /// Runs only for multicast groups. It recomputes the status of rows that are members and
        /// whose status is neither NoMember nor NoState, using UserConverter.SetMulticastStatus
        /// against the edited model; rows that are not members keep their status.
        /// </summary>
        private void UpdateMulticastStatusIfNecessary(IEnumerable<Ascom.Unite.Presentation.Facades.Models.MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList)
        {
            if (this.messagingGroupModel.IsMulticast)
            {
                foreach (var memberOrCandidate in messagingGroupMemberOrCandidateList.Where(memberOrCandidate => memberOrCandidate.IsMember && memberOrCandidate.MulticastStatus != MessagingGroupMulticastStatusType.NoMember && memberOrCandidate.MulticastStatus != MessagingGroupMulticastStatusType.NoState))
                {
                    Ascom.Unite.Presentation.Facades.Converters.UserConverter.SetMulticastStatus(memberOrCandidate, this.messagingGroupModel);
                }
            }
        }

        /// <summary>
        /// Forwards the parsed notification and the originator id to
        /// HandleMessagingGroupUpdatedNotification.
        /// </summary>
        private Action<NotificationData> HandleMessagingGroupUpdated()
        {
            return data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                this.HandleMessagingGroupUpdatedNotification(data.OriginatorId, notification);
            };
        }
    }
}
