/*
 * Validates the user-detail fields edited in the view and records per-property errors that the
 * view reads through INotifyDataErrorInfo. Changes raised by the bound user model either go
 * through TryUpdateModel or, for the competence title, a separate server call. Server
 * notifications and site integration data are fetched asynchronously, and their results are
 * marshalled back to the UI thread before they touch the model or bound collections. Init wires up
 * subscriptions, the close command and the section initializers. The image region lets the user
 * pick a built-in avatar or upload a PNG or JPEG file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Models;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    using Ascom.Unite.Presentation.Common.Extensions;
    using System.Collections.Concurrent;

    /// <summary>
    /// View Model for <see cref="UserDetailsView"/>.
    /// </summary>
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// This instance's badge type list. The entry with Id 0 is added or removed according to
        /// whether the selected site has an RTLS integration.
        /// </summary>
        private readonly ObservableCollection<BadgeTypeModel> BadgeTypeModels = new ObservableCollection<BadgeTypeModel>();

        /// <summary>
        /// Validates one field, named by a member lambda such as () =&gt; Initials, whose member
        /// name is matched against the field-name constants. A body that is not a member access, or
        /// a name with no case, does nothing. Errors are added by property name, and for the
        /// password and user-name checks they arrive later from a continuation. onSuccess and
        /// onFailure are only honoured by some cases: the input number, PIN, confirmation, SIP and
        /// numerical-id cases never call them.
        /// </summary>
        private void Validate<T>(Expression<Func<T>> ex, Action onSuccess = null, Action onFailure = null)
        {
            if (ex.Body is MemberExpression property)
            {
                string name = property.Member.Name;

                switch (name)
                {
                    case InitialsField:

                        // Reads the backing field, so it must be non-null here. Five characters
                        // pass and six fail.
                        if (initials.Length > 5)
                        {
                            AddError(() => Initials, resourceManager.GetString("UserModel_Initials_can_contain_5_characters_or_less"));
                        }
                        else
                        {
                            onSuccess?.Invoke();
                        }

                        break;

                    case EmailAddressField:

                        if (!string.IsNullOrEmpty(emailAddress) && !Regex.IsMatch(emailAddress, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                        {
                            AddError(() => EmailAddress, resourceManager.GetString("UserModel_Email_Address_Is_Not_Valid"));
                        }
                        else
                        {
                            onSuccess?.Invoke();
                        }

                        break;

                    case MiddlenameField:

                        // The limit is inclusive: 50 characters pass and 51 fail. The backing
                        // field must be non-null.
                        if (middleName.Length > 50)
                        {
                            AddError(() => MiddleName, resourceManager.GetString("UserModel_MiddleName_should_be_maximum_50_characters"));
                        }
                        else
                        {
                            onSuccess?.Invoke();
                        }

                        break;
                    case InputNumberField:

                        // Only a non-empty number is checked, so clearing the field is accepted.
                        if (!string.IsNullOrEmpty(InputNumber) && !InputNumber.IsValidUniteCallId())
                        {
                            AddError(() => InputNumber, resourceManager.GetString("Users_ValidationErrorNumberFormat"));
                        }

                        break;
                    case PinField:

                        // Both PIN rules run independently, so one value can get two errors. For
                        // example, "1-" is too short and also not alphanumeric.
                        if (!string.IsNullOrEmpty(pin))
                        {
                            if (Pin.Length < 4)
                            {
                                AddError(() => Pin, resourceManager.GetString("Users_ValidationErrorTextPinMinRequirement"));
                            }

                            // Accepts ASCII letters and digits only. For example, "12a4" passes
                            // and "12-4" fails.
                            Regex r = new Regex("^[a-zA-Z0-9]+$");

                            if (!r.IsMatch(Pin))
                            {
                                AddError(() => Pin, resourceManager.GetString("Users_ValidationErrorTextPinNonNumeric"));
                            }
                        }

                        HasError(() => Pin);
                        break;

                    case PinConfirmationField:

                        // Confirmation is compared only once the PIN itself is non-empty and free
                        // of errors, so a bad PIN is not also reported as a mismatch.
                        if (HasError(() => Pin) || string.IsNullOrEmpty(pin))
                        {
                            break;
                        }

                        // string.Equals is ordinal and case-sensitive, so "abcd" and "ABCD" count
                        // as a mismatch.
                        if (Pin != null && !Pin.Equals(PinConfirmation))
                        {
                            AddError(() => PinConfirmation, resourceManager.GetString("Users_ValidationErrorTextPinConfirmationPinMismatch"));
                        }

                        HasError(() => PinConfirmation);
                        break;

                    case PinCreateConfirmationField:

                        // Two empty values are accepted. If Pin is null, a non-empty confirmation
                        // is not flagged, but if Pin is "" it is.
                        if (string.IsNullOrEmpty(Pin) && string.IsNullOrEmpty(PinCreateConfirmation))
                        {
                            break;
                        }

                        if (Pin != null && !Pin.Equals(PinCreateConfirmation))
                        {
                            AddError(() => PinCreateConfirmation, resourceManager.GetString("Users_ValidationErrorTextPinConfirmationPinMismatch"));
                        }

                        HasError(() => PinCreateConfirmation);
                        break;

                    case PasswordField:

                        // An empty password is an error only for accounts not authorized through
                        // Active Directory. The error itself carries an empty message, and the
                        // visible text goes to the account feedback, worded differently when
                        // OpenID is enabled.
                        if (string.IsNullOrEmpty(Password) && !AuthorizedByAD)
                        {
                            AddError(() => Password, string.Empty);
                            if (openIdEnabled)
                            {
                                SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_ValidationErrorTextPasswordEmpty_WithOpenIdEnabled, FeedbackType.Error);
                            }
                            else
                            {
                                SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_ValidationErrorTextPasswordEmpty, FeedbackType.Error);
                            }
                        }
                        else if (Password != null && Model.Site != null)
                        {
                            var resetEvent = new ManualResetEvent(false);
                            // The continuation has no scheduler argument, so it runs on
                            // TaskScheduler.Current, which is the thread-pool scheduler when no
                            // task is running. The error and feedback updates then happen off the
                            // UI thread.
                            UserFacade.Instance.IsPasswordValid(Password, Model.Site)
                                .ContinueWith(x =>
                                {
                                    // Result is read only after a successful run, so a faulted or
                                    // canceled service call reaches the else branch.
                                    if (x.Status == TaskStatus.RanToCompletion && x.Result)
                                    {
                                        RemoveError(() => Password);
                                        // On success the feedback becomes information text: the
                                        // site's password-policy summary, or an empty string when
                                        // OpenID is enabled.
                                        SetUserAccountFeedback(PasswordField, !openIdEnabled ? BuildPasswordPolicyInfo() : string.Empty, FeedbackType.Information);

                                        onSuccess?.Invoke();
                                    }
                                    else
                                    {
                                        AddError(() => Password, string.Empty);
                                        SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_ValidationErrorTextPassword, FeedbackType.Error);
                                        onFailure?.Invoke();
                                    }

                                    resetEvent.Set();
                                });
                        }

                        break;

                    case PasswordconfirmationField:

                        // Password must be non-null here. The step is skipped when the password
                        // already has an error, so only one password problem is reported at a
                        // time.
                        if (HasError(() => Password) || Password.Equals(PasswordConfirmation))
                        {
                            break;
                        }

                        // On a mismatch, both fields are flagged and the confirmation is cleared
                        // so the user must retype it. The message is shown under the password
                        // field's feedback.
                        AddError(() => Password, string.Empty);
                        AddError(() => PasswordConfirmation, string.Empty);

                        PasswordConfirmation = string.Empty;
                        SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_ValidationErrorTextPasswordConfirm, FeedbackType.Error);

                        break;
                    case UserNameField:

                        // No server query is made when the name is unchanged from the model or no
                        // site is known.
                        if (UserName == Model.UserName || Model.Site == null)
                        {
                            break;
                        }

                        // Like the password check, this runs asynchronously. Errors and callbacks
                        // are applied later, on the caller's (UI) synchronization context, since
                        // onSuccess sets Model.UserName and so starts the save.
                        var resetUserNameEvent = new ManualResetEvent(false);
                        UserFacade.Instance.IsUserNameUnique(UserName, Model.Site)
                            .ContinueWith(x =>
                            {
                                // Result is read only after a successful run, so a faulted task
                                // reaches the else branch, which reports the flattened exception
                                // message.
                                if (x.Status == TaskStatus.RanToCompletion && x.Result)
                                {
                                    RemoveError(() => UserName);
                                    onSuccess?.Invoke();
                                }
                                else
                                {
                                    // A false result (name taken) gives an empty message. A
                                    // faulted task gives the message of its flattened
                                    // AggregateException, and a canceled one gives an empty
                                    // message.
                                    AddError(() => UserName, x.Exception == null ? string.Empty : x.Exception.Flatten().Message);
                                    onFailure?.Invoke();
                                }

                                resetUserNameEvent.Set();
                            }, TaskScheduler.FromCurrentSynchronizationContext());

                        break;

                    case nameof(SipPassword):

                        // A SIP id with no SIP password is an error. Processing continues to the
                        // match check, so two empty passwords add nothing more. For example, SipId
                        // "1001" with both passwords empty yields only the must-be-set error.
                        if (!string.IsNullOrEmpty(SipId) && string.IsNullOrEmpty(SipPassword))
                        {
                            AddError(() => SipPassword, string.Empty);
                            SetSipAccountFeedback(nameof(SipPassword), LocalizationResource.Users_UserAccounts_ValidationErrorTextSipPasswordMustBeSet, FeedbackType.Error);
                        }

                        // SipPassword must be non-null here, and the comparison is ordinal.
                        if (SipPassword.Equals(SipPasswordConfirmation))
                        {
                            break;
                        }

                        AddError(() => SipPassword, string.Empty);
                        AddError(() => SipPasswordConfirmation, string.Empty);

                        SetSipAccountFeedback(nameof(SipPassword), LocalizationResource.Users_UserAccounts_ValidationErrorTextSipPasswordConfirm, FeedbackType.Error);
                        break;

                    case nameof(SipPasswordConfirmation):

                        ////Do nothing if SIP password is empty or passwords match
                        if (string.IsNullOrEmpty(SipPassword) || SipPassword.Equals(SipPasswordConfirmation))
                        {
                            break;
                        }

                        // Both fields are flagged, and the message goes to the SIP password's
                        // feedback slot, as in the SipPassword case.
                        AddError(() => SipPassword, string.Empty);
                        AddError(() => SipPasswordConfirmation, string.Empty);

                        SetSipAccountFeedback(nameof(SipPassword), LocalizationResource.Users_UserAccounts_ValidationErrorTextSipPasswordConfirm, FeedbackType.Error);
                        break;

                    case nameof(NumericalUserId):

                        // An empty id is allowed. Char.IsDigit also accepts non-ASCII Unicode
                        // decimal digits, so "123" passes and "12a" fails.
                        if (!string.IsNullOrEmpty(numericalUserId))
                        {
                            if (numericalUserId.Any(character => !Char.IsDigit(character)))
                            {
                                AddError(() => NumericalUserId, resourceManager.GetString("Users_ValidatonErrorTextNumericalUserIdNonNumeric"));
                            }
                        }

                        break;
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Builds one line per active rule of the site password policy, always starting with the
        /// minimum length. For example, a minimum of 8 with only numeric characters required gives
        /// two lines. The trailing line break from AppendLine is trimmed.
        /// </summary>
        private string BuildPasswordPolicyInfo()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(LocalizationResource.Users_PasswordPolicy_MinimumLength, passwordPolicy.MinimumTotalLength));
            if (passwordPolicy.LowerCaseCharactersRequired) { sb.AppendLine(LocalizationResource.Users_PasswordPolicy_LowerCaseCharactersRequired); }
            if (passwordPolicy.UpperCaseCharactersRequired) { sb.AppendLine(LocalizationResource.Users_PasswordPolicy_UpperCaseCharactersRequired); }
            if (passwordPolicy.NumericCharactersRequired) { sb.AppendLine(LocalizationResource.Users_PasswordPolicy_NumericCharactersRequired); }
            if (passwordPolicy.SpecialCharactersRequired) { sb.AppendLine(LocalizationResource.Users_PasswordPolicy_SpecialCharactersRequired); }
            if (!passwordPolicy.RepeatedCharactersAllowed) { sb.AppendLine(LocalizationResource.Users_PasswordPolicy_RepeatedCharactersNotAllowed); }
            if (!passwordPolicy.SequentialCharactersAllowed) { sb.AppendLine(LocalizationResource.Users_PasswordPolicy_SequentialCharactersNotAllowed); }

            return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }

        /// <summary>
        /// Resolves the member name from the lambda and clears that property's errors. A non-member
        /// expression is ignored.
        /// </summary>
        private void RemoveError<T>(Expression<Func<T>> ex)
        {
            if (ex.Body is MemberExpression property)
            {
                string name = property.Member.Name;
                RemoveError(name);
            }
        }

        /// <summary>
        /// Resolves the member name from the lambda and records the message against it. A
        /// non-member expression is ignored, and an empty message still counts as an error.
        /// </summary>
        private void AddError<T>(Expression<Func<T>> ex, string errorMessage)
        {
            if (ex.Body is MemberExpression property)
            {
                string name = property.Member.Name;
                AddError(name, errorMessage, false);
            }
        }

        /// <summary>
        /// Handles PropertyChanged from the current Model. The handler is detached and reattached
        /// when RereadUser swaps the model, so only the live model drives updates. Property names
        /// not listed are ignored.
        /// </summary>
        private void ModelChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case EmailAddressField:
                case FirstnameField:
                case LastnameField:
                case InitialsField:
                case UserNameField:
                case OrganisationsField:
                case CallIdField:
                case MiddlenameField:
                case EmployeeIdField:
                case ImageField:
                case SidAdField:
                case nameof(SipId):
                case UrlField:
                case PinField:
                case nameof(SipPassword):
                case nameof(NumericalUserId):
                    // Every listed field goes through the same TryUpdateModel path, keyed by the
                    // property name.
                    TryUpdateModel(args.PropertyName);
                    break;
                case CompetenceTitleField:

                    // The competence title is saved through its own server call instead of
                    // TryUpdateModel.
                    TryUpdateTitle();
                    break;

                case ErrorField:
                    var x = Model.Error;

                    break;
            }
        }

        /// <summary>
        /// Sends the selected title id to the server. A null title, or one with Id 0, is sent as
        /// null. Nothing is sent while nonUserUpdate is set.
        /// </summary>
        private void TryUpdateTitle()
        {
            int? competenceTitle = null;
            if (Model.CompetenceTitle != null && Model.CompetenceTitle.Id != 0)
            {
                competenceTitle = Model.CompetenceTitle.Id;
            }

            if (!nonUserUpdate)
            {
                // IsNotUpdating stays false until the call finishes. The continuation resets it
                // and clears UnsavedChanges whether or not the call succeeded, and it runs without
                // a scheduler argument. Service faults go to HandleModuleServiceFault under the
                // "UserServiceFault" name.
                IsNotUpdating = false;
                UserFacade.Instance.AddCompetenceTitleToUser(Model.Id, competenceTitle, Model.ServerEndpoint, e =>
                {
                    return this.HandleModuleServiceFault("UserServiceFault", e, nameof(IUserFacade.AddCompetenceTitleToUser));
                }).ContinueWith(x =>
                {
                    IsNotUpdating = true;
                    UnsavedChanges = false;
                });
            }
        }

        /// <summary>
        /// Refreshes only the device data of a saved user (Id &gt; 0) with a site. Instead of
        /// replacing Model, it copies the fetched device addresses and shared device types onto it.
        /// </summary>
        private void RereadUserDeviceAddresses()
        {
            if (Model.Site != null)
            {
                if (Model.Id > 0)
                {
                    UserFacade.Instance.GetUser(Model.Id, Model.Site.ServerEndpoint)
                        .ContinueWith(task =>
                        {
                            if (task.Status != TaskStatus.Faulted)
                            {
                                // The continuation runs off the UI thread, so model updates, the
                                // device-address refresh and force-logout reset are dispatched.
                                // Any status other than Faulted is treated as having a result.
                                Dispatcher.BeginInvoke(() =>
                                {
                                    Model.DeviceAddresses = task.Result.DeviceAddresses;
                                    Model.SharedDeviceTypeWithCategories = task.Result.SharedDeviceTypeWithCategories;
                                    this.RefreshDeviceAddresses(null);
                                    this.ResetForceLogout();
                                    this.OnPropertyChanged(() => ForceLogoutIsAvailable);
                                });
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Handler for the user-updated notification. The payload is parsed, and only a
        /// notification for this user's id triggers a fetch. Unsaved or new users (Id 0 or less)
        /// are skipped.
        /// </summary>
        private void RereadUser(NotificationData notificationData)
        {
            if (Model.Site != null)
            {
                if (Model.Id > 0)
                {
                    UserNotification userNotification = UserNotification.Parse(notificationData);
                    if (Model.Id == userNotification.UserId)
                    {
                        UserFacade.Instance.GetUser(Model.Id, Model.Site.ServerEndpoint)
                            .ContinueWith(task =>
                            {
                                if (task.Status != TaskStatus.Faulted)
                                {
                                    Dispatcher.BeginInvoke(() =>
                                    {
                                        // The model is replaced only when the server's timestamp
                                        // bytes differ from the current ones. An unchanged user is
                                        // left as is, so nothing is refreshed.
                                        if (task.Result.Timestamp.SequenceEqual(Model.Timestamp) == false)
                                        {
                                            var currentAvatarState = Model.AvatarClicked;
                                            // The handler is detached before the swap and
                                            // reattached after the site is restored, so the old
                                            // model stops driving updates and setting Site on the
                                            // new one does not reach ModelChanged. The
                                            // avatar-clicked flag is carried over to the new
                                            // model.
                                            Model.PropertyChanged -= ModelChanged;
                                            Model = task.Result;

                                            if (Model.Site == null)
                                            {
                                                // A fetched user without a site takes the last site
                                                // published by the site-selection event.
                                                Model.Site = this.lastSiteSelectedEvent.Payload;
                                            }

                                            Model.PropertyChanged += ModelChanged;
                                            Model.AvatarClicked = currentAvatarState;

                                            RefreshOrganizations();
                                            RefreshRights();
                                            RefreshDeviceAddresses(null);
                                        }
                                    });
                                }
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Sets the access-rights mode, subscribes to user selection, unit setup and the
        /// user-updated topic, builds the close command, then runs each section's initializer.
        /// </summary>
        private void Init()
        {
            InitPredefinedAccessRightMode();
            this.eventAggregator.GetEvent<UserSelectedEvent>().Subscribe(RefreshUser);
            this.eventAggregator.GetEvent<UnitSetupEvent>().Subscribe(UnitSetupChanged);
            PublishSubscribeFacade.Instance.Subscribe("UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2", RereadUser);

            this.Close = new DelegateCommand(() =>
            {
                // Close navigates the region back to the user search view and publishes the menu
                // event with the user-list item so the navigation menu matches.
                this.regionManager.RequestNavigate(RegionName, new Uri(SearchUsersUri, UriKind.Relative));
                this.eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Publish((int)SetUserNavigationMenuEvent.UserNavigationMenuItem.UserList);
            });

            InitRtlsIntegrations();

            InitDevicesAndNumbers();
            InitUserImageDetail();
            InitOrganizationAndRole();
            InitAccessRights();
            InitTitles();
            InitActiveDirectory();
        }



        /// <summary>
        /// The mode defaults to Popup at once and stays so until the settings query returns, which
        /// happens asynchronously on an unspecified thread.
        /// </summary>
        private void InitPredefinedAccessRightMode()
        {
            PredefinedAccessRightsMode = PredefinedAccessRightsModeEnum.Popup;
            String categoryKey = "uniteadmin";
            CommandFacade.SendQuery<ApplicationSettingCategoryQueryResult>(new ApplicationSettingCategoryQuery(Constants.PlatformApplicationIdentifierGuid, categoryKey))
                .ContinueWith(result => {
                    if (result.IsCompleted)
                    {
                        var setting = result.Result.Items?.FirstOrDefault();
                        if (setting != null)
                        {
                            String mode = setting.GetValue(PredefinedAccessRightsModeEnum.Inline.ToString(), UnitePlatformApplicationSettings.Default.PredefinedAccessRightsMode);
                            String compatibilityMode = setting.GetValue(AccessRightsCompatibilityMode.Hide.ToString(), UnitePlatformApplicationSettings.Default.PredefinedAccessRightsCompatibilityMode);

                            // Any stored mode other than Inline maps to Popup. For the
                            // compatibility mode, Warning and Hide set their flags, and any other
                            // value leaves both false.
                            PredefinedAccessRightsMode = mode.Equals(PredefinedAccessRightsModeEnum.Inline.ToString()) ? PredefinedAccessRightsModeEnum.Inline : PredefinedAccessRightsModeEnum.Popup;
                            IsPredefinedAccessRightsCompatibilityModeWarning = compatibilityMode.Equals(AccessRightsCompatibilityMode.Warning.ToString());
                            IsPredefinedAccessRightsCompatibilityModeHide = compatibilityMode.Equals(AccessRightsCompatibilityMode.Hide.ToString());
                        }
                    }
                });
        }

        /// <summary>
        /// Starts the RTLS integration check for the current site with an empty notification.
        /// </summary>
        private void InitRtlsIntegrations()
        {
            //On initialization show no tags
            OnIntegrationsUpdated(new NotificationData());
        }

        private void OnIntegrationsUpdated(NotificationData data)
        {
            // With no site selected yet there is nothing to query, and the badge list is left
            // unchanged.
            if (lastSiteSelectedEvent.Payload == null)
            {
                return;
            }

            // The continuation runs on the caller's synchronization context, so BadgeTypeModels is
            // changed there. A faulted query leaves the flag and the list unchanged.
            AlarmManagementFacade.Instance.GetIntegrationsWithModuleOnly(this.lastSiteSelectedEvent.Payload.Id).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    return;
                }

                HasRtlsIntegration = task.Result.Any(item => item.IntegrationKind == IntegrationKindModel.Rtls);

                // Reads the backing field just set through HasRtlsIntegration. The All check keeps
                // the Id 0 entry from being added twice when integrations are refreshed.
                if (hasRtlsIntegration && BadgeTypeModels.All(type => type.Id != 0))
                {
                    BadgeTypeModels.Add(RtlsBadgeConverter.ToBadgeTypeModel(0));
                }

                if (hasRtlsIntegration == false)
                {
                    BadgeTypeModels.RemoveWhere(type => type.Id == 0);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #region User Image Detail

        public DelegateCommand<Avatar> SelectAvatarCommand { get; set; }
        /// <summary>
        /// Built lazily on the first get and cached in avatars. There are six fixed entries, each
        /// pairing a bitmap loaded from a relative resource URI with the same path string, which
        /// selection later writes to Model.Url.
        /// </summary>
        public List<Avatar> Avatars
        {
            get
            {
                if (avatars != null)
                {
                    return avatars;
                }

                avatars = new List<Avatar>
                {
                    new Avatar
                    {
                        Bitmap = ResourceHelper.GetBitmap(new Uri(ResourcesImagesAvatarsHeadnurseFemalePng, UriKind.Relative)),
                        Path = ResourcesImagesAvatarsHeadnurseFemalePng
                    },
                    new Avatar
                    {
                        Bitmap = ResourceHelper.GetBitmap(new Uri(ResourcesImagesAvatarsHeadnurseMalePng, UriKind.Relative)),
                        Path = ResourcesImagesAvatarsHeadnurseMalePng
                    },
                    new Avatar
                    {
                        Bitmap = ResourceHelper.GetBitmap(new Uri(ResourcesImagesAvatarsNurseFemalePng, UriKind.Relative)),
                        Path = ResourcesImagesAvatarsNurseFemalePng
                    },
                    new Avatar
                    {
                        Bitmap = ResourceHelper.GetBitmap(new Uri(ResourcesImagesAvatarsNurseMalePng, UriKind.Relative)),
                        Path = ResourcesImagesAvatarsNurseMalePng
                    },
                    new Avatar
                    {
                        Bitmap = ResourceHelper.GetBitmap(new Uri(ResourcesImagesAvatarsStaffFemalePng, UriKind.Relative)),
                        Path = ResourcesImagesAvatarsStaffFemalePng
                    },
                    new Avatar
                    {
                        Bitmap = ResourceHelper.GetBitmap(new Uri(ResourcesImagesAvatarsStaffMalePng, UriKind.Relative)),
                        Path = ResourcesImagesAvatarsStaffMalePng
                    }
                };

                return avatars;
            }
        }

        /// <summary>
        /// Returns true and stores the file's bytes in Model.Image only for a PNG or JPEG. Any
        /// exception while opening or decoding, such as a missing or non-image file, shows the
        /// error dialog and returns false.
        /// </summary>
        public bool UploadImage(FileInfo fileInfo)
        {
            try
            {
                using (FileStream file = fileInfo.OpenRead())
                using (Image image = Image.FromStream(file))
                {
                    // The format is judged from the decoded image's RawFormat GUID, not from the
                    // file extension.
                    bool isImageTypeCorrect = image.RawFormat.Guid == ImageFormat.Png.Guid || image.RawFormat.Guid == ImageFormat.Jpeg.Guid;

                    if (!isImageTypeCorrect)
                    {
                        return BadImageType();
                    }
                    // Decoding moved the stream position, so it is rewound before the raw bytes
                    // are read. The original file bytes are stored without re-encoding, and Length
                    // is cast to int.
                    file.Position = 0;

                    using (BinaryReader reader = new BinaryReader(file))
                    {
                        byte[] bytes = reader.ReadBytes((int)file.Length);
                        Model.Image = bytes;
                    }
                }
            }
            catch
            {
                return BadImageType();
            }

            return true;
        }

        /// <summary>
        /// Shows the image-type error dialog and returns false, so callers can return its result
        /// directly.
        /// </summary>
        private bool BadImageType()
        {
            CommonDialogHelpers.ShowInformationDialog(resourceManager, "Users_UploadPictureError_Title", "Users_UploadPictureImageTypeError_Stmt", ModalDialogIconType.Error);
            return false;
        }

        public bool ValidateImageFileSize(long fileSize)
        {
            // The limit is 50 * 1024 = 51200 bytes. A file of exactly 51200 bytes passes, and
            // 51201 fails with a dialog.
            if (fileSize > 50 * 1024)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Users_UploadPictureError_Title", "Users_UploadPictureFileSizeError_Stmt", ModalDialogIconType.Error);
                return false;
            }

            return true;
        }

        private void InitUserImageDetail()
        {
            // Sets AvatarClicked immediately, then sets the avatar path as Model.Url one second
            // later.
            SelectAvatarCommand = new DelegateCommand<Avatar>(avatar =>
            {
                Model.AvatarClicked = true;

                // Disposing the previous timer cancels an earlier pending selection, so with rapid
                // clicks only the last avatar is applied.
                if (timer != null)
                {
                    timer.Dispose();
                }

                //Delay refresh image by 1s to be able to see the checkmark before is refreshed
                timer = new Timer(_ =>
                {
                    // The timer callback runs on a thread-pool thread, so the Url change is
                    // dispatched to the UI thread. The period of -1 ms makes the timer fire once.
                    Dispatcher.BeginInvoke(() =>
                    {
                        Model.Url = avatar.Path;
                    });
                }, null, TimeSpan.FromMilliseconds(1000), TimeSpan.FromMilliseconds(-1));
            });
        }
        #endregion
    }
}
