/*
 * Keeps an open messaging-group view in step with change notifications and with membership
 * changes, by patching the view model's cached copies of groups in place. A notification about the
 * group being shown either calls ExternalChangeOccurred, when another originator caused it, or
 * reloads the group from the server. A notification about any other group rewrites the id's call
 * id, name and multicast-check flag wherever that group appears: in users' group lists, in child
 * groups, in parent lists, and in the collection for the current search mode. The remaining
 * helpers shift member counts and add or remove group and parent entries, raising property-change
 * events on the row models they touch. Work that touches the search collections or IsBusy is
 * queued through Dispatcher.BeginInvoke.
 */
namespace Ascom.Unite.Presentation.Users.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  using Ascom.Unite.Presentation.Common;
  using Ascom.Unite.Presentation.Common.ViewModels;
  using Ascom.Unite.Presentation.Facades;
  using Ascom.Unite.Presentation.Facades.Converters;
  using Ascom.Unite.Presentation.Facades.Extensions;
  using Ascom.Unite.Presentation.Facades.Models;
  using Ascom.Unite.Presentation.ServiceFaults;
  using Ascom.Unite.Services.DataContracts.Notification;
  using Ascom.Unite.Services.DataContracts.ServiceFaults;

  using UtilityLibrary;

  public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, Prism.Regions.INavigationAware, INotifyServiceFaultInfo
  {
    /// <summary>
    /// Builds the handler for access-group notifications. Each group in the parsed payload is
    /// turned into a messaging-group update from its id, timestamp and name, so access-group
    /// changes follow the same patching path as messaging-group updates.
    /// </summary>
    private Action<NotificationData> HandleAccessGroupsUpdated()
    {
        return delegate(NotificationData data)
        {
          AccessGroupsNotification accessGroupNotification = AccessGroupsNotification.Parse(data);
          foreach (var accessGroupBase in accessGroupNotification.Groups)
          {
            HandleMessagingGroupUpdatedNotification(data.OriginatorId, MessagingGroupNotification.Updated(accessGroupBase.GroupId, accessGroupBase.Timestamp, string.Empty, accessGroupBase.Name, false));
          }
        };
    }

    /// <summary>
    /// Handles a team notification, which carries a team id rather than a messaging-group id.
    /// </summary>
    private void HandleTeamUpdated(NotificationData data)
    {
      var notification = AssignmentAreaNotification.Parse(data);

      // The null-conditional means a shown group without an assignment team falls through to the
      // else branch instead of throwing.
      if (MessagingGroupModel.AssignmentTeam?.Id == notification.TeamId)
      {
        if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
        {
          ExternalChangeOccurred();
        }
        else
        {
          this.RefreshMessagingGroupFromServer();
        }
      }
      else
      {
        // Only the groups-mode collection is searched for the team, whatever the current search
        // mode; the first group owning that team gets the team name and call id, with the
        // multicast-check flag passed as false.
        var messagingGroupToUpdate = this.messagingGroupGroupsMemberOrCandidateCollectionView.FirstOrDefault(g => g.MessagingGroup.AssignmentTeam != null && g.MessagingGroup.AssignmentTeam.Id == notification.TeamId);

        if (messagingGroupToUpdate != null)
        {
          this.HandleMessagingGroupUpdated(data.OriginatorId, messagingGroupToUpdate.MessagingGroup.Id, notification.CallId, notification.TeamName, false);
        }
      }
    }

    private void HandleMessagingGroupUpdatedNotification(string originatorId, MessagingGroupNotification notification)
    {
      this.HandleMessagingGroupUpdated(originatorId, notification.MessagingGroupId, notification.CallId, notification.Name, notification.NeedToCheckStatus);
    }

    /// <summary>
    /// Applies an update for one group id to every cached copy. A null needToCheckStatus becomes
    /// false through GetValueOrDefault at each use.
    /// </summary>
    private void HandleMessagingGroupUpdated(string originatorId, int messagingGroupId, string callId, string name, bool? needToCheckStatus)
    {
      // While the shown group has Id 0 and is busy, any update only clears the busy flag. Nothing
      // else is patched and the search collections are left as they are.
      if (this.messagingGroupModel.Id == 0 && this.IsBusy)
      {
        Dispatcher.BeginInvoke(() =>
        {
          this.IsBusy = false;
        });

        return;
      }

      if (messagingGroupId == this.messagingGroupModel.Id)
      {
        // A change made by another originator is handed to ExternalChangeOccurred, while this
        // session's own change is simply reloaded.
        if (originatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
        {
          ExternalChangeOccurred();
        }
        else
        {
          this.RefreshMessagingGroupFromServer();
        }
      }
      else
      {
        // The Where predicate does the work: it updates the matching entry in each user's
        // MessagingGroups, and it runs lazily as the foreach enumerates. Each user whose list held
        // the group then gets a new list instance holding the same, now-updated, items.
        foreach (var user in this.messagingGroupModel.Users.Where(user => this.UpdateParentGroupIfFound(user.MessagingGroups, messagingGroupId, callId, name, needToCheckStatus.GetValueOrDefault()) != null))
        {
          user.MessagingGroups = user.MessagingGroups.ToList();
        }

        // A child may be the updated group itself or may list it as a parent, so both checks run
        // for every child.
        foreach (var childMg in this.messagingGroupModel.MessagingGroupChildren)
        {
          if (childMg.Id == messagingGroupId)
          {
            childMg.CallId = callId;
            childMg.Name = name;
            childMg.NeedToCheckMulticastStatus = needToCheckStatus.GetValueOrDefault();
          }

          if (this.UpdateParentGroupIfFound(childMg.MessagingGroupParents, messagingGroupId, callId, name, needToCheckStatus.GetValueOrDefault()) != null)
          {
            childMg.MessagingGroupParents = childMg.MessagingGroupParents.ToList();
          }
        }
      }

      // Runs for every path above, including the shown-group case, and patches only the collection
      // for the active search mode; any other mode leaves all four untouched.
      Dispatcher.BeginInvoke(() =>
      {
        switch (this.searchMode)
        {
          case SearchModeEnum.Users:
            this.UpdateParentGroupIfFound(this.messagingGroupUsersMemberOrCandidateCollectionView, messagingGroupId, callId, name, needToCheckStatus.GetValueOrDefault());
            break;
          case SearchModeEnum.Groups:
            this.UpdateParentGroupIfFound(this.messagingGroupGroupsMemberOrCandidateCollectionView, messagingGroupId, callId, name, needToCheckStatus.GetValueOrDefault());
            break;
          case SearchModeEnum.AssignmentRoles:
            this.UpdateParentGroupIfFound(this.messagingGroupAssignmentRolesMemberOrCandidateCollectionView, messagingGroupId, callId, name, needToCheckStatus.GetValueOrDefault());
            break;
          case SearchModeEnum.Members:
            this.UpdateParentGroupIfFound(this.messagingGroupMemberList, messagingGroupId, callId, name, needToCheckStatus.GetValueOrDefault());
            break;
        }
      });
    }

    /// <summary>
    /// Walks search rows by kind. User rows update the group inside the user's MessagingGroups.
    /// Group rows update the group itself when ids match and also its MessagingGroupParents.
    /// Assignment-role rows are skipped.
    /// </summary>
    private void UpdateParentGroupIfFound(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int id, string callId, string name, bool needToCheckMulticastStatus)
    {
      foreach (var messagingGroupUserOrCandidate in messagingGroupMemberOrCandidateList)
      {
        if (messagingGroupUserOrCandidate.IsUser)
        {
          if (this.UpdateParentGroupIfFound(messagingGroupUserOrCandidate.User.MessagingGroups, id, callId, name, needToCheckMulticastStatus) != null)
          {
            // A new list instance replaces the user's list before the row raises its
            // parent-related change events.
            messagingGroupUserOrCandidate.User.MessagingGroups = messagingGroupUserOrCandidate.User.MessagingGroups.ToList();
            messagingGroupUserOrCandidate.RaiseMessagingGroupParentsPropertiesChanged();
          }
        }
        else if (!messagingGroupUserOrCandidate.IsAssignmentRole)
        {
          if (messagingGroupUserOrCandidate.MessagingGroup.Id == id)
          {
            messagingGroupUserOrCandidate.MessagingGroup.CallId = callId;
            messagingGroupUserOrCandidate.MessagingGroup.Name = name;
            messagingGroupUserOrCandidate.MessagingGroup.NeedToCheckMulticastStatus = needToCheckMulticastStatus;
            // A row that is itself the updated group raises the unified property events, not the
            // parent events.
            messagingGroupUserOrCandidate.RaiseUnifiedPropertiesChanged();
          }

          if (this.UpdateParentGroupIfFound(messagingGroupUserOrCandidate.MessagingGroup.MessagingGroupParents, id, callId, name, needToCheckMulticastStatus) != null)
          {
            messagingGroupUserOrCandidate.MessagingGroup.MessagingGroupParents = messagingGroupUserOrCandidate.MessagingGroup.MessagingGroupParents.ToList();
            messagingGroupUserOrCandidate.RaiseMessagingGroupParentsPropertiesChanged();
          }
        }
      }
    }

    /// <summary>
    /// Returns the matched group after overwriting its call id, name and flag, or null if none has
    /// the id; callers use a non-null result to decide whether to reassign a list. SingleOrDefault
    /// throws if two entries share the id.
    /// </summary>
    private MessagingGroupModel UpdateParentGroupIfFound(IEnumerable<MessagingGroupModel> messagingGroups, int id, string callId, string name, bool needToCheckMulticastStatus)
    {
      var messagingGroupToUpdate = messagingGroups.SingleOrDefault(item => item.Id == id);
      if (messagingGroupToUpdate != null)
      {
        messagingGroupToUpdate.CallId = callId;
        messagingGroupToUpdate.Name = name;
        messagingGroupToUpdate.NeedToCheckMulticastStatus = needToCheckMulticastStatus;
      }

      return messagingGroupToUpdate;
    }

    /// <summary>
    /// Adds delta to the member count of the matching group, for example 5 with delta -1 gives 4.
    /// The multicast-check flag changes only for multicast groups and only when a value is given.
    /// </summary>
    private void ChangeMemberCountAndMulticastStatusIfInList(IEnumerable<MessagingGroupModel> messagingGroups, int messagingGroupId, int delta, bool? needToCheckMulticastStatus)
    {
      var messagingGroupToChange = messagingGroups.SingleOrDefault(item => item.Id == messagingGroupId);
      if (messagingGroupToChange != null)
      {
        messagingGroupToChange.MemberCountInGroup += delta;
        if (messagingGroupToChange.SendKind == MessagingGroupSendKindModel.Multicast && needToCheckMulticastStatus.HasValue)
        {
          messagingGroupToChange.NeedToCheckMulticastStatus = needToCheckMulticastStatus.Value;
        }
      }
    }

    /// <summary>
    /// Same rule as the overload above, but the change to the found row is queued on the
    /// dispatcher. The row is located now, while its count and flag are changed later.
    /// </summary>
    private void ChangeMemberCountAndMulticastStatusIfInList(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int messagingGroupId, int delta, bool? needToCheckMulticastStatus)
    {
      var memberOrCandidate = messagingGroupMemberOrCandidateList.SingleOrDefault(item => item.MessagingGroup.Id == messagingGroupId);
      if (memberOrCandidate != null)
      {
        Dispatcher.BeginInvoke(() =>
          {
            memberOrCandidate.MessagingGroup.MemberCountInGroup += delta;

            if (memberOrCandidate.MessagingGroup.SendKind == MessagingGroupSendKindModel.Multicast && needToCheckMulticastStatus.HasValue)
            {
              memberOrCandidate.MessagingGroup.NeedToCheckMulticastStatus = needToCheckMulticastStatus.Value;
            }
          });
      }
    }

    /// <summary>
    /// Passes null, so only the member count moves and the multicast flag is kept.
    /// </summary>
    private void ChangeMemberCountIfInList(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int messagingGroupId, int delta)
    {
      this.ChangeMemberCountAndMulticastStatusIfInList(messagingGroupMemberOrCandidateList, messagingGroupId, delta, null);
    }

    /// <summary>
    /// Adds a stub group carrying only Id and Name to the user's list when it is missing, then
    /// reassigns a fresh list. An unknown user or an existing entry leaves everything unchanged.
    /// </summary>
    private void AddUserMessagingGroupIfNecessary(IEnumerable<UserModel> users, int messagingGroupId, int userId, string messagingGroupName)
    {
      var user = users.SingleOrDefault(item => item.Id == userId);
      if (user != null && user.MessagingGroups.All(item => item.Id != messagingGroupId))
      {
        user.MessagingGroups.Add(new MessagingGroupModel { Id = messagingGroupId, Name = messagingGroupName });
        user.MessagingGroups = user.MessagingGroups.ToList();
      }
    }

    /// <summary>
    /// Finds the row for the user, adds the group to the user's list if absent, and recomputes
    /// membership and GUI state through UserConverter only when the group is the one being edited.
    /// Returns the row, or null when the user is not in the list.
    /// </summary>
    private MessagingGroupMemberOrCandidateModel SetIsMemberAndAddUserMessagingGroupIfNecessary(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int messagingGroupId, int userId, string messagingGroupName)
    {
      var memberOrCandidate = messagingGroupMemberOrCandidateList.SingleOrDefault(item => item.User.Id == userId);
      if (memberOrCandidate != null)
      {
        if (memberOrCandidate.User.MessagingGroups.All(item => item.Id != messagingGroupId))
        {
          memberOrCandidate.User.MessagingGroups.Add(new MessagingGroupModel { Id = messagingGroupId, Name = messagingGroupName });
          memberOrCandidate.User.MessagingGroups = memberOrCandidate.User.MessagingGroups.ToList();
          memberOrCandidate.RaiseMessagingGroupParentsPropertiesChanged();
        }

        if (messagingGroupId == this.messagingGroupModel.Id)
        {
          UserConverter.SetMemberAndGuiProperties(memberOrCandidate, this.messagingGroupModel);
        }
      }

      return memberOrCandidate;
    }

    /// <summary>
    /// Removes the group from each listed user's MessagingGroups in place. Unknown users and users
    /// without the group are skipped, and the list is not reassigned.
    /// </summary>
    private void RemoveUserMessagingGroupIfNecessary(ICollection<UserModel> users, int messagingGroupId, IEnumerable<int> userIds)
    {
      foreach (var userId in userIds)
      {
        var user = users.SingleOrDefault(item => item.Id == userId);
        if (user != null)
        {
          var messagingGroupToRemove = user.MessagingGroups.SingleOrDefault(item => item.Id == messagingGroupId);
          if (messagingGroupToRemove != null)
          {
            user.MessagingGroups.Remove(messagingGroupToRemove);
          }
        }
      }
    }

    /// <summary>
    /// The sequence is materialised once, unless it already is an IList, so that the
    /// SingleOrDefault lookup for each user id does not enumerate the source again.
    /// </summary>
    private void ResetIsMemberAndRemoveUserMessagingGroupIfNecessary(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int messagingGroupId, IEnumerable<int> userIds)
    {
      IList<MessagingGroupMemberOrCandidateModel> localMessagingGroupMemberOrCandidateList = messagingGroupMemberOrCandidateList as IList<MessagingGroupMemberOrCandidateModel> ?? messagingGroupMemberOrCandidateList.ToList();

      foreach (var userId in userIds)
      {
        var memberOrCandidate = localMessagingGroupMemberOrCandidateList.SingleOrDefault(item => item.User.Id == userId);
        if (memberOrCandidate != null)
        {
          var messagingGroupToRemove = memberOrCandidate.User.MessagingGroups.SingleOrDefault(item => item.Id == messagingGroupId);
          if (messagingGroupToRemove != null)
          {
            memberOrCandidate.User.MessagingGroups.Remove(messagingGroupToRemove);
            memberOrCandidate.RaiseMessagingGroupParentsPropertiesChanged();
          }

          // Membership state is recomputed for every found user when the group is the edited one,
          // even if the user's list did not hold it.
          if (messagingGroupId == this.messagingGroupModel.Id)
          {
            UserConverter.SetMemberAndGuiProperties(memberOrCandidate, this.messagingGroupModel);
          }
        }
      }
    }

    /// <summary>
    /// Drops the member rows for the given user ids from the member list; ids without a row are
    /// ignored.
    /// </summary>
    private void RemoveMemberIfNecessary(IEnumerable<int> userIds)
    {
      foreach (var userId in userIds)
      {
        var memberOrCandidate = this.messagingGroupMemberList.SingleOrDefault(item => item.User.Id == userId);
        if (memberOrCandidate != null)
        {
          messagingGroupMemberList.Remove(memberOrCandidate);
        }
      }
    }

    /// <summary>
    /// Changes no lists. It only recomputes membership and GUI state for the user's row, and only
    /// when the group is the edited one.
    /// </summary>
    private void ResetIsMemberIfNecessary(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int messagingGroupId, int userId)
    {
      var memberOrCandidate = messagingGroupMemberOrCandidateList.SingleOrDefault(item => item.User.Id == userId);
      if (memberOrCandidate != null && messagingGroupId == this.messagingGroupModel.Id)
      {
        UserConverter.SetMemberAndGuiProperties(memberOrCandidate, this.messagingGroupModel);
      }
    }

    /// <summary>
    /// Looks up the child group's row. It returns null if there is none, and returns the row
    /// unchanged, with no events, if the parent is already listed. Otherwise it appends a stub
    /// parent with only Id and Name, reassigns the list and raises the parent events.
    /// </summary>
    private MessagingGroupMemberOrCandidateModel AddMessagingGroupParentIfNecessary(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int parentId, int childId, string parentName)
    {
      var memberOrCandidate = messagingGroupMemberOrCandidateList.SingleOrDefault(item => item.MessagingGroup.Id == childId);
      if (memberOrCandidate == null)
      {
        return null;
      }

      if (memberOrCandidate.MessagingGroup.MessagingGroupParents.Any(item => item.Id == parentId))
      {
        return memberOrCandidate;
      }

      memberOrCandidate.MessagingGroup.MessagingGroupParents.Add(new MessagingGroupModel { Id = parentId, Name = parentName });
      memberOrCandidate.MessagingGroup.MessagingGroupParents = memberOrCandidate.MessagingGroup.MessagingGroupParents.ToList();
      memberOrCandidate.RaiseMessagingGroupParentsPropertiesChanged();

      return memberOrCandidate;
    }

    /// <summary>
    /// Marks the child row as a member whenever the row exists, including when the parent was
    /// already listed. GUI enabling depends only on the current user's access to the
    /// messaging-group module.
    /// </summary>
    private MessagingGroupMemberOrCandidateModel SetIsMemberEnableInGuiAndAddMessagingGroupParentIfNecessary(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int parentId, int childId, string parentName)
    {
      var memberOrCandidate = this.AddMessagingGroupParentIfNecessary(messagingGroupMemberOrCandidateList, parentId, childId, parentName);
      if (memberOrCandidate != null)
      {
        memberOrCandidate.IsMember = true;
        memberOrCandidate.IsEnabledInGui = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId);
      }

      return memberOrCandidate;
    }

    /// <summary>
    /// Marks the row as a non-member and re-evaluates GUI enabling from module access. The parent
    /// entry is removed, with events raised, only when it is present.
    /// </summary>
    private void ResetIsMemberEnableInGuiAndTryToRemoveParentMessagingGroup(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int parentId, int messagingGroupId)
    {
      var memberOrCandidate = messagingGroupMemberOrCandidateList.SingleOrDefault(item => item.MessagingGroup.Id == messagingGroupId);
      if (memberOrCandidate != null)
      {
        memberOrCandidate.IsMember = false;
        memberOrCandidate.IsEnabledInGui = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId);

        var messagingGroupToRemove = memberOrCandidate.MessagingGroup.MessagingGroupParents.SingleOrDefault(item => item.Id == parentId);
        if (messagingGroupToRemove != null)
        {
          memberOrCandidate.MessagingGroup.MessagingGroupParents.Remove(messagingGroupToRemove);
          memberOrCandidate.RaiseMessagingGroupParentsPropertiesChanged();
        }
      }
    }

    /// <summary>
    /// Reloads the shown group by id and site. Busy is set and Message cleared on the dispatcher,
    /// and the previous "MessagingGroupFault" is removed before the request is made.
    /// </summary>
    private void RefreshMessagingGroupFromServer(Action onSuccess = null)
    {
      Dispatcher.BeginInvoke(() =>
        {
          this.Message = null;
          this.IsBusy = true;
        });

      ServiceFaultInfoHandler.RemoveFault("MessagingGroupFault");

      UserFacade.Instance.GetMessagingGroup(this.messagingGroupModel.Id, this.messagingGroupModel.Site, this.MessagingGroupExceptionHandler)
        .ContinueWith(
            (result) =>
            {
              // The continuation runs on completion and marshals back to the dispatcher. Busy is
              // cleared in every case, while a null result keeps the current model and skips
              // onSuccess.
              Dispatcher.BeginInvoke(() =>
              {
                this.IsBusy = false;
                if (result.Result == null)
                {
                  return;
                }

                // onSuccess runs only after the new model has been assigned.
                this.MessagingGroupModel = result.Result;
                onSuccess?.Invoke();
              });
            });
    }
  }
}
