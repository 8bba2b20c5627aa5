/*
 * Holds the permission flags, sync-source restriction flags, validated name and email properties,
 * error lookup and Prism navigation hooks of the WPF user details view model. RefreshUser is the
 * central entry point. It swaps in a new UserModel and projects the incoming user into it, then
 * fetches a newer image and the site's number plan on the UI synchronization context. It picks
 * create or edit mode from the selected unit and whether the user id is zero, and raises change
 * notifications for every derived flag. The access and "ManagedBy" flags are recomputed on each
 * read from the current claims session, the model's SidAd, OpenIdSubject and IsSyncedFromAup
 * values and the activeDirectory settings, so the UI only sees new values when PropertyChanged is
 * raised for them. Validation errors live in the errors dictionary keyed by property name and are
 * served through INotifyDataErrorInfo, the string indexer and HasError.
 */
using Ascom.Unite.Presentation.Common.Converters;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Views;
using Ascom.Unite.Services.DataContracts.Authorization;
using AscomClaims = Ascom.Unite.Services.DataContracts.Authorization.AscomClaims;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.ServiceFaults;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClaimExtensions = Ascom.Unite.Presentation.Facades.Extensions.ClaimExtensions;
using FeedbackType = Ascom.Unite.Presentation.Controls.Models.FeedbackType;
using UserModel = Ascom.Unite.Presentation.Facades.Models.UserModel;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Raised only through RaiseErrorsChanged; WPF bindings subscribe to it through
        /// INotifyDataErrorInfo to re-query GetErrors for the named property.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #region Commands

        /// <summary>
        /// Subscriptions are forwarded straight to ServiceFaultInfoHandler, so that handler must be
        /// assigned before anything attaches or detaches, or the accessor throws
        /// NullReferenceException.
        /// </summary>
        public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged
        {
            add => ServiceFaultInfoHandler.FaultsChanged += value;
            remove => ServiceFaultInfoHandler.FaultsChanged -= value;
        }

        public bool IsEnabledDevicesAndNumbers
        {
            get { return AllowedToEditUserDevices; }
        }

        public DelegateCommand OpenEditDialogCommand { get; private set; }

        public bool IsEnabledUserAccounts
        {
            // Non-administrator records follow AllowedToEditUserDetails alone. An administrator
            // record is editable only when it is the signed-in user's own: an admin with Id 5
            // viewed by session user 5 gives true, and viewed by session user 7 gives false.
            get { return AllowedToEditUserDetails && ((userModel.IsAdministrator && userModel.Id == ClaimsIdentitySessionManager.Current.UserId) || !userModel.IsAdministrator); }
        }

        public bool IsEnabledUserInformation
        {
            get { return AllowedToEditUserDetails; }
        }

        public bool IsEnabledAccessRights
        {
            get { return AllowedToEditUserAccessRights; }
        }

        #endregion Commands

        #region Access Flags

        public bool AllowedToEditUserAccessRights
        {
            get
            {
                // Only the module of the first device address is checked. A user with no devices
                // skips the module check and depends only on the organization and claim checks
                // below.
                var allowAccess = true;
                if (userModel.DeviceAddresses.Any()) allowAccess = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(userModel.DeviceAddresses.First().DeviceTypeWithCategory.Category.Module.Id);

                // Needs module access, the right to update users in all of the model's
                // organizations, and all three access-role claims (create, remove and read).
                // Missing any one of them disables access-rights editing.
                return allowAccess &&
                       ClaimsIdentitySessionManager.Current.User.AllowedToUpdateUserInformation(
                           userModel.Organizations.ToArray()) &&
                       ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserAccessRoleCreate, false) &&
                       ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserAccessRoleRemove, false) &&
                       ClaimsIdentitySessionManager.Current.User.HasClaim(AscomClaims.UserAccessRoleRead, false);
            }
        }

        public bool AllowedToEditUserDetails
        {
            get
            {
                var allowAccess = true;
                // Same first-device module rule as AllowedToEditUserAccessRights, but without the
                // role claims.
                if (userModel.DeviceAddresses.Any()) allowAccess = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(userModel.DeviceAddresses.First().DeviceTypeWithCategory.Category.Module.Id);

                return allowAccess &&
                       ClaimsIdentitySessionManager.Current.User.AllowedToUpdateUserInformation(
                           userModel.Organizations.ToArray());
            }
        }

        public bool AllowedToEditUserDevices
        {
            get
            {
                var allowAccess = true;
                // Same first-device module rule, combined with the organization-scoped right to
                // change devices instead of user information.
                if (userModel.DeviceAddresses.Any()) allowAccess = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(userModel.DeviceAddresses.First().DeviceTypeWithCategory.Category.Module.Id);

                return allowAccess &&
                       ClaimsIdentitySessionManager.Current.User.AllowedToUpdateDevicesOnUser(
                           userModel.Organizations.ToArray());
            }
        }

        #endregion Access Flags

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>
        /// Counts keys, so a key left with an empty message list still reports errors, whereas
        /// HasError also requires at least one message.
        /// </summary>
        public bool HasErrors => errors.Keys.Count > 0;

        public FeedbackType UserInformationFeedbackType
        {
            get => userInformationFeedbackType;
            set
            {
                userInformationFeedbackType = value;
                OnPropertyChanged(() => UserInformationFeedbackType);
            }
        }

        public string UserInformationFeedbackContent
        {
            get
            {
                // Null and empty both come back as string.Empty, so bindings never receive null.
                if (!string.IsNullOrEmpty(userInformationFeedbackContent))
                {
                    return userInformationFeedbackContent;
                }
                return string.Empty;
            }
            set
            {
                userInformationFeedbackContent = value;
                OnPropertyChanged(() => UserInformationFeedbackContent);
            }
        }

        public Action SelectFirstNameField { get; set; }

        public Action SelectUserNameField { get; set; }

        public TabControl Accordion
        {
            get { return accordion; }
            // Event handlers are attached on every assignment. Selecting tab 0 focuses the
            // first-name field and selecting tab 2 focuses the user-name field; on Loaded, only
            // tab 0 triggers focus.
            set
            {
                accordion = value;
                accordion.SelectionChanged += (sender, args) =>
                {
                    if (accordion.SelectedIndex == 0) SelectFirstNameField?.Invoke();
                    else if (accordion.SelectedIndex == 2) SelectUserNameField?.Invoke();
                };

                accordion.Loaded += (sender, args) =>
                {
                    if (accordion.SelectedIndex == 0) SelectFirstNameField?.Invoke();
                };
            }
        }

        public ICommand Close { get; set; }
        public UserModel Model
        {
            get => userModel;
            // ResetViewModel(false) runs before the notifications, so bindings re-read every
            // listed property from the newly assigned model.
            private set
            {
                userModel = value;
                ResetViewModel(false);
                OnPropertyChanged(() => Initials);
                OnPropertyChanged(() => EmailAddress);
                OnPropertyChanged(() => MiddleName);
                OnPropertyChanged(() => UserName);
                OnPropertyChanged(() => Model);
                OnPropertyChanged(() => CanEditNumberFields);
                OnPropertyChanged(() => CanShowNumberFields);
                OnPropertyChanged(() => PinConfirmation);
                OnPropertyChanged(() => Pin);
                OnPropertyChanged(() => NumberAddress);
                OnPropertyChanged(() => NumberSelected);
                OnPropertyChanged(() => SipId);
                OnPropertyChanged(() => SipPassword);
                OnPropertyChanged(() => SipPasswordConfirmation);
                OnPropertyChanged(() => NumericalUserId);
                OnPropertyChanged(() => ForceLogoutIsAvailable);
            }
        }
        public int SelectedAccordionIndex
        {
            get { return selectedAccordionIndex; }
            set
            {
                selectedAccordionIndex = value;
                // Once Accordion is set, the value must be a valid tab index, because
                // ItemCollection's indexer throws when it is out of range. Before Accordion is
                // set, the index is only stored. No PropertyChanged is raised here.
                var tabItem = Accordion?.Items[selectedAccordionIndex] as TabItem;
                if (tabItem != null && !tabItem.IsSelected)
                    tabItem.IsSelected = true;
            }
        }

        public ModeEnum CurrentMode
        {
            get => currentMode;
            set
            {
                currentMode = value;
                OnPropertyChanged(() => CurrentMode);
            }
        }
        public PredefinedAccessRightsModeEnum PredefinedAccessRightsMode
        {
            get => predefinedAccessRightsMode;
            set
            {
                predefinedAccessRightsMode = value;
                OnPropertyChanged(() => PredefinedAccessRightsMode);
            }
        }
        /// <summary>
        /// Always empty; the per-property messages come from the indexer and GetErrors instead.
        /// </summary>
        public string Error { get { return string.Empty; } }
        
        public bool IsNotUpdating {
            get { return isNotUpdating; } 
            set
            {
                isNotUpdating = value;
                OnPropertyChanged(() => IsNotUpdating);
            } 
        }
        public bool UnsavedChanges 
        { 
            get { return unsavedChanges; } 
            set
            {
                unsavedChanges = value;
                OnPropertyChanged(() => UnsavedChanges);
            } 
        }

        public bool HasRtlsIntegration
        {
            get => hasRtlsIntegration;
            set
            {
                hasRtlsIntegration = value;
                OnPropertyChanged(() => HasRtlsIntegration);
            }
        }
        
        public ObservableCollection<CompetenceTitleModel> CompetenceTitles
        {
            get => competenceTitles;
            set
            {
                competenceTitles = value;
                OnPropertyChanged(() => CompetenceTitles);
            }
        }

        #region Access restrictions

        public bool ManagedByOpenIdSync
        {
            // Requires OpenID to be enabled and an OpenID subject on the model. A user synced from
            // Aup is never treated as OpenID-managed, so Aup sync takes precedence.
            get { return openIdEnabled && !string.IsNullOrEmpty(Model.OpenIdSubject) && !Model.IsSyncedFromAup; }
        }

        public bool CustomAccessRightsManagedByOpenId
        {
            get { return openIdAccessRightsEnabled && !string.IsNullOrEmpty(Model.OpenIdSubject); }
        }

        public bool ManagedByAD
        {
            // ManagedByAD and ManagedBySCIM both need an SidAd and loaded activeDirectory
            // settings, and are told apart only by DomainContextType. For a user with an SidAd,
            // exactly one of them is true once the settings exist.
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType != DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement; }
        }

        public bool ManagedBySCIM
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType == DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement; }
        }

        public bool EmailManagedByADorSCIMorOpenIdSyncOrAupSync
        {
            get
            {
                return !string.IsNullOrEmpty(Model.SidAd) || ManagedByOpenIdSync && Model.EmailAddress.Equals(Model.OpenIdSubject, StringComparison.OrdinalIgnoreCase) || Model.IsSyncedFromAup;
            }
        }

        public bool ManagedByADorSCIMorAupSync
        {
            // Ignores activeDirectory entirely: any SidAd or Aup sync is enough.
            get { return !string.IsNullOrEmpty(Model.SidAd) || Model.IsSyncedFromAup; }
        }

        public bool ManagedByOpenIdSyncOrAupSync
        {
            get { return ManagedByOpenIdSync || Model.IsSyncedFromAup; }
        }

        public bool ManagedByAupSync
        {
            get { return Model.IsSyncedFromAup; }
        }

        public bool DeviceAndNumberManagedByAD
        {
            // The device and number flags add EnableDeviceTypeSetting to the AD/SCIM split used by
            // ManagedByAD and ManagedBySCIM.
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType != DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement && activeDirectory.EnableDeviceTypeSetting; }
        }

        public bool DeviceAndNumberManagedBySCIM
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType == DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement && activeDirectory.EnableDeviceTypeSetting; }
        }

        public bool DeviceAndNumberManagedByADorSCIM
        {
            // The combined variant drops the DomainContextType test, so it equals
            // DeviceAndNumberManagedByAD OR DeviceAndNumberManagedBySCIM.
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.EnableDeviceTypeSetting; }
        }

        public bool AccessRightsManagedByAD
        {
            // The access-rights and organization flags repeat the same split, gated by
            // EnableAccessRightsSetting and EnableOrganizationSetting respectively.
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType != DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement && activeDirectory.EnableAccessRightsSetting; }
        }

        public bool AccessRightsManagedBySCIM
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType == DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement && activeDirectory.EnableAccessRightsSetting; }
        }

        public bool OrganizationManagedByAD
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType != DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement && activeDirectory.EnableOrganizationSetting; }
        }

        public bool OrganizationManagedBySCIM
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.DomainContextType == DomainContextTypeModelEnum.SystemForCrossDomainIdentityManagement && activeDirectory.EnableOrganizationSetting; }
        }

        public bool TitleManagedByADorSCIM
        {
            // The title, PIN and numerical-id flags do not look at DomainContextType, so AD and
            // SCIM users are treated alike.
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.EnableTitleSetting; }
        }

        public bool PinManagedByADorSCIM
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.EnablePinSetting; }
        }

        public bool NumericalUserIdManagedByADorSCIM
        {
            get { return !string.IsNullOrEmpty(Model.SidAd) && activeDirectory != null && activeDirectory.EnableNumericalUserIdSetting; }
        }

        public bool InitialsManagedByAD
        {
            get
            {
                // Passing this guard means an SidAd is present and activeDirectory is non-null,
                // because the two flags together cover both context types. Initials then count as
                // managed only in Import mode.
                if (!ManagedByAD
                    && !ManagedBySCIM)
                {
                    return false;
                }

                return activeDirectory != null && activeDirectory.EnableInitialSetting == ActiveDirectoryImportInitialsModeEnumModel.Import;
            }
        }

        public bool InitialsManagedByADOrAupSync
        {
            get
            {
                if (!ManagedByAD
                    && !ManagedBySCIM)
                {
                    // Without an AD or SCIM source, Aup sync alone decides.
                    return Model.IsSyncedFromAup;
                }

                return Model.IsSyncedFromAup || activeDirectory != null && activeDirectory.EnableInitialSetting == ActiveDirectoryImportInitialsModeEnumModel.Import;
            }
        }

        #endregion

        #region Validation

        public string MiddleName
        {
            get => Model == null ? string.Empty : Model.MiddleName;
            set
            {
                // The raw input is stored in the backing field even while resetting. The getter
                // reads from Model, so the field does not affect what is displayed.
                middleName = value;

                // During a reset the value is neither validated nor written to Model.
                if (isResetting)
                {
                    return;
                }

                // The commit (writing Model, clearing the MiddlenameField error and notifying) is
                // passed to Validate as a callback, so whether and when Model changes is up to
                // Validate.
                Validate(() => MiddleName, () =>
                {
                    Model.MiddleName = value;
                    RemoveError(MiddlenameField);
                    OnPropertyChanged(() => MiddleName);
                });
            }
        }

        public string Initials
        {
            get => Model == null ? string.Empty : Model.Initials;
            set
            {
                initials = value;

                if (isResetting)
                {
                    return;
                }

                // Same pattern as MiddleName: the committing callback clears the error under
                // InitialsField.
                Validate(() => Initials, () =>
                {
                    Model.Initials = value;
                    RemoveError(InitialsField);
                    OnPropertyChanged(() => Initials);
                });
            }
        }

        public string EmailAddress
        {
            get => Model == null ? string.Empty : Model.EmailAddress;
            set
            {
                emailAddress = value;

                if (isResetting)
                {
                    return;
                }

                // Same pattern as MiddleName: the committing callback clears the error under
                // EmailAddressField.
                Validate(() => EmailAddress, () =>
                {
                    Model.EmailAddress = value;
                    RemoveError(EmailAddressField);
                    OnPropertyChanged(() => EmailAddress);
                });
            }
        }

        public string this[string propertyName]
        {
            // Joins every message for the property with newlines, so ["Required", "Too long"]
            // becomes two lines. Returns null when the property has no entry.
            get => errors.ContainsKey(propertyName) ? string.Join(Environment.NewLine, errors[propertyName]) : null;
        }

        public bool HasError<T>(Expression<Func<T>> ex)
        {
            // Only member-access lambdas such as () => Pin are understood, and the member name is
            // the dictionary key. Any other expression shape returns false.
            if (ex.Body is MemberExpression memberExpression)
            {
                string propertyName = memberExpression.Member.Name;
                return errors.ContainsKey(propertyName) && errors[propertyName].Count > 0;
            }

            return false;
        }
        #endregion

        public void RefreshUser(UserModel user)
        {
            // Assigning through the Model setter already runs ResetViewModel(false) and raises the
            // model-bound notifications for the empty model.
            Model = new UserModel();
            // The comparison is against the Id of the freshly created model, not against the
            // previously shown user.
            var resettingViewModel = user == null || user.Id != Model.Id;
            ResetViewModel(resettingViewModel);

            if (user != null)
            {
                // Copies the incoming user into Model. Project is given a callback that sets
                // nonUserUpdate to whatever flag it is passed.
                UserConverter.Project(user, Model, protect => nonUserUpdate = protect);

                // We need to replace with newest image from server
                if (user.ServerEndpoint != null)
                {
                    // The requested model is captured so a reply that arrives after another
                    // RefreshUser has replaced Model is dropped. A faulted or cancelled fetch
                    // leaves the projected image in place.
                    var requestedModel = Model;
                    UserFacade.Instance.GetUser(user.Id, user.ServerEndpoint)
                        .ContinueWith(userTask =>
                        {
                            if (userTask.Exception != null || userTask.IsCanceled || Model != requestedModel)
                            {
                                return;
                            }

                            // The image write is bracketed by nonUserUpdate so the change is
                            // marked as not coming from the user.
                            nonUserUpdate = true;
                            Model.Image = userTask.Result.Image;
                            nonUserUpdate = false;
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }

                ResetUserAccountFeedback();

                // Edit mode is the default here; an Id of 0 switches to a create mode further
                // down.
                CurrentMode = SelectedUnit != null
                    ? ModeEnum.EditUnit
                    : ModeEnum.EditNormal;

                RefreshRights();
                RefreshDeviceTypeWithCategories();
                RefreshDeviceAddresses();
                OnPropertyChanged(() => Initials);
                OnPropertyChanged(() => EmailAddress);
                OnPropertyChanged(() => MiddleName);
                OnPropertyChanged(() => UserName);
                OnPropertyChanged(() => Password);
                OnPropertyChanged(() => PasswordConfirmation);
                OnPropertyChanged(() => AuthorizedByAD);
                OnPropertyChanged(() => NumberSelected);
                OnPropertyChanged(() => Pin);
                OnPropertyChanged(() => PinConfirmation);
                OnPropertyChanged(() => Model.CompetenceTitle);

                OnPropertyChanged(() => ManagedByAD);
                OnPropertyChanged(() => ManagedBySCIM);
                OnPropertyChanged(() => ManagedByOpenIdSync);
                OnPropertyChanged(() => ManagedByAupSync);
                OnPropertyChanged(() => ManagedByOpenIdSyncOrAupSync);
                OnPropertyChanged(() => CustomAccessRightsManagedByOpenId);
                OnPropertyChanged(() => ManagedByADorSCIMorAupSync);
                OnPropertyChanged(() => EmailManagedByADorSCIMorOpenIdSyncOrAupSync);
                OnPropertyChanged(() => DeviceAndNumberManagedByAD);
                OnPropertyChanged(() => DeviceAndNumberManagedBySCIM);
                OnPropertyChanged(() => DeviceAndNumberManagedByADorSCIM);
                OnPropertyChanged(() => AccessRightsManagedByAD);
                OnPropertyChanged(() => AccessRightsManagedBySCIM);
                OnPropertyChanged(() => OrganizationManagedByAD);
                OnPropertyChanged(() => OrganizationManagedBySCIM);
                OnPropertyChanged(() => TitleManagedByADorSCIM);
                OnPropertyChanged(() => InitialsManagedByAD);
                OnPropertyChanged(() => InitialsManagedByADOrAupSync);
                OnPropertyChanged(() => PinIsEnabled);
                OnPropertyChanged(() => NumericalUserIdIsEnabled);
                OnPropertyChanged(() => SipId);
                OnPropertyChanged(() => SipPassword);
                OnPropertyChanged(() => SipPasswordConfirmation);
                OnPropertyChanged(() => NumericalUserId);
                OnPropertyChanged(() => ForceLogoutIsAvailable);

                RaiseAccessFlags();

                // An Id of 0 marks an unsaved user, so the mode becomes create and the site comes
                // from the last site selection.
                if (user.Id == 0)
                {
                    // This is a new user.
                    CurrentMode = SelectedUnit != null ? ModeEnum.CreateUnit : ModeEnum.CreateNormal;
                    Model.Site = lastSiteSelectedEvent.Payload;
                    TryUpdateModel();
                }

                RefreshRtlsBadges();

                // Falls back to the last selected site only when neither the projected model nor
                // the source user has a site.
                if (Model.Site == null && user.Site == null)
                {
                    Model.Site = lastSiteSelectedEvent.Payload;
                }

                // numberPlan keeps its previous value until this reply is applied on the UI
                // context.
                SystemSetupFacade.Instance.GetNumberPlan(Model.Site)
                    .ContinueWith(task =>
                    {
                        numberPlan = task.Result;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // This is a new user.
                CurrentMode = SelectedUnit != null ? ModeEnum.CreateUnit : ModeEnum.CreateNormal;
                // With no user passed in, a site must already have been selected; otherwise this
                // throws before the model gets a site.
                if (lastSiteSelectedEvent.Payload == null)
                {
                    throw new InvalidOperationException();
                }
                Model.Site = lastSiteSelectedEvent.Payload;
            }

            // ModelChanged is subscribed only after projection and site assignment, so those setup
            // writes do not reach it.
            RefreshOrganizations();
            Model.PropertyChanged += ModelChanged;
            // Going through the setter selects the first tab when Accordion is set, which also
            // lets the SelectionChanged handler focus the first-name field.
            SelectedAccordionIndex = 0;
            creatingAccount = false;
            renamingAccount = false;
        }

        /// <summary>
        /// Only swaps between the normal and unit variants of the current create or edit mode. For
        /// example, EditNormal with a non-null unit becomes EditUnit; modes not listed in the
        /// switch are left unchanged.
        /// </summary>
        public void UnitSetupChanged(OrganizationModel organizationModel)
        {
            SelectedUnit = organizationModel;
            // When selecting a new unit, the page mode and layouts are updated to display the added info
            if (organizationModel != null)
            {
                switch (CurrentMode)
                {
                    // From normal to unit
                    case ModeEnum.CreateNormal:
                        CurrentMode = ModeEnum.CreateUnit;
                        break;
                    case ModeEnum.EditNormal:
                        CurrentMode = ModeEnum.EditUnit;
                        break;
                }
            }
            else
            {
                switch (CurrentMode)
                {
                    // From unit to normal
                    case ModeEnum.CreateUnit:
                        CurrentMode = ModeEnum.CreateNormal;
                        break;
                    case ModeEnum.EditUnit:
                        CurrentMode = ModeEnum.EditNormal;
                        break;
                }
            }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Null or unknown property names get a new empty list, so callers never receive null.
            if (propertyName == null || !errors.ContainsKey(propertyName)) return new List<string>();
            return errors[propertyName];
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            // Events are raised for the given property name even if its entry was just removed,
            // letting bindings clear stale messages.
            if (ErrorsChanged != null)
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Publish(-1);
            // SelectFirstNameField is invoked without a null check, so the view must assign it
            // before navigation reaches this model.
            SelectFirstNameField();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so Prism reuses this instance for every navigation request to the view.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Pending service faults are cleared on leaving the view, so they are not shown again
            // on return.
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        public void OnSystemSetupNavigation(string obj)
        {
            // Clears service faults when system setup navigation is signalled, matching
            // OnNavigatedFrom.
            ServiceFaultInfoHandler.RemoveAllFaults();
        }

        /// <summary>
        /// Resets the password feedback
        /// </summary>
        public void ResetUserAccountFeedback()
        {
            // The account feedback is keyed by PasswordField and reset to empty text with no
            // feedback type.
            SetUserAccountFeedback(PasswordField, string.Empty, FeedbackType.None);
        }

        public void ResetPinFeedback()
        {
            // Clears the errors for both PIN fields and disables the confirmation box, so a new
            // PIN has to be entered before confirmation is enabled again.
            this.RemoveError(() => Pin);
            this.RemoveError(() => PinConfirmation);
            this.PinConfirmationBoxIsEnabled = false;
        }
    }
}
