/*
 * Part of the user details view model. It turns service fault exceptions into friendly messages
 * stored under a key, and passes any other exception to the user facade. It also builds and
 * maintains the organization tree used to add the user to organizations or remove them, and holds
 * the force-logout reset and the user-account feedback properties. RefreshOrganizations stops
 * listening to the organization cache, reloads the root nodes and rebuilds Organizations and
 * UserOrganizations on the UI synchronization context, then starts listening again. The shared
 * IsNotUpdating flag gates the tree's change handlers: while it is false, a change to a node
 * starts no service call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        #region private methods

        /// <summary>
        /// Returns true when the exception is one of the fault types listed below. Except for the
        /// badge fault, each of those adds one FriendlyInformation ServiceFaultInfo under the given
        /// key. A badge fault passes its detail to UserAlreadyHasBadgeFault. Any other exception is
        /// handed to the user facade, whose return value becomes this method's result.
        /// </summary>
        private bool HandleModuleServiceFault(string key, Exception exception, string operationName)
        {
            switch (exception)
            {
                case FaultException<UserAlreadyHasBadgeServiceFault> userAlreadyHaveBadgeFault:
                    {
                        UserAlreadyHasBadgeFault(userAlreadyHaveBadgeFault.Detail);
                        return true;
                    }

                case FaultException<ModuleCommunicationServiceFault> moduleCommunicationFault:
                    {
                        // The numeric status code is written with the invariant culture and parsed
                        // case-insensitively into ModuleStateKind. A numeric string still parses
                        // when no member has that value; for example, code 3 with no matching
                        // member gives (ModuleStateKind)3, which then formats as "3".
                        var moduleState = (ModuleStateKind)Enum.Parse(typeof(ModuleStateKind), moduleCommunicationFault.Detail.StatusCode.ToString(CultureInfo.InvariantCulture), true);

                        // The template receives the module URI as its first argument and the
                        // parsed state as its second.
                        ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.FriendlyInformation, string.Format(resourceManager.GetStringSafe("UserDetailsViewModel_ModuleCommunicationServiceFault"), moduleCommunicationFault.Detail.Uri, moduleState)));

                        return true;
                    }

                case FaultException<LicenseValidationServiceFault> licenseValidationFault:
                    {
                        // A positive Count selects the count-specific resource text and zero or
                        // less selects the general one. The chosen text is added as it is read.
                        var resourceKey = licenseValidationFault.Detail.Count > 0
                            ? "DeviceAndNumbersViewModel_LicenseValidationFault_Count"
                            : "DeviceAndNumbersViewModel_LicenseValidationFault_General";

                        var value = resourceManager.GetStringSafe(resourceKey);

                        ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.FriendlyInformation, value));

                        return true;
                    }

                // The fault detail is not needed here, so the pattern discards it.
                case FaultException<CallIdOccupiedByUserServiceFault> _:
                    {
                        var value = resourceManager.GetStringSafe("DeviceAndNumbersViewModel_NumberPlan_CallIdNotUnique_Fault");

                        ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.FriendlyInformation, value));

                        return true;
                    }

                case FaultException<DeviceAddressNotUniqueServiceFault> deviceAddressNotUniqueFault:
                    {
                        DeviceAddressNotUniqueServiceFault detail = deviceAddressNotUniqueFault.Detail;

                        // When some conflicting numbers were left out of the list, an "and X more"
                        // phrase is appended to the detail's list string. This changes the fault
                        // detail object itself. For example, "100, 101" with 3 numbers not listed
                        // becomes "100, 101 " followed by the template formatted with 3.
                        if (detail.NotListedConflictingInputNumbersCount > 0)
                        {
                            var andMore = string.Format(resourceManager.GetStringSafe("DeviceAndNumbersViewModel_NumberPlan_AddDeviceAddress_AndXMore_Template"), detail.NotListedConflictingInputNumbersCount);
                            detail.ConflictingInputNumbers += " " + andMore;
                        }

                        // The template receives the conflicting count first and the possibly
                        // extended number list second.
                        var value = string.Format(resourceManager.GetStringSafe("DeviceAndNumbersViewModel_NumberPlan_AddDeviceAddress_DeviceAddressNotUniqueFault_Template"), detail.ConflictingInputNumbersCount, detail.ConflictingInputNumbers);

                        ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.FriendlyInformation, value));

                        return true;
                    }

                case FaultException<ModuleOperationServiceFault> moduleOperationFault:
                    {
                        // The operation status picks the message. The listed status values each
                        // map to a fixed resource text, two of them build text from
                        // DetailedResult, and any other value uses the generic text.
                        var operationStatus = moduleOperationFault.Detail.OperationStatus;

                        string value;

                        switch (operationStatus)
                        {
                            case 101:
                                value = resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_OtherConnected");
                                break;

                            case 103:
                                value = resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_InternalError");
                                break;

                            case 108:
                                value = resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_CapacityLimitReached");
                                break;

                            case 105:
                                // Without detailed results a single item-exists text is used. With
                                // them, the message is built from each result key in turn.
                                if (moduleOperationFault.Detail.DetailedResult != null)
                                {
                                    // Starts empty and appends one text per result entry, with no
                                    // separator between them. Keys "userName" then "callId" give
                                    // the user-name text followed directly by the call-id text. A
                                    // non-null but empty collection leaves the message empty.
                                    value = string.Empty;
                                    foreach (ResultDetailDataContract detailedResult in moduleOperationFault.Detail.DetailedResult)
                                    {
                                        switch (detailedResult.Key)
                                        {
                                            case "id":
                                                value += resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExistsUusId");
                                                break;

                                            case "userName":
                                                value += resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExistsUserName");
                                                break;

                                            case "callId":
                                                value += resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExistsCallId");
                                                break;

                                            case "messagingEndpoints.callId":
                                                value += resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExistsDeviceCallId");
                                                break;

                                            case "messagingEndpoints.subAddr":
                                                value += resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExistsDeviceSubAddr");
                                                break;

                                            // Unrecognized keys go through the parameter template,
                                            // with the key as its argument.
                                            default:
                                                value += string.Format(resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExistsParameter"), detailedResult.Key);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    value = resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_ItemExists");
                                }

                                break;

                            case 104:
                                // Works like the branch above, but only "userName" has its own
                                // text; every other key is formatted into the parameter template.
                                if (moduleOperationFault.Detail.DetailedResult != null)
                                {
                                    value = string.Empty;
                                    foreach (ResultDetailDataContract detailedResult in moduleOperationFault.Detail.DetailedResult)
                                    {
                                        if (detailedResult.Key == "userName")
                                        {
                                            value += resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_DataValidationUserName");
                                        }
                                        else
                                        {
                                            value += string.Format(resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_DataValidationParameter"), detailedResult.Key);
                                        }
                                    }
                                }
                                else
                                {
                                    value = resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_DataValidation");
                                }

                                break;

                            default:
                                value = resourceManager.GetStringSafe("UserDetailsViewModel_ModuleOperationServiceFault_Generic");
                                break;
                        }

                        // Every module operation status ends here with one fault entry, whichever
                        // branch built the text.
                        ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.FriendlyInformation, value));

                        return true;
                    }

                case FaultException<PrefixCallIdCollisionServiceFault> _:
                    {
                        var value = resourceManager.GetStringSafe("UserDetailsViewModel_UpdateUser_PrefixCallIdCollisionServiceFault");

                        ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.FriendlyInformation, value));

                        return true;
                    }

                default:
                    // Unknown exceptions are not recorded under the key. Whether they count as
                    // handled is decided entirely by the facade.
                    return UserFacade.Instance.HandleUnknownExceptions(exception, operationName);
            }
        }

        /// <summary>
        /// Resets the force logout data.
        /// </summary>
        private void ResetForceLogout()
        {
            // Clears the message, the device status and the lock flag together, so the view shows
            // no leftover force-logout state.
            ForceLogoutMessage = null;
            ForceLogoutDeviceStatus = null;
            ForceLogoutIsLocked = false;

            // Makes the command re-query whether it can run, now that the data it depends on is
            // cleared. This is skipped while the command is null.
            ForceLogoutCommand?.RaiseCanExecuteChanged();
        }

        #endregion

        #region organizations

        /// <summary>
        /// Gets or sets the selected organization unit.
        /// </summary>
        public OrganizationModel SelectedUnit
        {
            get { return selectedUnit; }

            set
            {
                // There is no equality check, so every assignment raises PropertyChanged, even one
                // with the same value.
                selectedUnit = value;
                OnPropertyChanged(() => SelectedUnit);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bound to organizations.
        /// </summary>
        public bool OrganizationsLoaded
        {
            get { return organizationsLoaded; }

            private set
            {
                // Set to false at the start of a refresh and back to true only by the final
                // continuation. Bindings can use it to tell when the organization tree is
                // complete.
                organizationsLoaded = value;
                OnPropertyChanged(() => OrganizationsLoaded);
            }
        }

        /// <summary>
        /// Expands a node when any node below it, at any depth, is one the user is part of; the
        /// node's own membership does not count. It then does the same for every child. For
        /// example, with A above B above C and only C a member, A and B are expanded and C is not.
        /// </summary>
        private void ExpandOrganizationTreeIfUserIsPartOfOrganization(UserOrganizationModel model)
        {
            static bool HasChildrenPartOfOrg(ICollection<UserOrganizationModel> children)
            {
                bool containsOrg = false;
                foreach (UserOrganizationModel child in children)
                {
                    // Uses |= instead of returning early, so every child is visited. Each level
                    // rescans its whole subtree, which makes the cost grow with depth.
                    containsOrg |= child.IsPartOf || HasChildrenPartOfOrg(child.UserOrganizations);
                }

                return containsOrg;
            }

            model.IsExpanded = HasChildrenPartOfOrg(model.UserOrganizations);
            foreach (UserOrganizationModel userOrganizationModel in model.UserOrganizations)
            {
                ExpandOrganizationTreeIfUserIsPartOfOrganization(userOrganizationModel);
            }
        }

        private void RefreshOrganizations()
        {
            // Cleared before the Site check. When Site is null it stays false and the cache
            // subscription is left as it is.
            OrganizationsLoaded = false;

            // The ViewModel might not be ready for refresh e.g. if the edit page of an object is shown.
            if (Model.Site != null)
            {
                // Unsubscribes before the reload. The handler is added again after every refresh,
                // so without this line a handler would pile up each time, and a cache refresh
                // during the rebuild would start another rebuild.
                CacheFacade.Instance.Organizations.Refreshed -= OrganizationsRefresh;

                CacheFacade.Instance.Organizations.GetRootNodes()
                            .ContinueWith(task =>
                            {
                                // Runs on the captured UI synchronization context, so the bound
                                // collections are changed on the UI thread. Natural sort puts "Org
                                // 2" before "Org 10".
                                List<OrganizationExModel> organizationsCalc = task.Result.OrderBy(item => item.Name, new NaturalSortComparer()).ToList();
                                // Takes the ids of every expanded node, at any depth, before the
                                // collections are cleared, so the rebuilt tree can keep the user's
                                // expansion state.
                                List<int> expanded = UserOrganizations.ToList().SelectMany(item => item.FlattenHierarchy(model => model.UserOrganizations)).Where(item => item.IsExpanded).Select(item => item.Organization.Id).ToList();

                                UserOrganizations.Clear();
                                Organizations.Clear();

                                Organizations.AddRange(organizationsCalc);

                                // Each root gets a fresh node whose IsPartOf comes from the user's
                                // organization ids. Its children are built recursively. No change
                                // handlers are attached yet, so setting IsPartOf here starts no
                                // service calls.
                                UserOrganizations.AddRange(organizationsCalc.Select(item => new UserOrganizationModel()
                                {
                                    User = Model,
                                    Organization = item,
                                    IsPartOf = Model.Organizations.Any(id => id == item.Id),
                                    UserOrganizations = PopulateUserOrganizations(item, new List<UserOrganizationModel>())
                                }));

                                // With no expanded ids, as on the first load or when everything
                                // was collapsed, expansion is computed from membership. Otherwise
                                // the saved ids are restored: saved ids {4, 9} expand only the
                                // nodes with those ids, and new nodes stay collapsed.
                                if (!expanded.Any())
                                {
                                    foreach (var uo in UserOrganizations)
                                    {
                                        ExpandOrganizationTreeIfUserIsPartOfOrganization(uo);
                                    }
                                }
                                else
                                {
                                    UserOrganizations.SelectMany(item => item.FlattenHierarchy(model => model.UserOrganizations)).ForEach(org => org.IsExpanded = expanded.Contains(org.Organization.Id));
                                }

                                // Attaches a change handler to every node in the rebuilt tree. The
                                // nodes are new on each refresh, so the handlers are attached
                                // again each time.
                                UserOrganizations.ToList().SelectMany(item => item.FlattenHierarchy(model => model.UserOrganizations))
                                                 .ForEach(userOrganization => userOrganization.PropertyChanged += (sender, args) =>
                                                                                                                  {
                                                                                                                      // If update user mode is active then return
                                                                                                                      if (!IsNotUpdating)
                                                                                                                      {
                                                                                                                          return;
                                                                                                                      }

                                                                                                                      if (sender is UserOrganizationModel model && args.PropertyName == nameof(UserOrganizationModel.IsPartOf))
                                                                                                                      {
                                                                                                                          if (model.IsPartOf)
                                                                                                                          {
                                                                                                                              // The flag is cleared before the call. The
                                                                                                                              // continuation runs on the UI context and sets it
                                                                                                                              // back when the task ends, whether or not it failed;
                                                                                                                              // failures go to HandleFaultException.
                                                                                                                              IsNotUpdating = false;

                                                                                                                              UserFacade.Instance.AddUserToOrganization(model.User.Id, model.Organization.Id, model.User.Site, HandleFaultException)
                                                                                                                                        .ContinueWith(completed => IsNotUpdating = true, TaskScheduler.FromCurrentSynchronizationContext());
                                                                                                                          }
                                                                                                                          else
                                                                                                                          {
                                                                                                                              IsNotUpdating = false;

                                                                                                                              // Removes the user at once when the session may edit
                                                                                                                              // all organizations, or when the user stays in
                                                                                                                              // another organization the session holds a claim
                                                                                                                              // for. Otherwise the session would lose sight of the
                                                                                                                              // user, so it asks first.
                                                                                                                              if (CurrentUserAreAllowedToEditAllOrganizations() || !IsTheLastOfUsersOrganizations(model.Organization.Id))
                                                                                                                              {
                                                                                                                                  UserFacade.Instance.RemoveUserFromOrganization(model.User.Id, model.Organization.Id, model.User.Site, HandleFaultException)
                                                                                                                                            .ContinueWith(completed => IsNotUpdating = true, TaskScheduler.FromCurrentSynchronizationContext());
                                                                                                                              }
                                                                                                                              else
                                                                                                                              {
                                                                                                                                  // A confirmed removal also navigates the region to
                                                                                                                                  // user search and resets the navigation menu,
                                                                                                                                  // because the current session no longer shares any
                                                                                                                                  // organization with this user.
                                                                                                                                  CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Users_Organization_RemoveLast_Title", "Users_Organization_RemoveLast_Statement", "Users_Organization_RemoveLast_Question", result =>
                                                                                                                                  {
                                                                                                                                      if (result.HasValue && result.Value)
                                                                                                                                      {
                                                                                                                                          UserFacade.Instance.RemoveUserFromOrganization(model.User.Id, model.Organization.Id, model.User.Site, HandleFaultException)
                                                                                                                                                    .ContinueWith(completed =>
                                                                                                                                                    {
                                                                                                                                                        IsNotUpdating = true;
                                                                                                                                                        regionManager.RequestNavigate(RegionName, new Uri(SearchUsersUri, UriKind.Relative));
                                                                                                                                                        eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Publish((int)SetUserNavigationMenuEvent.UserNavigationMenuItem.None);
                                                                                                                                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                                                                                                                                      }
                                                                                                                                      else
                                                                                                                                      {
                                                                                                                                          // On decline, or when the dialog returns null, the
                                                                                                                                          // checkbox is set back to member. The flag is false
                                                                                                                                          // while IsPartOf is restored so the handler does not
                                                                                                                                          // start an add call, then set true again.
                                                                                                                                          IsNotUpdating = false;
                                                                                                                                          model.IsPartOf = true;
                                                                                                                                          IsNotUpdating = true;
                                                                                                                                      }
                                                                                                                                  }, default(ConfirmationViewModel.DefaultButton));
                                                                                                                              }
                                                                                                                          }
                                                                                                                      }
                                                                                                                  });

                                // Called only after the whole tree and its handlers are in place.
                                Model.RefreshSelectedOrganizations();
                            }, TaskScheduler.FromCurrentSynchronizationContext())
                            .ContinueWith(task =>
                            {
                                // The view is now ready for all databindings to organizations has been set up
                                OrganizationsLoaded = true;

                                CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefresh;
                            }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Recursive depth-first build. Each level is sorted naturally, every child gets its own
        /// subtree, and the list that was passed in is filled and returned.
        /// </summary>
        private List<UserOrganizationModel> PopulateUserOrganizations(OrganizationExModel item, List<UserOrganizationModel> collections)
        {
            foreach (var org in item.Organizations.OrderBy(child => child.Name, new NaturalSortComparer()))
            {
                collections.Add(new UserOrganizationModel
                {
                    User = Model,
                    Organization = org,
                    IsPartOf = Model.Organizations.Any(id => id == org.Id),
                    UserOrganizations = PopulateUserOrganizations(org, new List<UserOrganizationModel>())
                });
            }

            return collections;
        }

        private bool CurrentUserAreAllowedToEditAllOrganizations()
        {
            // True when any claim, of any type, has exactly this wildcard value.
            return ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(claim => claim.Value == "UserOrganizationUpdate@*");
        }

        /// <summary>
        /// Returns true when none of the user's other organizations appears in the session's
        /// organization claims. Example: the user is in {1, 2, 3} and the session claims {3, 7}.
        /// Removing 3 leaves {1, 2}, none of them claimed, so true; removing 1 leaves {2, 3}, where
        /// 3 is claimed, so false. A user with no other organization gives true.
        /// </summary>
        private bool IsTheLastOfUsersOrganizations(int organizationId)
        {
            if (CurrentUserAreAllowedToEditAllOrganizations())
            {
                return false;
            }

            IEnumerable<System.Security.Claims.Claim> claims = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims;
            // Lazy query: the claims are filtered and converted again for each organization
            // checked on the next line.
            IEnumerable<int> organizationsIds = claims.Where(claim => claim.Type == "urn:claim:unite/organization").Select(claim => claim.Value.ToInt32());

            // The removed organization's id is excluded first, so only the organizations that
            // would remain are checked against the claims.
            return Model.Organizations.Where(id => id != organizationId).All(organization => !organizationsIds.Any(id => id.Equals(organization)));
        }

        private void InitOrganizationAndRole()
        {
            // The initial subscription. RefreshOrganizations removes it and adds it again around
            // each rebuild, so there is only ever one handler.
            CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefresh;
        }

        private void OrganizationsRefresh(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
        {
            // Every cache refresh rebuilds the whole tree; the event arguments are not used.
            RefreshOrganizations();
        }
        #endregion

        #region useraccount

        /// <summary>
        /// Gets or sets the type of the user account feedback.
        /// </summary>
        public FeedbackType UserAccountFeedbackType
        {
            get { return userAccountFeedbackType; }

            set
            {
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                userAccountFeedbackType = value;
                OnPropertyChanged(() => UserAccountFeedbackType);
            }
        }

        /// <summary>
        /// Gets or sets a informational feedback.
        /// </summary>
        public string UserAccountFeedbackContent
        {
            get { return userAccountFeedbackContent; }

            set
            {
                // Like the feedback type, every assignment notifies, so setting the same text
                // again still updates bindings.
                userAccountFeedbackContent = value;
                OnPropertyChanged(() => UserAccountFeedbackContent);
            }
        }
        #endregion
    }
}
