/*
 * Shows a paged, searchable and sortable list of users from which exactly one can be chosen,
 * limited to the last selected server endpoint and to the device-capability settings held on the
 * view model. Each search rebuilds one filter from those settings and asks the user facade for
 * results, and the base search class then passes the results to Refresh, which replaces the list
 * and reselects the previous current user by Id. A single-column sort in the view is turned into
 * an OrderBy string and the search is run again. Server notifications about updated or deleted
 * users patch the list in place.
 */
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.ServiceFaults;
using Prism.Events;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Common;
using RefreshEventArgs = Ascom.Unite.Presentation.Common.RefreshEventArgs;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Presentation.Facades.Converters;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization
{
    /// <summary>
    /// NonShared, so each import gets its own instance with its own list, filters and notification
    /// subscriptions.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectUserViewModel
        : SearchViewModel<UserModel, InvalidPagingServiceFault>
        , INotifyServiceFaultInfo
    {
        /// <summary>
        /// The MEF constructor offers page sizes 10, 20, 50 and 100, passes 1 as the default index,
        /// and marks the list as needing a search.
        /// </summary>
        [ImportingConstructor]
        public SelectUserViewModel()
            : this(new[] { 10, 20, 50, 100 }, 1)
        {
            needsResearch = true;
        }

        /// <summary>
        /// Exposed as Users; Refresh replaces its whole contents, while update and delete
        /// notifications change single items in it.
        /// </summary>
        private readonly SortableCollectionView<UserModel> userCollection = new SortableCollectionView<UserModel>();
        private readonly List<UserSearchFilterModel> filters = new List<UserSearchFilterModel>();
        private UserModel currentUser;
        /// <summary>
        /// Set by the parameterless constructor and when an update arrives for a user not in the
        /// list; Refresh clears it.
        /// </summary>
        private bool needsResearch;
        private int selectedCount;
        private bool hasSubscribed;
        private Visibility myVisibility;
        private int pagingCategoryModuleId;
        private bool multicastCapableMainDevice;
        private bool messageCapableMainDevice;

        public SelectUserViewModel(IEnumerable<int> batches, int defaultIndex)
            : base(batches, defaultIndex)
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            // The default order is last name ascending, which matches the sort description added
            // below, so the first results agree with the view's sort indicator.
            OrderBy = "orderby:lastname";

            SubscribeIfNecessary();

            // Enabled only while a current user exists and exactly one row is selected; the
            // CurrentUser and SelectedCount setters raise CanExecuteChanged so the command follows
            // both.
            ChooseUserCommand = new DelegateCommand(
                () =>
                {
                }, 
                () => CurrentUser != null && SelectedCount == 1);
            userCollection.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
            userCollection.OnRefresh += delegate(object o, RefreshEventArgs eventArgs)
                                        {
                                            // Only a single-column sort is turned into a server
                                            // order; with zero or several sort columns nothing
                                            // changes and no search runs.
                                            if (userCollection.SortDescriptions.Count != 1)
                                            {
                                                return;
                                            }

                                            var oneSortDescription = userCollection.SortDescriptions[0];
                                            bool desc = oneSortDescription.Direction == ListSortDirection.Descending;
                                            // Only FirstName, LastName and CallId are sent to the
                                            // server; sorting on any other column keeps the
                                            // previous OrderBy but still searches again.
                                            string propName = new[] { "FirstName", "LastName", "CallId" }.Contains(oneSortDescription.PropertyName) ? oneSortDescription.PropertyName : null;
                                            if (!string.IsNullOrEmpty(propName))
                                            {
                                                string prefix = desc ? "orderby|desc:" : "orderby:";
                                                // For example, LastName descending gives
                                                // "orderby|desc: LastName", with a space after the
                                                // colon because of the format string.
                                                OrderBy = string.Format("{0} {1}", prefix, propName);
                                            }
                                            ReSearchCommand.Execute();
                                        };
        }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public DelegateCommand ChooseUserCommand { get; private set; }

        /// <summary>
        /// Changing the count only re-evaluates ChooseUserCommand; it raises no property change.
        /// </summary>
        public int SelectedCount
        {
            get { return selectedCount; }
            set { 
                selectedCount = value;
                ChooseUserCommand.RaiseCanExecuteChanged();
            }
        }

        public Visibility MyVisibility
        {
            get { return myVisibility; }
            set
            {
                myVisibility = value;
                OnPropertyChanged(() => MyVisibility);
            }
        }

        public int PagingCategoryModuleId
        {
            get { return pagingCategoryModuleId; }
            set
            {
                pagingCategoryModuleId = value;
                OnPropertyChanged(() => PagingCategoryModuleId);
            }
        }

        public bool MessageCapableMainDevice
        {
            get
            {
                return messageCapableMainDevice;
            }
            set
            {
                messageCapableMainDevice = value;
                OnPropertyChanged(() => MessageCapableMainDevice);
            }
        }

        public bool MulticastCapableMainDevice
        {
            get
            {
                return multicastCapableMainDevice;
            }
            set
            {
                multicastCapableMainDevice = value;
                OnPropertyChanged(() => MulticastCapableMainDevice);
            }
        }

        public IEnumerable<UserModel> Users { get { return userCollection; } }

        public UserModel CurrentUser
        {
            get { return currentUser; }
            set { currentUser = value;
                  OnPropertyChanged(() => CurrentUser);
                  ChooseUserCommand.RaiseCanExecuteChanged();
            }
        }

        public ICollection<UserSearchFilterModel> Filters { get { return filters; } }

        /// <summary>
        /// Builds one filter from the last selected endpoint and the current capability properties,
        /// so changes to those properties apply from the next search on; faults from earlier
        /// searches are cleared before the request is sent.
        /// </summary>
        protected override Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            var lastServerEndpointSelectedEvent = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<LastServerEndpointSelectedEvent>();

            // Retries the subscription in case the facade was not yet available when the
            // constructor ran.
            SubscribeIfNecessary();
            filters.Clear();
            filters.Add(new UserSearchFilterModel
                        {
                            ServerEndpoint = lastServerEndpointSelectedEvent.Payload, 
                            MainDeviceModuleCategoryId = pagingCategoryModuleId,
                            MessageCapableMainDevice = messageCapableMainDevice,
                            MulticastCapableMainDevice = multicastCapableMainDevice,
                        });

            ServiceFaultInfoHandler.RemoveAllFaults();

            return UserFacade.Instance.SearchUsers(pattern, searchState, filters);
        }

        /// <summary>
        /// The previous selection is saved first because the list is cleared; CurrentUser becomes
        /// null if that user's Id is not in the new results.
        /// </summary>
        protected override void Refresh(IEnumerable<UserModel> items, SearchStateModel state)
        {
            var currentUserSave = currentUser;
            userCollection.Clear();
            userCollection.AddRange(items);
            if (currentUserSave != null)
            {
                CurrentUser = userCollection.SingleOrDefault(item => item.Id == currentUserSave.Id);
            }
            needsResearch = false;
        }

        /// <summary>
        /// Subscribes only once; if the facade is null, nothing is recorded, so a later call, such
        /// as the one at each search, tries again.
        /// </summary>
        private void SubscribeIfNecessary()
        {
            if (!hasSubscribed && PublishSubscribeFacade.Instance != null)
            {
                PublishSubscribeFacade.Instance.Subscribe("UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2", data =>
                {
                    UserNotification notification = UserNotification.Parse(data);
                    RefreshUserIfInList(notification.UserId);
                }, false);

                PublishSubscribeFacade.Instance.Subscribe("UserDeleted B70257D1-3D6C-4594-8FA8-999B1EF3F0CE", data =>
                {
                    UserNotification notification = UserNotification.Parse(data);
                    // Deletions of users that are not in the list are ignored.
                    var item = userCollection.SingleOrDefault(userModel => userModel.Id == notification.UserId);
                    if (item != null)
                    {
                        userCollection.Remove(item);
                    }
                }, false);
                hasSubscribed = true;
            }
        }

        /// <summary>
        /// For a listed user, fetches a fresh copy from that user's endpoint and projects it onto
        /// the existing instance on the dispatcher, so bindings to that object update; a faulted
        /// fetch leaves the item unchanged.
        /// </summary>
        private void RefreshUserIfInList(int userId)
        {
            var user = userCollection.SingleOrDefault(item => item.Id == userId);
            if (user != null)
            {
                UserFacade.Instance.GetUser(userId, user.ServerEndpoint)
                .ContinueWith(task =>
                {
                    if (task.IsCompleted && !task.IsFaulted)
                    {
                        Facades.Dispatcher.BeginInvoke(
                            () =>
                                UserConverter.Project(task.Result, user)
                        );
                    }
                });
            }
            else
            {
                // The updated user is not in the current page, so the list is only marked as
                // needing a new search.
                needsResearch = true;
            }
        }
    }
}
