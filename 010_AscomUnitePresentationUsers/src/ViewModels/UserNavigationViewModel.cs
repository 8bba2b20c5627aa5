/*
 * Drives the users area navigation pane. It keeps draft models for a new user, messaging group and
 * competence title. Its commands validate and trim these drafts, save groups and titles through
 * UserFacade, publish Prism events and navigate the "UserContentRegion". Edits to the filter id
 * collections trigger CollectionChanged handlers, which rebuild a user or messaging group search
 * filter and publish it with the current site's server endpoint. The first Navigate call
 * subscribes to server pub/sub topics and starts asynchronous loads of the module, device type and
 * messaging group module lists. These lists are refilled through Dispatcher callbacks.
 */
namespace Ascom.Unite.Presentation.Users.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Windows;

    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.Users.CompositeEvents;
    using Ascom.Unite.Presentation.Users.Events;
    using Ascom.Unite.Presentation.Users.Resources;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Authorization;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Ascom.Unite.UtilityLibrary.Functional;
    using Ascom.Unite.UtilityLibrary.Mvvm;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Regions;

    using ModuleKind = Facades.Models.ModuleKind;

    /// <summary>
    /// MEF shares one instance of this view model among importers, so its drafts, filters and
    /// loaded lists persist across navigations.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UserNavigationViewModel : NavigationViewModel, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Every Navigate call in this class targets this region.
        /// </summary>
        private const string ContentRegionName = "UserContentRegion";

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Draft user behind the add user form; ResetUserModel replaces it after each add.
        /// </summary>
        private UserModel userModel;
        /// <summary>
        /// Draft group. It also holds the chosen organization, which SelectedOrganization reads and
        /// writes.
        /// </summary>
        private MessagingGroupModel messagingGroupModel;
        /// <summary>
        /// Draft title. The constructor never assigns it, so it stays null until ResetTitleModel
        /// runs.
        /// </summary>
        private CompetenceTitleModel competenceTitleModel;
        /// <summary>
        /// Last non-null site passed to OnSiteSelected. Its ServerEndpoint goes into published
        /// filters, and it is passed to the SystemSetupFacade loads.
        /// </summary>
        private SiteModel site;
        private bool isBusy;
        /// <summary>
        /// Module ids for user search. Every change republishes the user filter unless
        /// ClearingFilters is set.
        /// </summary>
        private readonly ObservableCollection<int> moduleFilterIds = new ObservableCollection<int>();
        /// <summary>
        /// Module ids for group search. Every change republishes the group filter at once, with no
        /// ClearingFilters check.
        /// </summary>
        private readonly ObservableCollection<int> groupModuleFilterIds = new ObservableCollection<int>();
        /// <summary>
        /// Send kinds chosen for group search. When empty, the group filter searches all entries of
        /// SendKinds.
        /// </summary>
        private readonly ObservableCollection<MessagingGroupSendKindModel> selectedSendKinds = new ObservableCollection<MessagingGroupSendKindModel>();
        private readonly ObservableCollection<int> deviceTypeWithCategoryFilterIds = new ObservableCollection<int>();
        private readonly ObservableCollection<int> competenceTitleFilterIds = new ObservableCollection<int>();
        /// <summary>
        /// Set by the first Navigate after it subscribes to topics and starts the initial loads, so
        /// later navigations skip both.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Makes the first visit to menu index 0 publish the user filter; later visits do not.
        /// </summary>
        private bool userFilterPublished;
        /// <summary>
        /// Organizations set by FilterOrganizations. When the filter is built, a custom
        /// organization is replaced by its member organizations.
        /// </summary>
        private List<OrganizationModel> filterOrganizations = new List<OrganizationModel>();

        /// <summary>
        /// Options for both the new group send kind picker and the group search filter. The label
        /// is either fixed text or the enum name.
        /// </summary>
        public ObservableCollection<GenericListItem<MessagingGroupSendKindModel>> SendKinds { get; private set; } = new ObservableCollection<GenericListItem<MessagingGroupSendKindModel>>();

        [ImportingConstructor]
        public UserNavigationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(eventAggregator, regionManager)
        {
            // These handlers are attached before anything fills the collections, so every later
            // Add or Clear goes through HandleCollectionChanges.
            moduleFilterIds.CollectionChanged += this.ModuleFilterIdsCollectionChanged;
            deviceTypeWithCategoryFilterIds.CollectionChanged += this.DeviceTypeWithCategoryFilterIdsCollectionChanged;
            competenceTitleFilterIds.CollectionChanged += this.CompetenceTitleFilterIdsCollectionChanged;

            this.eventAggregator = eventAggregator;

            // Later site selections only replace the stored site; lists already loaded are not
            // reloaded by this subscription.
            this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.OnSiteSelected);

            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // Drafts are assigned through their setters so bound views receive PropertyChanged.
            this.Model = new UserModel();

            this.MessagingGroupModel = new MessagingGroupModel();

            this.GroupModules = new ObservableCollection<ModuleModel>();

            this.groupModuleFilterIds.CollectionChanged += this.GroupFilterCollectionsChanged;

            this.AccessibleModules = new ObservableCollection<ModuleModel>();

            this.UserDeviceTypeWithCategories = new ObservableCollection<GenericListItem<int>>();

            this.UserModules = new ObservableCollection<GenericListItem<int>>();

            this.selectedSendKinds.CollectionChanged += this.GroupFilterCollectionsChanged;
            // Adding order is display order. PublishGroupFilterSearchChanged uses this whole list
            // of nine entries when no send kind is selected.
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>("Team", MessagingGroupSendKindModel.Sequential));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>("Assignment team", MessagingGroupSendKindModel.AssignmentTeam));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>(MessagingGroupSendKindModel.Broadcast.ToString(), MessagingGroupSendKindModel.Broadcast));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>(MessagingGroupSendKindModel.Multicast.ToString(), MessagingGroupSendKindModel.Multicast));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>(MessagingGroupSendKindModel.Settings.ToString(), MessagingGroupSendKindModel.Settings));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>("Access", MessagingGroupSendKindModel.CustomAccess));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>("Predefined Access", MessagingGroupSendKindModel.PredefinedAccess));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>("Predefined License", MessagingGroupSendKindModel.License));
            this.SendKinds.Add(new GenericListItem<MessagingGroupSendKindModel>("Response Team", MessagingGroupSendKindModel.ResponseTeam));

            // Needs non-blank first and last names. It stores them trimmed, navigates to
            // UserDetails, publishes the draft as the selected user and starts a new draft. For
            // example, " Ann " and "Lee" become "Ann" and "Lee". No save happens in this command.
            this.AddUserCommand = new DelegateCommand(
                () =>
                    {
                        // Execute repeats the CanExecute test because a command can be executed
                        // without querying it. Both names must be non-null here, since Trim is
                        // called on them.
                        if (this.Model.FirstName.Trim() == string.Empty
                            || this.Model.LastName.Trim() == string.Empty)
                        {
                            return;
                        }

                        this.Model.FirstName = this.Model.FirstName.Trim();
                        this.Model.LastName = this.Model.LastName.Trim();
                        this.Navigate(ContentRegionName, new Uri("UserDetails", UriKind.Relative));

                        // Publishing before ResetUserModel lets subscribers receive the filled
                        // draft rather than the new empty one.
                        this.eventAggregator.GetEvent<UserSelectedEvent>().Publish(this.Model);

                        // The new draft is assigned through the Model setter, and CanExecute is
                        // re-raised, so the form and button refresh.
                        this.ResetUserModel();
                    },
                () => this.Model.FirstName.Trim().Length > 0 && this.Model.LastName.Trim().Length > 0);

            // Validates and normalizes the group draft, then saves it. On success it copies the
            // server's result into the draft, publishes it, opens its configuration view and
            // resets the draft.
            this.AddMessagingGroupCommand = new DelegateCommand(
                () =>
                {
                    // Validation errors reported by the model block the save even when Execute is
                    // called directly.
                    if (this.MessagingGroupModel.Errors.Count > 0)
                    {
                        return;
                    }

                    // A response team group is bound to the first Unite Platform Server module in
                    // GroupModules, whatever module was picked. Without such a module an error
                    // dialog appears and nothing is saved. An organization is also required.
                    if (this.MessagingGroupModel.SendKind == MessagingGroupSendKindModel.ResponseTeam)
                    {
                        var module = this.GroupModules.FirstOrDefault(item => item.Kind == ModuleKind.UnitePlatformServer)?.Id;
                        if (!module.HasValue)
                        {
                            CommonDialogHelpers.ShowInformationDialog(
                                () => LocalizationResource.Error_Title,
                                () => LocalizationResource.Users_MessagingGroups_ValidationErrorUpsNotMessagingGroup, ModalDialogIconType.Error);

                            return;
                        }

                        this.MessagingGroupModel.ModuleId = module.Value;

                        if (this.MessagingGroupModel.Organization == null)
                        {
                            return;
                        }
                    }

                    // Only response team and Team (Sequential) groups keep an organization. Every
                    // other kind has it cleared before saving.
                    if (!this.MessagingGroupModel.SendKind.OneOf(MessagingGroupSendKindModel.ResponseTeam, MessagingGroupSendKindModel.Sequential))
                    {
                        this.MessagingGroupModel.Organization = null;
                    }

                    // True when the group's module is a Unite Platform Server module. Such groups
                    // may be saved without a call id, which matches GroupCallIdIsOptional for Team
                    // groups.
                    var responseTeam = this.GroupModules.FirstOrDefault(item => item.Id == this.MessagingGroupModel.ModuleId)?.Kind == ModuleKind.UnitePlatformServer;

                    this.MessagingGroupModel.Name = this.MessagingGroupModel.Name.Trim();
                    // Settings and access groups carry no call id, so it is forced to empty; other
                    // kinds have it trimmed. A null multicast number becomes empty so later checks
                    // can compare strings.
                    this.MessagingGroupModel.CallId = this.MessagingGroupModel.IsSettings || this.MessagingGroupModel.IsAccess ? string.Empty : this.MessagingGroupModel.CallId.Trim();
                    this.messagingGroupModel.Description = this.messagingGroupModel.Description.Trim();
                    this.MessagingGroupModel.MulticastMessagingGroupNumber = this.MessagingGroupModel.MulticastMessagingGroupNumber == null
                                                                                 ? string.Empty
                                                                                 : this.MessagingGroupModel.MulticastMessagingGroupNumber.Trim();
                    // The site comes from the LastSiteSelectedEvent payload at click time, not
                    // from the site field.
                    this.MessagingGroupModel.Site = lastSiteSelectedEvent.Payload;
                    // Settings and access groups need only a name. Other kinds also need a call id
                    // unless their module is a platform server. For example, a Team group named
                    // "Ward A" on such a module with a blank call id passes.
                    if (this.MessagingGroupModel.IsSettings || this.MessagingGroupModel.IsAccess)
                    {
                        if (this.MessagingGroupModel.Name == string.Empty)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (this.MessagingGroupModel.Name == string.Empty
                            || (this.MessagingGroupModel.CallId == string.Empty && responseTeam == false))
                        {
                            return;
                        }
                    }

                    // A multicast group cannot be saved without a multicast number.
                    if (this.MessagingGroupModel.IsMulticast
                        && string.IsNullOrEmpty(this.MessagingGroupModel.MulticastMessagingGroupNumber))
                    {
                        return;
                    }

                    // IsBusy is set only after every early return, so a rejected click never
                    // leaves the view busy.
                    this.IsBusy = true;
                    // Settings and access groups are sent with module id 0 regardless of the
                    // picker.
                    this.MessagingGroupModel.ModuleId = this.MessagingGroupModel.IsSettings || this.MessagingGroupModel.IsAccess ? 0 : this.MessagingGroupModel.ModuleId;

                    // AddMessagingGroupError maps known service faults to warnings. The
                    // continuation runs on the synchronization context captured here, so busy
                    // state, events and navigation happen there. IsBusy is cleared whether or not
                    // the task faulted.
                    UserFacade.Instance.AddMessagingGroup(this.MessagingGroupModel, this.AddMessagingGroupError)
                        .ContinueWith(
                            task =>
                            {
                                this.IsBusy = false;
                                if (!task.IsFaulted)
                                {
                                    // Server-assigned values are copied into the same draft
                                    // instance. Both events therefore carry that saved instance,
                                    // and ResetMessagingGroupModel then swaps in a new draft
                                    // rather than mutating it.
                                    MessagingGroupConverter.Project(task.Result, this.MessagingGroupModel);

                                    this.eventAggregator.GetEvent<AddedMessagingGroupEvent>().Publish(this.MessagingGroupModel);
                                    this.eventAggregator.GetEvent<MessagingGroupSelectedEvent>().Publish(this.MessagingGroupModel);

                                    this.Navigate(ContentRegionName, new Uri("MessagingGroupConfiguration", UriKind.Relative));

                                    this.ResetMessagingGroupModel();
                                }
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                },
                () => this.EnableDisableAdd());

            // Needs a non-blank name and abbreviation. It stamps the site from the last site
            // payload, saves through UserFacade, then publishes AddedTitleEvent and replaces the
            // draft on success. CanExecute checks for a null draft first, because the draft is
            // null until ResetTitleModel runs.
            this.AddTitleCommand = new DelegateCommand(
                () =>
                {
                    if (string.IsNullOrWhiteSpace(this.CompetenceTitleModel.Name)
                        || string.IsNullOrWhiteSpace(this.CompetenceTitleModel.Abbreviation))
                    {
                        return;
                    }

                    this.CompetenceTitleModel.Site = lastSiteSelectedEvent.Payload;

                    UserFacade.Instance.AddCompetenceTitle(this.CompetenceTitleModel)
                        .ContinueWith(
                            task =>
                            {
                                this.IsBusy = false;
                                if (!task.IsFaulted)
                                {
                                    CompetenceTitleConverter.Project(task.Result, this.CompetenceTitleModel);

                                    this.eventAggregator.GetEvent<AddedTitleEvent>().Publish(this.CompetenceTitleModel);

                                    this.ResetTitleModel();
                                }
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                },
                () => this.CompetenceTitleModel != null
                      && !string.IsNullOrEmpty(this.CompetenceTitleModel.Name)
                      && !string.IsNullOrEmpty(this.CompetenceTitleModel.Abbreviation)
                      && !this.CompetenceTitleModel.Errors.Any());

            // Clearing goes through SelectedOrganization so its setter re-raises CanExecute on
            // both this command and the add group command.
            this.ClearOrganizationCommand = new DelegateCommand(() => { this.SelectedOrganization = null; }, () => this.SelectedOrganization != null);

            // Seeds the site from the last selection so the first Navigate loads data for it. A
            // null payload leaves the site unset.
            this.OnSiteSelected(lastSiteSelectedEvent.Payload);
        }

        /// <summary>
        /// CanExecute for the add group command. Settings and access groups need no errors and a
        /// non-blank name. Other kinds also need a call id unless GroupCallIdIsOptional, a
        /// multicast number when multicast, and an organization unless OrganizationIsOptional. For
        /// example, a named response team with no call id and no organization gives false, because
        /// its organization is required.
        /// </summary>
        public bool EnableDisableAdd()
        {
            return !this.messagingGroupModel.IsSettings 
                   && !this.MessagingGroupModel.IsAccess 
                       ? this.MessagingGroupModel.Errors.Count == 0 
                       && this.MessagingGroupModel.Name.Trim().Length > 0
                         && ((this.MessagingGroupModel.CallId.Trim().Length > 0 || this.GroupCallIdIsOptional)
                             && (((this.MessagingGroupModel.MulticastMessagingGroupNumber != null
                                  && this.MessagingGroupModel.MulticastMessagingGroupNumber.Trim().Length > 0) || !this.MessagingGroupModel.IsMulticast)
                                 && (this.MessagingGroupModel.Organization != null || this.OrganizationIsOptional))) 
                       : this.MessagingGroupModel.Errors.Count == 0 
                         &&this.MessagingGroupModel.Name.Trim().Length > 0;
            
        }

        /// <summary>
        /// The setter raises Model so bound form fields switch to the new draft.
        /// </summary>
        public UserModel Model
        {
            get => this.userModel;

            private set
            {
                this.userModel = value;
                this.OnPropertyChanged(() => this.Model);
            }
        }

        public ObservableCollection<ModuleModel> GroupModules { get; set; }

        public ObservableCollection<ModuleModel> AccessibleModules { get; set; }

        /// <summary>
        /// The setter copies into the existing collection, so the CollectionChanged handler stays
        /// attached. Clear alone raises a reset, which republishes the group filter before the new
        /// ids are added.
        /// </summary>
        public ObservableCollection<int> GroupModuleFilterIds
        {
            get => this.groupModuleFilterIds;

            set
            {
                this.groupModuleFilterIds.Clear();
                this.groupModuleFilterIds.AddRange(value);
            }
        }

        public ObservableCollection<MessagingGroupSendKindModel> SelectedSendKinds
        {
            get => this.selectedSendKinds;

            set
            {
                this.selectedSendKinds.Clear();
                this.selectedSendKinds.AddRange(value);
            }
        }

        /// <summary>
        /// SendKind is also raised because its getter reads through the draft.
        /// </summary>
        public MessagingGroupModel MessagingGroupModel
        {
            get => this.messagingGroupModel;

            private set
            {
                this.messagingGroupModel = value;
                this.OnPropertyChanged(() => this.MessagingGroupModel);
                this.OnPropertyChanged(() => this.SendKind);
            }
        }

        public CompetenceTitleModel CompetenceTitleModel
        {
            get => this.competenceTitleModel;

            private set
            {
                this.competenceTitleModel = value;
                this.OnPropertyChanged(() => this.CompetenceTitleModel);
            }
        }

        public bool IsBusy
        {
            get => this.isBusy;

            set
            {
                this.isBusy = value;
                this.OnPropertyChanged(() => this.IsBusy);
            }
        }

        // Can be empty
        public bool GroupCallIdIsOptional
        {
            get 
                
            {
                // Settings and access groups never need a call id. Team groups on a Unite Platform
                // Server module and response team groups don't need one either. Every other case
                // needs one; for example, a Broadcast group gives false.
                if (!this.messagingGroupModel.IsSettings && !this.MessagingGroupModel.IsAccess)
                {
                    if (this.messagingGroupModel.SendKind == MessagingGroupSendKindModel.Sequential)
                    {
                        var module = this.GroupModules.FirstOrDefault(item => item.Id == this.messagingGroupModel.ModuleId);
                        if (module?.Kind == ModuleKind.UnitePlatformServer)
                        {
                            return true;
                        }
                    }

                    return this.messagingGroupModel.SendKind == MessagingGroupSendKindModel.ResponseTeam;
                }

                return true;
            }
        }

        /// <summary>
        /// Only response team groups require an organization.
        /// </summary>
        public bool OrganizationIsOptional => this.messagingGroupModel.SendKind != MessagingGroupSendKindModel.ResponseTeam;

        /// <summary>
        /// GroupCallIdIsOptional depends on the draft's ModuleId. Nothing in this class raises its
        /// change when the module changes, so this method does.
        /// </summary>
        public void RefreshGroupCallIdIsOptional()
        {
            this.OnPropertyChanged(() => this.GroupCallIdIsOptional);
        }

        public MessagingGroupSendKindModel SendKind
        {
            // With no draft, Sequential is reported. The setter then has nothing to store but
            // still raises the dependent properties.
            get => this.messagingGroupModel?.SendKind ?? MessagingGroupSendKindModel.Sequential;

            set
            {
                if (this.messagingGroupModel != null)
                {
                    this.messagingGroupModel.SendKind = value;
                }

                this.OnPropertyChanged(() => this.SendKind);
                // Both optional flags depend on the send kind, so the view re-reads them and the
                // add command's conditions with each change.
                this.OnPropertyChanged(() => this.GroupCallIdIsOptional);
                this.OnPropertyChanged(() => this.OrganizationIsOptional);
            }
        }

        public OrganizationModel SelectedOrganization
        {
            // SelectedOrganization has no field of its own; it reads and writes the draft's
            // Organization.
            get => this.MessagingGroupModel.Organization;

            set
            {
                this.MessagingGroupModel.Organization = value;
                this.OnPropertyChanged(() => this.SelectedOrganization);
                // The organization feeds both commands' CanExecute, so both are refreshed.
                this.ClearOrganizationCommand.RaiseCanExecuteChanged();
                this.AddMessagingGroupCommand.RaiseCanExecuteChanged();
            }
        }

        public Visibility TitlesCardVisibility
        {
            get
            {
                // Claims are read from the current session on every get. No change notification is
                // raised here, so bindings show new claims only when they re-read.
                if (!ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserCreate))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Shown under the same UserCreate claim as the titles card.
        /// </summary>
        public Visibility CompetenceCredentialsCardVisibility
        {
            get
            {
                if (!ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserCreate))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool CanCreateUser => ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserCreate);

        public bool CanCreateMessagingGroup => ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.MessagingGroupCreate);

        public Visibility FileImportCardVisibility
        {
            get
            {
                if (!ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserFileImport))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Holds warnings by key. AddMessagingGroupError adds the key "AddMessagingGroupFault", and
        /// ClearMessagingGroupFaults removes it.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public DelegateCommand AddUserCommand { get; set; }

        public DelegateCommand AddMessagingGroupCommand { get; set; }

        public DelegateCommand AddTitleCommand { get; set; }

        public DelegateCommand ClearOrganizationCommand { get; private set; }

        public ObservableCollection<GenericListItem<int>> UserModules { get; private set; }

        public ObservableCollection<GenericListItem<int>> UserDeviceTypeWithCategories { get; private set; }

        /// <summary>
        /// Same copy-in pattern as GroupModuleFilterIds. The Clear goes through
        /// HandleCollectionChanges, so it publishes unless ClearingFilters is set.
        /// </summary>
        public ObservableCollection<int> ModuleFilterIds
        {
            get => this.moduleFilterIds;

            set
            {
                this.moduleFilterIds.Clear();
                this.moduleFilterIds.AddRange(value);
            }
        }

        public ObservableCollection<int> DeviceTypeWithCategoryFilterIds
        {
            get => this.deviceTypeWithCategoryFilterIds;

            set
            {
                this.deviceTypeWithCategoryFilterIds.Clear();
                this.deviceTypeWithCategoryFilterIds.AddRange(value);
            }
        }

        public ObservableCollection<int> CompetenceTitleFilterIds
        {
            get => this.competenceTitleFilterIds;

            set
            {
                this.competenceTitleFilterIds.Clear();
                this.competenceTitleFilterIds.AddRange(value);
            }
        }

        /// <summary>
        /// Called from the SiteSelectedEvent subscription and the constructor. Null payloads are
        /// ignored, so the previous site is kept.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public void OnSiteSelected(SiteModel siteModel)
        {
            if (siteModel != null)
            {
                this.site = siteModel;
            }
        }

        /// <summary>
        /// Publishes immediately, even while ClearingFilters is set. Calling it with no arguments
        /// empties the list, so OrganizationIds becomes null in the filter.
        /// </summary>
        public void FilterOrganizations(params OrganizationModel[] orgs)
        {
            this.filterOrganizations = new List<OrganizationModel>(orgs);
            this.PublishUserFilterSearchChanged();
        }

        public void ResetUserModel()
        {
            this.Model = new UserModel();
            // Lets the add button re-query CanExecute against the new draft.
            this.AddUserCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The new draft defaults to the first accessible module, if any. Group warnings are
        /// removed, and SelectedOrganization is raised because the new draft has its own
        /// organization.
        /// </summary>
        public void ResetMessagingGroupModel()
        {
            this.MessagingGroupModel = new MessagingGroupModel();
            if (this.AccessibleModules.Any())
            {
                this.MessagingGroupModel.ModuleId = this.AccessibleModules.First().Id;
            }

            this.ClearMessagingGroupFaults();
            this.OnPropertyChanged(() => this.SelectedOrganization);
        }

        public void ClearMessagingGroupFaults()
        {
            this.ServiceFaultInfoHandler.RemoveFault("AddMessagingGroupFault");
        }

        public void ResetTitleModel()
        {
            this.CompetenceTitleModel = new CompetenceTitleModel();
        }

        /// <summary>
        /// Indices 0 to 5 map to the six content views; any other index does nothing. Index 0
        /// publishes the user filter on its first visit and publishes a null user to clear any
        /// selection.
        /// </summary>
        public void MenuSelectionChanged(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:
                    this.Navigate(ContentRegionName, new Uri("SearchUsers", UriKind.Relative));
                    if (!this.userFilterPublished)
                    {
                        this.PublishUserFilterSearchChanged();
                        this.userFilterPublished = true;
                    }

                    this.eventAggregator.GetEvent<UserSelectedEvent>().Publish(null);

                    break;
                case 1:
                    this.Navigate(ContentRegionName, new Uri("SearchMessagingGroups", UriKind.Relative));
                    break;
                case 2:
                    this.Navigate(ContentRegionName, new Uri("SearchTitles", UriKind.Relative));
                    break;
                case 3:
                    this.Navigate(ContentRegionName, new Uri("UserRoles", UriKind.Relative));
                    break;
                case 4:
                    this.Navigate(ContentRegionName, new Uri("CompetenceCredentials", UriKind.Relative));
                    break;
                case 5:
                    this.Navigate(ContentRegionName, new Uri("FileImport", UriKind.Relative));
                    break;
            }
        }

        /// <summary>
        /// A non-empty filter collection is passed as the live instance; an empty one becomes
        /// Enumerable.Empty. A non-custom organization contributes its own id, and a custom one
        /// contributes its members' ids, deduplicated. For example, organization 3 plus a custom
        /// group of 3 and 7 gives [3, 7]. With no organizations the value is null, and without a
        /// site the endpoint is null.
        /// </summary>
        public void PublishUserFilterSearchChanged()
        {
            this.eventAggregator.GetEvent<SearchUserFilterEvent>().Publish(
                new UserSearchFilterModel
                    {
                        Converter = UserSearchFilterDataContract.ConverterKind.And,
                        MemberOfModuleIds = this.moduleFilterIds.Any() ? this.moduleFilterIds : Enumerable.Empty<int>(),
                        OrganizationIds = this.filterOrganizations.Any() ? this.filterOrganizations.SelectMany(org => org.Kind != OrganizationKindModel.Custom
                                                                                               ? Seq.One(org)
                                                                                               : org.Organizations).Select(org => org.Id).Distinct().ToList() : null,
                        DeviceTypeWithCategoryIds = this.deviceTypeWithCategoryFilterIds.Any() ? this.deviceTypeWithCategoryFilterIds : Enumerable.Empty<int>(),
                        CompetenceTitleIds = this.competenceTitleFilterIds.Any() ? this.competenceTitleFilterIds : Enumerable.Empty<int>(),
                        ServerEndpoint = this.site?.ServerEndpoint
                    });
        }

        /// <summary>
        /// ModuleIds is always the live collection, even when empty. SendKinds falls back to every
        /// entry of SendKinds when nothing is selected.
        /// </summary>
        public void PublishGroupFilterSearchChanged()
        {
            this.eventAggregator.GetEvent<SearchMessageGroupFilterEvent>().Publish(
                new MessagingGroupSearchFilterModel
                    {
                        ModuleIds = this.groupModuleFilterIds,
                        SendKinds = this.selectedSendKinds.Any() ? this.selectedSendKinds.ToList() : this.SendKinds.Select(item => item.Model).ToList(),
                        ServerEndpoint = this.site?.ServerEndpoint
                    });
        }

        private void GroupFilterCollectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.PublishGroupFilterSearchChanged();
        }

        public bool ClearingFilters { get; set; }

        /// <summary>
        /// While ClearingFilters is true, changes to the three user filter collections publish
        /// nothing. FilterOrganizations and MenuSelectionChanged still publish.
        /// </summary>
        private void HandleCollectionChanges()
        {
            if (this.ClearingFilters)
            {
                return;
            }

            this.PublishUserFilterSearchChanged();
        }

        private void DeviceTypeWithCategoryFilterIdsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.HandleCollectionChanges();
        }

        private void ModuleFilterIdsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.HandleCollectionChanges();
        }

        private void CompetenceTitleFilterIdsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.HandleCollectionChanges();
        }

        /// <summary>
        /// Loads modules and the "MessageGroups" module roles in parallel. If both succeed,
        /// GroupModules is rebuilt from modules with that role, sorted by name, and
        /// AccessibleModules from those the session user may access. If either load fails, both
        /// lists stay as they were.
        /// </summary>
        private void SetupMessagingGroups(SiteModel siteModel)
        {
            var modulesTask = SystemSetupFacade.Instance.GetModules(this.site);
            var task = SystemSetupFacade.Instance.GetModuleRolesBySiteAndRoleKey(siteModel, "MessageGroups");
            Task.WhenAll(task, modulesTask).ContinueWith(
                tasks =>
                    {
                        if (!task.IsFaulted && !modulesTask.IsFaulted)
                        {
                            // The lists are refilled inside a Dispatcher.BeginInvoke callback
                            // rather than directly in the continuation.
                            Dispatcher.BeginInvoke(
                                () =>
                                    {
                                        // The module picked before the reload is captured, because
                                        // the loop below overwrites ModuleId.
                                        var lastSelectedModule = this.MessagingGroupModel.ModuleId;
                                        this.GroupModules.Clear();
                                        this.AccessibleModules.Clear();

                                        var messageGroupsModuleIds = task.Result.Select(item => item.ModuleId).ToList();

                                        foreach (var module in modulesTask.Result.Where(item => messageGroupsModuleIds.Contains(item.Id)).OrderBy(item => item.Name))
                                        {
                                            this.GroupModules.Add(module);
                                            if (ClaimsIdentitySessionManager.Current.User.HasAccessToModule(module.Id))
                                            {
                                                this.AccessibleModules.Add(module);
                                            }

                                            // This runs on every iteration, so with no accessible
                                            // module the draft ends on the last listed module. For
                                            // example, with modules ordered A then B, it ends on
                                            // B.
                                            this.MessagingGroupModel.ModuleId = module.Id;
                                        }

                                        // A previous choice that is still accessible is restored.
                                        // Otherwise the first accessible module is chosen.
                                        if (this.AccessibleModules.Any(module => module.Id == lastSelectedModule))
                                        {
                                            this.MessagingGroupModel.ModuleId = lastSelectedModule;
                                        }
                                        else if (this.AccessibleModules.Any())
                                        {
                                            this.MessagingGroupModel.ModuleId = this.AccessibleModules.First().Id;
                                        }
                                    });
                        }
                    });
        }

        /// <summary>
        /// Returns true when it recognised the exception and recorded a warning under
        /// "AddMessagingGroupFault", and false otherwise. A module operation fault counts only when
        /// its status is ItemExists. Three different call id conflicts share one message.
        /// </summary>
        private bool AddMessagingGroupError(Exception exception)
        {
            if (exception is FaultException<Services.DataContracts.ServiceFaults.ModuleOperationServiceFault> fault
                && fault.Detail.OperationStatus == Services.DataContracts.ServiceFaults.ModuleOperationStatus.ItemExists)
            {
                this.ServiceFaultInfoHandler.AddFault("AddMessagingGroupFault", ServiceFaultKind.Warning, LocalizationResource.Users_UserNavigation_CallIdAlreadyExistsOnModuleServiceFault);
                return true;
            }

            if (exception is FaultException<Services.DataContracts.ServiceFaults.CallIdOccupiedByMessagingGroupServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault("AddMessagingGroupFault", ServiceFaultKind.Warning, LocalizationResource.Users_UserNavigation_CallIdAlreadyExistsOnModuleServiceFault);
                return true;
            }

            if (exception is FaultException<Services.DataContracts.ServiceFaults.CallIdOccupiedByUserServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault("AddMessagingGroupFault", ServiceFaultKind.Warning, LocalizationResource.Users_UserNavigation_CallIdAlreadyExistsOnModuleServiceFault);
                return true;
            }

            if (exception is FaultException<Services.DataContracts.ServiceFaults.MessagingGroupMaxNoOfGroupsServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault("AddMessagingGroupFault", ServiceFaultKind.Warning, LocalizationResource.Users_MessagingGroups_MessagingGroupMaxNoOfGroupsServiceFault_Statement);
                return true;
            }

            if (exception is FaultException<Services.DataContracts.ServiceFaults.PrefixCallIdCollisionServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault("AddMessagingGroupFault", ServiceFaultKind.Warning, LocalizationResource.UserDetailsViewModel_UpdateUser_PrefixCallIdCollisionServiceFault);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The list is cleared at once so stale entries disappear during the load. Clearing again
        /// in the callback means that, when loads overlap, the later one replaces the earlier one's
        /// items instead of appending to them. Items are sorted by name.
        /// </summary>
        private void SetupDeviceTypeWithCategoryFilters()
        {
            this.UserDeviceTypeWithCategories.Clear();

            SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.site).ContinueWith(
                task =>
                    {
                        if (!task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(
                                () =>
                                    {
                                        this.UserDeviceTypeWithCategories.Clear();
                                        this.UserDeviceTypeWithCategories.AddRange(
                                            task.Result.OrderBy(dtwc => dtwc.Name).Select(dtwc => { return new GenericListItem<int>(dtwc.Name, dtwc.Id); }));
                                    });
                        }
                    });
        }

        /// <summary>
        /// Only ADA, Access and Unite Platform Server modules are offered as user filters. They
        /// keep the order the service returns.
        /// </summary>
        private void SetupModuleFilters()
        {
            this.UserModules.Clear();

            SystemSetupFacade.Instance.GetModules(this.site).ContinueWith(
                task =>
                    {
                        if (!task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(
                                () =>
                                    {
                                        this.UserModules.Clear();
                                        this.UserModules.AddRange(
                                            task.Result.Where(module => module.Kind == ModuleKind.ADA || module.Kind == ModuleKind.Access || module.Kind == ModuleKind.UnitePlatformServer)
                                                .Select(module => { return new GenericListItem<int>(module.Name, module.Id); }));
                                    });
                        }
                    });
        }

        /// <summary>
        /// On the first navigation this subscribes to server topics and starts the three loads.
        /// Module role topics reload the messaging group modules, module topics reload the user
        /// module filter and device type topics reload the device type filter. The handlers read
        /// the site at event time. The loads are asynchronous, so base.Navigate proceeds before
        /// their data arrives.
        /// </summary>
        protected override void Navigate(string regionName, Uri displayUri, Action<NavigationResult> action)
        {
            if (!this.isInitialized)
            {
                PublishSubscribeFacade.Instance.Subscribe(
                    "ModuleRoleAdded 40CDDC45-2FAF-4ADD-A382-767078008202",
                    data => { this.SetupMessagingGroups(this.site); },
                    false);

                PublishSubscribeFacade.Instance.Subscribe(
                    "ModuleRoleDeleted 40CDDC45-2FAF-4ADD-A382-767078008202",
                    data => { this.SetupMessagingGroups(this.site); },
                    false);

                PublishSubscribeFacade.Instance.Subscribe("ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E", data => { this.SetupModuleFilters(); }, false);
                PublishSubscribeFacade.Instance.Subscribe("ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301", data => { this.SetupModuleFilters(); }, false);
                PublishSubscribeFacade.Instance.Subscribe("ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066", data => { this.SetupModuleFilters(); }, false);

                PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", data => { this.SetupDeviceTypeWithCategoryFilters(); }, false);
                PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", data => { this.SetupDeviceTypeWithCategoryFilters(); }, false);
                PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", data => { this.SetupDeviceTypeWithCategoryFilters(); }, false);

                this.SetupModuleFilters();
                this.SetupDeviceTypeWithCategoryFilters();
                this.SetupMessagingGroups(this.site);

                this.isInitialized = true;
            }

            base.Navigate(regionName, displayUri, action);
        }
    }
}
