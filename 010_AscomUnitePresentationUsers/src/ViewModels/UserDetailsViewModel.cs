/*
 * Keeps a user's access-right groups and module authorizations in step with the server and the
 * cache, and exposes the RTLS badge and device-number state the details view binds to.
 * RefreshRights clears the bound rights list and loads all groups from the cache. In the two edit
 * modes it then loads the user's own groups and marks rights granted through custom groups, and
 * finally loads the user's module authorizations to set the module check boxes. InitModulesList
 * builds the module choices for the selected site and can trigger that refresh once it is done.
 * Cache refreshes and server notifications re-run these loads, while change handlers on each right
 * send single edits back through SetAccessRights.
 */
#region Using Directives

using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.DataCache.Caches;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Resources;
using LocalizationResource = Ascom.Unite.Presentation.Users.Resources.LocalizationResource;
using Ascom.Unite.Presentation.Users.Views;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.UtilityLibrary.Mvvm;

using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Regions;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

#endregion

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        #region Methods

        #region Access Rights

        /// <summary>
        /// Rebuilds the bound rights list from scratch and leaves it empty when the model has no
        /// site or an id of 0 or less. IsLoadingRights is reset on each failure path, in non-edit
        /// modes, and after the module query completes.
        /// </summary>
        private void RefreshRights()
        {
            IsInEditMode = true;

            // The module list must exist before module selections can be restored. If it does not,
            // InitModulesList loads it first and reaches the rights through
            // RefreshRightsAndUpdateView once the modules arrive.
            if (ModuleSelections == null)
            {
                InitModulesList(true);
                return;
            }

            // This query is deferred, so each foreach below runs it again against whatever rights
            // holds at that moment. Only Access and Implied entries get the change handler; Custom
            // groups are toggled through JoinOrLeaveCustomGroupCommand instead.
            var rightGroups = rights.Where(r => r.AccessRightGroup.Kind == AccessRightGroupModel.GroupKind.Access || r.AccessRightGroup.Kind == AccessRightGroupModel.GroupKind.Implied);

            foreach (var rg in rightGroups)
            {
                // Handlers come off before Clear so that entries dropped from the list no longer
                // send edits.
                rg.PropertyChanged -= RightPropertyChanged;
            }

            rights.Clear();

            // Fill out list of rights with all groups and fill user's.
            if (Model.Site != null && Model.Id > 0)
            {
                IsLoadingRights = true;
                CacheFacade.Instance.AccessRightGroups.GetAll().ContinueWith(
                    taskGroups =>
                    {
                        if (taskGroups.IsFaulted || taskGroups.IsCanceled)
                        {
                            IsLoadingRights = false;
                            return;
                        }

                        var allGroups = taskGroups.Result.ToList();
                        // Outside the two edit modes there are no stored memberships to read, so
                        // loading ends with the list still empty.
                        if (CurrentMode == ModeEnum.EditNormal || CurrentMode == ModeEnum.EditUnit)
                        {
                            UserFacade.Instance.GetAccessRightGroupsFromUser(Model.Id, Model.Site.ServerEndpoint).ContinueWith(
                                taskUserGroups =>
                                {
                                    if (taskUserGroups.IsFaulted || taskUserGroups.IsCanceled)
                                    {
                                        IsLoadingRights = false;
                                        return;
                                    }

                                    var userGroups = taskUserGroups.Result.ToList();
                                    // Combines the user's memberships with every known group into
                                    // one connection entry per group, which becomes the new
                                    // content of rights.
                                    var filledOutGroups = AccessRightGroupConnection.GetFilledOutGroups(userGroups, allGroups, false);

                                    // Runs before any handler is attached, so marking implied
                                    // rights here does not send anything back to the server.
                                    FixImplicitAccessRights(filledOutGroups, false);

                                    // At this point the query still sees the entries that were
                                    // added since the first Clear, so their handlers are removed
                                    // before the list is replaced.
                                    foreach (var rg in rightGroups)
                                    {
                                        rg.PropertyChanged -= RightPropertyChanged;
                                    }

                                    rights.Clear();
                                    rights.AddRange(filledOutGroups);

                                    // Now the query returns the freshly added Access and Implied
                                    // entries. Attaching handlers only after the fill keeps the
                                    // initial values from counting as user edits.
                                    foreach (var rg in rightGroups)
                                    {
                                        rg.PropertyChanged += RightPropertyChanged;
                                    }

                                    // The four views all read from rights and are refreshed
                                    // together after the swap.
                                    OnPropertyChanged(() => CustomRightsView);
                                    OnPropertyChanged(() => RightsView);
                                    OnPropertyChanged(() => RightsViewLeft);
                                    OnPropertyChanged(() => RightsViewRight);

                                    // Get selected modules (applications) for this user.
                                    CommandFacade.SendQuery<UserModuleAuthorizationQueryResult>(
                                        new UserModuleAuthorizationQuery(new[] { Model.Id }))
                                        .ContinueWith(
                                            umaTask =>
                                            {
                                                if (!umaTask.IsFaulted)
                                                {
                                                    var selectedModuleIds = umaTask.Result.UserModuleAuthorizations.Select(item => item.ModuleId).ToList();

                                                    // A user with no module authorizations counts as
                                                    // having all modules, but only when the logged-in
                                                    // user also has all modules. Otherwise the kind is
                                                    // MultipleModules, even when the selection is empty.
                                                    // The field is written, so the load only mirrors the server's
                                                    // state and removes nothing.
                                                    userModuleAuthorizationKind = (!selectedModuleIds.Any() && HasAllModule)
                                                    ? UserModuleAuthorizationKindEnum.AllModules
                                                    : UserModuleAuthorizationKindEnum.MultipleModules;
                                                    OnPropertyChanged(() => UserModuleAuthorizationKind);

                                                    ModuleSelections.ForEach(ms => ms.IsSelected = selectedModuleIds.Contains(ms.Element.Model));

                                                    // Don't do this before IsSelected is set on modules!!
                                                    if (selectedModuleIds.Any() && !filledOutGroups.Any(g => g.Exists == true && g.AccessRightGroup.GuiGroupIndex == AccessRightGroupModel.GuiGroups.AddModuleSelection))
                                                    {
                                                        // Having authorizations without an existing group
                                                        // whose GuiGroupIndex is AddModuleSelection leaves
                                                        // the stored selection with nothing to apply to, so
                                                        // every authorization for this user is deleted on
                                                        // the server.
                                                        RemoveAllUserModuleAuthorizations();
                                                    }
                                                }

                                                // This runs even when the module query faulted, so
                                                // the loading and adding indicators always clear
                                                // once the chain reaches this point.
                                                IsLoadingRights = false;
                                                IsBusyAddingUserToAccessRightGroup = false;
                                            });
                                },
                                TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            IsLoadingRights = false;
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        // Fixes implicit access rights (rights granted through custom access right groups).
        private void FixImplicitAccessRights(IEnumerable<AccessRightGroupConnection> filledOutGroups, bool update, bool detachPropertyChanged = false)
        {
            // Only non-custom groups can be granted implicitly; custom groups are the sources.
            // Exists works in three states: true is a direct membership, null is a right held only
            // through a custom group, and false is no right.
            filledOutGroups.Where(g => g.AccessRightGroup.Kind != AccessRightGroupModel.GroupKind.Custom).ForEach(g =>
            {
                // Collects the names of every custom group the user belongs to (Exists true) that
                // lists this group as a child. A missing child list counts as empty. For example,
                // if the user is in custom groups "Ward" and "Night" and both contain this group,
                // the names become "Ward, Night".
                var custom = filledOutGroups
                    .Where(g2 => g2.Exists == true && (g2.AccessRightGroup.CustomGroupChildren ?? new List<AccessRightGroupModel>()).Any(c => c.Id == g.AccessRightGroup.Id))
                    .Select(g2 => g2.AccessRightGroup.Name)
                    .ToList();

                // When requested, the handler is removed while the entry is changed, so these
                // derived updates do not reach SetAccessRights as user edits.
                if (detachPropertyChanged)
                {
                    g.PropertyChanged -= RightPropertyChanged;
                }

                if (custom.Any())
                {
                    // On a first load (update false) every covered group is marked. On an update,
                    // only groups not already marked are changed, so existing names and states are
                    // left untouched.
                    if (!update || !g.HasAccessRightTroughCustomGroup)
                    {
                        g.HasAccessRightTroughCustomGroup = true;
                        g.ImplicitRightsGroupNames = string.Join(", ", custom);

                        // Only false becomes null, the implied state. A direct membership (true)
                        // stays true even when a custom group also grants it.
                        g.Exists = g.Exists == false ? null : g.Exists;
                    }
                }
                else if (update && g.HasAccessRightTroughCustomGroup)
                {
                    g.ImplicitRightsGroupNames = null;

                    if (g.Exists == null)
                    {
                        g.SetExistsByCode(false);
                    }

                    g.HasAccessRightTroughCustomGroup = false;
                }

                if (detachPropertyChanged)
                {
                    g.PropertyChanged += RightPropertyChanged;
                }
            });
        }

        /// <summary>
        /// Every property change on a connection, not only Exists, sends that one connection to
        /// SetAccessRights. That is why derived updates elsewhere detach this handler first.
        /// </summary>
        private void RightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is AccessRightGroupConnection right)
            {
                SetAccessRights(new List<AccessRightGroupConnection>(Seq.One(right)));
            }
        }

        /// <summary>
        /// Sets up the access-rights commands, starts the module list load without a rights
        /// refresh, and refreshes rights whenever the access-right group cache reports a refresh.
        /// </summary>
        private void InitAccessRights()
        {
            ManageAccessRightsCommand =
                new DelegateCommand(
                    () =>
                    {
                        regionManager.RequestNavigate(RegionName, new Uri(AccessRightsUri, UriKind.Relative));
                    });

            JoinOrLeaveCustomGroupCommand = new DelegateCommand<AccessRightGroupConnection>(JoinOrLeaveCustomGroupAction);

            InitModulesList(false);

            CacheFacade.Instance.AccessRightGroups.Refreshed += AccessGroupsRefresh;
        }

        private void JoinOrLeaveCustomGroupAction(AccessRightGroupConnection obj)
        {
            // Flips a direct membership between true and false. An implied right (null) stays
            // null, because default for bool? is null, yet it is still passed to SetAccessRights.
            obj.Exists = obj.Exists is null ? default : !obj.Exists;
            SetAccessRights(new List<AccessRightGroupConnection>(Seq.One(obj)));
        }

        private void AccessGroupsRefresh(object sender, CacheRefreshEventArgs<AccessRightGroupModel> e)
        {
            RefreshRights();
        }

        /// <summary>
        /// Loads the modules of the last selected site. Without a selected site it returns at once
        /// and ModuleSelections keeps its current value, which may be null.
        /// </summary>
        private void InitModulesList(bool refreshRights)
        {
            if (lastSiteSelectedEvent.Payload == null)
            {
                return;
            }

            SystemSetupFacade.Instance.GetModules(lastSiteSelectedEvent.Payload).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    // A failed load shows the generic error dialog, and no refresh follows even
                    // when refreshRights was requested.
                    SystemSetupFacade.Instance.ShowUnknownErrorModalDialog(nameof(ISystemSetupFacade.GetModules));
                    return;
                }

                // A new collection is assigned before the dispatcher call, so from here on
                // RefreshRights sees a non-null list even though it is filled later on the
                // dispatcher.
                ModuleSelections = new ObservableCollection<GenericSelectionElement<GenericListItem<int>>>();
                Dispatcher.BeginInvoke(
                    () =>
                    {
                        ModuleSelections.Clear();
                        // Only Standalone, SwitchboardUnit and CareApp modules can be chosen,
                        // listed by name.
                        ModuleSelections.AddRange(
                            task.Result.Where(module => module.Kind == ModuleKind.Standalone || module.Kind == ModuleKind.SwitchboardUnit || module.Kind == ModuleKind.CareApp)
                                .OrderBy(module => module.Name)
                                .Select(module => new GenericSelectionElement<GenericListItem<int>>(new GenericListItem<int>(module.Name, module.Id))));

                        // Enable only the modules that the logged in user has access to.
                        var userModuleIds = ClaimsIdentitySessionManager.Current.User.GetUserModuleIds();

                        // An empty id list means the logged-in user is not limited to particular
                        // modules. In that case HasAllModule is true and every module keeps its
                        // default enabled state. Otherwise only the listed modules are enabled.
                        if (userModuleIds.Any())
                        {
                            ModuleSelections.ForEach(ms => ms.IsEnabled = userModuleIds.Contains(ms.Element.Model));
                            HasAllModule = false;
                        }
                        else
                        {
                            HasAllModule = true;
                        }

                        // Modules loaded before a model is assigned are not followed by a rights
                        // refresh.
                        if (refreshRights && Model != null)
                        {
                            RefreshRightsAndUpdateView();
                        }
                    });
            });
        }

        /// <summary>
        /// Deletes every module authorization of the current user on the server. Local check boxes
        /// are cleared only when both the task and its command result report success.
        /// </summary>
        private void RemoveAllUserModuleAuthorizations()
        {
            CommandFacade.Instance.SendCommand(new DeleteUserModuleAuthorizationsByUserIdCommand(Model.Id)).ContinueWith(
                task =>
                {
                    if (!task.IsFaulted && !task.Result.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // The selections are cleared while IsLoadingRights is true, and the
                            // flag is false afterward whatever it held before.
                            IsLoadingRights = true;
                            ModuleSelections.ForEach(ms => ms.IsSelected = false);
                            IsLoadingRights = false;
                        });
                    }
                });
        }

        private void OnUserModuleAuthorizationNotificationAdded(NotificationData data)
        {
            // Notifications that came from this session are skipped, so only changes made
            // elsewhere to the displayed user trigger a reload.
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId && UserModuleAuthorizationNotification.Parse(data).UserId == Model.Id)
            {
                RefreshRightsAndUpdateView();
            }
        }

        private void OnUserModuleAuthorizationNotificationDeleted(NotificationData data)
        {
            if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId && UserModuleAuthorizationNotification.Parse(data).UserId == Model.Id)
            {
                RefreshRightsAndUpdateView();
            }
        }

        /// <summary>
        /// Any module change can alter the list of choices, so the list is rebuilt and the rights
        /// refreshed after it.
        /// </summary>
        private void OnModuleAdded(NotificationData data)
        {
            InitModulesList(true);
        }

        private void OnModuleUpdated(NotificationData data)
        {
            InitModulesList(true);
        }

        private void OnModuleDeleted(NotificationData data)
        {
            InitModulesList(true);
        }

        #endregion Access Rights

        #endregion Methods

        #region Commands

        #region Find/Load Users

        /// <summary>
        ///     Gets the search command, which performs the AD search for users which conform search parameters,.
        /// </summary>
        public DelegateCommand<FilterAsyncParameters> FilterAsyncCommand { get; private set; }

        #endregion Find/Load Users

        #region Rtls

        /// <summary>
        ///     Get RTLS Badge based on input
        /// </summary>
        public DelegateCommand<FilterAsyncParameters> FilterRtlsBadgeAsyncCommand { get; private set; }

        /// <summary>
        ///     Get command for adding a badge with number
        /// </summary>
        public DelegateCommand AddRtlsBadgeToUserCommand { get; private set; }

        /// <summary>
        ///     Gets test batteryCondition command.
        /// </summary>
        public DelegateCommand AddTestBatteryConditionCommand { get; private set; }

        /// <summary>
        /// Removes a badge from the user and is re-evaluated whenever the busy flag changes.
        /// </summary>
        public DelegateCommand<RtlsBadgeModel> RemoveRtlsBadgeFromUserCommand { get; private set; }

        #endregion Rtls

        /// <summary>
        /// Adds either a number or a device type, depending on the current input.
        /// </summary>
        public DelegateCommand AddNumberOrDeviceTypeCommand { get; set; }

        /// <summary>
        /// Removes one device address from the user.
        /// </summary>
        public DelegateCommand<DeviceAddressModel> DeleteDeviceAddressCommand { get; private set; }

        /// <summary>
        /// Removes one device type with category from the user.
        /// </summary>
        public DelegateCommand<DeviceTypeWithCategoryModel> DeleteDeviceTypeWithCategoryCommand { get; private set; }

        /// <summary>
        ///     Gets command for setting deviceAddress.
        /// </summary>
        public DelegateCommand<DeviceAddressModel> SetMainDeviceAddressForUserCommand { get; private set; }

        /// <summary>
        ///     Gets command for forcing user to logout.
        /// </summary>
        public DelegateCommand ForceLogoutCommand { get; private set; }

        #endregion Commands

        #region Bound Properties

        #region Basic Info

        /// <summary>
        /// This is null when the device-type view has no current item; otherwise it is the
        /// localized device-type label followed by the item's name.
        /// </summary>
        public string SelectedDeviceCategoryName => DeviceTypeWithCategoryView.CurrentItem == null ? null : $"{LocalizationResource.Users_DevicesAndNumbers_DeviceType} {(DeviceTypeWithCategoryView.CurrentItem as DeviceTypeWithCategoryModel).Name}";

        #endregion Basic Info

        #region Rtls

        /// <summary>
        /// Exposes the view of the badge search results that the badge picker binds to.
        /// </summary>
        public ICollectionView RtlsBadgeView => rtlsBadgeViewSource.View;

        public RtlsBadgeModel SelectedRtlsBadge
        {
            get => selectedRtlsBadge;
            set
            {
                selectedRtlsBadge = value;
                // The null-conditional lets the selection be set before the command exists.
                AddRtlsBadgeToUserCommand?.RaiseCanExecuteChanged();

                OnPropertyChanged(() => SelectedRtlsBadge);
            }
        }

        /// <summary>
        ///     Gets badge types.
        /// </summary>
        public IEnumerable<BadgeTypeModel> BadgeTypes => BadgeTypeModels;

        /// <summary>
        ///     Gets or sets selected badge type.
        /// </summary>
        public BadgeTypeModel SelectedBadgeType
        {
            get => selectedBadgeType;
            set
            {
                selectedBadgeType = value;
                OnPropertyChanged(() => SelectedBadgeType);
            }
        }

        /// <summary>
        ///     Gets or sets rtls badge input.
        /// </summary>
        public string RtlsBadgeInput
        {
            get => rtlsBadgeInput;
            set
            {
                rtlsBadgeInput = value;
                OnPropertyChanged(() => RtlsBadgeInput);
            }
        }

        /// <summary>
        ///     Gets user rtls badges.
        /// </summary>
        public ObservableCollection<RtlsBadgeModel> UserRtlsBadges => userRtlsBadges;

        #endregion Rtls

        /// <summary>
        /// The device selector is always shown for SIP addresses. For other types it is shown only
        /// when a new number has been typed and no device type is selected yet.
        /// </summary>
        public bool ShowDeviceSelector => NumberType == DeviceAddressKindModel.SipAddress || (!existingNumber && !string.IsNullOrEmpty(InputNumber) && SelectedDeviceCategoryName == null);

        public bool ExistingNumber
        {
            get => existingNumber;
            set
            {
                // ShowDeviceSelector and SelectedDeviceCategoryName are computed from this flag,
                // so they are announced with it.
                existingNumber = value;
                OnPropertyChanged(() => ExistingNumber);
                OnPropertyChanged(() => ShowDeviceSelector);
                OnPropertyChanged(() => SelectedDeviceCategoryName);
            }
        }

        public string DeviceTypeWaterMark
        {
            get => deviceTypeWaterMark;
            set
            {
                deviceTypeWaterMark = value;
                OnPropertyChanged(() => DeviceTypeWaterMark);
            }
        }

        /// <summary>
        /// Adding is blocked while a previous add is in progress and otherwise depends on what
        /// CanAdd allows for the current device type.
        /// </summary>
        public bool CanAddDeviceOrDeviceType => !IsBusyAddingDeviceOrCallId && CanAdd(GetDeviceTypeEnum());

        /// <summary>
        ///     Gets or sets number type.
        /// </summary>
        public DeviceAddressKindModel NumberType
        {
            get => numberType;
            set
            {
                // Changing the type discards the typed number and any device fault shown for it.
                // The available device types are filtered before one is chosen from the new list.
                numberType = value;
                InputNumber = null;
                ServiceFaultInfoHandler.RemoveFault("DeviceServiceFault");

                FilterDeviceType();
                SetDeviceType();

                OnPropertyChanged(() => NumberType);
            }
        }

        /// <summary>
        ///     Gets or sets whether user is busy adding device or callId.
        /// </summary>
        public bool IsBusyAddingDeviceOrCallId
        {
            get => isBusyAddingDeviceOrCallId;
            set
            {
                isBusyAddingDeviceOrCallId = value;
                OnPropertyChanged(() => IsBusyAddingDeviceOrCallId);

                // These calls require all three commands to be created before the flag is first
                // set.
                AddRtlsBadgeToUserCommand.RaiseCanExecuteChanged();
                RemoveRtlsBadgeFromUserCommand.RaiseCanExecuteChanged();
                AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        ///     Gets or sets whether UserName field is being validated in active directory
        /// </summary>
        public bool IsBusyValidatingUsernameInAd
        {
            get => isBusyValidatingUsernameInAd;
            set
            {
                // An unchanged value returns early, so no redundant change notification is raised.
                if (value.Equals(isBusyValidatingUsernameInAd))
                {
                    return;
                }
                isBusyValidatingUsernameInAd = value;
                OnPropertyChanged(() => IsBusyValidatingUsernameInAd);
            }
        }

        /// <summary>
        ///     Gets or sets whether or not to show add more badges button.
        /// </summary>
        public bool MoreBadgesExist
        {
            get => moreBadgesExist;
            set
            {
                // Controls whether the view shows the button for loading more badges.
                moreBadgesExist = value;
                OnPropertyChanged(() => MoreBadgesExist);
            }
        }

        #endregion Bound Properties
    }
}
