/*
 * Keeps a paged, sortable list of messaging groups for the users area and keeps it current while
 * it is shown. The base search view model drives paging and calls Search and Refresh; Search sends
 * the pattern, the current filters and the server-side ordering to UserFacade, and Refresh swaps
 * the results into the collection view. Push notifications subscribed in the constructor do one of
 * three things: set NeedsResearch, edit matching items in place, or remove them. A set
 * NeedsResearch flag is acted on the next time the view is navigated to. Changing the sort in the
 * view rewrites OrderBy and starts a new search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

using Prism.Commands;
using Prism.Events;
using Prism.Regions;

using static Ascom.Unite.Services.DataContracts.Notification.SettingsGroupsNotification;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// MEF creates a separate instance for each import, because the part is non-shared.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SearchMessagingGroupsViewModel : SearchViewModel<MessagingGroupModel, InvalidPagingServiceFault>, INotifyServiceFaultInfo, INavigationAware
    {
        #region Fields
        /// <summary>
        /// Backs MessagingGroups and holds only the current page of results. Every notification
        /// handler searches and edits this view, and its sort descriptions are turned into
        /// server-side ordering.
        /// </summary>
        private readonly SortableCollectionView<MessagingGroupModel> messagingGroupCollectionView = new SortableCollectionView<MessagingGroupModel>();

        /// <summary>
        /// Written only through CurrentMessagingGroup, whose setter also refreshes the command
        /// state and publishes the selection.
        /// </summary>
        private MessagingGroupModel currentMessagingGroup;

        /// <summary>
        /// A separate copy filled by the edit command, so editing does not change the list item
        /// itself.
        /// </summary>
        private MessagingGroupModel messagingGroupToBeEdited;

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Set when a change may not be reflected in the current page. Search clears it, and
        /// OnNavigatedTo re-runs the search while it is set.
        /// </summary>
        private bool needsResearch;

        private SiteModel site;

        private List<MessagingGroupModel> selectedItems;

        /// <summary>
        /// Holds at most one filter, because OnUpdateSearchFilter clears the list before adding. It
        /// is passed to every search.
        /// </summary>
        private List<MessagingGroupSearchFilterModel> filters = new List<MessagingGroupSearchFilterModel>();
        #endregion

        #region Constructors
        /// <summary>
        /// The page sizes offered are 10, 20, 50 and 100; index 1 points at 20 in that list.
        /// </summary>
        [ImportingConstructor]
        public SearchMessagingGroupsViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelected) : this(eventAggregator, regionManager, new[] { 10, 20, 50, 100 }, 1)
        {
            // Runs after the chained constructor has finished, so the subscriptions already exist
            // when the site is assigned.
            site = lastSiteSelected.Payload;
        }

        /// <summary>
        /// Passes the page sizes to the base class, then wires the event subscriptions, the
        /// commands and the sort-to-search link.
        /// </summary>
        public SearchMessagingGroupsViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, IEnumerable<int> batches, int defaultIndex)
            : base(batches, defaultIndex)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // These Prism subscriptions receive locally published changes: an added group marks
            // the list stale, and a new filter re-runs the search.
            eventAggregator.GetEvent<AddedMessagingGroupEvent>().Subscribe(this.OnMessagingGroupAdded);
            eventAggregator.GetEvent<SearchMessageGroupFilterEvent>().Subscribe(this.OnUpdateSearchFilter);

            // The subscriptions above use the parameter directly; the field is what the
            // CurrentMessagingGroup setter publishes through later.
            this.eventAggregator = eventAggregator;

            // The starting server ordering matches the ascending Name sort description added at
            // the end of the constructor.
            OrderBy = "orderby:name";

            // A new group could fall anywhere in the paged, sorted result, so it is not inserted
            // locally; the list is only marked stale.
            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupAdded 3DB46775-53E7-4D23-BD5F-ACFE25D875EC", data =>
            {
                NeedsResearch = true;
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupGroupAdded 268D302A-1A2B-4703-9FC3-D1DE7AFF0FA9", data =>
            {
                // The list is marked stale only when at least one synced id belongs to a group on
                // the current page.
                var notification = SyncCompletedNotification.Parse(data);
                var messagingGroupIds = notification.SyncIds.ToList();
                if (messagingGroupCollectionView.Any(item => messagingGroupIds.Contains(item.Id)))
                {
                    NeedsResearch = true;
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupUserAdded 53428A4E-F25C-489B-AA0C-D89E9D3B16C3", data =>
            {
                var notification = SyncCompletedNotification.Parse(data);
                var messagingGroupIds = notification.SyncIds.ToList();
                if (messagingGroupCollectionView.Any(item => messagingGroupIds.Contains(item.Id)))
                {
                    NeedsResearch = true;
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupsAddedToMessagingGroup 53428A4E-F25C-489B-AA0C-D89E9D3B16C3", data =>
            {
                var notification = SyncCompletedNotification.Parse(data);
                var messagingGroupIds = notification.SyncIds.ToList();
                if (messagingGroupCollectionView.Any(item => messagingGroupIds.Contains(item.Id)))
                {
                    NeedsResearch = true;
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupAdded 1314A3C5-A04B-4D62-8DB2-9EF7FD9EF2E3", data =>
            {
                NeedsResearch = true;
            });

            // The handler is asynchronous because an organization change needs a cache lookup.
            // Groups after the awaited one are processed when the lookup completes.
            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A", async data =>
            {
                var notification = MessagingGroupNotification.Parse(data);

                // A displayed group is updated either as the changed group itself or as a child
                // that lists the changed group among its parents.
                foreach (var messagingGroup in messagingGroupCollectionView)
                {
                    if (messagingGroup.Id == notification.MessagingGroupId)
                    {
                        messagingGroup.CallId = notification.CallId;
                        messagingGroup.Name = notification.Name;
                        // A missing status in the notification becomes false.
                        messagingGroup.NeedToCheckMulticastStatus = notification.NeedToCheckStatus.GetValueOrDefault();

                        // Organizations are compared by id. A null id clears the organization, and
                        // any other id is loaded from the organization cache.
                        if (messagingGroup.Organization?.Id != notification.OrganizationId)
                        {
                            if (notification.OrganizationId == null)
                            {
                                messagingGroup.Organization = null;
                            }
                            else
                            {
                                messagingGroup.Organization = await CacheFacade.Instance.Organizations.GetOrganization(notification.OrganizationId.Value);
                            }
                        }

                        messagingGroup.MessagingGroupDisciplineCountOverride = notification.NumberOfDisciplines;
                    }
                    else
                    {
                        // This assumes the changed group appears at most once in a parent list;
                        // SingleOrDefault throws InvalidOperationException if it appears twice.
                        var parent = messagingGroup.MessagingGroupParents.SingleOrDefault(item => item.Id == notification.MessagingGroupId);
                        if (parent != null)
                        {
                            parent.CallId = notification.CallId;
                            parent.Name = notification.Name;
                            parent.NeedToCheckMulticastStatus = notification.NeedToCheckStatus.GetValueOrDefault();

                            // The parent was edited in place, so the list is reassigned as a new
                            // copy to make the property setter run with a different instance.
                            messagingGroup.MessagingGroupParents = messagingGroup.MessagingGroupParents.ToList();
                        }
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupDeleted 64984892-7505-424A-AE18-E8D3DC00FBBB", data =>
            {
                // The deleted group is removed from the page and also from every remaining group's
                // parent list.
                var notification = MessagingGroupNotification.Parse(data);

                var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == notification.MessagingGroupId);
                if (messagingGroup != null)
                {
                    messagingGroupCollectionView.Remove(messagingGroup);
                }

                foreach (var mg in messagingGroupCollectionView)
                {
                    var parent = mg.MessagingGroupParents.SingleOrDefault(item => item.Id == notification.MessagingGroupId);
                    if (parent != null)
                    {
                        mg.MessagingGroupParents.Remove(parent);
                        // Each group that listed the deleted group as a parent has its member
                        // count lowered by one, for example from 5 to 4.
                        mg.MemberCountInGroup--;
                        mg.RaiseMessagingGroupParentsPropertiesChanged();
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("UserAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                // One user added means a delta of +1, and multicast groups are flagged for a
                // status recheck.
                ChangeMemberCountAndMulticastStatusIfInList(notification.MessagingGroupId, 1, true);
            });

            PublishSubscribeFacade.Instance.Subscribe("UserRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                // The delta is minus the number of removed users, so three removed users lower the
                // count by 3.
                ChangeMemberCountAndMulticastStatusIfInList(notification.MessagingGroupId, -notification.UserIds.Count(), notification.NeedToCheckStatus);
            });

            PublishSubscribeFacade.Instance.Subscribe("UserRemovedFromMessagingGroupPending D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                var notification = MessagingGroupNotification.Parse(data);
                // A pending removal leaves the count unchanged and only passes on the multicast
                // status flag.
                ChangeMemberCountAndMulticastStatusIfInList(notification.MessagingGroupId, +0, notification.NeedToCheckStatus);
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                var notification = MessagingGroupNotification.Parse(data);

                // The parent's member count goes up by one, and the child, if it is shown, gets
                // the parent added to its parent list. MemberId must be set, because .Value throws
                // on null.
                ChangeMemberCountIfInList(notification.MessagingGroupId, 1);
                AddParentIfChildIsInList(notification.MemberId.Value, notification.MessagingGroupId, notification.Name);
            });

            PublishSubscribeFacade.Instance.Subscribe("MessagingGroupRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                var notification = MessagingGroupNotification.Parse(data);

                // This mirrors the addition: the parent's count goes down by one and the child
                // loses that parent entry.
                ChangeMemberCountIfInList(notification.MessagingGroupId, -1);
                RemoveParentIfChildIsInList(notification.MemberId.Value, notification.MessagingGroupId);
            });

            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                // Assignment role changes re-run the search at once instead of only marking the
                // list stale.
                ReSearchCommand.Execute();
            });

            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A", data =>
            {
                ReSearchCommand.Execute();
            });

            PublishSubscribeFacade.Instance.Subscribe("TeamAdded 37153824-7529-4A82-B369-04D3475A1C34", data =>
            {
                NeedsResearch = true;
            });

            PublishSubscribeFacade.Instance.Subscribe("TeamUpdated 37153824-7529-4A82-B369-04D3475A1C34", data =>
            {
                var notification = AssignmentAreaNotification.Parse(data);

                // A team is matched through the AssignmentTeam of the first group that has one
                // with the same id. The team name is written to both the team and the group.
                var messagingGroup = MessagingGroups.FirstOrDefault(g => g.AssignmentTeam != null && g.AssignmentTeam.Id == notification.TeamId);
                if (messagingGroup != null)
                {
                    messagingGroup.AssignmentTeam.Name = notification.TeamName;
                    messagingGroup.Name = notification.TeamName;
                    messagingGroup.CallId = notification.CallId;
                    // A null chat flag in the notification leaves the current setting unchanged.
                    if (notification.EnableInternalTeamChat != null)
                    {
                        messagingGroup.EnableInternalTeamChat = notification.EnableInternalTeamChat.Value;
                    }
                    if (notification.EnableExternalTeamChat != null)
                    {
                        messagingGroup.EnableExternalTeamChat = notification.EnableExternalTeamChat.Value;
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("TeamDeleted E0E74848-89A3-474B-8503-82E5D9A2FD8B", data =>
            {
                var notification = AssignmentAreaNotification.Parse(data);

                var messagingGroup = MessagingGroups.FirstOrDefault(g => g.AssignmentTeam != null && g.AssignmentTeam.Id == notification.TeamId);
                if (messagingGroup != null)
                {
                    messagingGroupCollectionView.Remove(messagingGroup);
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5", data =>
            {
                NeedsResearch = true;
            });

            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE", data =>
            {
                // Every pair of displayed group and notified group is compared. A match gets the
                // new name and priority, an empty CallId, and no multicast recheck.
                var notification = SettingsGroupsNotification.Parse(data);

                foreach (var messagingGroup in messagingGroupCollectionView)
                {
                    foreach (var settingsGroup in notification.Groups)
                    {
                        if (messagingGroup.Id == settingsGroup.GroupId)
                        {
                            messagingGroup.CallId = string.Empty;
                            messagingGroup.Name = settingsGroup.Name;
                            messagingGroup.NeedToCheckMulticastStatus = false;
                            messagingGroup.SettingGroupPriority = settingsGroup.Priority;
                        }
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsPrioritiesUpdated E90063A3-C776-4DDB-BD8A-443C7D9EED7E", data =>
            {
                var notification = SettingsGroupsNotification.Parse(data);

                foreach (var messagingGroup in messagingGroupCollectionView)
                {
                    // Groups with no entry in Priorities keep their current priority.
                    var settingsGroup = notification.Priorities.FirstOrDefault(x => x.GroupId == messagingGroup.Id);

                    if (settingsGroup != null)
                    {
                        messagingGroup.SettingGroupPriority = settingsGroup.Priority;
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69", data =>
            {
                var notification = SettingsGroupsNotification.Parse(data);

                // One entry per group. For example, 2 added and 3 removed users queue +1, +1 and
                // then -3, a net change of -1.
                foreach (var users in notification.Users)
                {
                    // Each added user raises the count by one, and the removed users lower it by
                    // their number.
                    foreach (var userId in users.AddedUsers)
                    {
                        ChangeMemberCountAndMulticastStatusIfInList(users.GroupId, 1, true);
                    }

                    // All removals go out as a single update, sent only when there is at least one
                    // removed user.
                    if (users.RemovedUsers.Any())
                    {
                        ChangeMemberCountAndMulticastStatusIfInList(users.GroupId, -users.RemovedUsers.Count(), false);
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("SettingsGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D", data =>
            {
                // Each deleted settings group that appears on the current page is removed from it;
                // ids that are not shown are ignored.
                var notification = SettingsGroupsNotification.Parse(data);

                foreach (var group in notification.Groups)
                {
                    var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == group.GroupId);
                    if (messagingGroup != null)
                    {
                        messagingGroupCollectionView.Remove(messagingGroup);
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5", data =>
            {
                NeedsResearch = true;
            });

            // Handles access groups the same way as settings groups, except that no priority is
            // copied.
            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE", data =>
            {
                var notification = AccessGroupsNotification.Parse(data);

                foreach (var messagingGroup in messagingGroupCollectionView)
                {
                    foreach (var accessGroup in notification.Groups)
                    {
                        if (messagingGroup.Id == accessGroup.GroupId)
                        {
                            messagingGroup.CallId = string.Empty;
                            messagingGroup.Name = accessGroup.Name;
                            messagingGroup.NeedToCheckMulticastStatus = false;
                        }
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69", data =>
            {
                // Adjusts member counts the same way as the settings-group user handler: +1 per
                // added user and a single negative update for all removed users.
                var notification = AccessGroupsNotification.Parse(data);

                foreach (var users in notification.Users)
                {
                    foreach (var userId in users.AddedUsers)
                    {
                        ChangeMemberCountAndMulticastStatusIfInList(users.GroupId, 1, true);
                    }

                    if (users.RemovedUsers.Any())
                    {
                        ChangeMemberCountAndMulticastStatusIfInList(users.GroupId, -users.RemovedUsers.Count(), false);
                    }
                }
            });

            PublishSubscribeFacade.Instance.Subscribe("AccessGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D", data =>
            {
                var notification = AccessGroupsNotification.Parse(data);

                foreach (var group in notification.Groups)
                {
                    var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == group.GroupId);
                    if (messagingGroup != null)
                    {
                        messagingGroupCollectionView.Remove(messagingGroup);
                    }
                }
            });

            // IsBusy is set straight away and cleared in the continuation, whether the fetch
            // succeeded or failed.
            EditMessagingGroupCommand = new DelegateCommand(
                () =>
                    {
                        IsBusy = true;

                        // Multicast groups are fetched with a status check, and all other send
                        // kinds with a plain fetch. Failures go to the shared exception handler
                        // under the named operation.
                        var editMessagingGroupTask = CurrentMessagingGroup.SendKind == MessagingGroupSendKindModel.Multicast
                                                         ? UserFacade.Instance.GetMessagingGroupAndCheckMulticastStatus(CurrentMessagingGroup.Id, CurrentMessagingGroup.Site, exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, "GetMessagingGroupAndCheckMulticastStatus"))
                                                         : UserFacade.Instance.GetMessagingGroup(CurrentMessagingGroup.Id, CurrentMessagingGroup.Site, exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, "GetMessagingGroup"));

                        editMessagingGroupTask.ContinueWith(
                            task =>
                                {
                                    // A faulted fetch skips the projection and the navigation, but
                                    // IsBusy is still reset below.
                                    if (!task.IsFaulted)
                                    {
                                        messagingGroupToBeEdited = new MessagingGroupModel();
                                        MessagingGroupConverter.Project(task.Result, messagingGroupToBeEdited);

                                        eventAggregator.GetEvent<MessagingGroupSelectedEvent>().Publish(messagingGroupToBeEdited);

                                        // Navigation to the configuration view is queued on the
                                        // dispatcher.
                                        Dispatcher.BeginInvoke(() => regionManager.RequestNavigate("UserContentRegion", new Uri("MessagingGroupConfiguration", UriKind.Relative)));
                                    }

                                    Dispatcher.BeginInvoke(() => IsBusy = false);
                                });
                    },
                () => CurrentMessagingGroup != null);

            DeleteCommand = new DelegateCommand(
                () =>
                    {
                        // The search re-runs on the dispatcher after the delete task finishes,
                        // whether it succeeded or failed.
                        UserFacade.Instance.DeleteMessagingGroup(CurrentMessagingGroup, exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, "DeleteMessagingGroup")).ContinueWith(
                            completed => Dispatcher.BeginInvoke(() => SearchCommand.Execute()));
                    });

            DeleteAllCommand = new DelegateCommand<IList<MessagingGroupModel>>(
                messagingGroupModels =>
                    {
                        // Only the ids of the passed models are sent, with the site of
                        // CurrentMessagingGroup used for the whole batch. CurrentMessagingGroup
                        // must therefore be set.
                        UserFacade.Instance.DeleteMessagingGroups(
                                messagingGroupModels.Select(x => x.Id).ToList(),
                                CurrentMessagingGroup.Site,
                                exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, "DeleteMessagingGroups"))
                            .ContinueWith(completed => Dispatcher.BeginInvoke(() => SearchCommand.Execute()));
                    });

            // Initial sorting
            messagingGroupCollectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Each time the view refreshes with exactly one sort description, that sort is turned
            // into server-side ordering and the search is re-run.
            messagingGroupCollectionView.OnRefresh += (o, eventArgs) =>
                {
                    if (messagingGroupCollectionView.SortDescriptions.Count == 1)
                    {
                        var sortDescription = messagingGroupCollectionView.SortDescriptions[0];

                        var descending = sortDescription.Direction == ListSortDirection.Descending;
                        string supportedField = null;
                        // Only these four properties can be sorted on the server. For any other
                        // property OrderBy stays as it was, but the search still re-runs.
                        switch (sortDescription.PropertyName)
                        {
                            case nameof(MessagingGroupModel.Name):
                            case nameof(MessagingGroupModel.CallId):
                            case nameof(MessagingGroupModel.SettingGroupPriority):
                            case nameof(MessagingGroupModel.ModuleName):
                                supportedField = sortDescription.PropertyName;
                                break;
                        }

                        if (!string.IsNullOrEmpty(supportedField))
                        {
                            var orderBy = descending ? "orderby|desc:" : "orderby:";

                            // A descending CallId sort gives "orderby|desc: CallId", and an
                            // ascending Name sort gives "orderby: Name".
                            OrderBy = $@"{orderBy} {supportedField}";
                        }

                        ReSearchCommand.Execute();
                    }
                };
        }
        #endregion
        #region Properties
        /// <summary>
        /// Assigning a selection notifies CanDelete, whose result depends on the selected items.
        /// </summary>
        public List<MessagingGroupModel> SelectedItems
        {
            get
            {
                return selectedItems;
            }

            set
            {
                selectedItems = value;
                OnPropertyChanged(() => CanDelete);
            }
        }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public string DeleteStatement { get; set; }

        public bool CanDelete
        {
            get
            {
                if (CurrentMessagingGroup == null || SelectedItems == null)
                {
                    return false;
                }

                // Every selected item must be in a module the user can access, must not be the
                // "[Default settings]" group or a team-backed group, and must not be a
                // BroadcastArea or Audio group. An empty selection passes this check when a
                // current group is set.
                return SelectedItems.All(item => ClaimsIdentitySessionManager.Current.User.HasAccessToModule(item.ModuleId) && item.Name != "[Default settings]" && item.AssignmentTeam == null
                                                 && item.SendKind != MessagingGroupSendKindModel.BroadcastArea && item.SendKind != MessagingGroupSendKindModel.Audio);
            }
        }

        public DelegateCommand<IList<MessagingGroupModel>> DeleteAllCommand { get; private set; }

        public DelegateCommand DeleteCommand { get; private set; }

        public DelegateCommand EditMessagingGroupCommand { get; private set; }

        /// <summary>
        /// Exposes the collection view, so bindings see its sort and its contents.
        /// </summary>
        public IEnumerable<MessagingGroupModel> MessagingGroups
        {
            get
            {
                return messagingGroupCollectionView;
            }
        }

        public MessagingGroupModel CurrentMessagingGroup
        {
            get
            {
                return currentMessagingGroup;
            }

            // The setter notifies the property and CanDelete, refreshes the edit command, and
            // publishes the new value even when it is null.
            set
            {
                currentMessagingGroup = value;
                OnPropertyChanged(() => CurrentMessagingGroup);
                OnPropertyChanged(() => CanDelete);
                EditMessagingGroupCommand.RaiseCanExecuteChanged();

                eventAggregator.GetEvent<MessagingGroupSelectedEvent>().Publish(value);
            }
        }

        public bool NeedsResearch
        {
            get
            {
                return needsResearch;
            }

            // Notifies on every assignment, even when the value does not change.
            set
            {
                needsResearch = value;

                OnPropertyChanged(() => NeedsResearch);
            }
        }
        #endregion
        #region Methods
        public void OnMessagingGroupAdded(MessagingGroupModel obj)
        {
            NeedsResearch = true;
        }

        /// <summary>
        /// The search re-runs only if a change was recorded while the view was away.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (NeedsResearch)
            {
                ReSearchCommand.Execute();
            }
        }

        /// <summary>
        /// Returning true lets navigation reuse this instance for every request.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// The new filter replaces any earlier one, and the search runs at once.
        /// </summary>
        public void OnUpdateSearchFilter(MessagingGroupSearchFilterModel filter)
        {
            filters.Clear();
            filters.Add(filter);
            ReSearchCommand.Execute();
        }

        protected override Task<Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // Clearing the selection publishes null to MessagingGroupSelectedEvent subscribers.
            // The flag is reset before the request, so a notification that arrives during the
            // search can set it again.
            this.CurrentMessagingGroup = null;
            this.NeedsResearch = false;
            return UserFacade.Instance.SearchMessagingGroups(pattern, searchState, this.filters);
        }

        protected override void Refresh(IEnumerable<MessagingGroupModel> items, SearchStateModel state)
        {
            // The "[Default settings]" group is given -1 members and no priority before it is
            // shown.
            var defaultGroup = items.FirstOrDefault(item => item.Name == "[Default settings]");
            if (defaultGroup != null)
            {
                defaultGroup.MemberCountInGroup = -1;
                defaultGroup.SettingGroupPriority = null;
            }

            // The page contents are replaced completely rather than merged.
            messagingGroupCollectionView.Clear();
            messagingGroupCollectionView.AddRange(items);
        }

        /// <summary>
        /// The child is changed only when it is on the current page and does not already list the
        /// parent. The check runs now, but the add is queued on the dispatcher.
        /// </summary>
        private void AddParentIfChildIsInList(int messagingGroupId, int parentId, string parentName)
        {
            var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == messagingGroupId);
            if (messagingGroup != null)
            {
                if (messagingGroup.MessagingGroupParents.SingleOrDefault(item => item.Id == parentId) == null)
                {
                    Dispatcher.BeginInvoke(
                        () =>
                            {
                                messagingGroup.MessagingGroupParents.Add(new MessagingGroupModel { Id = parentId, Name = parentName });
                                // Reassigned as a copy, as in the update handler, so the property
                                // gets a new instance.
                                messagingGroup.MessagingGroupParents = messagingGroup.MessagingGroupParents.ToList();
                            });
                }
            }
        }

        /// <summary>
        /// Finds the parent entry now and removes it later on the dispatcher, then raises the
        /// parent-related change notifications.
        /// </summary>
        private void RemoveParentIfChildIsInList(int messagingGroupId, int parentId)
        {
            var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == messagingGroupId);
            if (messagingGroup != null)
            {
                var parent = messagingGroup.MessagingGroupParents.SingleOrDefault(item => item.Id == parentId);
                if (parent != null)
                {
                    Dispatcher.BeginInvoke(
                        () =>
                            {
                                messagingGroup.MessagingGroupParents.Remove(parent);
                                messagingGroup.RaiseMessagingGroupParentsPropertiesChanged();
                            });
                }
            }
        }

        /// <summary>
        /// A delta is applied only to a group on the current page. The multicast flag changes only
        /// for Multicast groups and only when a value is given, so null leaves it as it is.
        /// </summary>
        private void ChangeMemberCountAndMulticastStatusIfInList(int messagingGroupId, int delta, bool? needToCheckMulticastStatus)
        {
            var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == messagingGroupId);
            if (messagingGroup != null)
            {
                Dispatcher.BeginInvoke(
                    () =>
                        {
                            messagingGroup.MemberCountInGroup += delta;
                            if (messagingGroup.SendKind == MessagingGroupSendKindModel.Multicast && needToCheckMulticastStatus != null)
                            {
                                messagingGroup.NeedToCheckMulticastStatus = needToCheckMulticastStatus.Value;
                            }
                        });
            }
        }

        /// <summary>
        /// Passing null keeps the multicast status flag unchanged.
        /// </summary>
        private void ChangeMemberCountIfInList(int messagingGroupId, int delta)
        {
            ChangeMemberCountAndMulticastStatusIfInList(messagingGroupId, delta, null);
        }

        /// <summary>
        /// Fetches the group again and projects the result onto the existing list item on the
        /// dispatcher, so the item keeps its place in the view.
        /// </summary>
        private void RefreshMessagingGroupIfInList(int messagingGroupId)
        {
            var messagingGroup = messagingGroupCollectionView.SingleOrDefault(item => item.Id == messagingGroupId);
            if (messagingGroup != null)
            {
                UserFacade.Instance.GetMessagingGroup(messagingGroupId, messagingGroup.Site).ContinueWith(task => Dispatcher.BeginInvoke(() => MessagingGroupConverter.Project(task.Result, messagingGroup)));
            }
        }
        #endregion
    }
}
