using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.ApplicationSettings;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam;
using Ascom.Unite.Presentation.Users.Views.UserDetailsViews;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Data;
using LocalizationResource = Ascom.Unite.Presentation.Users.Resources.LocalizationResource;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export]
  public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>, INotifyDataErrorInfo,
    INavigationAware, INotifyServiceFaultInfo
  {
    private readonly IEventAggregator eventAggregator;
    private readonly IRegionManager regionManager;
    private const string RegionName = "UserContentRegion";
    private readonly Common.SortableCollectionView<MessagingGroupMemberOrCandidateModel> messagingGroupUsersMemberOrCandidateCollectionView = new();
    private readonly Common.SortableCollectionView<MessagingGroupMemberOrCandidateModel> messagingGroupGroupsMemberOrCandidateCollectionView = new();
    private readonly Common.SortableCollectionView<MessagingGroupMemberOrCandidateModel> messagingGroupAssignmentRolesMemberOrCandidateCollectionView = new();
    private readonly ObservableCollection<MessagingGroupMemberOrCandidateModel> messagingGroupMemberList = new();
    private readonly ObservableCollection<MessagingGroupBroadcastMemberOrCandidateModel> messagingGroupBroadcastMemberOrCandidates = new();
    private readonly ObservableCollection<AccessRightGroupConnection> rights = new();
    private readonly List<UserSearchFilterModel> userSearchFilters = new();
    private readonly List<UserSearchFilterModel> settingsOrAccessUserSearchFilters = new();
    private readonly List<MessagingGroupSearchFilterModel> messagingGroupSearchFilters = new();
    private readonly List<AssignmentRoleSearchFilterModel> assignmentRoleSearchFilters = new();
    private readonly LastSiteSelectedEvent lastSiteSelectedEvent;
    private readonly LastMessagingGroupSelectedEvent lastMessagingGroupSelectedEvent;
    private ActiveDirectoryModel activeDirectory;
    private const string SearchGroupsUri = "SearchMessagingGroups";
    private const string NameField = "Name";
    private const string CallIdField = "CallId";
    private const string DescriptionField = "Description";
    private const string SettingGroupPriorityField = "SettingGroupPriority";
    private const string ServiceDect = "DECT";
    private readonly Dictionary<string, List<string>> errors = new();
    private bool needsResearch;
    private MessagingGroupModel messagingGroupModel;
    private SearchModeEnum searchMode;
    private SearchModeEnum previousSearchMode;
    private SearchModeEnum searchModeBeforeMembersSearchMode;
    private int searchModeTabIndex;
    private bool nonUserUpdate;
    private IEnumerable<string> hiddenColumns;
    private bool pagingUserAddedWarningHasBeenShown;
    private bool isMulticastGroupWithPagingUsers;
    private FeedbackType multicastGroupWithPagingUsersFeedbackType;
    private int pendingCount;
    private int errorCount;
    private ApplicationSettingsView applicationSettingsView;
    private AccessRightsCommon accessRightsView;
    private bool openIdRoleEnabled;
    private ResponseTeamConfigurationViewModel responseTeamConfiguration;

    /// <summary>
    /// Collection of activated <see cref="OrganizationModel"/>
    /// </summary>
    public ObservableCollection<OrganizationModel> ActivatedOrganizations
    {
      get;
      private set;
    } = new ObservableCollection<OrganizationModel>();


    /// <summary>
    /// Collection of selected <see cref="OrganizationModel"/>
    /// </summary>
    public ObservableCollection<OrganizationModel> SelectedOrganizations
    {
      get;
      private set;
    } = new ObservableCollection<OrganizationModel>();

    private IEnumerable<AssignmentAreaLiteContract> assignmentAreas;
    /// <summary>
    /// Each search mode keeps its own cache. Every cache starts out needing a new search with empty
    /// text, and each hides the columns that do not apply to its result type.
    /// </summary>
    private readonly SearchModeCache usersSearchModeCache = new()
    {
      HiddenColumns = new[]
        {
          NameField,
          "SendKind"
        },
      NeedsResearch = true,
      SearchText = string.Empty
    };

    private readonly SearchModeCache groupsSearchModeCache = new()
    {
      HiddenColumns = new[]
        {
          "FirstName",
          "LastName",
          "DeviceType"
        },
      NeedsResearch = true,
      SearchText = string.Empty
    };

    private readonly SearchModeCache assignmentRolesSearchModeCache = new()
    {
      HiddenColumns = new[]
        {
          "FirstName",
          "LastName",
          "DeviceType"
        },
      NeedsResearch = true,
      SearchText = string.Empty
    };

    private readonly SearchModeCache membersSearchModeCache = new()
    {
      HiddenColumns = new[]
        {
          "FirstName",
          "LastName"
        },
      NeedsResearch = true,
      SearchText = string.Empty
    };

    private SettingGroupPriorityDataContract selectedMessageGroupPriority;
    private bool allowedToModifyPriority;
    /// <summary>
    /// This lock object guards access to the priority list.
    /// </summary>
    private readonly object messagingGroupPrioritiesLock = new();
    private Dictionary<int, ModuleKind> moduleKindCash = new();

    /// <summary>
    ///   Initializes a new instance of the <see cref="MessagingGroupViewModel" /> class.
    /// </summary>
    [ImportingConstructor]
    public MessagingGroupViewModel(IEventAggregator eventAggregator, IRegionManager regionManager,
      LastSiteSelectedEvent lastSiteSelectedEvent, LastMessagingGroupSelectedEvent lastMessagingGroupSelectedEvent)
      : this(eventAggregator, regionManager, lastSiteSelectedEvent, lastMessagingGroupSelectedEvent, new[] { 10, 20, 50, 100 }, 1)
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="MessagingGroupViewModel" /> class.
    /// </summary>
    public MessagingGroupViewModel(IEventAggregator eventAggregator, IRegionManager regionManager,
      LastSiteSelectedEvent lastSiteSelectedEvent, LastMessagingGroupSelectedEvent lastMessagingGroupSelectedEvent, IEnumerable<int> batches, int defaultIndex)
      : base(batches, defaultIndex)
    {
      this.regionManager = regionManager;
      needsResearch = true;
      pagingUserAddedWarningHasBeenShown = false;

      this.lastSiteSelectedEvent = lastSiteSelectedEvent;
      this.lastMessagingGroupSelectedEvent = lastMessagingGroupSelectedEvent;

      this.eventAggregator = eventAggregator;

      ChangeSearchModeCommand = new DelegateCommand(ChangeSearchMode);
      MembersSearchModeToggleCommand = new DelegateCommand(MembersSearchModeToggle);
      AddOrRemoveMemberCommand = new DelegateCommand<MessagingGroupMemberOrCandidateModel>(AddOrRemoveMember);
      AddOrRemoveBroadcastCategoryCommand = new DelegateCommand<MessagingGroupBroadcastMemberOrCandidateModel>(AddOrRemoveBroadcastCategory);

      // A null argument from the binding counts as true, so a refresh without a parameter also
      // refreshes the view.
      RefreshCommand = new DelegateCommand<bool?>(refreshView =>
                                                  {
                                                    RefreshModelAndView(refreshView ?? true);
                                                  });

      // The can-execute check reads SelectedOrganization each time it is queried, so the command
      // is disabled while no organization is selected.
      ClearOrganizationCommand = new DelegateCommand(() =>
      {
        SelectedOrganization = null;
      },
        () => SelectedOrganization != null);

      ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

      // Users is the mode restored when leaving the Members mode before any other mode has been
      // recorded.
      searchModeBeforeMembersSearchMode = SearchModeEnum.Users;
      // Member search includes functional phones, while the settings and access search below
      // leaves them out. Both use the endpoint of the last selected site as it was at construction
      // time.
      userSearchFilters.Add(new UserSearchFilterModel
      {
        IncludeFunctionalPhones = true,
        Converter = UserSearchFilterDataContract.ConverterKind.MembersSearch,
        ServerEndpoint = lastSiteSelectedEvent.Payload.ServerEndpoint
      });
      settingsOrAccessUserSearchFilters.Add(new UserSearchFilterModel
      {
        IncludeFunctionalPhones = false,
        Converter = UserSearchFilterDataContract.ConverterKind.MembersSearch,
        ServerEndpoint = lastSiteSelectedEvent.Payload.ServerEndpoint
      });

      // The priorities collection must exist before Init runs, since Init may fill it.
      SettingsGroupPriorities = new ObservableCollection<SettingGroupPriorityDataContract>();
      Init();
    }

    /// <summary>
    ///   Raised when the validation errors have changed for a property or for the entire entity.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    ///   Raised when an assign organization based refresh has occured.
    /// </summary>
    public event EventHandler<IEnumerable<AssignmentAreaLiteContract>> AssignOrganizationsRefreshed;

    /// <summary>
    ///   Gets or sets the search mode / state
    /// </summary>
    /// <value>
    ///   The search mode / state.
    /// </value>
    public SearchModeEnum SearchMode
    {
      get
      {
        return searchMode;
      }
      set
      {
        // The mode is stored before the dependent properties are notified, so bindings that read
        // them see the new mode.
        searchMode = value;
        OnPropertyChanged(() => SearchMode);
        OnPropertyChanged(() => IsMembersSearchMode);
        OnPropertyChanged(() => IsUsersSearchMode);
        OnPropertyChanged(() => IsGroupsSearchMode);
        OnPropertyChanged(() => BatchLabel);
        OnPropertyChanged(() => ShowTabControl);
        OnPropertyChanged(() => ShowSearchResultAndPagingControl);

        // ChangeSearchMode runs on every assignment, even when the value does not change.
        ChangeSearchMode();
      }
    }

    /// <summary>
    ///   Gets the batch label.
    /// </summary>
    /// <value>
    ///   The batch label.
    /// </value>
    public string BatchLabel
    {
      get
      {
        // AssignmentRoles and Users have their own labels; every other mode, including Members,
        // uses the groups-per-page label.
        return SearchMode == SearchModeEnum.AssignmentRoles ?
          LocalizationResource.Users_SearchAssignmentRoles_AssignmentRolesPerPage :
          SearchMode == SearchModeEnum.Users ?
          LocalizationResource.Users_SearchUsers_UsersPerPage :
          LocalizationResource.Users_SearchMessagingGroups_GroupsPerPage;
      }
    }

    /// <summary>
    ///   Gets or sets the index of the search mode tab.
    /// </summary>
    /// <value>
    ///   The index of the search mode tab.
    /// </value>
    public int SearchModeTabIndex
    {
      get
      {
        return searchModeTabIndex;
      }
      set
      {
        // Setting the same index again does nothing, so the search mode is not changed and no
        // notifications are raised twice.
        if (value != searchModeTabIndex)
        {
          // Tab indexes map to modes as 0 Members, 1 Users, 2 Groups, 3 AssignmentRoles. Any other
          // index keeps the current mode but is still stored.
          if (value == 0)
          {
            SearchMode = SearchModeEnum.Members;
          }
          else if (value == 1)
          {
            SearchMode = SearchModeEnum.Users;
          }
          else if (value == 2)
          {
            SearchMode = SearchModeEnum.Groups;
          }
          else if (value == 3)
          {
            SearchMode = SearchModeEnum.AssignmentRoles;
          }

          searchModeTabIndex = value;

          // ChangeSearchMode runs here as well as inside the SearchMode setter, so a tab change
          // that alters the mode runs it twice.
          ChangeSearchMode();

          OnPropertyChanged(() => SearchModeTabIndex);
        }
      }
    }

    /// <summary>
    ///   Gets a value indicating whether [allowed to modify group fields].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [allowed to modify group fields]; otherwise, <c>false</c>.
    /// </value>
    public bool AllowedToModifyGroupFields
    {
      get
      {
        // Editing needs module access, the update claim and a completed search, and is never
        // allowed for internal or external team chat groups. This property is re-notified whenever
        // NeedsResearch changes.
        return ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId) &&
          ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.MessagingGroupUpdate) &&
          !NeedsResearch &&
           MessagingGroupModel.SendKind != MessagingGroupSendKindModel.InternalTeamChat &&
           MessagingGroupModel.SendKind != MessagingGroupSendKindModel.ExternalTeamChat;
      }
    }

    /// <summary>
    ///   Gets a visabilit indicating if the Add Users tab should be visible.
    /// </summary>
    /// <value>
    /// Visable is all of these conditions are met, otherwise Collapsed.
    /// * not in "DefaultSettingsGroup"
    /// * User has access to the module
    /// * No conflicting access group rights
    /// </value>
    public Visibility AddUsersTabVisibility
    {
      get
      {
        var visibility = Visibility.Collapsed;

        // All three conditions must hold; a group named exactly "[Default settings]" never shows
        // this tab.
        if (!IsDefaultSettingsGroup &&
             ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId) && !ConflictingAccessRights)
        {
          visibility = Visibility.Visible;
        }

        return visibility;
      }
    }

    /// <summary>
    ///   Gets a visabilit indicating if the Add Groups tab should be visible.
    /// </summary>
    /// <value>
    /// Visable is all of these conditions are met, otherwise Collapsed.
    /// * User has access to the module
    /// * Model is sequential (inbetween call-steps are necessary to make calls to groups)
    /// </value>
    public Visibility AddGroupsTabVisibility
    {
      get
      {
        return ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId) && MessagingGroupModel.IsSequential ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    /// <summary>
    ///   Gets a visabilit indicating if the Add AssignmentRoles tab should be visible.
    /// </summary>
    /// <value>
    /// Visable is all of these conditions are met, otherwise Collapsed.
    /// * Model is sequential (inbetween call-steps are necessary to make calls to groups)
    /// * The module type (e.g. "Users", "Alarms" etc) supports goups
    /// </value>
    public Visibility AddAssignmentRolesTabVisibility
    {
      get
      {
        // Both conditions must hold: the group is sequential and its module is an assignment
        // module according to ModuleKindCheck.
        if (MessagingGroupModel.IsSequential && ModuleKindCheck(MessagingGroupModel.ModuleId, ModuleKind.UnitePlatformServer))
        {
          return Visibility.Visible;
        }

        return Visibility.Collapsed;
      }
    }

    /// <summary>
    ///   Gets a visability indicating if the chat team settings should be visible.
    /// </summary>
    /// <value>
    /// Visible if the group is a facility chat, or if both of these conditions are met, otherwise Collapsed.
    /// * Model is sequential (inbetween call-steps are necessary to make calls to groups)
    /// * The module type (e.g. "Users", "Alarms" etc) supports goups
    /// </value>
    public Visibility ChatTeamSettingsVisibility
    {
      get
      {
        // Facility chat groups always show the chat team settings. Other groups need to be
        // sequential and to belong to an assignment module.
        if (MessagingGroupModel.SendKind != MessagingGroupSendKindModel.FacilityChat)
        {
          if (!MessagingGroupModel.IsSequential || !ModuleKindCheck(MessagingGroupModel.ModuleId, ModuleKind.UnitePlatformServer))
            return Visibility.Collapsed;
        }

        return Visibility.Visible;
      }
    }

    /// <summary>
    ///   Indicates whether managed group is Default Settings.
    /// </summary>
    public bool IsDefaultSettingsGroup
    {
      get
      {
        // The Default Settings group is identified only by this exact name, so renaming it changes
        // which tabs are shown.
        return MessagingGroupName == "[Default settings]";
      }
    }

    /// <summary>
    ///   Gets a visabilit indicating if the Add Members tab should be visible.
    /// </summary>
    /// <value>
    /// Visible is all of these conditions are met, otherwise Collapsed.
    /// * Not in "DefaultSettingsGroup"
    /// </value>
    public Visibility MembersTabVisibility
    {
      get
      {
        return IsDefaultSettingsGroup ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    /// <summary>
    ///   Gets a visabilit indicating if the Settings tab should be visible.
    /// </summary>
    /// <value>
    /// Visable is all of these conditions are met, otherwise Collapsed.
    /// * If SendKindModel == ModuleSettings
    /// </value>
    public Visibility AddUserSettingsTabVisibility
    {
      get
      {
        if (MessagingGroupModel.IsSettings)
        {
          // The settings view is created and added to its region once per view model and reused
          // afterwards; later reads only re-initialize it for the current group.
          if (applicationSettingsView == null)
          {
            applicationSettingsView = new ApplicationSettingsView();
            regionManager.AddToRegion("UserSettingsSetupRegion", applicationSettingsView);
          }

          var isDefaultSettings = MessagingGroupModel.Name == "[Default settings]";

          // The returned task is discarded, so settings load in the background while this getter
          // returns; the call runs on every read of this property, not only the first.
          applicationSettingsView.ViewModel.InitializeGroupSettings(true, MessagingGroupModel.Id, isDefaultSettings);
        }
        else
        {
          // Switching to a group that is not a settings group clears any settings left from an
          // earlier group; nothing happens if the view was never created.
          applicationSettingsView?.ViewModel.Clear();
        }

        return MessagingGroupModel.IsSettings ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    /// <summary>
    ///   Gets a visability indicating if the CustomAccessConfig tab should be visible.
    /// </summary>
    public Visibility CustomAccessConfigTabVisibility
    {
      get
      {
        // The access rights view is created and added to its region on the first read that finds
        // an Access group, and is kept for later reads.
        if (MessagingGroupModel.SendKind == MessagingGroupSendKindModel.CustomAccess && accessRightsView == null)
        {
          accessRightsView = new AccessRightsCommon();
          regionManager.AddToRegion("CustomAccessConfigRegion", accessRightsView);
        }

        return MessagingGroupModel.SendKind == MessagingGroupSendKindModel.CustomAccess ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    /// <summary>
    ///   Gets and sets whether group access rights are conflicting.
    /// </summary>
    public bool ConflictingAccessRights { get; set; }

    /// <summary>
    ///   Gets a value indiciating whether the call ID of the current messaging group is optional.
    /// </summary>
    public bool GroupCallIdIsOptional
    {
      get
      {
        // Settings, Access and Response Team groups always have an optional call ID. Multicast and
        // OpenSound groups have one only when their module is an assignment module.
        return MessagingGroupModel.IsSettings || MessagingGroupModel.IsAccess || MessagingGroupModel.IsResponseTeam ||
            (MessagingGroupModel.SendKind.OneOf(MessagingGroupSendKindModel.Multicast, MessagingGroupSendKindModel.OpenSound) &&
             ModuleKindCheck(MessagingGroupModel.ModuleId, ModuleKind.UnitePlatformServer));
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the current search mode is Members.
    /// </summary>
    public bool IsMembersSearchMode
    {
      get
      {
        return searchMode == SearchModeEnum.Members;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the current search mode is Users.
    /// </summary>
    public bool IsUsersSearchMode
    {
      get
      {
        return searchMode == SearchModeEnum.Users;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the current search mode is Groups.
    /// </summary>
    public bool IsGroupsSearchMode
    {
      get
      {
        return searchMode == SearchModeEnum.Groups;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the current messaging group should have the Create Message view with tab control.
    /// </summary>
    public bool ShowTabControl
    {
      get
      {
        // The null-conditional on AssignmentTeam does not guard the earlier SendKind and
        // IsBroadcast reads, so MessagingGroupModel must already be set.
        return MessagingGroupModel.SendKind != MessagingGroupSendKindModel.FacilityChat &&
          !MessagingGroupModel.IsBroadcast &&
          MessagingGroupModel?.AssignmentTeam == null;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the current messaging group should have the Create Message view with search result and paging controls.
    /// </summary>
    public bool ShowSearchResultAndPagingControl
    {
      get
      {
        // This is true only for the Users, Groups and AssignmentRoles modes, and never for the
        // Members mode.
        return (MessagingGroupModel.SendKind != MessagingGroupSendKindModel.FacilityChat) &&
          (searchMode == SearchModeEnum.Users || searchMode == SearchModeEnum.Groups || searchMode == SearchModeEnum.AssignmentRoles) &&
          MessagingGroupModel?.AssignmentTeam == null;
      }
    }

    /// <summary>
    /// This message is shown when the MessagingGroup is a Multicast Group and it has PagingUsers.
    /// </summary>
    public bool IsMulticastGroupWithPagingUsers
    {
      get
      {
        return isMulticastGroupWithPagingUsers;
      }
      set
      {
        isMulticastGroupWithPagingUsers = value;
        OnPropertyChanged(() => IsMulticastGroupWithPagingUsers);
      }
    }

    /// <summary>
    /// This message is shown when the MessagingGroup is a Multicast Group and it has PagingUsers.
    /// </summary>
    public FeedbackType MulticastGroupWithPagingUsersFeedbackType
    {
      get
      {
        return multicastGroupWithPagingUsersFeedbackType;
      }

      set
      {
        multicastGroupWithPagingUsersFeedbackType = value;
        OnPropertyChanged(() => MulticastGroupWithPagingUsersFeedbackType);
      }
    }

    /// <summary>
    ///   Gets a value indicating whether this instance has errors.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
    /// </value>
    public bool HasErrors
    {
      get
      {
        // A property counts as having errors while it has any entry in the dictionary, so removal
        // has to delete the key and not just empty its list.
        return errors.Keys.Count > 0;
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether this instance needs research.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance needs research; otherwise, <c>false</c>.
    /// </value>
    public bool NeedsResearch
    {
      get
      {
        return needsResearch;
      }
      set
      {
        needsResearch = value;
        OnPropertyChanged(() => NeedsResearch);
        OnPropertyChanged(() => AllowedToModifyGroupFields);
      }
    }

    /// <summary>
    ///   Gets or sets the managed <see cref="MessagingGroupModel"/>.
    /// </summary>
    /// <value>
    ///   The managed <see cref="MessagingGroupModel"/>.
    /// </value>
    public MessagingGroupModel MessagingGroupModel
    {
      get
      {
        return messagingGroupModel;
      }
      private set
      {
        messagingGroupModel = value;
        OnPropertyChanged(() => MessagingGroupModel);
      }
    }

    /// <summary>
    ///   Gets or sets the <see cref="MessagingGroupModel.Name"/>.
    /// </summary>
    /// <returns>
    ///   The <see cref="MessagingGroupModel.Name"/>.
    /// </returns>
    public string MessagingGroupName
    {
      get
      {
        return MessagingGroupModel.Name;
      }
      set
      {
        // Clearing the error on each edit means a stale name error stays hidden until validation
        // runs again.
        RemoveError(() => MessagingGroupName);
        MessagingGroupModel.Name = value;
        OnPropertyChanged(() => MessagingGroupName);
      }
    }

    /// <summary>
    ///   Gets or sets the <see cref="MessagingGroupModel.CallId" />.
    /// </summary>
    /// <returns>
    ///   The <see cref="MessagingGroupModel.CallId" />.
    /// </returns>
    public string MessagingGroupCallId
    {
      get
      {
        return MessagingGroupModel.CallId;
      }
      set
      {
        RemoveError(() => MessagingGroupCallId);

        // Special handling for MessagingGroups whose call ID is optional
        // Only display a warning if:
        // The current MessagingGroupModel.CallId is not empty
        // The value is changed to empty
        if (GroupCallIdIsOptional)
        {
          // The warning appears only when a non-empty call ID is changed to null, empty or
          // whitespace. The value is still assigned afterwards, so the warning informs but does
          // not block the change.
          if (MessagingGroupModel.CallId != value && !string.IsNullOrEmpty(MessagingGroupModel.CallId))
          {
            if (value == null || value.Trim().Length == 0)
            {
              // The dialog result is discarded, so the setter does not wait for the user to close
              // it.
              CommonDialogHelpers.ShowInformationDialog(
              () => LocalizationResource.Users_MessagingGroups_WarningTitle,
              () => LocalizationResource.Users_MessagingGroups_ChangingToEmptyCallIdWarningText,
              ModalDialogIconType.Warning);
            }
          }
        }

        MessagingGroupModel.CallId = value;
        OnPropertyChanged(() => MessagingGroupCallId);
      }
    }

    /// <summary>
    ///   Gets or sets the <see cref="MessagingGroupModel.Description" />.
    /// </summary>
    /// <returns>
    ///   The <see cref="MessagingGroupModel.Description" />.
    /// </returns>
    public string MessagingGroupDescription
    {
      get
      {
        return MessagingGroupModel.Description;
      }
      set
      {
        RemoveError(() => MessagingGroupDescription);

        MessagingGroupModel.Description = value;

        OnPropertyChanged(() => MessagingGroupDescription);
        // The old error is removed before the value is set, and the description is then validated
        // again at once. Name and call ID only have their errors cleared here.
        Validate(() => MessagingGroupDescription);
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether [enable internal team chat].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [enable internal team chat]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableInternalTeamChat
    {
      get { return MessagingGroupModel.EnableInternalTeamChat; }
      set
      {
        MessagingGroupModel.EnableInternalTeamChat = value;
        OnPropertyChanged(() => EnableInternalTeamChat);
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether [enable external team chat].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [enable external team chat]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableExternalTeamChat
    {
      get { return MessagingGroupModel.EnableExternalTeamChat; }
      set
      {
        MessagingGroupModel.EnableExternalTeamChat = value;
        OnPropertyChanged(() => EnableExternalTeamChat);
      }
    }

    /// <summary>
    ///   Gets or sets the list of settings groups priorities.
    /// </summary>
    public ObservableCollection<SettingGroupPriorityDataContract> SettingsGroupPriorities { get; private set; }

    /// <summary>
    ///   Gets or sets the <see cref="SelectedSettingsGroupPriority"/>.
    /// </summary>
    /// <returns>
    ///   Representing the selected <see cref="SelectedSettingsGroupPriority"/>.
    /// </returns>
    public SettingGroupPriorityDataContract SelectedSettingsGroupPriority
    {
      get
      {
        return selectedMessageGroupPriority;
      }
      set
      {
        // Any selection, including null, locks the priority again until something sets
        // AllowedToModifyPriority back to true.
        AllowedToModifyPriority = false;
        selectedMessageGroupPriority = value;
        // The model is written only for a non-null selection whose priority differs from the
        // model's, so a null selection leaves the model's priority as it was.
        if (selectedMessageGroupPriority != null &&
            selectedMessageGroupPriority?.SettingGroupPriority != MessagingGroupModel?.SettingGroupPriority)
        {
          MessagingGroupModel.SettingGroupPriority = selectedMessageGroupPriority.SettingGroupPriority;
        }

        OnPropertyChanged(() => SelectedSettingsGroupPriority);
      }
    }

    /// <summary>
    ///   Gets or sets the <see cref="ResponseTeamConfiguration"/>.
    /// </summary>
    /// <returns>
    ///   The <see cref="ResponseTeamConfiguration"/>.
    /// </returns>
    public ResponseTeamConfigurationViewModel ResponseTeamConfiguration
    {
      get
      {
        return responseTeamConfiguration;
      }
      set
      {
        responseTeamConfiguration = value;
        OnPropertyChanged(() => ResponseTeamConfiguration);
      }
    }

    /// <summary>
    ///   Gets or sets whether the priority is locked or not
    /// </summary>
    public bool AllowedToModifyPriority
    {
      get
      {
        return allowedToModifyPriority;
      }

      set
      {
        allowedToModifyPriority = value;
        OnPropertyChanged(() => AllowedToModifyPriority);
      }
    }

    /// <summary>
    ///   Gets a <see cref="AccessRightGroupConnection">'s collection</see> for left view.
    /// </summary>
    public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsViewLeft
    {
      get
      {
        return AccessRightGroupConnection.RightsSplit(AccessRightGroupConnection.ViewTwoColumn.ViewLeft, rights);
      }
    }

    /// <summary>
    ///   Gets a <see cref="AccessRightGroupConnection">'s collection</see> for right view.
    /// </summary>
    public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsViewRight
    {
      get
      {
        return AccessRightGroupConnection.RightsSplit(AccessRightGroupConnection.ViewTwoColumn.ViewRight, rights);
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the call ID cannot be changed because the MessagingGroup has parent groups.
    /// </summary>
    public bool CannotChangeCallId
    {
      get
      {
        // Any parent group locks the call ID; an empty parent list allows it to be changed.
        return MessagingGroupModel.MessagingGroupParents.Count != 0;
      }
    }

    /// <summary>
    ///   Gets the tooltip shown when the call ID cannot be changed.
    /// </summary>
    public string CannotChangeCallIdToolTip
    {
      get
      {
        return CannotChangeCallId ? LocalizationResource.Users_MessagingGroupsInformation_CannotChangeCallId_Tooltip : null;
      }
    }

    /// <summary>
    /// Gets the fields to hide in members and candidates list.
    /// </summary>
    public IEnumerable<string> HiddenColumns
    {
      get
      {
        return hiddenColumns;
      }

      private set
      {
        // Value equality is used here, which for arrays means reference equality, so a new array
        // with the same contents still raises a notification. A null value throws.
        if (value.Equals(hiddenColumns))
          return;

        hiddenColumns = value;
        OnPropertyChanged(() => HiddenColumns);
      }
    }

    /// <summary>
    /// Gets the multicast feedback type.
    /// </summary>
    public FeedbackType MulticastStatusFeedbackType
    {
      get
      {
        // Errors take precedence over pending work. For example, 1 error with 3 pending gives
        // ServiceIssue, 0 errors with 3 pending gives InProgress, and 0 of both gives Idle.
        if (errorCount > 0)
        {
          return FeedbackType.ServiceIssue;
        }

        return pendingCount > 0 ? FeedbackType.InProgress : FeedbackType.Idle;
      }
    }
  }
}
