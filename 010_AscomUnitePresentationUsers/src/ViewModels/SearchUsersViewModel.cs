/*
 * Backs a paged user search view. The base search class calls Search to query users through
 * UserFacade with the current pattern, paging state and filter list, then calls Refresh, which
 * replaces the contents of a sortable collection that the view binds through Users. Prism events
 * and many publish-subscribe topics keep that collection current: some patch loaded users in
 * place, some refetch single users, and some set NeedsResearch so the next navigation to this view
 * repeats the search. Deleting runs checks for administrators, synced users, shared devices, the
 * logged-in user and server-reported dependencies, which pick the dialogs shown before a delete or
 * forced delete is sent and the search is rerun.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Security.Claims;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// The NonShared policy makes MEF create a new instance for every import, so each view gets its
    /// own subscriptions, collection, selection and filter.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SearchUsersViewModel : SearchViewModel<UserModel, InvalidPagingServiceFault>, INotifyServiceFaultInfo, INavigationAware
    {
        #region Construction
        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;
        /// <summary>
        /// Backing field for CurrentUser; the property setter also raises CanDelete and
        /// re-evaluates EditUserCommand, so assign through the property.
        /// </summary>
        private UserModel currentUser;
        /// <summary>
        /// Backing field for NeedsResearch; OnNavigatedTo reads it directly to decide whether to
        /// repeat the last search.
        /// </summary>
        private bool needsResearch;
        /// <summary>
        /// One-shot timer that delays the second delete dialog; it is kept in a field so that a
        /// newer delete can dispose the pending one before replacing it.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Passes the page-size choices 10, 20, 50 and 100 with default index 1 to the main
        /// constructor, which does all the wiring.
        /// </summary>
        [ImportingConstructor]
        public SearchUsersViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
            : this(eventAggregator, regionManager, new List<int> { 10, 20, 50, 100 }, 1)
        {
            // The field already starts false; going through the property raises a NeedsResearch
            // change notification once the object is built.
            this.NeedsResearch = false;
        }

        /// <summary>
        /// Takes the page sizes and default index as parameters, so other callers can supply their
        /// own choices. The order below matters only in that all subscriptions and commands exist
        /// before any view binds to them.
        /// </summary>
        public SearchUsersViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, IEnumerable<int> batches, int defaultIndex)
            : base(batches, defaultIndex)
        {
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            // Each Prism event hands its payload to the matching handler method; the user-added
            // handler only flags a rerun and does not fetch the new user.
            eventAggregator.GetEvent<AddedUserEvent>().Subscribe(this.OnUserAdded);
            this.eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(this.OnSystemSetupNavigation);
            this.eventAggregator.GetEvent<SearchUserFilterEvent>().Subscribe(OnUpdateSearchFilter);
            // Starts the server ordering on last name, which matches the LastName sort description
            // added to the collection further down.
            this.OrderBy = "orderby:lastname";
            // Each topic string is passed to the facade unchanged; the handler receives the raw
            // message data and parses it with the matching notification type.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserAdded 069659EC-AFFC-4E5C-A163-6E1C24B28C2D",
                data =>
                    {
                        // A new user may match the current search, but it is not fetched here; the
                        // flag makes OnNavigatedTo rerun the search when the view is next shown.
                        this.NeedsResearch = true;
                        // Raised so bindings re-read NoUsersExist, which depends on both the
                        // collection count and the stored flag.
                        this.OnPropertyChanged(() => this.NoUsersExist);
                    },
                false);

            // Second added-user topic, handled exactly like the first one above.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserAdded 329D861A-202F-4055-A680-7B591A3C6D7B",
                data =>
                    {
                        this.NeedsResearch = true;
                        this.OnPropertyChanged(() => this.NoUsersExist);
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2",
                data =>
                    {
                        // Refetches the updated user only when it is in the loaded page; passing
                        // false skips the messaging-group change notification.
                        var notification = UserNotification.Parse(data);
                        this.RefreshUserIfInList(notification.UserId, false);
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A",
                data =>
                    {
                        // Each listed user that is loaded is refetched from the server and then
                        // re-raises its messaging-group properties.
                        var notification = MessagingGroupNotification.Parse(data);
                        this.RefreshUsersMessagingGroupsIfInList(notification.UserIds);
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A",
                data =>
                    {
                        var notification = MessagingGroupNotification.Parse(data);
                        // Removal is applied locally to the loaded users without a server call.
                        this.RemoveUserMessagingGroupIfNecessary(notification.MessagingGroupId, notification.UserIds);
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A",
                data =>
                    {
                        var notification = MessagingGroupNotification.Parse(data);
                        // Patches the renamed group in place on every loaded user that belongs to
                        // it, so no users are refetched.
                        foreach (var user in this.userCollection)
                        {
                            // SingleOrDefault throws InvalidOperationException if a user lists the
                            // same group id twice; zero matches yields null and the user is
                            // skipped.
                            var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == notification.MessagingGroupId);
                            if (parent != null)
                            {
                                parent.CallId = notification.CallId;
                                parent.Name = notification.Name;
                                parent.NeedToCheckMulticastStatus = notification.NeedToCheckStatus.GetValueOrDefault();
                                // Assigns a fresh copy of the same entries, so the MessagingGroups
                                // property itself is set after the in-place edits to CallId and
                                // Name.
                                user.MessagingGroups = user.MessagingGroups.ToList();
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "MessagingGroupDeleted 64984892-7505-424A-AE18-E8D3DC00FBBB",
                data =>
                    {
                        var messagingGroupId = MessagingGroupNotification.Parse(data).MessagingGroupId;
                        foreach (var user in this.userCollection)
                        {
                            var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == messagingGroupId);
                            if (parent != null)
                            {
                                // Removing from the list does not go through the property setter,
                                // so the change is raised explicitly on the next line.
                                user.MessagingGroups.Remove(parent);
                                user.RaiseMessagingGroupParentsPropertiesChanged();
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE",
                data =>
                    {
                        // Settings groups are matched against the same MessagingGroups list; a
                        // match gets the new name, an empty CallId and no multicast status check.
                        var notification = SettingsGroupsNotification.Parse(data);
                        foreach (var user in this.userCollection)
                        {
                            foreach (var group in notification.Groups)
                            {
                                var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == group.GroupId);
                                if (parent != null)
                                {
                                    parent.CallId = string.Empty;
                                    parent.Name = group.Name;
                                    parent.NeedToCheckMulticastStatus = false;
                                    user.MessagingGroups = user.MessagingGroups.ToList();
                                }
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69",
                data =>
                    {
                        // Each entry pairs one group id with the user ids added to and removed
                        // from it.
                        var notification = SettingsGroupsNotification.Parse(data);
                        foreach (var settingsGroupUsers in notification.Users)
                        {
                            // Added users are refetched so their group lists come from the server.
                            this.RefreshUsersMessagingGroupsIfInList(settingsGroupUsers.AddedUsers);
                            // The Any check skips the removal loop when nothing was removed from
                            // this group.
                            if (settingsGroupUsers.RemovedUsers.Any())
                            {
                                this.RemoveUserMessagingGroupIfNecessary(settingsGroupUsers.GroupId, settingsGroupUsers.RemovedUsers);
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D",
                data =>
                    {
                        // Removes every deleted settings group from each loaded user; a
                        // notification that lists several groups checks each of them per user.
                        var notification = SettingsGroupsNotification.Parse(data);
                        foreach (var user in this.userCollection)
                        {
                            foreach (var group in notification.Groups)
                            {
                                var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == group.GroupId);
                                if (parent != null)
                                {
                                    user.MessagingGroups.Remove(parent);
                                    user.RaiseMessagingGroupParentsPropertiesChanged();
                                }
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "AccessGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE",
                data =>
                    {
                        // Same patching as for settings groups, except NeedToCheckMulticastStatus
                        // is left unchanged here.
                        var notification = AccessGroupsNotification.Parse(data);
                        foreach (var user in this.userCollection)
                        {
                            foreach (var group in notification.Groups)
                            {
                                var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == group.GroupId);
                                if (parent != null)
                                {
                                    parent.CallId = string.Empty;
                                    parent.Name = group.Name;
                                    user.MessagingGroups = user.MessagingGroups.ToList();
                                }
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "AccessGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69",
                data =>
                    {
                        // Mirrors the settings-group user update: added users are refetched,
                        // removed users lose the group locally.
                        var notification = AccessGroupsNotification.Parse(data);
                        foreach (var accessGroupsUsers in notification.Users)
                        {
                            this.RefreshUsersMessagingGroupsIfInList(accessGroupsUsers.AddedUsers);
                            if (accessGroupsUsers.RemovedUsers.Any())
                            {
                                this.RemoveUserMessagingGroupIfNecessary(accessGroupsUsers.GroupId, accessGroupsUsers.RemovedUsers);
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "AccessGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D",
                data =>
                    {
                        // Removes each deleted access group from every loaded user that lists it.
                        var notification = AccessGroupsNotification.Parse(data);
                        foreach (var user in this.userCollection)
                        {
                            foreach (var group in notification.Groups)
                            {
                                var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == group.GroupId);
                                if (parent != null)
                                {
                                    user.MessagingGroups.Remove(parent);
                                    user.RaiseMessagingGroupParentsPropertiesChanged();
                                }
                            }
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserDeleted B70257D1-3D6C-4594-8FA8-999B1EF3F0CE",
                data =>
                    {
                        // Only a loaded user is affected; a deleted user outside the current page
                        // needs no handling.
                        var notification = UserNotification.Parse(data);
                        var user = this.userCollection.SingleOrDefault(item => item.Id == notification.UserId);
                        if (user != null)
                        {
                            this.userCollection.Remove(user);
                            // If this removal empties the list, NoUsersExist is re-read, although
                            // Refresh alone sets the flag it combines with.
                            this.OnPropertyChanged(() => this.NoUsersExist);
                        }
                    },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "OrganizationUpdated 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7",
                data =>
                {
                    // Refetches every loaded user that belongs to the updated organization; the
                    // query yields a user once per matching organization entry.
                    var notification = OrganizationNotification.Parse(data);
                    this.RefreshUsers(
                        from user in this.userCollection
                        from organization in user.Organizations
                        where organization == notification.OrganizationId
                        select user);
                },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UsersAddedToMessagingGroup 53428A4E-F25C-489B-AA0C-D89E9D3B16C3",
                data =>
                {
                    // The sync ids are compared with the loaded user ids; a rerun is flagged only
                    // when at least one shown user is among them.
                    var userIds = SyncCompletedNotification.Parse(data).SyncIds.ToList();
                    if (this.userCollection.Any(item => userIds.Contains(item.Id)))
                    {
                        this.NeedsResearch = true;
                    }
                },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7",
                data =>
                {
                    var notification = DeviceTypeWithCategoryNotification.Parse(data);
                    // A user is refetched when one of its own device addresses or one of its
                    // shared device types uses the updated type.
                    foreach (var userId in this.userCollection.Where(u => u.DeviceAddresses.Any(d => d.DeviceTypeWithCategory.Id == notification.DeviceTypeWithCategoryId) || u.SharedDeviceTypeWithCategories.Any(dt => dt.Id == notification.DeviceTypeWithCategoryId)).Select(user => user.Id))
                    {
                        this.RefreshUserIfInList(userId, false);
                    }
                },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC",
                data =>
                {
                    var notification = DeviceTypeWithCategoryNotification.Parse(data);
                    // Deletion only checks shared device types; users whose own device addresses
                    // use the deleted type are not refetched here.
                    foreach (var userId in this.userCollection.Where(u => u.SharedDeviceTypeWithCategories.Any(dt => dt.Id == notification.DeviceTypeWithCategoryId)).Select(user => user.Id))
                    {
                        this.RefreshUserIfInList(userId, false);
                    }
                },
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066",
                data =>
                {
                    // Selects loaded users with at least one device whose type category belongs to
                    // the updated module, going from device type to category to module.
                    var notification = ModuleNotification.Parse(data);
                    var users =
                        from user in this.userCollection
                        from device in user.DeviceAddresses
                        where device.DeviceTypeWithCategory.Category.Module.Id == notification.ModuleId
                        select user;

                    this.RefreshUsers(users);
                },
                false);

            // Publishes the current user before navigating, so the details view in
            // UserContentRegion can receive it. Can execute only with a current user and exactly
            // one selected item; both setters call RaiseCanExecuteChanged.
            this.EditUserCommand = new DelegateCommand(
                () =>
                {
                    if (this.CurrentUser != null)
                    {
                        eventAggregator.GetEvent<UserSelectedEvent>().Publish(this.CurrentUser);
                    }

                    this.regionManager.RequestNavigate("UserContentRegion", new Uri("UserDetails", UriKind.Relative));
                },
                () => this.CurrentUser != null && this.SelectedItems.Count == 1);

            // Administrator and synced checks use the user passed in, while the dependency check
            // and the later delete use CurrentUser.
            this.DeleteCommand = new DelegateCommand<UserModel>(user =>
            {
                if (user.IsAdministrator)
                {
                    this.ShowDeleteAdminInformationDialog();
                    return;
                }

                if (user.IsSyncedFromAup)
                {
                    this.ShowDeleteSynchedUserInformationDialog();
                    return;
                }

                // Asks the server what still references the user; a faulted check ends the command
                // without any dialog.
                UserFacade.Instance.CheckUserDependencies(this.CurrentUser.Id, this.CurrentUser.Site, null).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        return;
                    }

                    // The continuation may run off the UI thread, so dialog work and fault updates
                    // are marshalled through the dispatcher.
                    Dispatcher.BeginInvoke(() =>
                    {
                        this.ServiceFaultInfoHandler.RemoveFault("ServiceFault");
                        // Compares the logged-in user's name claim case-insensitively; a match
                        // leads to the self-delete dialog, which logs out after a successful
                        // delete.
                        var username = GetUserNameForLoggedInUser();
                        if (username != null && this.CurrentUser.UserName.Equals(username, StringComparison.OrdinalIgnoreCase))
                        {
                            this.ShowDeleteLoggedInUserConfirmationDialog();
                            return;
                        }

                        this.ShowDeleteUserConfirmationDialog(user, task.Result);
                    });
                });
            });
            // Refuses the whole batch if any selected user is an administrator or synced, showing
            // the same dialogs as a single delete.
            this.DeleteAllCommand = new DelegateCommand<List<UserModel>>(users =>
            {
                if (users.Any(user => user.IsAdministrator))
                {
                    this.ShowDeleteAdminInformationDialog();
                    return;
                }

                if (users.Any(user => user.IsSyncedFromAup))
                {
                    this.ShowDeleteSynchedUserInformationDialog();
                    return;
                }

                // Builds the confirmation text from a localized opening line followed by the
                // quoted full names.
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUsers_StatementStart);
                var count = 0;
                users.ForEach(user =>
                    {
                        // The post-increment makes only the first name skip the separator; users
                        // Ann Lee and Bo Kim give "'Ann Lee', 'Bo Kim'." after the opening line.
                        if (count++ > 0)
                        {
                            stringBuilder.Append(", ");
                        }

                        stringBuilder.Append("'").Append(user.FirstName).Append(" ").Append(user.LastName).Append("'");
                    });

                stringBuilder.Append(".");
                // Bulk deletion shows no dependency summary; dependency problems can only come
                // back as service faults.
                this.ShowDeleteUsersConfirmationDialog(stringBuilder, users);
            });

            // Starts the client-side sort on last name, in line with the initial server OrderBy.
            this.userCollection.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
            // Turns a column sort change into a server ordering and repeats the search, because
            // each page comes from the server already sorted.
            this.userCollection.OnRefresh += (o, eventArgs) =>
            {
                // Search in server is very page-oriented and manage only one sort item. 
                // Sorting on properties in the objects doesn't work if more than one item is in the list.
                if (this.userCollection.SortDescriptions.Count != 1)
                {
                    return;
                }

                var sortDescription = this.userCollection.SortDescriptions[0];
                var descending = sortDescription.Direction == ListSortDirection.Descending;
                // Only first name, last name and call id map to a server ordering; any other
                // column leaves OrderBy as it was.
                var propertyName = sortDescription.PropertyName switch
                {
                    "FirstName" or "LastName" or "CallId" => sortDescription.PropertyName,
                    _ => null,
                };

                if (!string.IsNullOrEmpty(propertyName))
                {
                    var prefix = descending ? "orderby|desc:" : "orderby:";
                    // For example, a descending LastName sort yields "orderby|desc: LastName" and
                    // an ascending CallId sort yields "orderby: CallId".
                    this.OrderBy = $"{prefix} {propertyName}";
                }

                // Runs even when the column did not map, so that search repeats with the previous
                // ordering.
                this.ReSearchCommand.Execute();
            };

            // Reacts only when a change leaves the list empty, so the empty-state message can
            // appear.
            this.userCollection.CollectionChanged += (_, args) =>
            {
                if (this.userCollection.Count == 0)
                {
                    this.OnPropertyChanged(() => this.NoUsersExist);
                }
            };
        }

        /// <summary>
        /// Holds only the current page of results; every notification handler above searches and
        /// patches this collection.
        /// </summary>
        private readonly SortableCollectionView<UserModel> userCollection = new();
        /// <summary>
        /// Used by the dialog helpers that take resource keys instead of already localized text.
        /// </summary>
        private readonly ResourceManager resourceManager = new("Ascom.Unite.Presentation.Users.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Passed to every search; OnUpdateSearchFilter keeps it at no more than one entry.
        /// </summary>
        private readonly List<UserSearchFilterModel> filters = new();
        #endregion

        #region Passed in from views
        /// <summary>
        /// Faults shown by the view are stored under the key "ServiceFault"; searches, navigation
        /// away and system setup navigation clear them all.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public DelegateCommand EditUserCommand { get; private set; }

        public DelegateCommand<UserModel> DeleteCommand { get; private set; }

        public DelegateCommand<List<UserModel>> DeleteAllCommand { get; private set; }

        public string DeleteStatement
        {
            get;
            set;
        }
        #endregion

        #region View Related Properties
        /// <summary>
        /// Assigned by the view from the grid selection; starts as an empty list.
        /// </summary>
        private List<UserModel> selectedItems = new();

        public List<UserModel> SelectedItems
        {
            get
            {
                return this.selectedItems;
            }

            // Replacing the list is the only notification point, so the view must assign a new
            // list rather than change this one in place.
            set
            {
                this.selectedItems = value;
                this.EditUserCommand.RaiseCanExecuteChanged();
                this.OnPropertyChanged(() => this.CanDelete);
            }
        }

        /// <summary>
        /// False without a current user or selection, or when the session user may not update any
        /// organization of any selected user. Otherwise every selected user with devices needs
        /// access to the module of its first device; users without devices always pass. An empty
        /// selection with a current user therefore yields true.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                if (this.CurrentUser == null || this.SelectedItems == null)
                {
                    return false;
                }

                if (this.SelectedItems.SelectMany(item => item.Organizations).ToArray().Any(org => !ClaimsIdentitySessionManager.Current.User.AllowedToUpdateOrganizationOnUser(org)))
                {
                    return false;
                }

                return this.SelectedItems.Where(item => item.DeviceAddresses.Any()).All(item => ClaimsIdentitySessionManager.Current.User.HasAccessToModule(item.DeviceAddresses.First().DeviceTypeWithCategory.Category.Module.Id));
            }
        }

        /// <summary>
        /// Exposes the sortable collection as a plain sequence for binding; changes to it still
        /// reach the view through the collection's own notifications.
        /// </summary>
        public IEnumerable<UserModel> Users
        {
            get { return this.userCollection; }
        }

        public UserModel CurrentUser
        {
            get
            {
                return this.currentUser;
            }

            set
            {
                // Raising CanDelete and the edit command here keeps buttons in step when the
                // grid's current row changes.
                this.currentUser = value;
                this.OnPropertyChanged(() => this.CurrentUser);
                this.OnPropertyChanged(() => this.CanDelete);
                this.EditUserCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set by the notification handlers to ask for a rerun the next time this view is navigated
        /// to; Search and OnNavigatedTo clear it.
        /// </summary>
        public bool NeedsResearch
        {
            get
            {
                return this.needsResearch;
            }

            set
            {
                this.needsResearch = value;
                this.OnPropertyChanged(() => this.NeedsResearch);
            }
        }
        #endregion

        #region Search filter
        /// <summary>
        /// Returns the live list, so a caller adding to it changes the next search.
        /// </summary>
        public ICollection<UserSearchFilterModel> Filters
        {
            get { return this.filters; }
        }
        #endregion

        #region No users defined message area
        private bool noUsersExist;
        /// <summary>
        /// True only while the list is empty and the last Refresh found no users at all; setting
        /// the flag while users are shown still reads false.
        /// </summary>
        public bool NoUsersExist
        {
            get
            {
                return this.userCollection.Count == 0 && this.noUsersExist;
            }

            set
            {
                this.noUsersExist = value;
                this.OnPropertyChanged(() => this.NoUsersExist);
            }
        }
        #endregion

        #region User methods
        /// <summary>
        /// Shows the second, device-related dialog; confirming deletes the current user using this
        /// model's checkbox state.
        /// </summary>
        public void ShowDeviceDialog(ConfirmationViewModel model, bool forceDelete)
        {
            CommonDialogHelpers.ShowConfirmationDialog(model, resultDialog2 =>
            {
                if (resultDialog2 is true)
                {
                    this.DoDeleteDialogResult(forceDelete, model);
                }
            });
        }

        /// <summary>
        /// Returns whether the user may be deleted at all and reports the reasons through the out
        /// flags. Active assignment areas, CatchNet procedures, ModuleType data links and multicast
        /// groups each block deletion. Example: dependency rows Site 1 and DeviceAddresses 2 with
        /// nothing else give forceDelete true, deleteDevice true and a return of true.
        /// </summary>
        private static bool AnalyzeUserDependencies(CheckUserDependenciesDataContract userDependencies, out bool forceDelete, out bool deleteDevice, out bool userUsedByApplication, out bool userUsedInActivatedShift, out bool userUsedInShift, out bool userDeviceUsedInCatchNet, out bool hasRtlsBadge)
        {
            forceDelete = false;
            deleteDevice = false;
            userUsedByApplication = false;
            userUsedInActivatedShift = false;
            userUsedInShift = false;
            var canBeDeleted = true;

            // Any dependency other than Site that has rows forces the delete, so a user with
            // device addresses always has forceDelete set as well.
            if (userDependencies.Dependencies.Any(u => u.Name != "Site" && u.NumberOfRows > 0))
            {
                forceDelete = true;
            }

            if (userDependencies.Dependencies.Any(u => u.Name == "DeviceAddresses" && u.NumberOfRows > 0))
            {
                deleteDevice = true;
            }

            // Active assignment areas both block deletion and mark the user as used in an
            // activated shift.
            canBeDeleted = !userDependencies.AssignmentAreasWhereActive.NullAsEmpty().Any();

            userUsedInActivatedShift = userDependencies.AssignmentAreasWhereActive.NullAsEmpty().Any();

            userDeviceUsedInCatchNet = userDependencies.CatchNetProcedures.NullAsEmpty().Any();
            if (userDeviceUsedInCatchNet || userUsedInActivatedShift)
            {
                canBeDeleted = false;
            }

            // A badge does not block deletion; it only adds a warning to the first dialog.
            hasRtlsBadge = userDependencies.RtlsBadge != null;
            userUsedInShift = userDependencies.WorkShiftAssignments.NullAsEmpty().Any();
            // Every data link marks the user as used by an application, but only ModuleType links
            // block deletion.
            foreach (var dataLink in userDependencies.DataLinks.NullAsEmpty())
            {
                if (dataLink.DataLinkKind == DataLinkKindDataContract.ModuleType)
                {
                    canBeDeleted = false;
                }

                userUsedByApplication = true;
            }

            if (userDependencies.MulticastGroups.Any())
            {
                canBeDeleted = false;
            }

            return canBeDeleted;
        }

        /// <summary>
        /// Reads the session's default name claim; none gives null, which skips the self-delete
        /// check, and more than one makes SingleOrDefault throw.
        /// </summary>
        private static string GetUserNameForLoggedInUser()
        {
            var claimIdentity = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity;
            var nameClaim = claimIdentity.Claims.SingleOrDefault(claim =>
                                                                    claim.Type.Equals(ClaimsIdentity.DefaultNameClaimType, StringComparison.Ordinal));
            return nameClaim == null ? null : nameClaim.Value;
        }

        /// <summary>
        /// Does not insert the user; the flag makes the next navigation rerun the search.
        /// </summary>
        public void OnUserAdded(UserModel user)
        {
            this.NeedsResearch = true;
            this.OnPropertyChanged(() => this.NoUsersExist);
        }
        #endregion

        #region Navigation handlers
        /// <summary>
        /// Runs the search only when a notification flagged it; the flag is cleared first, and
        /// Search clears it again.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (!this.needsResearch)
            {
                return;
            }

            this.NeedsResearch = false;
            this.ReSearchCommand.Execute();
        }

        /// <summary>
        /// Always true, so navigation reuses this instance and keeps its page, sort and filter.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// The event payload is not used; any system setup navigation clears the shown faults.
        /// </summary>
        public void OnSystemSetupNavigation(string obj)
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
        }
        #endregion

        /// <summary>
        /// Replaces any earlier filter with the new one, so at most one filter is active, and
        /// reruns the search with it.
        /// </summary>
        public void OnUpdateSearchFilter(UserSearchFilterModel filter)
        {
            this.filters.Clear();
            this.filters.Add(filter);
            this.ReSearchCommand.Execute();
        }

        /// <summary>
        /// Fires one GetUser call per user. Each result is projected onto whichever entry with that
        /// id is still loaded when the UI thread runs, and failed fetches are ignored.
        /// </summary>
        public void RefreshUsers(IEnumerable<UserModel> users)
        {
            foreach (var user in users)
            {
                UserFacade.Instance.GetUser(user.Id, user.ServerEndpoint).ContinueWith(
                    task =>
                    {
                        if (task.IsCompleted && !task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(
                                () =>
                                {
                                    var entity = this.userCollection.SingleOrDefault(usr => usr.Id == task.Result.Id);
                                    if (entity != null)
                                    {
                                        UserConverter.Project(task.Result, entity);
                                    }
                                });
                        }
                    });
            }
        }

        /// <summary>
        /// Clears the current user, the rerun flag and all shown faults before each query, so stale
        /// selection and faults never outlive a new page.
        /// </summary>
        protected override Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            this.CurrentUser = null;
            this.NeedsResearch = false;
            this.ServiceFaultInfoHandler.RemoveAllFaults();
            return UserFacade.Instance.SearchUsers(pattern, searchState, this.filters);
        }

        /// <summary>
        /// Replaces the whole page; the empty-state flag is set only when the server total is zero
        /// with no search text and no filter, so an empty search result alone does not show the
        /// no-users message.
        /// </summary>
        protected override void Refresh(IEnumerable<UserModel> items, SearchStateModel state)
        {
            this.userCollection.Clear();
            this.userCollection.AddRange(items);
            this.NoUsersExist = state.TotalCount == 0 && string.IsNullOrWhiteSpace(this.SearchText) && !this.filters.Any();
        }

        private void ShowDeleteUsersConfirmationDialog(StringBuilder stringBuilder, IEnumerable<UserModel> users)
        {
            CommonDialogHelpers.ShowConfirmationDialog(LocalizationResource.Users_Confirmation_DeleteUsers_Title, stringBuilder.ToString(), LocalizationResource.Users_Confirmation_DeleteUsers_Question, result =>
            {
                if (result is true)
                {
                    UserFacade.Instance.DeleteUsers(users.Select(item => item.Id).ToList(), this.CurrentUser.Site, this.HandleDeleteUserException).ContinueWith(completed =>
                    {
                        if (completed.IsFaulted)
                        {
                            return;
                        }

                        Dispatcher.BeginInvoke(() => this.SearchCommand.Execute());
                    });
                }
            });
        }

        /// <summary>
        /// Chooses between an information dialog when deletion is blocked, one confirmation dialog,
        /// or two dialogs in a row when warnings and a device question would both apply.
        /// </summary>
        private void ShowDeleteUserConfirmationDialog(UserModel user, CheckUserDependenciesDataContract userDependencies)
        {
            var twoDialogsNeeded = false;
            var forceDelete = false;

            // Users with shared devices are refused before any dependency analysis.
            if (this.HasSharedDeviceWarning(user))
            {
                return;
            }

            var canBeDeleted = AnalyzeUserDependencies(userDependencies, out forceDelete, out var deleteDevice, out var userUsedByApplication, out var userUsedInActivatedShift, out var userUsedInShift, out var userDeviceUsedInCatchNet, out var hasRtlsBadge);
            var statment = string.Format(CultureInfo.CurrentUICulture, "{0}\r\n{1} {2}", LocalizationResource.Users_Confirmation_DeleteUsers_StatementStart_SingelSelect, user.FirstName, user.LastName);
            var statementCanNotBeDeleted = string.Format(
                CultureInfo.CurrentUICulture,
                "{0}\r\n{1} {2}",
                LocalizationResource.Users_Confirmation_DeleteUsers_StatementStart_SingelSelect_CanNotBeDeleted,
                user.FirstName,
                user.LastName);
            // The summary depends on canBeDeleted, so blocked users see the blocking sections and
            // deletable users see the warnings.
            var dependenciesSummary = this.CreateUserDependenciesSummary(userDependencies, canBeDeleted);
            string statement;
            var statementQuestion = string.Empty;
            var statementDialog2 = string.Empty;
            var question = string.Empty;
            // Any blocking reason or warning puts the dependency summary into the statement;
            // otherwise the plain statement is used.
            if (!canBeDeleted || userUsedByApplication || userUsedInActivatedShift || userUsedInShift || hasRtlsBadge)
            {
                statement = string.Format(CultureInfo.CurrentUICulture, "{0}{1}{2}", canBeDeleted ? statment : statementCanNotBeDeleted, Environment.NewLine, dependenciesSummary);

                // With warnings and devices, the first dialog shows only the warnings, and the
                // device question with its checkbox moves to a second dialog.
                if (canBeDeleted && deleteDevice)
                {
                    twoDialogsNeeded = true;
                    statementQuestion = statment;
                    statementDialog2 = LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_Devices;
                }
            }
            else
            {
                // Without warnings, one dialog carries the device question and shows the checkbox
                // when devices exist.
                statement = statment;
                if (deleteDevice)
                {
                    question = LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_Devices;
                }
            }

            var modelDialog1 = new ConfirmationViewModel
                           {
                               Title = LocalizationResource.Users_Confirmation_DeleteUsers_Title,
                               Statement = statement,
                               Question = question,
                               ConfirmButtonText = LocalizationResource.Button_Delete,
                               AbortButtonText = LocalizationResource.Button_Cancel,
                               IconIsVisible = true,
                               CheckBoxOptionsIsVisible = deleteDevice && !twoDialogsNeeded,
                               CheckBoxQuestion = LocalizationResource.Users_Confirmation_DeleteUser_Delete_Device,
                               CheckBoxIsChecked = true
                           };
            var modelDialog2 = new ConfirmationViewModel
                           {
                               Title = LocalizationResource.Users_Confirmation_DeleteUsers_Title,
                               Statement = statementQuestion,
                               Question = statementDialog2,
                               ConfirmButtonText = LocalizationResource.Button_Delete,
                               AbortButtonText = LocalizationResource.Button_Cancel,
                               IconIsVisible = true,
                               CheckBoxOptionsIsVisible = deleteDevice,
                               CheckBoxQuestion = LocalizationResource.Users_Confirmation_DeleteUser_Delete_Device,
                               CheckBoxIsChecked = true
                           };
            // A blocked user gets an information dialog with the same statement and no delete
            // option.
            if (canBeDeleted)
            {
                CommonDialogHelpers.ShowConfirmationDialog(modelDialog1, resultDialog1 =>
                {
                    if (resultDialog1 is true)
                    {
                        if (twoDialogsNeeded)
                        {
                            // Disposes a timer left from an earlier delete so that only one
                            // delayed dialog is pending.
                            if (this.timer != null)
                            {
                                this.timer.Dispose();
                            }

                            // Waits 700 ms and, with a period of -1 ms, fires only once; the
                            // callback runs on a pool thread, so the dialog is dispatched to the
                            // UI thread.
                            this.timer = new Timer((_) => Dispatcher.BeginInvoke(() => this.ShowDeviceDialog(modelDialog2, forceDelete)), null, TimeSpan.FromMilliseconds(700), TimeSpan.FromMilliseconds(-1));
                        }
                        else
                        {
                            // Single-dialog path: delete right away using the first dialog's
                            // checkbox.
                            this.DoDeleteDialogResult(forceDelete, modelDialog1);
                        }
                    }
                });
            }
            else
            {
                // The statement is supplied through a delegate that reads the already built first
                // model.
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Users.Confirmation.DeleteUsers.Title", () => modelDialog1.Statement, ModalDialogIconType.Exclamation);
            }
        }

        /// <summary>
        /// Returns true after showing the blocking message, so the caller stops. The device list
        /// strips the "SHARED:" prefix, so "SHARED:1234" and "SHARED:55" appear as "1234, 55".
        /// </summary>
        private bool HasSharedDeviceWarning(UserModel user)
        {
            if (user.SharedDeviceAddresses.NullAsEmpty().Any())
            {
                var assignedDevicesString = string.Join(", ", user.SharedDeviceAddresses.Select(item => item.NumberAddress.Replace("SHARED:", string.Empty)));
                var message = LocalizationResource.Users_Information_CannotDeleteUser_SharedDevicesMessage + Environment.NewLine + Environment.NewLine + assignedDevicesString;
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Users.Information.CannotDeleteUser.Title", () => message, ModalDialogIconType.Information);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Forced deletes pass the checkbox state along, telling the server whether to remove the
        /// devices; plain deletes ignore it. Because deleteDevice implies forceDelete, the checkbox
        /// only matters on the forced path.
        /// </summary>
        private void DoDeleteDialogResult(bool forceDelete, ConfirmationViewModel modelDialog)
        {
            if (forceDelete)
            {
                // A fault is reported through HandleDeleteUserException and ends the continuation;
                // success clears the fault and reruns the search on the UI thread.
                UserFacade.Instance.ForceDeleteUser(this.CurrentUser.Id, modelDialog.CheckBoxIsChecked, this.CurrentUser.Site, this.HandleDeleteUserException).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        return;
                    }

                    this.ServiceFaultInfoHandler.RemoveFault("ServiceFault");
                    Dispatcher.BeginInvoke(() => this.SearchCommand.Execute());
                });
            }
            else
            {
                UserFacade.Instance.DeleteUser(this.CurrentUser.Id, this.CurrentUser.Site, this.HandleDeleteUserException).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        return;
                    }

                    this.ServiceFaultInfoHandler.RemoveFault("ServiceFault");
                    Dispatcher.BeginInvoke(() => this.SearchCommand.Execute());
                });
            }
        }

        /// <summary>
        /// After deleting their own account the user is logged out, provided the application
        /// implements ILogout; otherwise nothing further happens.
        /// </summary>
        private void ShowDeleteLoggedInUserConfirmationDialog()
        {
            CommonDialogHelpers.ShowConfirmationDialog(this.resourceManager, "Users.SearchUsers.DeleteSelf.Title", "Users.SearchUsers.DeleteSelf.Statement", "Users.SearchUsers.DeleteSelf.Question", result =>
            {
                if (result is true)
                {
                    UserFacade.Instance.DeleteUser(this.CurrentUser.Id, this.CurrentUser.Site, this.HandleDeleteUserException).ContinueWith(
                        task =>
                        {
                            if (task.IsFaulted)
                            {
                                return;
                            }

                            this.ServiceFaultInfoHandler.RemoveFault("ServiceFault");
                            Dispatcher.BeginInvoke(() => (Application.Current as ILogout)?.Logout());
                        });
                }
            });
        }

        private void ShowDeleteAdminInformationDialog()
        {
            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Users.SearchUsers.DeleteAdmin.Title", "Users.SearchUsers.DeleteAdmin.Statement", ModalDialogIconType.Exclamation);
        }

        private void ShowDeleteSynchedUserInformationDialog()
        {
            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Users.SearchUsers.DeleteSynchedUser.Title", "Users.SearchUsers.DeleteSynchedUser.Statement", ModalDialogIconType.Exclamation);
        }

        /// <summary>
        /// Builds the dependency text shown in the first dialog, one blank-line-separated section
        /// per kind of dependency; a null contract gives an empty string.
        /// </summary>
        private string CreateUserDependenciesSummary(CheckUserDependenciesDataContract userDependencies, bool userCanBeDeleted)
        {
            var stringBuilder = new StringBuilder();
            if (userDependencies == null)
            {
                return stringBuilder.ToString();
            }

            var hasRtlsBadge = userDependencies.RtlsBadge != null;
            // The badge id is listed only for deletable users; for blocked users the badge is left
            // out.
            if (userCanBeDeleted && hasRtlsBadge)
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(string.Format(LocalizationResource.Users_Confirmation_DeleteUser_HasBadgeWithID, userDependencies.RtlsBadge.BadgeId));
            }

            if (userDependencies.MulticastGroups.NullAsEmpty().Any())
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_Multicast_Groups);
                stringBuilder.AppendLine(string.Join(", ", userDependencies.MulticastGroups));
            }

            // ModuleType links are listed whether or not the user can be deleted, because they are
            // what block deletion.
            if (userDependencies.DataLinks.Any(g => g.DataLinkKind == DataLinkKindDataContract.ModuleType))
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_CanNotBeDeleted_Application);
                stringBuilder.Append(LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_Applications);
                foreach (var group in userDependencies.DataLinks.Where(g => g.DataLinkKind == DataLinkKindDataContract.ModuleType))
                {
                    stringBuilder.AppendLine(group.Application.Description);
                }

                stringBuilder.AppendLine();
            }

            // Links of other kinds are only warnings, so they are listed just for deletable users.
            if (userCanBeDeleted)
            {
                if (userDependencies.DataLinks.Any(g => g.DataLinkKind != DataLinkKindDataContract.ModuleType))
                {
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_CanNotBeDeleted_Application);
                    stringBuilder.Append(LocalizationResource.Users_Confirmation_DeleteUser_Dependencies_Applications);
                    foreach (var group in userDependencies.DataLinks.Where(g => g.DataLinkKind != DataLinkKindDataContract.ModuleType))
                    {
                        stringBuilder.AppendLine(group.Application.Description);
                    }

                    stringBuilder.AppendLine();
                }
            }

            if (userCanBeDeleted && userDependencies.WorkShiftAssignments.NullAsEmpty().Any())
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUser_PartOfShifts_SubHeader);
                // Lists at most the first ten shift assignments, so a long shift history does not
                // flood the dialog.
                foreach (var workShiftAssignment in userDependencies.WorkShiftAssignments.Take(10))
                {
                    // Base shifts show a fixed header, single shifts show the name with the start
                    // in the short "g" date-time format, and other shifts show the name only.
                    var parentName = workShiftAssignment.WorkShift.IsBase
                                         ? LocalizationResource.Users_Confirmation_DeleteUser_PartOfShifts_BaseShiftHeader
                                         : workShiftAssignment.WorkShift.WorkShiftKind == WorkShiftKindDataContract.Single ? string.Format("{0} {1}", workShiftAssignment.WorkShift.Name, workShiftAssignment.WorkShift.Start.ToString("g", CultureInfo.CurrentCulture)) : workShiftAssignment.WorkShift.Name;
                    stringBuilder.AppendLine(workShiftAssignment.WorkShift.AssignmentArea.Organization.ParentName + "/" + workShiftAssignment.WorkShift.AssignmentArea.Organization.Name + ": " + parentName);
                }
            }

            // Activated assignment areas block deletion, so they are listed in both cases.
            if (userDependencies.AssignmentAreasWhereActive.NullAsEmpty().Any())
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUser_PartOfShifts_ActivatedAreasHeader);
                foreach (var activatedAreaShift in userDependencies.AssignmentAreasWhereActive)
                {
                    stringBuilder.AppendLine(activatedAreaShift.Organization.ParentName + "/" + activatedAreaShift.Organization.Name);
                }
            }

            if (userDependencies.CatchNetProcedures.NullAsEmpty().Any())
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(LocalizationResource.Users_Confirmation_DeleteUser_InTheCatchNetHeader);
                foreach (var catchNetProcedure in userDependencies.CatchNetProcedures)
                {
                    stringBuilder.AppendLine("{0}/{1}: {2}".Args(catchNetProcedure.Organization.ParentName, catchNetProcedure.Organization.Name, catchNetProcedure.Event.Name));
                }

                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The entry is looked up once before the fetch and the result is projected onto that same
        /// object, even if the list is refreshed meanwhile.
        /// </summary>
        private void RefreshUserIfInList(int userId, bool messagingGroupAdded)
        {
            var user = this.userCollection.SingleOrDefault(item => item.Id == userId);
            if (user != null)
            {
                UserFacade.Instance.GetUser(userId, user.ServerEndpoint).ContinueWith(
                    task =>
                    {
                        if (task.IsCompleted && !task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(
                                () =>
                                {
                                    // The outer check lets a canceled task through;
                                    // RanToCompletion excludes it before Result is read.
                                    if (task.Status == TaskStatus.RanToCompletion)
                                    {
                                        UserConverter.Project(task.Result, user);
                                        // Device-type properties are raised on every refresh;
                                        // messaging-group parents only when the caller passes
                                        // true.
                                        user.RaiseDeviceTypePropertiesChanged();
                                        if (messagingGroupAdded)
                                        {
                                            user.RaiseMessagingGroupParentsPropertiesChanged();
                                        }
                                    }
                                });
                        }
                    });
            }
        }

        private void RefreshUsersMessagingGroupsIfInList(IEnumerable<int> userIds)
        {
            // Refreshes each user id in turn; ids that are not loaded are skipped by
            // RefreshUserIfInList.
            foreach (var id in userIds)
            {
                this.RefreshUserIfInList(id, true);
            }
        }

        /// <summary>
        /// Drops the group from each loaded user listed, with no server call; users not loaded or
        /// not in the group are skipped.
        /// </summary>
        private void RemoveUserMessagingGroupIfNecessary(int messagingGroupId, IEnumerable<int> userIds)
        {
            foreach (var userId in userIds)
            {
                var user = this.userCollection.SingleOrDefault(item => item.Id == userId);
                if (user != null)
                {
                    var parent = user.MessagingGroups.SingleOrDefault(item => item.Id == messagingGroupId);
                    if (parent != null)
                    {
                        user.MessagingGroups.Remove(parent);
                        user.RaiseMessagingGroupParentsPropertiesChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true after adding a warning under "ServiceFault" for the single-user module
        /// fault, the multi-user module fault, or the in-use fault, and false for any other
        /// exception.
        /// </summary>
        private bool HandleDeleteUserException(Exception exception)
        {
            if (exception is FaultException<UserExistsOnModuleServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault("ServiceFault", new ServiceFaultInfo(ServiceFaultKind.Warning, LocalizationResource.SearchUsersAddressViewModel_DeleteUser_UserExistsOnModuleServiceFault));
                return true;
            }

            if (exception is FaultException<UsersExistsOnModuleServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault("ServiceFault", new ServiceFaultInfo(ServiceFaultKind.Warning, LocalizationResource.SearchUsersAddressViewModel_DeleteUsers_UserExistsOnModuleServiceFault));
                return true;
            }

            if (exception is not FaultException<UserInUseServiceFault>)
            {
                return false;
            }

            this.ServiceFaultInfoHandler.AddFault("ServiceFault", new ServiceFaultInfo(ServiceFaultKind.Warning, LocalizationResource.SearchUsersAddressViewModel_DeleteUser_UserInUseServiceFault));
            return true;
        }
    }
}
