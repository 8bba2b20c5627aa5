/*
 * Builds the user-details view model. The constructor stores the injected Prism services and the
 * payloads of the last unit and user events, loads that user, runs Init, and then registers
 * handlers for many server notifications through PublishSubscribeFacade. Most handlers refresh
 * only the part of the state they concern, and many act only when the notification names the
 * loaded user; the organization and access-right handlers also skip changes made by this session.
 * The edit-access-rights command deep-copies the current rights, shows a dialog built on that copy
 * and clears both dialog fields once ShowDialog returns.
 */
namespace Ascom.Unite.Presentation.Users.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Data;

    using Ascom.Unite.Presentation.Controls.Models;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.Users.Models;
    using Ascom.Unite.Presentation.Users.Views.UserDetailsViews;
    using Ascom.Unite.Services.DataContracts.Authorization;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.UtilityLibrary.Extensions;

    using AutoMapper;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;

    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Holds the user's access-right group connections. The edit dialog never works on these
        /// objects directly: the command below builds rightsCopy from them, and the dialog's view
        /// model receives splits of that copy.
        /// </summary>
        private readonly ObservableCollection<AccessRightGroupConnection> rights = new ();

        /// <summary>
        /// Looks up localized strings by key, such as AccessRights_Title for the dialog caption.
        /// GetExecutingAssembly returns the assembly that contains this code, so the resource must
        /// be embedded in this assembly under exactly this base name. If it is not, the lookup
        /// fails when GetString is called, not here.
        /// </summary>
        private readonly System.Resources.ResourceManager resourceManager = new (
            "Ascom.Unite.Presentation.Users.Resources.LocalizationResource",
            System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// These collections are readonly and created with the object, so only their contents can
        /// change; a binding that captured the instance keeps seeing the same collection.
        /// </summary>
        private readonly ObservableCollection<DeviceTypeWithCategoryModel>
            deviceTypeWithCategories = new ();

        /// <summary>
        /// Created empty and readonly. No Source is assigned in this part of the class.
        /// </summary>
        private readonly CollectionViewSource deviceTypeWithCategoryViewSource = new ();

        /// <summary>
        /// This is a second independent view source. Keeping separate CollectionViewSource
        /// instances gives each list its own view, with its own sort, filter and current item, even
        /// when they share underlying data.
        /// </summary>
        private readonly CollectionViewSource deviceAddressViewSource = new ();

        private readonly ObservableCollection<DeviceAddressModel>
            deviceAddresses = new ();

        private readonly ObservableCollection<RtlsBadgeModel>
            rtlsBadges = new ();

        /// <summary>
        /// This is the view source for the badge lists declared around it. It is readonly like the
        /// other view sources, so the instance never changes.
        /// </summary>
        private readonly CollectionViewSource rtlsBadgeViewSource = new ();

        /// <summary>
        /// Kept apart from rtlsBadges above. The two lists are separate ObservableCollection
        /// instances, so changing one raises no change notification on the other.
        /// </summary>
        private readonly ObservableCollection<RtlsBadgeModel>
            userRtlsBadges = new();

        /// <summary>
        /// Unlike the observable collections, this is a plain List and is not readonly. The whole
        /// list can be replaced, and neither adding to it nor replacing it raises any change
        /// notification.
        /// </summary>
        private List<DeviceAddressModel> deviceAddressesFull = new ();

        /// <summary>
        /// The account text fields below start as string.Empty rather than null. Comparisons and
        /// length checks on them therefore work before anything has been loaded or typed.
        /// </summary>
        private string username = string.Empty;

        private string passwordConfirmation = string.Empty;

        private string password = string.Empty;

        private string userAccountFeedbackContent = string.Empty;

        /// <summary>
        /// Starts as true. The flag is a plain bool, so it raises no notification by itself when it
        /// changes.
        /// </summary>
        private bool authorizedByAdIsEnabled = true;

        private string sipId = string.Empty;

        private string sipPassword = string.Empty;

        private string sipPasswordConfirmation = string.Empty;

        private string sipAccountFeedbackContent = string.Empty;

        /// <summary>
        /// Stored as a string even though the name says numerical. Whatever the user types is held
        /// as entered, and any numeric parsing happens elsewhere.
        /// </summary>
        private string numericalUserId = string.Empty;

        /// <summary>
        /// Backs INotifyDataErrorInfo. Each key maps to a list, so one key can hold several
        /// messages. An entry counts as an error even when its message is empty; the
        /// PasswordPolicyUpdated handler depends on that when it re-adds string.Empty for Password.
        /// </summary>
        private readonly Dictionary<string, List<string>> errors = new ();

        /// <summary>
        /// This is a negated flag that starts as true. A reader must invert it mentally, so check
        /// each use before changing its default.
        /// </summary>
        private bool isNotUpdating = true;

        /// <summary>
        /// Not readonly, so the collection instance itself can be replaced. Any binding that
        /// captured the old instance keeps showing the old collection.
        /// </summary>
        private ObservableCollection<CompetenceTitleModel> competenceTitles = new ();

        /// <summary>
        /// MEF calls this constructor because of ImportingConstructor and supplies the shared event
        /// instances. Order matters here: the fault handler, the site event and the selected unit
        /// are set before RefreshUser loads the last selected user, and Init runs only after the
        /// claim check. The user- and site-based notification handlers and the initial
        /// password-policy fetch read this.userModel or this.Model, so they depend on RefreshUser
        /// having run first.
        /// </summary>
        [ImportingConstructor]
        public UserDetailsViewModel(
            IEventAggregator eventAggregator,
            IRegionManager regionManager,
            LastSiteSelectedEvent lastSiteSelectedEvent,
            CompositeEvents.LastUserSelectedEvent lastUserSelectedEvent,
            Ascom.Unite.Presentation.Common.CompositeEvents.LastUnitSetupEvent lastUnitSetupEvent)
            : base()
        {
            // The fault handler is created first, so it already exists when the refresh and
            // initialization calls below run.
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            this.lastSiteSelectedEvent = lastSiteSelectedEvent;

            // Payload is read once, so this is a snapshot of the event's value at construction. A
            // later change to the event payload does not change selectedUnit.
            this.selectedUnit = lastUnitSetupEvent.Payload;

            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;

            // Loads the user carried by the last-user-selected event. The handlers registered
            // below compare their notifications against this user's Id.
            this.RefreshUser(lastUserSelectedEvent.Payload);

            // Every instance starts with the Personal address kind, whatever kind the loaded
            // user's addresses have.
            this.numberType = DeviceAddressKindModel.Personal;

            // Prism's default Subscribe holds the handler through a weak reference, and by default
            // it invokes the handler on the publisher's thread.
            this.eventAggregator.GetEvent<Ascom.Unite.Presentation.Common.CompositeEvents.SystemSetupNavigationEvent>().Subscribe(this.OnSystemSetupNavigation);

            // The claim is evaluated once. Both password-policy fetches below check this cached
            // value, so a claim change during the session has no effect on this instance.
            this.mayNeedPasswordPolicyAndActiveDirectorySettings =
                ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserUpdate, false);

            this.Init();

            // These three competence-title notifications ignore their payload and reload the whole
            // title list. An add, an update or a delete therefore all lead to the same full
            // refresh.
            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceTitleAdded 41EEF492-D524-4BA7-9E4F-88245C4B95D5",
                (data) =>
                {
                    this.RefreshTitles();
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceTitleUpdated 557C2F52-1A09-4A07-980E-62B158311AAF",
                (data) =>
                {
                    this.RefreshTitles();
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "CompetenceTitleDeleted DA2FDC8B-ABD2-4C49-A1E3-169172A61A2D",
                (data) =>
                {
                    this.RefreshTitles();
                }, false);

            // Updates and deletions of integrations share one handler. That handler cannot tell
            // from its subscription which of the two events fired.
            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9",
                this.OnIntegrationsUpdated,
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE",
                this.OnIntegrationsUpdated,
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF",
                this.OnActiveDirectoryUpdated,
                false);

            // Additions and deletions each get their own handler here. The two topic strings
            // differ only in the added and deleted words.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserModuleAuthorization added A263D602-7C3C-4DA3-8A7E-F60167A62010",
                this.OnUserModuleAuthorizationNotificationAdded,
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserModuleAuthorization deleted A263D602-7C3C-4DA3-8A7E-F60167A62010",
                this.OnUserModuleAuthorizationNotificationDeleted,
                false);

            // Module adds, updates and deletes each have a dedicated handler, unlike the
            // integration events above.
            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E",
                this.OnModuleAdded,
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066",
                this.OnModuleUpdated,
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301",
                this.OnModuleDeleted,
                false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A",
                (data) =>
                {
                    // The payload lists several user Ids. The user is reloaded only when one is
                    // loaded, since userModel is checked for null first, and its Id appears in
                    // that list.
                    var notification = MessagingGroupNotification.Parse(data);
                    if (this.userModel != null && notification.UserIds.Contains(this.userModel.Id))
                    {
                        this.RefreshUserFromFacade();
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A",
                (data) =>
                {
                    // This mirrors the removal handler above. Membership changes in either
                    // direction trigger the same full reload, and only for the loaded user.
                    var notification = MessagingGroupNotification.Parse(data);
                    if (this.userModel != null && notification.UserIds.Contains(this.userModel.Id))
                    {
                        this.RefreshUserFromFacade();
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69",
                (data) =>
                {
                    // There is no early exit from this loop. If the loaded user appears as added
                    // or removed in several settings groups of one notification,
                    // RefreshUserFromFacade runs once for each such group.
                    foreach (var settingsGroupUsers in SettingsGroupsNotification.Parse(data).Users)
                    {
                        if (this.userModel != null
                            && (settingsGroupUsers.AddedUsers.Contains(this.userModel.Id)
                                || settingsGroupUsers.RemovedUsers.Contains(this.userModel.Id)))
                        {
                            this.RefreshUserFromFacade();
                        }
                    }
                }, false);

            // Initial policy load for the user's site, gated by the cached claim. The continuation
            // gets no explicit scheduler, so it runs on the ambient task scheduler, not
            // necessarily the UI thread. If the fetch faults, reading task.Result throws an
            // AggregateException inside the continuation.
            if (this.mayNeedPasswordPolicyAndActiveDirectorySettings)
            {
                UserFacade.Instance.GetPasswordPolicy(this.Model.Site, null).ContinueWith(
                    task =>
                    {
                        this.passwordPolicy = task.Result;
                    });
            }

            PublishSubscribeFacade.Instance.Subscribe(
                "PasswordPolicyUpdated 5D464D59-97FC-4E20-A1FC-98E62DAB16E2",
                (data) =>
                {
                    // The same claim gate applies on every policy change. When the session lacks
                    // UserUpdate, the notification is ignored entirely.
                    if (this.mayNeedPasswordPolicyAndActiveDirectorySettings)
                    {
                        // Here the continuation is scheduled on the synchronization context
                        // captured when the notification handler runs. The error and feedback
                        // changes below therefore run on that context.
                        UserFacade.Instance.GetPasswordPolicy(this.Model.Site, null).ContinueWith(
                            task =>
                            {
                                this.passwordPolicy = task.Result;
                                // This acts only when Password already shows an error. The old
                                // entry is removed and an empty-message error is added back, so
                                // Password stays invalid while the feedback text is rebuilt from
                                // the new policy. A password that passed validation is not
                                // rechecked against the new policy.
                                if (this.HasError(() => this.Password))
                                {
                                    this.RemoveError(() => this.Password);
                                    this.AddError(() => this.Password, string.Empty);
                                    this.SetUserAccountFeedback(PasswordField, this.BuildPasswordPolicyInfo(), FeedbackType.Error);
                                }
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserAddedToOrganization 85747EF8-91D6-461B-BBCC-53AB90EEF0D2",
                (data) =>
                {
                    // Notifications whose OriginatorId equals this session's are skipped. Only
                    // changes made by other sessions refresh the organizations, and only when the
                    // UserNotification names the loaded user.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        // One of our users might belong to a new organization.
                        var notification = UserNotification.Parse(data);
                        if (this.Model.Id == notification.UserId)
                        {
                            this.RefreshOrganizationsAndUpdateView();
                        }
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7",
                notificationData =>
                {
                    // Many setting categories arrive on this one topic. Only
                    // OpenIdIntegrationParameters triggers a reload, and the == comparison is
                    // ordinal and case-sensitive.
                    var settingsNotification = SettingsNotification.Parse(notificationData);
                    if (settingsNotification.CategoryKey == "OpenIdIntegrationParameters")
                    {
                        this.RefreshOpenIdSettings();
                    }
                }, false);

            // The OpenID settings are loaded once now. After that, reloads come only from the
            // matching settings notification registered above.
            this.RefreshOpenIdSettings();

            PublishSubscribeFacade.Instance.Subscribe(
                "UserRemovedFromOrganization 19A02DE3-C25D-4F8D-BDD0-FFC94D3AA7AD",
                (data) =>
                {
                    // The same originator filter applies as for additions. A removal made in this
                    // session is skipped here, and a removal from another session refreshes the
                    // organizations only for the loaded user.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        // One of our users might not belong to an organization anymore.
                        var notification = UserNotification.Parse(data);
                        if (this.Model.Id == notification.UserId)
                        {
                            this.RefreshOrganizationsAndUpdateView();
                        }
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserAddedToAccessRight 67F63D3E-F13E-49F6-BCA3-CEBFC9155B80",
                (data) =>
                {
                    // This runs only for changes from other sessions that concern the loaded user.
                    // It assumes every such notification carries AccessRightsId: the
                    // null-forgiving operator only silences the compiler, and reading Value on an
                    // absent value throws at run time.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        // Somebody added an access right to one of our users.
                        var notification = UserAccessRightsNotification.Parse(data);
                        if (notification.UserId == this.Model.Id)
                        {
                            this.AccessRightAddedBySomeoneElse(notification.AccessRightsId!.Value);
                        }
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "UserRemovedFromAccessRight 61E927E2-5106-47F7-9242-444F58AB336B",
                (data) =>
                {
                    // This mirrors the addition handler above. A removal from another session for
                    // the loaded user is forwarded with its access-right Id, under the same
                    // assumption that AccessRightsId is present.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        // Somebody removed an access right from one of our users.
                        var notification = UserAccessRightsNotification.Parse(data);
                        if (notification.UserId == this.Model.Id)
                        {
                            this.AccessRightRemovedBySomeoneElse(notification.AccessRightsId!.Value);
                        }
                    }
                }, false);

            // Opens the access-rights editor on a detached copy. Each run rebuilds rightsCopy and
            // the dialog from the current state of rights, and nothing is reused from a previous
            // run.
            OpenEditDialogCommand = new DelegateCommand(
                () =>
                {
                    var rightsView = new List<List<AccessRightGroupConnection>>(this.RightsView.Count());
                    foreach (var item in this.RightsView)
                    {
                        rightsView.Add(item.Select(
                        argu =>
                        {
                            return new AccessRightGroupConnection
                            {
                                Enabled = argu.Enabled,
                                Exists = argu.Exists,
                                HasAccessRightTroughCustomGroup = argu.HasAccessRightTroughCustomGroup,
                                ImplicitRightsGroupNames = argu.ImplicitRightsGroupNames,
                                AccessRightGroup = new AccessRightGroupModel
                                {
                                    Id = argu.AccessRightGroup.Id,
                                    ModelOperation =
                                        argu.AccessRightGroup.ModelOperation,
                                    Name = argu.AccessRightGroup.Name,
                                    RoleAssociations = argu.AccessRightGroup
                                        .RoleAssociations.Select(
                                            ra => new
                                                RoleAssociationModel
                                                {
                                                    Id = ra.Id,
                                                    ModelOperation =
                                                        ra.ModelOperation,
                                                    Name = ra.Name,
                                                    Timestamp = ra.Timestamp,
                                                    ServerEndpoint =
                                                        new
                                                            ServerEndpointModel
                                                        {
                                                            Host = ra
                                                                .ServerEndpoint
                                                                .Host,
                                                            Id = ra.ServerEndpoint
                                                                .Id,
                                                            ModelOperation =
                                                                ra.ServerEndpoint
                                                                    .ModelOperation,
                                                            Port = ra
                                                                .ServerEndpoint
                                                                .Port,
                                                            Timestamp = ra
                                                                .ServerEndpoint
                                                                .Timestamp
                                                        },
                                                    OrganizationScopes = ra
                                                        .OrganizationScopes
                                                        .Select(
                                                            os =>
                                                                new
                                                                OrganizationScopeModel
                                                                {
                                                                    All =
                                                                    os.All,
                                                                    Id = os.Id,
                                                                    ModelOperation =
                                                                    os.ModelOperation,
                                                                    Name =
                                                                    os.Name,
                                                                    Organizations =
                                                                    os.Organizations
                                                                    .Select(o => OrganizationConverter.Convert(OrganizationConverter.Convert(o))),
                                                                    Self =
                                                                    os.Self,
                                                                    ServerEndpoint =
                                                                    new
                                                                    ServerEndpointModel
                                                                    {
                                                                        Host =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .Host,
                                                                        Id = os
                                                                            .ServerEndpoint
                                                                            .Id,
                                                                        ModelOperation =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .ModelOperation,
                                                                        Port =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .Port,
                                                                        Timestamp =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .Timestamp
                                                                    },
                                                                    Timestamp =
                                                                    os
                                                                    .Timestamp
                                                                }),
                                                    Roles = ra.Roles.Select(
                                                        r => RoleConverter.Convert(RoleConverter.Convert(r)))
                                                }),
                                    ServerEndpoint = new ServerEndpointModel
                                    {
                                        Host = argu.AccessRightGroup
                                            .ServerEndpoint.Host,
                                        Id = argu.AccessRightGroup
                                            .ServerEndpoint.Id,
                                        ModelOperation = argu
                                            .AccessRightGroup
                                            .ServerEndpoint.ModelOperation,
                                        Port = argu.AccessRightGroup
                                            .ServerEndpoint.Port,
                                        Timestamp = argu.AccessRightGroup
                                            .ServerEndpoint.Timestamp
                                    }
                                }
                            };
                        }).ToList());
                    }

                    // Deep-copies each connection. It creates new AccessRightGroupConnection,
                    // AccessRightGroupModel, RoleAssociationModel, OrganizationScopeModel and
                    // ServerEndpointModel objects field by field. Organizations and roles are not
                    // assigned directly but passed through their converter twice. The nested
                    // Select calls are deferred and have no ToList, so unless the receiving
                    // properties materialize them, each enumeration runs the projection again
                    // against the source objects at that moment. CustomGroupChildren and
                    // CustomGroupChildrenIds go through NullAsEmpty and ToList, so each copy gets
                    // its own new list.
                    this.rightsCopy = this.rights.Select(
                        argu =>
                        {
                            return new AccessRightGroupConnection
                            {
                                Enabled = argu.Enabled,
                                Exists = argu.Exists,
                                HasAccessRightTroughCustomGroup = argu.HasAccessRightTroughCustomGroup,
                                ImplicitRightsGroupNames = argu.ImplicitRightsGroupNames,
                                AccessRightGroup = new AccessRightGroupModel
                                {
                                    Id = argu.AccessRightGroup.Id,
                                    ModelOperation =
                                        argu.AccessRightGroup.ModelOperation,
                                    Name = argu.AccessRightGroup.Name,
                                    Kind = argu.AccessRightGroup.Kind,
                                    ThirdPartyGuiSectionName =
                                        argu.AccessRightGroup
                                        .ThirdPartyGuiSectionName,
                                    ThirdPartySortOrder =
                                        argu.AccessRightGroup
                                        .ThirdPartySortOrder,
                                    CustomGroupChildren =
                                        argu.AccessRightGroup
                                            .CustomGroupChildren
                                            .NullAsEmpty().ToList(),
                                    CustomGroupChildrenIds =
                                        argu.AccessRightGroup
                                            .CustomGroupChildrenIds
                                            .NullAsEmpty().ToList(),
                                    RoleAssociations = argu.AccessRightGroup
                                        .RoleAssociations.Select(
                                            ra => new
                                                RoleAssociationModel
                                                {
                                                    Id = ra.Id,
                                                    ModelOperation =
                                                        ra.ModelOperation,
                                                    Name = ra.Name,
                                                    Timestamp = ra.Timestamp,
                                                    ServerEndpoint =
                                                        new
                                                            ServerEndpointModel
                                                        {
                                                            Host = ra
                                                                .ServerEndpoint
                                                                .Host,
                                                            Id = ra.ServerEndpoint
                                                                .Id,
                                                            ModelOperation =
                                                                ra.ServerEndpoint
                                                                    .ModelOperation,
                                                            Port = ra
                                                                .ServerEndpoint
                                                                .Port,
                                                            Timestamp = ra
                                                                .ServerEndpoint
                                                                .Timestamp
                                                        },
                                                    OrganizationScopes = ra
                                                        .OrganizationScopes
                                                        .Select(
                                                            os =>
                                                                new
                                                                OrganizationScopeModel
                                                                {
                                                                    All =
                                                                    os.All,
                                                                    Id = os.Id,
                                                                    ModelOperation =
                                                                    os.ModelOperation,
                                                                    Name =
                                                                    os.Name,
                                                                    Organizations =
                                                                    os.Organizations
                                                                    .Select(o => OrganizationConverter.Convert(OrganizationConverter.Convert(o))),
                                                                    Self =
                                                                    os.Self,
                                                                    ServerEndpoint =
                                                                    new
                                                                    ServerEndpointModel
                                                                    {
                                                                        Host =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .Host,
                                                                        Id = os
                                                                            .ServerEndpoint
                                                                            .Id,
                                                                        ModelOperation =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .ModelOperation,
                                                                        Port =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .Port,
                                                                        Timestamp =
                                                                            os
                                                                            .ServerEndpoint
                                                                            .Timestamp
                                                                    },
                                                                    Timestamp =
                                                                    os
                                                                    .Timestamp
                                                                }),
                                                    Roles = ra.Roles.Select(
                                                        r => RoleConverter.Convert(RoleConverter.Convert(r)))
                                                }),
                                    ServerEndpoint = new ServerEndpointModel
                                    {
                                        Host = argu.AccessRightGroup
                                            .ServerEndpoint.Host,
                                        Id = argu.AccessRightGroup
                                            .ServerEndpoint.Id,
                                        ModelOperation = argu
                                            .AccessRightGroup
                                            .ServerEndpoint.ModelOperation,
                                        Port = argu.AccessRightGroup
                                            .ServerEndpoint.Port,
                                        Timestamp = argu.AccessRightGroup
                                            .ServerEndpoint.Timestamp
                                    }
                                }
                            };
                        }).
                        ToList();

                    // The dialog's view model gets a reference to this view model and three views
                    // made from the same rightsCopy by RightsSplit with the arguments -1, 0 and 1.
                    // The object initializer assigns all three views before SetupPropertyChanged
                    // runs on the next statement.
                    this.editAccessRightsView = new EditAccessRights
                    {
                        DataContext = new
                            EditAccessRightsViewModel(this)
                        {
                            RightsView =
                            AccessRightGroupConnection.RightsSplit(
                            -1,
                            this.rightsCopy),
                            RightsViewLeft =
                            AccessRightGroupConnection.RightsSplit(
                            0,
                            this.rightsCopy),
                            RightsViewRight =
                            AccessRightGroupConnection.RightsSplit(1,
                            this.rightsCopy)
                        }
                    };

                    ((EditAccessRightsViewModel)this.editAccessRightsView
                        .DataContext).SetupPropertyChanged();

                    // The dialog's OnClosing is passed to ShowDialog together with the localized
                    // AccessRights_Title caption, resize-with-grip mode and sizing to content. The
                    // other arguments are passed as given, including null for three of them and
                    // 800.
                    CommonDialogHelpers.ShowDialog(
                        this.editAccessRightsView,
                        this.resourceManager.GetString("AccessRights_Title"),
                        System.Windows.ResizeMode.CanResizeWithGrip,
                        System.Windows.SizeToContent.WidthAndHeight,
                        null,
                        ((EditAccessRightsViewModel)this.editAccessRightsView.DataContext).OnClosing,
                        null,
                        null,
                        800);

                    // Both fields are cleared as soon as ShowDialog returns. If ShowDialog returns
                    // only after the dialog closes, they hold values for that time only, and any
                    // use of the copy, such as in OnClosing, has to happen before then.
                    this.editAccessRightsView = null;
                    this.rightsCopy = null;
                });
        }

        /// <summary>
        /// Both organization collections are get-only and initialized with the object. Their
        /// instances never change, and only their contents can.
        /// </summary>
        public ObservableCollection<UserOrganizationModel> UserOrganizations { get; } = new ();

        public ObservableCollection<OrganizationModel> Organizations { get; } = new ();
    }
}
