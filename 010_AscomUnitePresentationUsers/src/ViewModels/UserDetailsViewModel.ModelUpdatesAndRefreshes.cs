/*
 * Saves the user being edited to the server through UserFacade, using CurrentMode to choose
 * between adding a user, adding a user and linking it to a unit, or updating an existing one, and
 * then reloads the related data. The same code refreshes organization membership, OpenID and
 * Active Directory settings, competence titles and the user record, and it keeps the per-property
 * error lists and the account feedback messages. Two flags are shared across all of these.
 * IsNotUpdating blocks a second save while one is in flight, and nonUserUpdate marks changes the
 * code makes itself so they do not start a save. Continuations that touch Model run on the
 * captured synchronization context, and several property notifications are queued through
 * Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Resources;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Models;
using Ascom.Unite.Presentation.Users.Resources;
using LocalizationResource = Ascom.Unite.Presentation.Users.Resources.LocalizationResource;
using Ascom.Unite.Presentation.Users.Views;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        // Everything that contributes to user account status
        public void SetUserAccountFeedback(string propertyName, string feedbackContent, FeedbackType newFeedbackType)
        {
            // Fields fall into two groups, and each group has its own feedback slot. User name and
            // password feed the user account message. The SIP email, SIP password, SIP id and
            // RtlsBadgeInput feed the SIP account message. Any other property name leaves both
            // slots unchanged.
            if (propertyName == UserNameField || propertyName == PasswordField)
            {
                // A Success type always replaces the current message. Any other type replaces it
                // only if its enum value is greater than the current type's. An equal or lower
                // value is ignored, so a weaker message cannot hide a stronger one until the
                // feedback is reset.
                if (newFeedbackType == FeedbackType.Success || newFeedbackType > UserAccountFeedbackType)
                {
                    UserAccountFeedbackType = newFeedbackType;
                    UserAccountFeedbackContent = feedbackContent;
                }
            }
            else if (propertyName == SipEmailAddressField ||
                     propertyName == SipPasswordField ||
                     propertyName == SipIdField ||
                     propertyName == RtlsBadgeInput)
            {
                // The SIP slot follows the same rule but is tracked separately, so SIP messages
                // and login-account messages never overwrite each other.
                if (newFeedbackType == FeedbackType.Success || newFeedbackType > SipAccountFeedbackType)
                {
                    SipAccountFeedbackType = newFeedbackType;
                    SipAccountFeedbackContent = feedbackContent;
                }
            }
        }
        /// <summary>
        /// Raises change notifications for the four section-enabled flags. It is called after a
        /// create switches CurrentMode to an edit mode, so that bindings read the flags again.
        /// </summary>
        private void RaiseAccessFlags()
        {
            this.OnPropertyChanged( () => IsEnabledDevicesAndNumbers);
            this.OnPropertyChanged( () => IsEnabledUserAccounts);
            this.OnPropertyChanged( () => IsEnabledUserInformation);
            this.OnPropertyChanged( () => IsEnabledAccessRights);
        }

        /// <summary>
        /// Saves without naming a changed field.
        /// </summary>
        private void TryUpdateModel()
        {
            TryUpdateModel(string.Empty);
        }

        /// <summary>
        /// Each mode starts its own chain of continuations. Every chain clears IsNotUpdating before
        /// its request and sets it back to true in its last step.
        /// </summary>
        private void TryUpdateModel(string propertyName)
        {
            // A null name is rejected. Callers that have no field to name pass string.Empty
            // through the overload above.
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
            // nonUserUpdate is raised while the model is filled from server data (the protect
            // callback of UserConverter.Project, InitTitles and RefreshTitles). Those programmatic
            // changes therefore never start a save.
            if (nonUserUpdate) return;
            // IsNotUpdating is false while a save chain is running. A change made during that time
            // stays in Model, but no second request is sent.
            if (!IsNotUpdating) return;

            // Trim FirstName / LastName.
            if (!string.IsNullOrWhiteSpace(Model.FirstName))
            {
                Model.FirstName = Model.FirstName.Trim();
            }

            if (!string.IsNullOrWhiteSpace(Model.LastName))
            {
                Model.LastName = Model.LastName.Trim();
            }

            // A save happens only when both names are non-empty and Model reports no validation
            // errors. Otherwise the edit stays local until a later call passes this check.
            if (Model.FirstName.Length > 0 && Model.LastName.Length > 0 && Model.Errors.Count == 0)
            {
                var normalMode = CurrentMode;

                switch (normalMode)
                {
                    case ModeEnum.CreateNormal:
                        // The guard is cleared before the request, so changes that arrive during
                        // the round trip cannot send a second AddUser.
                        IsNotUpdating = false;
                        // The first continuation copies the server result into Model. If AddUser
                        // failed, task.Result rethrows, which faults this continuation and lets
                        // the next step see IsFaulted.
                        UserFacade.Instance.AddUser(Model)
                            .ContinueWith( task =>
                            {
                                UserConverter.Project(task.Result, Model, protect => this.nonUserUpdate = protect);
                            },
                            TaskScheduler.FromCurrentSynchronizationContext())
                            .ContinueWith( task =>
                            {
                                if (task.IsFaulted)
                                {
                                    this.IsNotUpdating = true;
                                    return;
                                }
                                // After a successful add, the view moves to edit mode so that
                                // later changes go through UpdateUser and do not create a second
                                // user. Rights, organizations, device types and device addresses
                                // are then reloaded for the stored user.
                                this.CurrentMode = ModeEnum.EditNormal;
                                this.RaiseAccessFlags();
                                this.RefreshRights();
                                this.RefreshOrganizations();
                                this.RefreshDeviceTypeWithCategories();
                                this.RefreshDeviceAddresses();
                                Dispatcher.BeginInvoke((Action) (() =>
                                {
                                    OnPropertyChanged(() => NumberSelected);
                                }));

                                // The saved model is published to AddedUserEvent subscribers
                                // before the guard and the unsaved flag are reset.
                                this.eventAggregator.GetEvent<AddedUserEvent>().Publish(Model);
                                this.IsNotUpdating = true;
                                // A failed AddUser keeps the create mode and the unsaved changes.
                                // Otherwise IsNotUpdating and UnsavedChanges are reset at the end
                                // of this chain.
                                this.UnsavedChanges = false;
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                        break;
                    // Creating from a unit view needs a site. With no site, nothing is sent and
                    // IsNotUpdating is left as it is.
                    case ModeEnum.CreateUnit:
                        if (Model.Site != null)
                        {
                            IsNotUpdating = false;
                            UserFacade.Instance.AddUser(Model)
                                .ContinueWith( (task) =>
                                {
                                    // This is the same projection as in CreateNormal. A failed
                                    // AddUser faults this step.
                                    UserConverter.Project(task.Result, Model, protect => this.nonUserUpdate = protect);
                                },
                                TaskScheduler.FromCurrentSynchronizationContext())
                                .ContinueWith( (task) =>
                                {
                                    // Returning null marks a failed AddUser so the last step can
                                    // tell it apart. Otherwise the user is linked to SelectedUnit
                                    // on Model.Site, using the Model.Id that Project has just
                                    // filled in.
                                    if (task.IsFaulted)
                                    {
                                        return null;
                                    }
                                    return UserFacade.Instance.AddUserToOrganization(Model.Id, SelectedUnit.Id, Model.Site);
                                },
                                TaskScheduler.FromCurrentSynchronizationContext())
                                .ContinueWith( (task) =>
                                {
                                    // The result here is what the previous step returned. It is
                                    // null after a failed AddUser, in which case only the guard is
                                    // restored and the mode stays CreateUnit. Otherwise it is the
                                    // task returned by AddUserToOrganization.
                                    if (!task.IsFaulted && task.Result == null)
                                    {
                                        IsNotUpdating = true;
                                        return;
                                    }
                                    // The unit is added only if its id is missing, so repeating
                                    // this step does not list it twice. The id list and the name
                                    // list are appended together.
                                    if (!Model.Organizations.Contains(SelectedUnit.Id))
                                    {
                                        Model.Organizations.Add(SelectedUnit.Id);
                                        Model.OrganizationsByName.Add(SelectedUnit.Name);
                                    }
                                    RaiseAccessFlags();
                                    // Switching to EditUnit sends later changes to UpdateUser
                                    // instead of AddUser.
                                    this.CurrentMode = ModeEnum.EditUnit;
                                    RefreshRights();
                                    RefreshOrganizations();
                                    IsNotUpdating = true;
                                    UnsavedChanges = false;
                                },
                                TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        break;
                    case ModeEnum.EditNormal:
                    case ModeEnum.EditUnit:
                        {
                            IsNotUpdating = false;
                            if (!nonUserUpdate)
                            {
                                // The busy flag and the cleared feedback mark the start of an
                                // update. The final continuation clears the busy flag again
                                // whatever the outcome.
                                IsBusyAddingDeviceOrCallId = true;
                                ResetUserAccountFeedback();
                                ResetSipAccountFeedback();
                                // The callback turns three service faults into validation entries
                                // shown next to the fields. An address already in use and a prefix
                                // collision both go under CallIdServiceFault, and a duplicate
                                // numerical id goes under NumericalUserIdFault. Each of these
                                // returns true. Any other exception is passed to
                                // HandleKnownAndUnknownExceptions.
                                UserFacade.Instance.UpdateUser(Model, exception =>
                                {
                                    if (exception is FaultException<DeviceAddressInUseServiceFault>)
                                    {
                                        var message = resourceManager.GetStringSafe("UserDetailsViewModel_UpdateUser_DeviceAddressInUseServiceFault");
                                        this.ServiceFaultInfoHandler.AddFault("CallIdServiceFault", new ServiceFaultInfo(ServiceFaultKind.Validation, message));
                                        return true;
                                    }
                                    if (exception is FaultException<NumericalUserIdNotUniqueServiceFault>)
                                    {
                                        var errorMessage = resourceManager.GetStringSafe("UserDetailsViewModel_UpdateUser_NumericalUserIdNotUniqueServiceFault");
                                        this.ServiceFaultInfoHandler.AddFault("NumericalUserIdFault", new ServiceFaultInfo(ServiceFaultKind.Validation, errorMessage));
                                        return true;
                                    }
                                    if (exception is FaultException<PrefixCallIdCollisionServiceFault>)
                                    {
                                        var message = resourceManager.GetStringSafe("UserDetailsViewModel_UpdateUser_PrefixCallIdCollisionServiceFault");
                                        this.ServiceFaultInfoHandler.AddFault("CallIdServiceFault", new ServiceFaultInfo(ServiceFaultKind.Validation, message));
                                        return true;
                                    }

                                    return UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, "UserUpdate");
                                })
                                    .ContinueWith( (task) =>
                                    {
                                        // Only a successful update reloads Model. A faulted one
                                        // leaves the user's edits and any recorded faults in
                                        // place.
                                        if (!task.IsFaulted)
                                        {
                                            // These faults is recorded when a user has otherwise valid data that is bad in relation to the other users. When the errors are solved it's enough to lose the focus to save again and the errors will go away. 
                                            ServiceFaultInfoHandler.RemoveFault("CallIdServiceFault");
                                            ServiceFaultInfoHandler.RemoveFault("NumericalUserIdFault");
                                            // AvatarClicked is saved before Project and Refresh
                                            // and written back after them, so the avatar state
                                            // survives the reload. A save triggered by UrlField
                                            // then clears it.
                                            var avatarClickedCach = Model.AvatarClicked;
                                            UserConverter.Project(task.Result, Model, protect => this.nonUserUpdate = protect);
                                            Model.Refresh( task.Result.Timestamp);
                                            Model.AvatarClicked = avatarClickedCach;
                                            // When the result has no site, the site from the last
                                            // site-selected event is used instead.
                                            if (Model.Site == null) Model.Site = this.lastSiteSelectedEvent.Payload;
                                            if (propertyName == UrlField)
                                            {
                                                Model.AvatarClicked = false;
                                            }
                                            // Once PinConfirmation has no error, its confirmation
                                            // box is disabled.
                                            if (!this.HasError(() => PinConfirmation))
                                            {
                                                PinConfirmationBoxIsEnabled = false;
                                            }

                                            // After an account reset, the password confirmation
                                            // box is disabled and a deleted-account warning is
                                            // shown. SelectUserNameField is called when it is set,
                                            // and all of this is queued on the dispatcher.
                                            if (resettingAccount)
                                            {
                                                Dispatcher.BeginInvoke((Action)(() =>
                                                {
                                                    PasswordConfirmationBoxIsEnabled = false;
                                                    SetUserAccountFeedback(UserNameField, LocalizationResource.Users_UserAccounts_Information_UserAccountDeleted, FeedbackType.Warning);
                                                    if (this.SelectUserNameField != null) this.SelectUserNameField(); 
                                                }));
                                            }

                                            // After a rename or create, ForceLogoutIsAvailable is
                                            // raised and a warning is chosen. With no
                                            // PasswordHash, AuthorizedByAD picks the has-password
                                            // text; otherwise openIdEnabled picks the OpenID
                                            // no-password text; otherwise the plain no-password
                                            // text is used. With a hash, the has-password text is
                                            // always used.
                                            if (this.renamingAccount || this.creatingAccount)
                                            {
                                                this.OnPropertyChanged( () => ForceLogoutIsAvailable);
                                                if (string.IsNullOrEmpty(Model.PasswordHash))
                                                {
                                                    Dispatcher.BeginInvoke((Action) (() =>
                                                    {
                                                        string message = this.AuthorizedByAD ? 
                                                            LocalizationResource.Users_UserAccounts_Information_UserAccountRenamed_HasPassword 
                                                            : this.openIdEnabled ? LocalizationResource.Users_UserAccounts_Information_UserAccountRenamed_NoPassword_WithOpenIdEnabled 
                                                                : LocalizationResource.Users_UserAccounts_Information_UserAccountRenamed_NoPassword;

                                                        SetUserAccountFeedback(UserNameField, message, FeedbackType.Warning);
                                                    }));
                                                }
                                                else
                                                {
                                                    Dispatcher.BeginInvoke((Action) (() =>
                                                    {
                                                        SetUserAccountFeedback(UserNameField, LocalizationResource.Users_UserAccounts_Information_UserAccountRenamed_HasPassword, FeedbackType.Warning);
                                                    }));
                                                }
                                            }
                                        }
                                    },
                                    TaskScheduler.FromCurrentSynchronizationContext())
                                    .ContinueWith( task =>
                                    {
                                        // This step has no IsFaulted check, so it runs after both
                                        // success and failure. It releases the guard and clears
                                        // the busy flag and the rename and reset markers.
                                        this.IsNotUpdating = true;
                                        this.UnsavedChanges = false;
                                        this.resettingAccount = false;
                                        this.renamingAccount = false;
                                        this.IsBusyAddingDeviceOrCallId = false;
                                    },
                                    TaskScheduler.FromCurrentSynchronizationContext());
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Fetches the user again and aligns each entry of UserOrganizations with the server.
        /// IsPartOf becomes true exactly when the server's list contains that organization's id.
        /// </summary>
        private void RefreshOrganizationsAndUpdateView()
        {
            UserFacade.Instance.GetUser(Model.Id, Model.ServerEndpoint, exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, nameof(UserFacade.Instance.GetUser)))
                .ContinueWith(result =>
            {
                var organizations = result.Result.Organizations;

                foreach (var userOrganization in UserOrganizations)
                {
                    var organizationUpdated = organizations.Any(org => org == userOrganization.Organization.Id);
                    if (userOrganization.IsPartOf != organizationUpdated)
                    {
                        // IsNotUpdating is false only around each assignment. If the change
                        // reaches TryUpdateModel, that method returns early and no save starts.
                        IsNotUpdating = false;
                        userOrganization.IsPartOf = organizationUpdated;
                        IsNotUpdating = true;
                    }
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Queries the OpenID integration settings of the platform application and derives two
        /// flags from them.
        /// </summary>
        private void RefreshOpenIdSettings()
        {
            var query = new ApplicationSettingLiteQuery
            {
                ApplicationIdentifier = Constants.PlatformApplicationIdentifierGuid,
                CategoryKey = "OpenIdIntegrationParameters"
            };
            CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(query)
                .ContinueWith((task) =>
                {
                    if (!task.IsFaulted)
                    {
                        // Missing keys fall back to false or empty. For example, IsEnabled true
                        // with a non-empty Authority and an empty AccessRightsGroupField gives
                        // openIdEnabled true and openIdAccessRightsEnabled false.
                        var settings = Enumerable.FirstOrDefault(task.Result.Items, setting => setting.SettingKey == "IsEnabled")?.BoolValue ?? false;
                        var groupField = Enumerable.FirstOrDefault(task.Result.Items, setting => setting.SettingKey == "AccessRightsGroupField")?.StringValue ?? string.Empty;
                        var authority = Enumerable.FirstOrDefault(task.Result.Items, setting => setting.SettingKey == "Authority")?.StringValue ?? string.Empty;
                        this.openIdEnabled = settings && !string.IsNullOrEmpty(authority);
                        openIdAccessRightsEnabled = settings && !string.IsNullOrEmpty(authority) && !string.IsNullOrEmpty(groupField);
                        // This continuation has no scheduler argument, so the notifications go
                        // through the dispatcher. A faulted query leaves both flags at their
                        // earlier values.
                        Dispatcher.BeginInvoke(() =>
                            {
                                this.OnPropertyChanged(() => CustomAccessRightsManagedByOpenId);
                                this.OnPropertyChanged(() => ManagedByOpenIdSync);
                                this.OnPropertyChanged(() => EmailManagedByADorSCIMorOpenIdSyncOrAupSync);
                            }
                        );
                    }
                });
        }

        /// <summary>
        /// An entry is removed only if it exists, and then ErrorsChanged is raised and the account
        /// feedback is reset. A property with no errors leaves everything unchanged, including the
        /// feedback.
        /// </summary>
        private void RemoveError(string propertyName)
        {
            if (this.errors.ContainsKey(propertyName))
            {
                this.errors.Remove(propertyName);
                this.RaiseErrorsChanged(propertyName);
                ResetUserAccountFeedback();
            }
        }

        /// <summary>
        /// Messages are kept per property, and duplicates are ignored. Errors are inserted at the
        /// front and raise ErrorsChanged, while warnings are appended without raising it. For
        /// example, [W1] plus error E1 gives [E1, W1].
        /// </summary>
        private void AddError(string propertyName, string error, bool isWarning)
        {
            if (!this.errors.ContainsKey(propertyName))
            {
                this.errors[propertyName] = new List<string>();
            }
            if (!this.errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    this.errors[propertyName].Add(error);
                }
                else
                {
                    this.errors[propertyName].Insert(0, error);
                    RaiseErrorsChanged(propertyName);
                }
            }
        }

        private void ResetViewModel(bool userHasChanged = false)
        {
            // isResetting stays true while the fields are cleared. It is reset in finally, so it
            // returns to false even if a setter throws.
            isResetting = true;
            try
            {
                Pin = string.Empty;
                PinConfirmation = string.Empty;
                PinCreateConfirmation = string.Empty;
                Password = string.Empty;
                UserName = string.Empty;
                PasswordConfirmation = string.Empty;
                SipPassword = null;
                SipId = null;
                SipPasswordConfirmation = null;
                NumericalUserId = string.Empty;
                RtlsBadgeInput = null;
                // Feedback messages are cleared only when userHasChanged is true. Otherwise they
                // survive the reset.
                if (userHasChanged)
                {
                    ResetUserAccountFeedback();
                    ResetSipAccountFeedback();
                    ResetPinFeedback();
                }
                // The rights and organization lists are emptied, and the password errors are
                // removed along with them.
                rights.Clear();
                UserOrganizations.Clear();
                Organizations.Clear();
                this.RemoveError(() => Password);
                this.RemoveError(() => PasswordConfirmation);
                InputNumber = null;
                LocalNumber = null;
                PublicNumber = null;
                NumberAddress = null;
                ResetForceLogout();
            }
            finally
            {
                isResetting = false;
            }
        }

        private void InitActiveDirectory()
        {
            // Runs the Active Directory handler once with empty notification data. The handler
            // does not read its argument.
            OnActiveDirectoryUpdated(new NotificationData());
        }

        private void OnActiveDirectoryUpdated(NotificationData notification)
        {
            // We have no selected site. No reason to trigger anything.
            if (this.lastSiteSelectedEvent.Payload == null) return;
            // Settings are fetched only when mayNeedPasswordPolicyAndActiveDirectorySettings is
            // set. The request uses Model.Site and that site's endpoint.
            if (this.mayNeedPasswordPolicyAndActiveDirectorySettings)
            {
                SystemSetupFacade.Instance.GetActiveDirectory(Model.Site, Model.Site.ServerEndpoint)
                    .ContinueWith(task =>
                    {
                        // A failed or null result keeps the previous activeDirectory. Otherwise
                        // the result is stored and the properties derived from it are raised.
                        if (task.IsFaulted || task.Result == null) return;
                        this.activeDirectory = task.Result;
                        OnPropertyChanged(() => OrganizationManagedByAD);
                        OnPropertyChanged(() => OrganizationManagedBySCIM);
                        OnPropertyChanged(() => DeviceAndNumberManagedByAD);
                        OnPropertyChanged(() => DeviceAndNumberManagedBySCIM);
                        OnPropertyChanged(() => DeviceAndNumberManagedByADorSCIM);
                        OnPropertyChanged(() => TitleManagedByADorSCIM);
                        OnPropertyChanged(() => AccessRightsManagedByAD);
                        OnPropertyChanged(() => AccessRightsManagedBySCIM);
                        OnPropertyChanged(() => InitialsManagedByAD);
                        OnPropertyChanged(() => InitialsManagedByADOrAupSync);
                        OnPropertyChanged(() => PinIsEnabled);
                        OnPropertyChanged(() => NumericalUserIdIsEnabled);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void InitTitles()
        {
            // BatchCount int.MaxValue loads all competence titles in a single batch.
            var state = new SearchStateModel { BatchCount = int.MaxValue };
            UserFacade.Instance.SearchCompetenceTitles(string.Empty, state, null)
                .ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (!task.IsFaulted)
                        {
                            CompetenceTitles.Clear();
                            // Index 0 is a blank entry with Id 0 that serves as the no-title
                            // choice. RefreshTitles relies on it by starting its merge at index 1.
                            CompetenceTitles.Add(new CompetenceTitleModel() { Id = 0, Name = " " });
                            foreach (var competenceTitle in task.Result.Item1)
                            {
                                CompetenceTitles.Add(competenceTitle);
                            }
                            // The selection is replaced by the new instance with the same Id, or
                            // null when no title matches. nonUserUpdate keeps this assignment from
                            // starting a save.
                            nonUserUpdate = true;
                            Model.CompetenceTitle = Model.CompetenceTitle != null ? CompetenceTitles.FirstOrDefault(ct => ct.Id == Model.CompetenceTitle.Id) : null;
                            nonUserUpdate = false;
                        }
                    });
                }
                );
        }

        private void RefreshTitles()
        {
            // Fetches the same list as InitTitles, but merges it into the existing collection when
            // it can.
            var comparer = new NaturalSortComparer();
            var state = new SearchStateModel { BatchCount = int.MaxValue };
            UserFacade.Instance.SearchCompetenceTitles(string.Empty, state, null)
                .ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (!task.IsFaulted)
                        {
                            // With more than two entries, the list is merged in place, which keeps
                            // existing items and the selection stable. Otherwise it is rebuilt the
                            // way InitTitles does it. The merge starts at index 1 and assumes both
                            // lists are in natural sort order. For example, if the local list
                            // holds B and the server sends A, A is inserted before B.
                            if (CompetenceTitles.Count > 2)
                            {
                                // Here is a worked example. Local [" ", "C", "B"] with server
                                // title "B": "C" sorts after "B", so "B" is found at index 2,
                                // takes the server Id and is swapped to index 1. The result is ["
                                // ", "B", "C"] with index 2.
                                var index = 1;
                                foreach (var competenceTitle in task.Result.Item1)
                                {
                                    // Server titles beyond the end of the local list are appended.
                                    if (CompetenceTitles.Count <= index)
                                    {
                                        CompetenceTitles.Add(competenceTitle);
                                        continue;
                                    }
                                    if (comparer.Compare(CompetenceTitles[index].Name, competenceTitle.Name) > 0)
                                    {
                                        if (CompetenceTitles.Any(ct => ct.Name == competenceTitle.Name))
                                        {
                                            int i;
                                            for (i = index; i < CompetenceTitles.Count; i++)
                                            {
                                                if (CompetenceTitles[i].Name == competenceTitle.Name)
                                                {
                                                    CompetenceTitles[i].Id = competenceTitle.Id;
                                                    break;
                                                }
                                            }
                                            if (i != index)
                                            {
                                                var temp = CompetenceTitles[index];
                                                CompetenceTitles[index] = CompetenceTitles[i];
                                                CompetenceTitles[i] = temp;
                                            }
                                        }
                                        else
                                        {
                                            CompetenceTitles.Insert(index, competenceTitle);
                                        }
                                        index++;
                                    }
                                    else if (comparer.Compare(CompetenceTitles[index].Name, competenceTitle.Name) < 0)
                                    {
                                        // When the local entry sorts before the server title, any
                                        // local entry with the server title's name is removed. The
                                        // local entry is then taken out and reinserted before the
                                        // first entry that sorts after it, or at the end. The
                                        // index does not advance.
                                        CompetenceTitles.Remove(CompetenceTitles.FirstOrDefault(ct => ct.Name == competenceTitle.Name));
                                        var competenceTitle1 = CompetenceTitles[index];
                                        CompetenceTitles.Remove(competenceTitle1);
                                        var competenceTitle2 = CompetenceTitles.FirstOrDefault(ct => comparer.Compare(ct.Name, competenceTitle1.Name) > 0);
                                        var competenceTitle2Position = competenceTitle2 == null ? CompetenceTitles.Count : CompetenceTitles.IndexOf(competenceTitle2);
                                        CompetenceTitles.Insert(competenceTitle2Position, competenceTitle1);
                                    }
                                    else
                                    {
                                        // Equal names keep the local item but take the server Id.
                                        CompetenceTitles[index].Id = competenceTitle.Id;
                                        index++;
                                    }
                                }
                            }
                            else
                            {
                                CompetenceTitles.Clear();
                                CompetenceTitles.Add(new CompetenceTitleModel() { Id = 0, Name = " " });
                                foreach (var competenceTitle in task.Result.Item1)
                                {
                                    CompetenceTitles.Add(competenceTitle);
                                }
                            }
                            // The selection is re-resolved by Id, as in InitTitles.
                            nonUserUpdate = true;
                            Model.CompetenceTitle = Model.CompetenceTitle != null ? CompetenceTitles.FirstOrDefault(ct => ct.Id == Model.CompetenceTitle.Id) : null;
                            nonUserUpdate = false;
                        }
                    });
                }
                );
        }

        private void RefreshUserFromFacade()
        {
            // NumberAddress is cleared before the user is reloaded from the server.
            NumberAddress = string.Empty;
            foreach (var deviceModel in Model.DeviceAddresses)
            {
                // Handlers are removed before Project and added again afterwards, so each device
                // model in the reloaded list has one subscription. Without a site, nothing is
                // fetched and the handlers stay removed.
                deviceModel.PropertyChanged -= UpdateDeviceAddress;
            }
            if (Model.Site != null)
            {
                UserFacade.Instance.GetUserIfExists(Model.Id, Model.Site.ServerEndpoint, exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, nameof(UserFacade.Instance.GetUser)))
                    .ContinueWith((task) =>
                    {
                        // GetUserIfExists can return null. In that case, as after a fault, only
                        // the busy flag is cleared.
                        if (task.IsCompleted && !task.IsFaulted && task.Result != null)
                        {
                            UserConverter.Project(task.Result, Model, protect => this.nonUserUpdate = protect);
                            // The device notifications and the busy flag reset are queued on the
                            // dispatcher.
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                InputNumber = null;
                                OnPropertyChanged(() => NumberSelected);
                                OnPropertyChanged(() => IsCurrentDeviceShared);
                                OnPropertyChanged(() => IsCurrentDeviceSmart);
                                OnPropertyChanged(() => UserNumberAddress);
                                OnPropertyChanged(() => ShowSharedFields);

                                IsBusyAddingDeviceOrCallId = false;
                            }));

                            foreach (var deviceModel in Model.DeviceAddresses)
                            {
                                deviceModel.PropertyChanged += UpdateDeviceAddress;
                            }

                            // The device type view is refreshed so it is read again against the
                            // reloaded model.
                            deviceTypeWithCategoryViewSource.View.Refresh();
                        }
                        else
                        {
                            IsBusyAddingDeviceOrCallId = false;
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }
}
