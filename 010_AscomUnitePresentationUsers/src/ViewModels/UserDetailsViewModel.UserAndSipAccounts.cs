/*
 * Backs the user-account fields (username, password, password confirmation), the SIP-account
 * fields (SIP id, SIP password, SIP password confirmation), the numerical user id and the AD
 * authorization switch of the user details editor. Getters fill an empty or null field from Model
 * on first read and, as a side effect, recompute which dependent input boxes are enabled and which
 * warning is shown. Setters store the typed value, then validate it and write it to Model only
 * when validation passes. Password edits go Password or PasswordConfirmation setter, then
 * CheckForPasswordReset, then ValidatePasswordAndPasswordConfirmation, then ResetPassword, which
 * calls UserFacade asynchronously and applies the result through Facades.Dispatcher. The
 * isResetting flag blocks model loading, validation and model writes throughout.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Resources;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.Resources;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel
    {
        /// <summary>
        ///  Type of the SIP account feedback alert
        /// </summary>
        public FeedbackType SipAccountFeedbackType
        {
            // SetSipAccountFeedback reads this value to decide whether a new SIP message may
            // replace the current one.
            get { return sipAccountFeedbackType; }
            set
            {
                sipAccountFeedbackType = value;
                OnPropertyChanged(() => SipAccountFeedbackType);
            }
        }

        /// <summary>
        /// Content of the SIP account feedback
        /// </summary>
        public string SipAccountFeedbackContent
        {
            get { return sipAccountFeedbackContent; }
            set
            {
                sipAccountFeedbackContent = value;
                OnPropertyChanged(() => SipAccountFeedbackContent);
            }
        }

        /// <summary>
        /// Watermark Text for username field
        /// </summary>
        public string UserNameWatermarkText { get; set; }

        /// <summary>
        /// Gets whether the user is authorized by AD
        /// </summary>
        public bool AuthorizedByAD
        {
            // There is no backing field, so AuthorizedByAD changes whenever anything assigns
            // Model.SidAd, including the asynchronous completion of GetSidAd.
            get { return Model.SidAd != null; }
            set
            {
                // Setting true does not fill SidAd at once: GetSidAd resolves it later and raises
                // its own notifications, so right after this setter AuthorizedByAD still reflects
                // the old SidAd.
                if (value)
                {
                    GetSidAd();
                }
                else
                {
                    Model.SidAd = null;
                }
                // Every property derived from SidAd is raised so bound controls re-evaluate their
                // enabled state; a new SidAd-dependent property has to be added here and in
                // GetSidAd.
                OnPropertyChanged(() => ManagedByAD);
                OnPropertyChanged(() => ManagedBySCIM);
                OnPropertyChanged(() => AuthorizedByAD);
                OnPropertyChanged(() => ManagedByADorSCIMorAupSync);
                OnPropertyChanged(() => EmailManagedByADorSCIMorOpenIdSyncOrAupSync);
                OnPropertyChanged(() => UserNameBoxIsEnabled);
                OnPropertyChanged(() => PasswordBoxIsEnabled);
                OnPropertyChanged(() => PasswordConfirmationBoxIsEnabled);
                OnPropertyChanged(() => NumericalUserIdIsEnabled);
                OnPropertyChanged(() => PinIsEnabled);
            }
        }

        /// <summary>
        /// Bindings read this getter repeatedly, and each read can load the model name, set the
        /// password warning, and update the password box flags and the watermark.
        /// </summary>
        public string UserName
        {
            get
            {
                // If the user name is still empty, load it from the model.
                // This is necessary for loading the model data.
                if (string.IsNullOrEmpty(username) && isResetting == false)
                {
                    // Because the reload triggers on empty, the setter nulls Model.UserName when a
                    // saved name is cleared, so this line does not bring the old name back.
                    username = Model.UserName;
                }

                // Determine if password is needed
                if (isResetting == false && creatingAccount == false && renamingAccount == false && (string.IsNullOrEmpty(username) == false && string.IsNullOrEmpty(Model.PasswordHash) && HasError(() => UserName) == false && AuthorizedByAD == false && ManagedByOpenIdSync == false))
                {
                    // The warning appears only for a valid, saved name that has no stored hash, is
                    // not AD-authorized or OpenId-synced, and is not being created or renamed in
                    // this session; the branches are checked in order, so only one message is set.
                    if (openIdEnabled)
                    {
                        SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_Warning_PasswordNeeded_WithOpenIdEnabled, FeedbackType.Warning);
                    }
                    else if (Model.IsSyncedFromAup)
                    {
                       SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_Warning_PasswordNeeded_WhenSyncedFromAup, FeedbackType.Warning);
                    }
                    else
                    {
                        SetUserAccountFeedback(PasswordField, LocalizationResource.Users_UserAccounts_Warning_PasswordNeeded, FeedbackType.Warning);
                    }                  
                }

                // Enable/disable the password and password confirmation fields.
                if (isResetting == false)
                {
                    // A password can be entered only after a valid non-empty name; the
                    // PasswordBoxIsEnabled getter also turns it off for AD-authorized users.
                    PasswordBoxIsEnabled = string.IsNullOrEmpty(username) == false && HasError(() => UserName) == false;

                    //We have changed our approach about username validation and how user can make changes to username.
                    //From now, user is not able to remove username once saved. So, we have disabled password confirmation when username hasError.
                    if (HasError(() => UserName))
                        PasswordConfirmationBoxIsEnabled = false;

                    //We must get field watermark based on the new value.
                    UserNameWatermarkText = PasswordBoxIsEnabled ? string.Empty : LocalizationResource.Users_UserAccounts_UsernameWatermark;
                }

                return username;
            }
            set
            {
                // The previous name is kept so the transition checks below and the validation
                // failure callback can compare against it.
                var oldValue = username;
                username = value?.Trim();

                // Transitions are classified on the untrimmed value: "ann" to "" marks a reset and
                // clears the model name, "" to "bob" marks creation, and "ann" to "bob" marks a
                // rename. "   " counts as non-empty here even though username stores "". The
                // creating and renaming flags suppress the password-needed warning in the getter.
                if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(oldValue) && !isResetting)
                {
                    resettingAccount = true;
                    Model.UserName = null;
                }

                if (string.IsNullOrEmpty(oldValue) && !string.IsNullOrEmpty(value) && !isResetting)
                {
                    creatingAccount = true;
                }

                if (!string.IsNullOrEmpty(oldValue) && !string.IsNullOrEmpty(value) && !isResetting)
                {
                    renamingAccount = true;
                }

                // The old error is removed before notifying so the getter's HasError checks see a
                // clean state; the Validate call below may add it again.
                RemoveError(() => UserName);
                OnPropertyChanged(() => UserName);
                OnPropertyChanged(() => UserNameBoxIsEnabled);

                if (isResetting == false)
                {
                    // On failure Model.UserName is left untouched, and if there was a previous
                    // name the field reverts to it; a failed first entry keeps the invalid text on
                    // screen.
                    Validate(() => UserName, () =>
                                             {
                                                 // The model receives the trimmed value only when
                                                 // validation passes, matching what the field shows.
                                                 Model.UserName = value?.Trim();
                                             }, () =>
                                                {
                                                    if (string.IsNullOrEmpty(oldValue) == false)
                                                    {
                                                        username = oldValue;
                                                        OnPropertyChanged(() => UserName);
                                                    }
                                                });
                }
            }
        }

        public string Password
        {
            get
            {
                if (string.IsNullOrEmpty(Model.PasswordHash) == false && string.IsNullOrEmpty(password))
                {
                    // The stored hash fills the box so a saved password appears present; later
                    // comparisons against Model.PasswordHash tell an untouched field from a typed
                    // one.
                    password = Model.PasswordHash;
                }

                if (isResetting == false)
                {
                    // Confirmation opens only for typed input: with stored hash "h", a password of
                    // "h" keeps it disabled, while typing "x" enables it.
                    PasswordConfirmationBoxIsEnabled = string.IsNullOrEmpty(password) == false && password != Model.PasswordHash;
                }

                return password;
            }

            set
            {
                password = value;

                if (isResetting == false)
                {
                    // When a saved password is edited while the confirmation still holds the hash,
                    // both the confirmation and Model.PasswordHash are cleared so the old hash can
                    // no longer confirm the new value and the getters stop reloading it.
                    if (value != Model.PasswordHash && Model.PasswordHash != null && PasswordConfirmation == Model.PasswordHash)
                    {
                        passwordConfirmation = Model.PasswordHash = null;
                        password = value;
                        OnPropertyChanged(() => PasswordConfirmation);
                    }

                    // Validation runs on every password edit, even when the confirmation is still
                    // empty.
                    CheckForPasswordReset();
                }

                OnPropertyChanged(() => Password);
            }
        }

        public string PasswordConfirmation
        {
            get
            {
                if (string.IsNullOrEmpty(Model.PasswordHash) == false && string.IsNullOrEmpty(passwordConfirmation))
                {
                    // Same lazy fill as Password, so an untouched pair compares equal to the
                    // stored hash.
                    passwordConfirmation = Model.PasswordHash;
                }

                return passwordConfirmation;
            }

            set
            {
                passwordConfirmation = value;

                // Clearing the confirmation starts neither validation nor a reset.
                if (isResetting == false && string.IsNullOrEmpty(passwordConfirmation) == false)
                {
                    CheckForPasswordReset();
                }

                OnPropertyChanged(() => PasswordConfirmation);
            }
        }

        public bool PasswordChanged
        {
            get { return passwordChanged; }
            // Only ResetPassword changes this: it sets false before sending the request and true
            // after a successful reply.
            private set
            {
                passwordChanged = value;
                OnPropertyChanged(() => PasswordChanged);
            }
        }

        public bool PasswordBoxIsEnabled
        {
            // AD authorization overrides the stored flag, whatever the username getter last
            // assigned.
            get { return passwordBoxIsEnabled && !AuthorizedByAD; }
            set
            {
                passwordBoxIsEnabled = value;
                OnPropertyChanged(() => PasswordBoxIsEnabled);
            }
        }

        public bool UserNameBoxIsEnabled
        {
            // Username editing is locked for the whole time the user is AD-authorized.
            get { return !AuthorizedByAD; }
        }

        public bool PasswordConfirmationBoxIsEnabled
        {
            get { return passwordConfirmationBoxIsEnabled && !AuthorizedByAD; }
            set
            {
                passwordConfirmationBoxIsEnabled = value;
                OnPropertyChanged(() => PasswordConfirmationBoxIsEnabled);
            }
        }

        /// <summary>
        /// Read-only inverse; the AuthorizedByAD setter and GetSidAd raise its notification.
        /// </summary>
        public bool NumericalUserIdIsEnabled { get { return !NumericalUserIdManagedByADorSCIM; } }

        public bool PinIsEnabled { get { return !PinManagedByADorSCIM; } }

        public bool PinConfirmationBoxIsEnabled
        {
            // Both the stored flag and PinIsEnabled must be true for the box to be usable.
            get { return pinConfirmationBoxIsEnabled && PinIsEnabled; }
            set
            {
                pinConfirmationBoxIsEnabled = value;
                OnPropertyChanged(() => PinConfirmationBoxIsEnabled);
            }
        }

        public string SipId
        {
            get
            {
                // The check is on null, not empty, so a SIP id the user has cleared to "" is not
                // reloaded from the model.
                if (sipId == null && isResetting == false)
                {
                    sipId = Model.SipId;
                }

                if (isResetting == false)
                {
                    // Same rule as for the username: the SIP password opens only for a non-empty,
                    // error-free SIP id.
                    SipPasswordBoxIsEnabled = string.IsNullOrEmpty(sipId) == false && HasError(() => SipId) == false;

                    if (HasError(() => SipId))
                    {
                        SipPasswordConfirmationBoxIsEnabled = false;
                    }
                }

                return sipId;
            }

            set
            {
                sipId = value?.Trim();

                // Only an exact empty string clears Model.SipId and the SIP password; a
                // whitespace-only value trims to "" and is stored through the next branch.
                if (value == string.Empty && isResetting == false)
                {
                    Model.SipId = null;
                    SipPassword = string.Empty; // clearing password will also clear confirm password
                }
                else if (value != null)
                {
                    // A null value leaves Model.SipId as it was.
                    Model.SipId = sipId;
                }

                OnPropertyChanged(() => SipId);
            }
        }

        public string SipPassword
        {
            get
            {
                // Loads only on null, so an empty string the user set stays empty.
                if (string.IsNullOrEmpty(Model.SipPassword) == false && sipPassword == null)
                {
                    sipPassword = Model.SipPassword;
                }

                if (isResetting == false)
                {
                    // With a stored SIP password "s" loaded into both fields, they are equal and
                    // the confirmation stays disabled; typing "t" makes them differ and enables
                    // it.
                    SipPasswordConfirmationBoxIsEnabled = !string.IsNullOrEmpty(sipPassword) && SipPasswordConfirmation != sipPassword;
                }

                return sipPassword;
            }

            set
            {
                sipPassword = value;

                if (isResetting == false)
                {
                    if (value != Model.SipPassword)
                    {
                        // A new value wipes the confirmation so it must be typed again; the field
                        // is written directly to avoid that setter's validation.
                        sipPasswordConfirmation = string.Empty;
                        OnPropertyChanged(() => SipPasswordConfirmation);
                    }

                    // Validation, and a model write when it passes, happen on every SIP password
                    // edit.
                    ResetSipPassword(sipPassword);
                }

                OnPropertyChanged(() => SipPassword);
            }
        }

        public string SipPasswordConfirmation
        {
            get
            {
                if (string.IsNullOrEmpty(Model.SipPassword) == false && sipPasswordConfirmation == null)
                {
                    // Same lazy fill as SipPassword, so a loaded pair starts out equal.
                    sipPasswordConfirmation = Model.SipPassword;
                }

                return sipPasswordConfirmation;
            }

            set
            {
                sipPasswordConfirmation = value;

                // An empty confirmation triggers no validation, as with the user password
                // confirmation.
                if (isResetting == false && string.IsNullOrEmpty(sipPasswordConfirmation) == false)
                {
                    ResetSipPassword(sipPassword);
                }

                OnPropertyChanged(() => SipPasswordConfirmation);
            }
        }

        public bool SipPasswordBoxIsEnabled
        {
            get { return sipPasswordBoxIsEnabled; }
            set
            {
                // Unlike the user-account boxes, the SIP boxes are plain flags and are not
                // combined with the AD state.
                sipPasswordBoxIsEnabled = value;
                OnPropertyChanged(() => SipPasswordBoxIsEnabled);
            }
        }

        public bool SipPasswordConfirmationBoxIsEnabled
        {
            get { return sipPasswordConfirmationBoxIsEnabled; }
            set
            {
                sipPasswordConfirmationBoxIsEnabled = value;
                OnPropertyChanged(() => SipPasswordConfirmationBoxIsEnabled);
            }
        }

        public string NumericalUserId
        {
            get
            {
                if (string.IsNullOrEmpty(Model.NumericalUserId) == false && string.IsNullOrEmpty(numericalUserId))
                {
                    numericalUserId = Model.NumericalUserId;
                }

                return numericalUserId;
            }

            set
            {
                // The typed value is kept in the field before validation so the box shows it even
                // when it is invalid.
                numericalUserId = value;

                RemoveError(() => NumericalUserId);

                if (isResetting == false)
                {
                    // Validate is called with no callbacks, so success is checked through
                    // HasError; an invalid value leaves the previous Model.NumericalUserId.
                    Validate(() => NumericalUserId, null, null);

                    if (HasError(() => NumericalUserId) == false)
                    {
                        Model.NumericalUserId = value;
                    }
                }

                OnPropertyChanged(() => NumericalUserId);
            }
        }

        public void GetSidAd()
        {
            // The busy flag is cleared in the dispatcher callback on both success and failure.
            IsBusyValidatingUsernameInAd = true;

            UserFacade.Instance.GetSidAd(Model.Id, Model.Site).ContinueWith(task =>
            {
                // Model and notification updates are posted through Facades.Dispatcher instead of
                // running inside the task continuation.
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    // A faulted task shows the generic validation-problem text, and a null result
                    // shows the not-in-AD text formatted with Model.UserName; in both cases SidAd
                    // is nulled, so AuthorizedByAD reads false again.
                    if (task.IsFaulted || task.Result == null)
                    {
                        string informationText = task.IsFaulted
                            ? resourceManager.GetStringSafe("Users_UserAccounts_Information_UserName_ProblemValidating")
                            : string.Format(resourceManager.GetStringSafe("Users_UserAccounts_Information_UserName_Not_In_AD"), Model.UserName);

                        CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                                                        "Error_Title",
                                                                        () => informationText,
                                                                        ModalDialogIconType.Attention);
                        Model.SidAd = null;
                    }
                    else
                    {
                        Model.SidAd = task.Result;
                    }

                    IsBusyValidatingUsernameInAd = false;

                    // The same notifications as the AuthorizedByAD setter, apart from the two
                    // ManagedByADorSCIM… combinations.
                    OnPropertyChanged(() => ManagedByAD);
                    OnPropertyChanged(() => ManagedBySCIM);
                    OnPropertyChanged(() => AuthorizedByAD);
                    OnPropertyChanged(() => UserNameBoxIsEnabled);
                    OnPropertyChanged(() => PasswordBoxIsEnabled);
                    OnPropertyChanged(() => PasswordConfirmationBoxIsEnabled);

                    OnPropertyChanged(() => NumericalUserIdIsEnabled);
                    OnPropertyChanged(() => PinIsEnabled);
                });
            });
        }

        /// <summary>
        /// Validates the password and the password confirmation
        /// </summary>
        public void CheckForPasswordReset()
        {
            // Both password setters enter here.
            ValidatePasswordAndPasswordConfirmation();
        }

        /// <summary>
        /// Resets the password by calling the ResetPassword of the facade
        /// </summary>
        private void ResetPassword()
        {
            // Errors are checked on both fields; ValidatePasswordAndPasswordConfirmation calls
            // this only after Password has passed.
            if (HasError(() => Password) == false && HasError(() => PasswordConfirmation) == false)
            {
                // A request is sent for a non-empty pair whose confirmation differs from the
                // stored hash, since a confirmation equal to the hash means the field is
                // untouched, or whenever the user is AD-authorized, even with an empty password.
                if ((string.IsNullOrEmpty(Password) == false && string.IsNullOrEmpty(passwordConfirmation) == false &&
                     passwordConfirmation != Model.PasswordHash) || AuthorizedByAD)
                {
                    // Old feedback and the changed flag are cleared before the request, so a
                    // previous success message does not remain while it is pending.
                    ResetUserAccountFeedback();
                    PasswordChanged = false;
                    UserFacade.Instance.ResetPassword(Model, Password, null)
                              .ContinueWith(task =>
                                            {
                                                // A failed request ends silently: PasswordChanged
                                                // stays false and no feedback is shown.
                                                if (task.IsFaulted)
                                                {
                                                    return;
                                                }

                                                Facades.Dispatcher.BeginInvoke(() =>
                                                                               {
                                                                                   PasswordChanged = true;

                                                                                   // The message is chosen from AuthorizedByAD at
                                                                                   // completion time, not at request time.
                                                                                   SetUserAccountFeedback(PasswordField, AuthorizedByAD
                                                                                                                             ? LocalizationResource.Users_UserAccounts_Information_AuthorizedByAD
                                                                                                                             : LocalizationResource.Users_UserAccounts_Information_PasswordWasChanged, FeedbackType.Information);

                                                                                   // After a successful change the confirmation box is
                                                                                   // locked until a new password is typed.
                                                                                   PasswordConfirmationBoxIsEnabled = false;

                                                                                   //trigger user name selection
                                                                                   if (SelectUserNameField != null)
                                                                                   {
                                                                                       // The delegate is assigned elsewhere and is called
                                                                                       // only when set.
                                                                                       SelectUserNameField();
                                                                                   }
                                                                               });
                                            });
                }
            }
        }

        /// <summary>
        /// Validates password and password confirmation
        /// </summary>
        private void ValidatePasswordAndPasswordConfirmation()
        {
            // Feedback and both errors are cleared before revalidating, so messages from a
            // previous attempt do not linger.
            ResetUserAccountFeedback();
            RemoveError(() => Password);
            RemoveError(() => PasswordConfirmation);

            if (isResetting == false)
            {
                // The confirmation is validated only when the password itself passes, so a
                // mismatch error never appears next to an invalid password; a pair that validates
                // equal is sent as the new password.
                Validate(() => Password, () =>
                                         {
                                             Validate(() => PasswordConfirmation, null, null);
                                             ResetPassword();
                                         }, null);
            }
        }

        /// <summary>
        /// Resets the feedback of the SIP account
        /// </summary>
        public void ResetSipAccountFeedback()
        {
            // FeedbackType.None always wins in SetSipAccountFeedback, so this clears the SIP
            // feedback unconditionally.
            SetSipAccountFeedback("SipId", string.Empty, FeedbackType.None);
        }

        /// <summary>
        /// Set SIP account feedback, with priority based on <see cref="FeedbackType"/>
        /// </summary>
        public void SetSipAccountFeedback(string propertyName, string feedbackContent, FeedbackType newFeedbackType)
        {
            // Only these two property names affect SIP feedback; any other name is ignored.
            if (propertyName == "SipId" || propertyName == "SipPassword")
            {
                // Priority follows the enum order: a new type replaces the current one only if it
                // is strictly greater, so a second Warning after a Warning is dropped and the
                // first text remains.
                if (newFeedbackType == FeedbackType.None || newFeedbackType > SipAccountFeedbackType)
                {
                    SipAccountFeedbackType = newFeedbackType;
                    SipAccountFeedbackContent = feedbackContent;
                }
            }
        }

        /// <summary>
        /// Validates the SIP password and stores it in the model
        /// </summary>
        private void ResetSipPassword(string value)
        {
            // Each SIP edit starts from cleared feedback and errors.
            ResetSipAccountFeedback();
            RemoveError(() => SipPassword);
            RemoveError(() => SipPasswordConfirmation);

            if (isResetting == false)
            {
                // Both SIP fields are validated on every call, independently of each other, unlike
                // the user password, where the confirmation waits for the password to pass.
                Validate(() => SipPassword, null, null);
                Validate(() => SipPasswordConfirmation, null, null);

                if (HasError(() => SipPassword) == false && HasError(() => SipPasswordConfirmation) == false)
                {
                    // Model.SipPassword is written only when both fields are error-free.
                    Model.SipPassword = value;
                    Facades.Dispatcher.BeginInvoke(() =>
                                                   {
                                                   });
                }
            }
        }
    }
}
