/*
 * Holds the state and access-rights logic of the user details view model. The type is exported as
 * non-shared, so each MEF import gets its own instance. ChangedAccessRights compares an edited
 * copy of the rights with the loaded rights. SetAccessRights then sends the additions and removals
 * through UserFacade and calls RefreshRights. A change reported from elsewhere goes through
 * SetAccessRightBySomeoneElse, which updates the right with its change handler detached so nothing
 * is sent back. Each module toggle becomes one command in SelectModule, and every server call
 * passes HandleFaultException as its fault callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.Views.UserDetailsViews;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.UtilityLibrary.Mvvm;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// Fields, names and access-rights members the other parts of the user details view model use.
    /// Exported for the user details views, which import it.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserDetailsViewModel
    {
        /// <summary>
        /// Navigation names kept with the other constants; AccessRightsUri holds the text
        /// "UserDetails" rather than a name of its own for access rights.
        /// </summary>
        private const string RegionName = "UserContentRegion";
        private const string SearchUsersUri = "SearchUsers";
        private const string AccessRightsUri = "UserDetails";

        // Property names the validation and feedback code switches on.
        private const string FirstnameField = "FirstName";
        private const string LastnameField = "LastName";
        private const string MiddlenameField = "MiddleName";
        private const string InitialsField = "Initials";
        private const string EmailAddressField = "EmailAddress";
        private const string UserNameField = "UserName";
        private const string PasswordField = "Password";
        private const string PasswordconfirmationField = "PasswordConfirmation";
        private const string PinField = "Pin";
        private const string PinConfirmationField = "PinConfirmation";
        private const string PinCreateConfirmationField = "PinCreateConfirmation";
        private const string CallIdField = "CallId";
        private const string EmployeeIdField = "EmployeeId";
        private const string ImageField = "Image";
        private const string SidAdField = "SidAd";
        private const string UrlField = "Url";
        private const string CompetenceTitleField = "CompetenceTitle";
        /// <summary>
        /// The constant's name uses British spelling but its value is "Organizations", and the
        /// value is the text that gets compared.
        /// </summary>
        private const string OrganisationsField = "Organizations";
        private const string ErrorField = "Error";
        private const string InputNumberField = "InputNumber";
        private const string LocalNumberField = "LocalNumber";
        private const string PublicNumberField = "PublicNumber";
        private const string NumberAddressField = "NumberAddress";
        private const string SipIdField = "SipId";
        private const string SipPasswordField = "SipPassword";
        private const string SipEmailAddressField = "SipEmailAddress";

        // Resource keys of the number labels.
        private const string ResourceKeyCallId = "Users.DevicesAndNumbers.CallId";
        private const string ResourceKeyLocalNumber = "Users.DevicesAndNumbers.LocalNumber";
        private const string ResourceKeyPublicNumber = "Users.DevicesAndNumbers.PublicNumber";
        private const string ResourceKeySubAddress = "Users.DevicesAndNumbers.SubAddress";

        // Fault keys and operation names for the RTLS badge commands.
        private const string BadgeServiceFault = nameof(BadgeServiceFault);
        /// <summary>
        /// nameof makes each value equal its own constant's name, so BadgeServiceFault is the text
        /// "BadgeServiceFault" and AddRtlsBadgeWithUser is "AddRtlsBadgeWithUser".
        /// </summary>
        private const string AddRtlsBadgeWithUser = nameof(AddRtlsBadgeWithUser);

        /// <summary>
        /// Relative resource paths of six avatar images: three roles, each in a female and a male
        /// variant, with the file names written exactly as given ("Headnurse" and "Nurse"
        /// capitalised, "staff" in lower case).
        /// </summary>
        private const string ResourcesImagesAvatarsHeadnurseFemalePng = "Resources/Images/Avatars/Headnurse_female.png";
        private const string ResourcesImagesAvatarsHeadnurseMalePng = "Resources/Images/Avatars/Headnurse_male.png";
        private const string ResourcesImagesAvatarsNurseFemalePng = "Resources/Images/Avatars/Nurse_female.png";
        private const string ResourcesImagesAvatarsNurseMalePng = "Resources/Images/Avatars/Nurse_male.png";
        private const string ResourcesImagesAvatarsStaffFemalePng = "Resources/Images/Avatars/staff_female.png";
        private const string ResourcesImagesAvatarsStaffMalePng = "Resources/Images/Avatars/staff_male.png";

        /// <summary>
        /// Readonly, so these three are set during construction and never replaced afterwards.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;
        private readonly LastSiteSelectedEvent lastSiteSelectedEvent;

        private UserModel userModel;
        private ActiveDirectoryModel activeDirectory;
        private PasswordPolicyModel passwordPolicy;
        private NumberPlanModel numberPlan;
        private List<Avatar> avatars;
        private Timer timer;
        /// <summary>
        /// Despite its name, this field is typed as a WPF TabControl.
        /// </summary>
        private System.Windows.Controls.TabControl accordion;
        private EditAccessRights editAccessRightsView;
        private List<AccessRightGroupConnection> rightsCopy;

        private bool isResetting;
        private bool nonUserUpdate;
        private bool creatingAccount;
        private bool renamingAccount;
        private bool resettingAccount;
        private bool refreshNumberAddressFromDeviceAddress;
        private bool updatingDatingDeviceAddress;
        private bool openIdEnabled;
        private bool openIdAccessRightsEnabled;
        private bool mayNeedPasswordPolicyAndActiveDirectorySettings;
        private bool passwordBoxIsEnabled;
        private bool passwordConfirmationBoxIsEnabled;
        private bool pinConfirmationBoxIsEnabled;
        private bool sipPasswordBoxIsEnabled;
        private bool sipPasswordConfirmationBoxIsEnabled;
        private bool passwordChanged;
        private bool existingNumber;
        private bool hasRtlsIntegration;
        private bool isBusyAddingDeviceOrCallId;
        private bool isBusyValidatingUsernameInAd;
        private bool moreBadgesExist;
        private bool organizationsLoaded;
        private bool unsavedChanges;
        private int selectedAccordionIndex;
        private ModeEnum currentMode;
        private PredefinedAccessRightsModeEnum predefinedAccessRightsMode;
        private DeviceAddressKindModel numberType;
        private FeedbackType sipAccountFeedbackType;
        private FeedbackType userAccountFeedbackType;
        private FeedbackType userInformationFeedbackType;
        private OrganizationModel selectedUnit;
        private BadgeTypeModel selectedBadgeType;
        private RtlsBadgeModel selectedRtlsBadge;
        private List<string> forceLogoutDeviceStatus;
        private string forceLogoutMessage;
        private string deviceTypeWaterMark;
        private string emailAddress;
        private string initials;
        private string middleName;
        private string pin;
        private string pinConfirmation;
        private string pinCreateConfirmation;
        private string inputNumber;
        private string numberAddress;
        private string numberAddressLabel;
        private string rtlsBadgeInput;
        private string userInformationFeedbackContent;

        /// <summary>
        /// Each element pairs a module item with an IsSelected flag, and SelectModule sends the
        /// item's Model as the module to authorize or remove.
        /// </summary>
        private ObservableCollection<GenericSelectionElement<GenericListItem<int>>> moduleSelections;
        private UserModuleAuthorizationKindEnum userModuleAuthorizationKind;
        private bool hasAllModule;
        private bool isLoadingRights;
        private bool isBusyAddingUserToAccessRightGroup;
        private bool isInEditMode;

        /// <summary>
        /// How a mismatch between predefined access rights and the compatibility setting is shown.
        /// </summary>
        public enum AccessRightsCompatibilityMode
        {
            /// <summary>
            /// Each value has its own flag property below. The two flags are separate, so setting
            /// one does not clear the other.
            /// </summary>
            Warning,
            Hide
        }

        private bool isPredefinedAccessRightsCompatibilityModeWarning;
        private bool isPredefinedAccessRightsCompatibilityModeHide;

        /// <summary>
        /// The private setter means only this class changes the flag. Every set raises
        /// PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool IsPredefinedAccessRightsCompatibilityModeWarning
        {
            get => isPredefinedAccessRightsCompatibilityModeWarning;
            private set
            {
                isPredefinedAccessRightsCompatibilityModeWarning = value;
                OnPropertyChanged(() => IsPredefinedAccessRightsCompatibilityModeWarning);
            }
        }

        public bool IsPredefinedAccessRightsCompatibilityModeHide
        {
            get => isPredefinedAccessRightsCompatibilityModeHide;
            private set
            {
                isPredefinedAccessRightsCompatibilityModeHide = value;
                OnPropertyChanged(() => IsPredefinedAccessRightsCompatibilityModeHide);
            }
        }

        /// <summary>
        /// Both commands have private setters, so they are created inside this class. A binding
        /// that reads one before it is assigned gets null.
        /// </summary>
        public DelegateCommand ManageAccessRightsCommand { get; private set; }

        public DelegateCommand<AccessRightGroupConnection> JoinOrLeaveCustomGroupCommand { get; private set; }

        public ObservableCollection<GenericSelectionElement<GenericListItem<int>>> ModuleSelections
        {
            get => moduleSelections;
            private set
            {
                moduleSelections = value;
                OnPropertyChanged(() => ModuleSelections);
            }
        }

        public UserModuleAuthorizationKindEnum UserModuleAuthorizationKind
        {
            get => userModuleAuthorizationKind;
            // Only a switch into AllModules from another kind removes authorizations. Setting
            // AllModules again, or switching away from it, removes nothing, and every set still
            // raises PropertyChanged.
            set
            {
                // A change to all modules leaves no module to toggle, so the user's module
                // authorizations are removed here; a load writes the field instead.
                if (value == UserModuleAuthorizationKindEnum.AllModules && userModuleAuthorizationKind != value)
                {
                    RemoveAllUserModuleAuthorizations();
                }

                userModuleAuthorizationKind = value;
                OnPropertyChanged(() => UserModuleAuthorizationKind);
            }
        }

        public bool HasAllModule
        {
            get => hasAllModule;
            private set
            {
                hasAllModule = value;
                OnPropertyChanged(() => HasAllModule);
            }
        }

        public bool IsLoadingRights
        {
            get => isLoadingRights;
            private set
            {
                isLoadingRights = value;
                OnPropertyChanged(() => IsLoadingRights);
            }
        }

        /// <summary>
        /// True only while SetAccessRights is sending its add and remove calls, which lets the view
        /// show the save as in progress.
        /// </summary>
        public bool IsBusyAddingUserToAccessRightGroup
        {
            get => isBusyAddingUserToAccessRightGroup;
            private set
            {
                isBusyAddingUserToAccessRightGroup = value;
                OnPropertyChanged(() => IsBusyAddingUserToAccessRightGroup);
            }
        }

        public bool IsInEditMode
        {
            get => isInEditMode;
            private set
            {
                isInEditMode = value;
                OnPropertyChanged(() => IsInEditMode);
            }
        }

        /// <summary>
        /// All shown rights in one list of sections, and split into the left and right columns.
        /// </summary>
        public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsView => AccessRightGroupConnection.RightsSplit(AccessRightGroupConnection.ViewTwoColumn.ViewAll, rights);

        /// <summary>
        /// Like RightsView, each getter calls RightsSplit again on every read. A binding that
        /// re-reads after rights change therefore gets freshly split columns rather than a cached
        /// result.
        /// </summary>
        public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsViewLeft => AccessRightGroupConnection.RightsSplit(AccessRightGroupConnection.ViewTwoColumn.ViewLeft, rights);

        public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsViewRight => AccessRightGroupConnection.RightsSplit(AccessRightGroupConnection.ViewTwoColumn.ViewRight, rights);

        /// <summary>
        /// The custom access right groups, which the user joins or leaves as a whole.
        /// </summary>
        public IEnumerable<AccessRightGroupConnection> CustomRightsView =>
            rights.Where(r => r.AccessRightGroup.Kind == AccessRightGroupModel.GroupKind.Custom).ToList();

        /// <summary>
        /// Adds the user to the rights set to true and removes the user from the others, then
        /// reloads the rights.
        /// </summary>
        public async Task SetAccessRights(List<AccessRightGroupConnection> changedRights)
        {
            // Order of work: raise the busy flag, send additions, send removals, clear the flag,
            // then reload. Each server call is awaited before the next one starts.
            IsBusyAddingUserToAccessRightGroup = true;
            var endpoint = Model.Site.ServerEndpoint;
            // Every changed right lands in exactly one list: Exists equal to true means add, and
            // any other value means remove. For example, A(true), B(false), C(true) gives added
            // [A, C] and removed [B], so there is one add call with two ids and one remove call
            // with one.
            var added = changedRights.Where(r => r.Exists == true).Select(r => r.AccessRightGroup.Id).ToList();
            var removed = changedRights.Where(r => r.Exists != true).Select(r => r.AccessRightGroup.Id).ToList();
            // A server call is skipped when its list is empty, so a change set that only removes
            // sends only the remove call.
            if (added.Any())
            {
                await UserFacade.Instance.AddUserToAccessRightGroups(Model.Id, added, endpoint, HandleFaultException);
            }

            if (removed.Any())
            {
                await UserFacade.Instance.RemoveUserFromAccessRightGroups(Model.Id, removed, endpoint, HandleFaultException);
            }

            // Reached once both awaited calls have returned, whichever of them was skipped; faults
            // go to HandleFaultException instead of stopping here.
            IsBusyAddingUserToAccessRightGroup = false;
            RefreshRights();
        }

        /// <summary>
        /// The rights of an edited copy whose state differs from the user's current rights.
        /// </summary>
        public List<AccessRightGroupConnection> ChangedAccessRights(IEnumerable<IEnumerable<AccessRightGroupConnection>> editedRights)
        {
            // Flattens the sections and keeps an edited right only when a loaded right has the
            // same group Id and a different Exists. For example, loaded A=true, B=false and edited
            // A=false, B=false gives [A]. An edited right whose Id is not loaded is dropped, and
            // the result has the shape SetAccessRights takes.
            return editedRights.SelectMany(section => section)
                .Where(edited => rights.Any(r => r.AccessRightGroup.Id == edited.AccessRightGroup.Id && r.Exists != edited.Exists))
                .ToList();
        }

        /// <summary>
        /// Stores the selection of one module as a module authorization of the user.
        /// </summary>
        public Task SelectModule(GenericSelectionElement<GenericListItem<int>> selection)
        {
            // A selected item becomes an add command and a cleared one becomes a delete command.
            // Each toggle sends one command, and the task from SendCommand is returned without
            // being awaited here.
            Command command = selection.IsSelected
                ? new AddUserModuleAuthorizationCommand(Model.Id, selection.Element.Model)
                : new DeleteUserModuleAuthorizationCommand(Model.Id, selection.Element.Model);
            return CommandFacade.Instance.SendCommand(command, HandleFaultException);
        }

        /// <summary>
        /// Raising the notifications makes bindings re-read ModuleSelections and
        /// UserModuleAuthorizationKind without calling their setters. Because the setter does not
        /// run, the AllModules removal is not triggered by a refresh.
        /// </summary>
        private void RefreshRightsAndUpdateView()
        {
            RefreshRights();
            OnPropertyChanged(() => ModuleSelections);
            OnPropertyChanged(() => UserModuleAuthorizationKind);
        }

        private void AccessRightAddedBySomeoneElse(Guid accessRightId)
        {
            SetAccessRightBySomeoneElse(accessRightId, true);
        }

        private void AccessRightRemovedBySomeoneElse(Guid accessRightId)
        {
            SetAccessRightBySomeoneElse(accessRightId, false);
        }

        /// <summary>
        /// Shows a change made elsewhere without sending it back to the server.
        /// </summary>
        private void SetAccessRightBySomeoneElse(Guid accessRightId, bool exists)
        {
            var right = rights.FirstOrDefault(r => r.AccessRightGroup.Id == accessRightId);
            // A change to a group that is not in the loaded rights is ignored.
            if (right == null)
            {
                return;
            }

            // With the handler detached, any PropertyChanged that SetExistsByCode raises does not
            // reach RightPropertyChanged. The handler is reattached right after, so later edits by
            // this user are handled again.
            right.PropertyChanged -= RightPropertyChanged;
            right.SetExistsByCode(exists);
            right.PropertyChanged += RightPropertyChanged;
            FixImplicitAccessRights(rights, true, true);
            // CustomRightsView is computed on each read, so this notification makes its bindings
            // fetch a new list that includes the change.
            OnPropertyChanged(() => CustomRightsView);
        }

        private bool HandleFaultException(Exception exception)
        {
            // Returns whatever UserFacade decides for the exception, passing null as its second
            // argument.
            return UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, null);
        }
    }
}
