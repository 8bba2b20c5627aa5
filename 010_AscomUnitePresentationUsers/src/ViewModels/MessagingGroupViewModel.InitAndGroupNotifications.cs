/*
 * Sets up the messaging group search view model and keeps it in step with server notifications.
 * Init gives the users, groups and roles caches their first sort order. It turns a single-column
 * sort on each member/candidate collection view into a server OrderBy string followed by a
 * re-search, and subscribes handlers to the publish/subscribe facade. Most handlers only flag the
 * active search, or the cache of an inactive mode, as needing a re-search. Deletion handlers take
 * one of three paths: leave a deleted current group, reload after outside changes, or strip the
 * deleted group id from the loaded model and the shown lists.
 */
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam;
using Ascom.Unite.Presentation.Users.Views;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, INavigationAware, INotifyServiceFaultInfo
    {
        /// <summary>
        /// The order of steps matters here: sort handlers are attached before any subscription, the
        /// Active Directory check runs before its own subscription, and ResponseTeamConfiguration
        /// is created last, after OpenId settings are loaded.
        /// </summary>
        private void Init()
        {
            // HandleAssignmentAreaChanges makes the same call later, so this first load and the
            // notification-driven reloads both use the last site selected event's payload.
            RefreshAssignOrganizations(lastSiteSelectedEvent.Payload);
            
            // Set the initial search mode.
            searchMode = previousSearchMode = SearchModeEnum.Users;
          
            // Apply the initial sorting.
            this.usersSearchModeCache.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
            // Users start sorted by last name; groups and assignment roles both start by
            // NameField, each ascending.
            this.groupsSearchModeCache.SortDescriptions.Add(new SortDescription(NameField, ListSortDirection.Ascending));
            this.assignmentRolesSearchModeCache.SortDescriptions.Add(new SortDescription(NameField, ListSortDirection.Ascending));

            // Ordering on users
            this.messagingGroupUsersMemberOrCandidateCollectionView.OnRefresh += (o, eventArgs) =>
            {
                // Only a sort on exactly one column is sent to the server. With zero or several
                // sort descriptions the handler returns without setting OrderBy and without
                // re-searching.
                if (this.messagingGroupUsersMemberOrCandidateCollectionView.SortDescriptions.Count != 1)
                {
                    return;
                }

                if (this.searchMode == SearchModeEnum.Members)
                {
                    // Group lookups (for users and groups) must be sorted on the server.
                    // This is either by Name or Call Id.
                    // When looking up users as Users or Members, Last Name, First Name and Call Id
                    // is also allowed.
                    return;
                }

                var sortDescription = this.messagingGroupUsersMemberOrCandidateCollectionView.SortDescriptions[0];
                // Despite its name, sortDirection is a bool: true for descending, false for
                // ascending.
                var sortDirection = sortDescription.Direction == ListSortDirection.Descending;
                // Only FirstName, LastName and CallIdField are accepted for users. Any other
                // column maps to null, so OrderBy keeps its previous value.
                var fieldString = sortDescription.PropertyName switch
                {
                    "FirstName" => sortDescription.PropertyName,
                    "LastName" => sortDescription.PropertyName,
                    CallIdField => sortDescription.PropertyName,
                    _ => null,
                };

                if (!string.IsNullOrEmpty(fieldString))
                {
                    // Example: a descending sort on LastName gives "orderby|desc: LastName", and
                    // an ascending one gives "orderby: LastName". The format adds the space after
                    // the colon.
                    var orderByString = sortDirection ? "orderby|desc:" : "orderby:";
                    this.OrderBy = string.Format("{0} {1}", orderByString, fieldString);
                }

                // The re-search runs even when the column was not accepted, so clicking an
                // unsupported column searches again with the old OrderBy.
                this.ReSearchCommand.Execute();
            };

            // Ordering on groups
            this.messagingGroupGroupsMemberOrCandidateCollectionView.OnRefresh += (o, eventArgs) =>
            {
                // Same rules as the users handler, applied to the groups view.
                if (this.messagingGroupGroupsMemberOrCandidateCollectionView.SortDescriptions.Count != 1)
                {
                    return;
                }

                if (this.searchMode == SearchModeEnum.Members)
                {
                    // Group lookups (for users and groups) must be sorted on the server.
                    // This is either by Name or Call Id.
                    // When looking up users as Users or Members, Last Name, First Name and Call Id
                    // is also allowed.
                    return;
                }

                var sortDescription = this.messagingGroupGroupsMemberOrCandidateCollectionView.SortDescriptions[0];
                var sortDirection = sortDescription.Direction == ListSortDirection.Descending;
                // Groups can be ordered by NameField or CallIdField only.
                var fieldString = sortDescription.PropertyName switch
                {
                    NameField => sortDescription.PropertyName,
                    CallIdField => sortDescription.PropertyName,
                    _ => null
                };

                if (!string.IsNullOrEmpty(fieldString))
                {
                    var orderByString = sortDirection ? "orderby|desc:" : "orderby:";
                    this.OrderBy = string.Format("{0} {1}", orderByString, fieldString);
                }

                // As with users, this re-search also runs when the column was rejected.
                this.ReSearchCommand.Execute();                
            };

            // Ordering on roles
            this.messagingGroupAssignmentRolesMemberOrCandidateCollectionView.OnRefresh += (o, eventArgs) =>
            {
                // Same single-column rule, applied to the assignment roles view.
                if (this.messagingGroupAssignmentRolesMemberOrCandidateCollectionView.SortDescriptions.Count != 1)
                {
                    return;
                }

                if (this.searchMode == SearchModeEnum.Members)
                {
                    // Group lookups (for users and groups) must be sorted on the server.
                    // This is either by Name or Call Id.
                    // When looking up users as Users or Members, Last Name, First Name and Call Id
                    // is also allowed.
                    return;
                }

                var sortDescription = this.messagingGroupAssignmentRolesMemberOrCandidateCollectionView.SortDescriptions[0];
                var sortDirection = sortDescription.Direction == ListSortDirection.Descending;
                // Roles accept only NameField; every other column leaves OrderBy unchanged.
                var fieldString = sortDescription.PropertyName switch
                {
                    NameField => sortDescription.PropertyName,
                    _ => null
                };

                if (!string.IsNullOrEmpty(fieldString))
                {
                    var orderByString = sortDirection ? "orderby|desc:" : "orderby:";
                    this.OrderBy = string.Format("{0} {1}", orderByString, fieldString);
                }

                // Runs whenever a single sort exists outside Members mode, whether or not OrderBy
                // changed.
                this.ReSearchCommand.Execute();
            };

            // Call the OTAD check here before subscribing to events, so we can avoid firing it twice
            OnActiveDirectoryUpdated(new NotificationData());

            // Need to check if users have been updated.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupUserAdded, MessagingGroupsChangedBySync, false);
            // Both the user-added and group-added notifications go to
            // MessagingGroupsChangedBySync, which reads the payload as a sync-completed
            // notification.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupGroupAdded, MessagingGroupsChangedBySync, false);

            // User add, update and delete, and dynamic group changes, all flag the users search
            // for a re-search.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.UserAdded, HandleUsersChanged, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.UserUpdated, HandleUsersChanged, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.UserDeleted, HandleUsersChanged, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.DynamicMessagingGroupsChanged, HandleUsersChanged, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupAdded, HandleMessagingGroupAdded, false);
            // Handlers written with parentheses are factory methods. Each is called once here, and
            // the Action it returns is what gets subscribed.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupUpdated, HandleMessagingGroupUpdated(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupDeleted, HandleMessagingGroupDeleted(), false);

            // Membership notifications for users, nested groups and assignment roles are each
            // routed to their own handler.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.UserAddedToMessagingGroup, HandleUserAddedToMessagingGroup(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.UserRemovedFromMessagingGroup, HandleUserRemovedFromMessagingGroup(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.UserRemovedFromMessagingGroupPending, HandleUserRemovedFromMessagingGroupPending(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupAddedToMessagingGroup, HandleMessagingGroupAddedToMessagingGroup(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.MessagingGroupRemovedFromMessagingGroup, HandleMessagingGroupRemovedFromMessagingGroup(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentRoleAddedToMessagingGroup, this.HandleAssignmentRoleAddedToMessagingGroup, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentRoleRemovedFromMessagingGroup, this.HandleAssignmentRoleRemovedFromMessagingGroup, false);
            // A new settings group marks the groups search stale and reloads priorities, while a
            // new access group only marks the groups search.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.SettingsGroupsAdded, this.HandleSettingsGroupAdded, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.SettingsGroupsUpdated, MessagingGroupsReloadCallback, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.SettingsGroupsDeleted, HandleSettingsGroupsDeleted(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.SettingsGroupsUsersUpdated, HandleUsersChangedForSettingsGroups(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.SettingsGroupsPrioritiesUpdated, this.HandleSettingsGroupsPrioritiesUpdated, false);
            // Access group add, update, delete and user changes mirror the settings group
            // subscriptions just above.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AccessGroupsAdded, this.HandleAccessGroupAdded, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AccessGroupsUpdated, HandleAccessGroupsUpdated(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AccessGroupsDeleted, HandleAccessGroupsDeleted(), false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AccessGroupsUsersUpdated, HandleUsersChangedForAccessGroups(), false);

            // Subscribed only after the direct call to OnActiveDirectoryUpdated earlier in Init.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.ActiveDirectoryUpdated, OnActiveDirectoryUpdated, false);

            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.SettingsMultipleAddedUpdatedorDeleted, (data) =>
            {
                // Only settings in the OpenId integration category matter here; every other
                // category is ignored.
                if (SettingsNotification.Parse(data).CategoryKey == Constants.OpenIdIntegrationCategoryKey)
                {
                    this.RefreshOpenIdSettings();
                    // The view refresh is queued on the dispatcher with BeginInvoke, so it runs
                    // asynchronously on the UI thread after the settings refresh has returned.
                    Dispatcher.BeginInvoke((() => { this.RefreshView(this.MessagingGroupModel); }));
                }
            }, false);

            // Every assignment area event and assignment role update, delete or add shares one
            // handler that reloads the assign organizations.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentAreaAdded, HandleAssignmentAreaChanges, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentAreaChanged, HandleAssignmentAreaChanges, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentAreaReset, HandleAssignmentAreaChanges, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentAreaDeleted, HandleAssignmentAreaChanges, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentRoleUpdated, HandleAssignmentAreaChanges, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentRoleDeleted, HandleAssignmentAreaChanges, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.AssignmentRoleAdded, HandleAssignmentAreaChanges, false);

            // Team added only marks the groups search stale; team updates and deletes have their
            // own handlers.
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.TeamAdded, HandleTeamAdded, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.TeamUpdated, HandleTeamUpdated, false);
            PublishSubscribeFacade.Instance.Subscribe(NotificationMessages.TeamDeleted, HandleTeamDeleted, false);

            // Loads OpenId settings once at start-up, independent of any settings notification.
            RefreshOpenIdSettings();

            // Built from this view model and assignmentAreas once all subscriptions are in place.
            ResponseTeamConfiguration = new ResponseTeamConfigurationViewModel(this, assignmentAreas);
        }
        /// <summary>
        /// The notification payload is ignored; the organizations are always reloaded for the last
        /// selected site.
        /// </summary>
        private void HandleAssignmentAreaChanges(NotificationData obj)
        {
            RefreshAssignOrganizations(lastSiteSelectedEvent.Payload);
        }

        /// <summary>
        /// Priorities are reloaded for every notification. A full external-change reset happens
        /// only when the changed priorities include the current group and the change came from
        /// another originator; this session's own changes get just the reload.
        /// </summary>
        private void HandleSettingsGroupsPrioritiesUpdated(NotificationData data)
        {
            RefreshSettingsGroupsPrioritiesWithReload();

            if (SettingsGroupsNotification.Parse(data).Priorities.Any(x => x.GroupId == messagingGroupModel.Id))
            {
                if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    // Changes from someone else, so we should act on them.
                    ExternalChangeOccurred();
                    return;
                }
            }
        }

        /// <summary>
        /// Added messaging groups, settings groups, access groups and teams all funnel into
        /// HandleMessagingGroupNotification.
        /// </summary>
        private void HandleMessagingGroupAdded(NotificationData data)
        {
            HandleMessagingGroupNotification();
        }

        private void HandleSettingsGroupAdded(NotificationData data)
        {
            HandleMessagingGroupNotification();

            //Refresh 'Priority' property for 'Settings Groups' & 'Access Groups'
            RefreshSettingsGroupsPrioritiesWithReload();
        }

        private void HandleAccessGroupAdded(NotificationData data)
        {
            HandleMessagingGroupNotification();
        }

        private void HandleTeamAdded(NotificationData data)
        {
            HandleMessagingGroupNotification();
        }

        /// <summary>
        /// When Groups is the active search mode, the view model's own search is flagged. Otherwise
        /// only the groups cache is flagged, and the active search is left alone.
        /// </summary>
        private void HandleMessagingGroupNotification()
        {
            if (SearchMode == SearchModeEnum.Groups)
            {
                NeedsResearch = true;
            }
            else
            {
                groupsSearchModeCache.NeedsResearch = true;
            }
        }

        /// <summary>
        /// Same pattern for users: flag the live search in Users mode, otherwise flag the users
        /// cache only.
        /// </summary>
        private void HandleUsersChanged(NotificationData data)
        {
            if (SearchMode == SearchModeEnum.Users)
            {
                NeedsResearch = true;
            }
            else
            {
                usersSearchModeCache.NeedsResearch = true;
            }
        }

        /// <summary>
        /// Acts only when the sync ids include the current group's id. Unlike the deletion and
        /// priority handlers, it does not compare originators.
        /// </summary>
        private void MessagingGroupsChangedBySync(NotificationData data)
        {
            if(SyncCompletedNotification.Parse(data).SyncIds.Contains(messagingGroupModel.Id))
            {
                ExternalChangeOccurred();
            }
        }

        /// <summary>
        /// Flags the current search and reinitializes all four mode caches (users, groups,
        /// assignment roles, members) with BatchCounts, so every mode starts fresh.
        /// </summary>
        private void ExternalChangeOccurred()
        {
            NeedsResearch = true;
            usersSearchModeCache.Init(BatchCounts);
            groupsSearchModeCache.Init(BatchCounts);
            assignmentRolesSearchModeCache.Init(BatchCounts);
            membersSearchModeCache.Init(BatchCounts);
        }

        /// <summary>
        /// The returned lambda reads the deleted group's id from the notification and passes it,
        /// with the originator, to the shared deletion logic.
        /// </summary>
        private Action<NotificationData> HandleMessagingGroupDeleted()
        {
            return data =>
           {
               var messagingGroupId = MessagingGroupNotification.Parse(data).MessagingGroupId;
               HandleMessagingGroupDeletedNotification(data.OriginatorId, messagingGroupId);
           };
        }

        /// <summary>
        /// Looks through the shown groups for one whose AssignmentTeam has the deleted team id.
        /// Groups without a team are skipped by the null check, and only the first match is
        /// handled.
        /// </summary>
        private void HandleTeamDeleted(NotificationData data)
        {            
            // if the deleted Team was the ResponseTeam in the list, it needs to be removed from the list.
            var assignmentAreaDeleted = AssignmentAreaNotification.Parse(data);
            var groupMemberAreaToDelete = messagingGroupGroupsMemberOrCandidateCollectionView.FirstOrDefault(g => g.MessagingGroup.AssignmentTeam != null && g.MessagingGroup.AssignmentTeam.Id == assignmentAreaDeleted.TeamId);

            // If no shown group carries the deleted team, nothing happens.
            if (groupMemberAreaToDelete != null)
            {
                HandleMessagingGroupDeletedNotification(data.OriginatorId, groupMemberAreaToDelete.MessagingGroup.Id);
            }
        }

        private Action<NotificationData> HandleSettingsGroupsDeleted()
        {
            return data =>
            {
                // The deletion logic and the priority reload run once per group in the
                // notification, so deleting three groups reloads priorities three times.
                var settingsGroups = SettingsGroupsNotification.Parse(data);
                foreach (var group in settingsGroups.Groups)
                {
                    HandleMessagingGroupDeletedNotification(data.OriginatorId, group.GroupId);

                    //Refresh 'Priority' property for 'Settings Groups' & 'Access Groups'
                    RefreshSettingsGroupsPrioritiesWithReload();
                }
            };
        }

        /// <summary>
        /// Access group deletions use the same per-group deletion logic but do not reload
        /// priorities.
        /// </summary>
        private Action<NotificationData> HandleAccessGroupsDeleted()
        {
            return data =>
            {
                var accessGroups = AccessGroupsNotification.Parse(data);

                foreach (var group in accessGroups.Groups)
                {
                    HandleMessagingGroupDeletedNotification(data.OriginatorId, group.GroupId);
                }
            };
        }

        /// <summary>
        /// Handles three cases. If the current group itself was deleted, the user is told and sent
        /// away. If the id is among AllSiblingGroupIds, the group is reloaded, or the caches are
        /// reset when the change came from elsewhere. Any other id is simply removed from the
        /// loaded parents and lists.
        /// </summary>
        private void HandleMessagingGroupDeletedNotification(string originatorId, int messagingGroupId)
        {
            if (messagingGroupId == this.messagingGroupModel.Id)
            {
                // The current group was deleted.
                Dispatcher.BeginInvoke(() =>
                {
                    // The information dialog is shown on the dispatcher, and the navigation runs
                    // as the dialog's callback.
                    CommonDialogHelpers.ShowInformationDialog(LocalizationResource.ResourceManager, "Users.MessagingGroups.CurrentMessagingGroupDeleted_Title", "Users.MessagingGroups.CurrentMessagingGroupDeleted_Statement", ModalDialogIconType.Information,
                        () =>
                        {
                            // Navigates the region back to the group search and publishes the
                            // event that selects the GroupList menu item.
                            regionManager.RequestNavigate(MessagingGroupViewModel.RegionName, new Uri(MessagingGroupViewModel.SearchGroupsUri, UriKind.Relative));
                            eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Publish((int)SetUserNavigationMenuEvent.UserNavigationMenuItem.GroupList);
                        });
                });
                // Returning here skips the removal steps, since the view is leaving the deleted
                // group.
                return;
            }

            if (this.messagingGroupModel.AllSiblingGroupIds.Contains(messagingGroupId))
            {
                // When another originator made the change, the caches are reset with a full
                // re-search instead of patching local data.
                if (originatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    // Changes from someone else, so we should act on them.
                    ExternalChangeOccurred();
                    return;
                }

                // We need to refresh the Messaging Group from the server (since the deleted group
                // may be in it's FullTree) before performing removal from possible parents.
                this.RefreshMessagingGroupFromServer(() => {
                    this.RemoveDeletedMessagingGroupFromParents(messagingGroupId);
                });
            }
            else
            {
                // For groups outside the sibling ids, removal is queued on the dispatcher without
                // any server refresh.
                Dispatcher.BeginInvoke(() => { this.RemoveDeletedMessagingGroupFromParents(messagingGroupId); });
            }                
        }

        /// <summary>
        /// Removes the id from each user's groups, each child group's parents, both collection
        /// views, and, only in Members mode, from the member list.
        /// </summary>
        private void RemoveDeletedMessagingGroupFromParents(int messagingGroupId)
        {
            // Remove the group from possible direct parents, i.e. Users
            foreach (var user in this.messagingGroupModel.Users)
            {
                this.RemoveGroupIfFound(user.MessagingGroups, messagingGroupId);
            }

            // Remove the group from possible direct parents, i.e. Groups
            foreach (var messageGroup in this.messagingGroupModel.MessagingGroupChildren)
            {
                this.RemoveGroupIfFound(messageGroup.MessagingGroupParents, messagingGroupId);                
            }

            // Remove from possibly shown users or roles parents.
            this.RemoveParentGroupIfFound(this.messagingGroupUsersMemberOrCandidateCollectionView, messagingGroupId);

            // Remove from possibly shown groups or roles parents.
            this.RemoveParentGroupIfFound(this.messagingGroupGroupsMemberOrCandidateCollectionView, messagingGroupId);

            // During some operations, removal from messagingGroupMemberList can cause
            // issues, so only perform it in "member" state.
            if (this.searchMode == SearchModeEnum.Members)
            {
                // Remove from possibly shown members parents.
                this.RemoveParentGroupIfFound(this.messagingGroupMemberList, messagingGroupId);
            }
        }

        /// <summary>
        /// When the source is an IList, removals change it in place. Otherwise a ToList copy is
        /// used, so removing the row affects only the copy, while parent-list removals still change
        /// the shared model objects.
        /// </summary>
        private void RemoveParentGroupIfFound(IEnumerable<MessagingGroupMemberOrCandidateModel> messagingGroupMemberOrCandidateList, int messagingGroupId)
        {
            // There can be more than one user/group.
            // We need to be able to modify the list while iterating.
            var list = messagingGroupMemberOrCandidateList as IList<MessagingGroupMemberOrCandidateModel> ?? messagingGroupMemberOrCandidateList.ToList();

            // If the group itself, in the search list. Then it should be removed.
            MessagingGroupMemberOrCandidateModel itemToBeRemoved = list.SingleOrDefault(item => item.MessagingGroup.Id == messagingGroupId);
            // SingleOrDefault throws InvalidOperationException if more than one row has this group
            // id.
            if (itemToBeRemoved != null)
            {
                list.Remove(itemToBeRemoved);               
            }

            // Remove the id from parent user or group in the list.
            foreach (var vm in list)
            {                                
                // User rows are cleaned in User.MessagingGroups and group rows in
                // MessagingGroup.MessagingGroupParents; RemoveGroupIfFound returns null when
                // nothing matched.
                var parentGroup = this.RemoveGroupIfFound(vm.IsUser ? vm.User.MessagingGroups : vm.MessagingGroup.MessagingGroupParents, messagingGroupId);
                if (parentGroup != null)
                {
                    // Parent-related property changes are raised only for rows that actually lost
                    // the group.
                    vm.RaiseMessagingGroupParentsPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Removes the single group with the given id and returns it, or returns null if it is
        /// absent. A duplicate id makes SingleOrDefault throw.
        /// </summary>
        private MessagingGroupModel RemoveGroupIfFound(ICollection<MessagingGroupModel> messagingGroups, int messagingGroupId)
        {
            MessagingGroupModel matchingGroup = messagingGroups.SingleOrDefault(item => item.Id == messagingGroupId);

            if (matchingGroup != null)
            {
                messagingGroups.Remove(matchingGroup);
            }

            return matchingGroup;
        }
    }
}
