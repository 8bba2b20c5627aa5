/*
 * Keeps the messaging group view model and its bound model in step in both directions.
 * ProjectToMessagingGroupModelAndRaisePropertyChanged copies an incoming group onto
 * MessagingGroupModel, derives multicast warnings and counts, and raises change notifications for
 * the bound properties. User edits to selected model properties reach MessagingGroupModelChanged,
 * which calls TryUpdateMessagingGroupModel to trim, validate and send the group through
 * UserFacade. MessagingGroupExceptionHandler then clears IsBusy and turns service faults into an
 * inline fault or a dialog. The shared nonUserUpdate flag, which the projection callback can set,
 * stops edits from being sent back while it is true.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using Ascom.Unite.Presentation.Common.ViewModels;
using Prism.Commands;
using Prism.Regions;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam;
using Ascom.Unite.Presentation.Users.Views;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, INavigationAware, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Converter.Project is given a callback that writes nonUserUpdate, so while the flag is
        /// set the model's change events do not start a save. After that the method recomputes
        /// derived state and raises notifications.
        /// </summary>
        private void ProjectToMessagingGroupModelAndRaisePropertyChanged(MessagingGroupModel messagingGroup)
        {
            MessagingGroupConverter.Project(
                messagingGroup,
                MessagingGroupModel,
                protect => nonUserUpdate = protect);

            // Only the first device address of each user is checked. For example, a multicast
            // group with one user whose first address has a non-DECT service (compared
            // case-insensitively) sets the flag. Users with null or empty address lists are
            // skipped.
            IsMulticastGroupWithPagingUsers = MessagingGroupModel.IsMulticast
                && MessagingGroupModel.Users.Any(
                    item => item.DeviceAddresses != null && item.DeviceAddresses.Any()
                        && !string.Equals(item.DeviceAddresses.ToArray()[0].DeviceTypeWithCategory.Category.Service,
                        ServiceDect,
                        StringComparison.InvariantCultureIgnoreCase));
            // The warning feedback exists only while the flag above is true. Otherwise feedback is
            // reset to None.
            MulticastGroupWithPagingUsersFeedbackType = IsMulticastGroupWithPagingUsers ? FeedbackType.Warning : FeedbackType.None;

            if (MessagingGroupModel.IsBroadcast)
            {
                // Broadcast groups reload their member or candidate list on each projection.
                GetOrRefreshMessagingGroupBroadcastMemberOrCandidates();
            }

            if (MessagingGroupModel.IsMulticast)
            {
                // The failed and pending counts are recomputed on every projection. For example,
                // members with statuses Error, Pending and Pending give errorCount 1 and
                // pendingCount 2.
                errorCount = MessagingGroupModel.MulticastMembersWithStatus.Count(item => item.MulticastStatusKind == MessagingGroupMulticastStatusKindModel.Error);
                pendingCount = MessagingGroupModel.MulticastMembersWithStatus.Count(item => item.MulticastStatusKind == MessagingGroupMulticastStatusKindModel.Pending);

                // The member list is refreshed only while searching members. The combined
                // collection view below is refreshed for every multicast group.
                if (searchMode == SearchModeEnum.Members)
                {
                    UpdateMulticastStatusIfNecessary(messagingGroupMemberList);
                }

                UpdateMulticastStatusIfNecessary(messagingGroupUsersMemberOrCandidateCollectionView);
            }
            else
            {
                // Non-multicast groups keep no stale counts from an earlier projection.
                errorCount = pendingCount = 0;
            }

            if (MessagingGroupModel.IsResponseTeam)
            {
                // A new configuration view model is built on each projection of a response team
                // group, replacing any earlier one.
                ResponseTeamConfiguration = new ResponseTeamConfigurationViewModel(this, assignmentAreas);
            }

            // Raises notifications for every property the view binds to, because the projection
            // may have changed any of them.
            OnPropertyChanged(() => IsDefaultSettingsGroup);

            OnPropertyChanged(() => MessagingGroupName);
            OnPropertyChanged(() => MessagingGroupCallId);
            OnPropertyChanged(() => MessagingGroupDescription);
            OnPropertyChanged(() => EnableInternalTeamChat);
            OnPropertyChanged(() => EnableExternalTeamChat);
            OnPropertyChanged(() => SettingsGroupPriorities);
            OnPropertyChanged(() => SelectedSettingsGroupPriority);
            OnPropertyChanged(() => CannotChangeCallId);
            OnPropertyChanged(() => CannotChangeCallIdToolTip);
            OnPropertyChanged(() => MessagingGroupModel.NeedToCheckMulticastStatus);
            OnPropertyChanged(() => MulticastStatusFeedbackType);
            OnPropertyChanged(() => MulticastStatusFeedbackContent);
            OnPropertyChanged(() => MulticastMessagingGroupNumberMessage);
            OnPropertyChanged(() => MessagingGroupModel.IsResponseTeam);

            OnPropertyChanged(() => SelectedOrganization);
            // Whether the organization can be cleared depends on the newly projected organization.
            ClearOrganizationCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs after a user edit on the model: it normalizes the text fields, validates the edited
        /// field and, in EditNormal mode only, sends the whole group to the service.
        /// </summary>
        public void TryUpdateMessagingGroupModel(string propertyName)
        {
            if (propertyName == null)
            {
                // A null name could never match a field constant, so it is rejected up front.
                throw new ArgumentNullException("propertyName");
            }

            if (nonUserUpdate)
            {
                // Values copied in by a projection are not echoed back to the service.
                return;
            }

            // The handler is detached while trimming, because assigning Name, CallId or
            // Description raises PropertyChanged. That would re-enter this method through
            // MessagingGroupModelChanged.
            MessagingGroupModel.PropertyChanged -= MessagingGroupModelChanged;

            MessagingGroupModel.Name = MessagingGroupModel.Name.Trim();
            // Settings and access groups always get an empty CallId. Other groups get their CallId
            // trimmed, so for example " 123 " becomes "123".
            MessagingGroupModel.CallId = (MessagingGroupModel.IsSettings || MessagingGroupModel.IsAccess) ? string.Empty : MessagingGroupModel.CallId.Trim();
            messagingGroupModel.Description =
                messagingGroupModel.Description != null ? messagingGroupModel.Description.Trim() : messagingGroupModel.Description;

            MessagingGroupModel.PropertyChanged += MessagingGroupModelChanged;

            // Validate all related properties at once
            if (propertyName == CallIdField)
            {
                // Only the edited field is revalidated. Any other field is left as it is.
                this.Validate(() => MessagingGroupCallId);
            }
            else if (propertyName == NameField)
            {
                this.Validate(() => MessagingGroupName);
            }

            // Any remaining view-model validation error blocks the save.
            if (errors.Any())
            {
                return;
            }

            // An empty name (after trimming) or any model-level error also blocks the save.
            if (!MessagingGroupModel.Name.Any() || MessagingGroupModel.Errors.Any())
            {
                return;
            }

            // && binds tighter than ||. The save stops when an ordinary group has an empty name,
            // or when a settings or access group has a non-empty CallId.
            if (!MessagingGroupModel.IsSettings && !MessagingGroupModel.IsAccess &&
                !MessagingGroupModel.Name.Any() ||
                ((MessagingGroupModel.IsSettings || MessagingGroupModel.IsAccess) &&
                 MessagingGroupModel.CallId.Any()))
            {
                return;
            }

            // Only EditNormal saves on each edit. Every other data mode falls through and sends
            // nothing.
            switch (CurrentDataMode)
            {
                case DataModeEnum.EditNormal:
                    if (!nonUserUpdate)
                    {
                        // Clears the fault shown by an earlier failed save before starting a new
                        // one. IsBusy stays true until MessagingGroupExceptionHandler clears it.
                        ServiceFaultInfoHandler.RemoveFault("MessagingGroupFault");
                        IsBusy = true;
                        UserFacade.Instance.UpdateMessagingGroup(MessagingGroupModel, MessagingGroupExceptionHandler);
                    }
                    break;
            }
        }

        /// <summary>
        /// Callback for UpdateMessagingGroup. It returns true when it has reported the exception
        /// itself, and false for a null exception or one it leaves unreported. With a null
        /// exception it only restores SendKind and clears IsBusy.
        /// </summary>
        private bool MessagingGroupExceptionHandler(Exception exception)
        {
            // Response team and assignment team groups are forced back to their matching SendKind,
            // whatever the call's outcome.
            if (messagingGroupModel.IsResponseTeam && messagingGroupModel.SendKind != MessagingGroupSendKindModel.ResponseTeam)
            {
                messagingGroupModel.SendKind = MessagingGroupSendKindModel.ResponseTeam;
            }

            if (messagingGroupModel.IsAssignmentTeam && messagingGroupModel.SendKind != MessagingGroupSendKindModel.AssignmentTeam)
            {
                messagingGroupModel.SendKind = MessagingGroupSendKindModel.AssignmentTeam;
            }

            IsBusy = false;

            if (exception != null)
            {
                // An existing item on the module is shown as an inline warning fault under the key
                // that the next save clears, not as a dialog.
                if (exception is FaultException<ModuleOperationServiceFault> moduleOperationServiceFault && moduleOperationServiceFault.Detail.OperationStatus == ModuleOperationStatus.ItemExists)
                {
                    ServiceFaultInfoHandler.AddFault("MessagingGroupFault", ServiceFaultKind.Warning, LocalizationResource.Users_UserNavigation_CallIdAlreadyExistsOnModuleServiceFault);
                    return true;
                }

                // Each known fault type picks its own localized statement. Information is used for
                // limit and compatibility faults, Error for prefix collisions, and Warning for the
                // rest, including unknown exceptions.
                string statement = string.Empty;
                ModalDialogIconType dialogType = ModalDialogIconType.Warning;

                if (exception is FaultException<MessagingGroupMaxNoOfGroupsServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_MessagingGroupMaxNoOfGroupsServiceFault_Statement;
                    dialogType = ModalDialogIconType.Information;
                }
                else if (exception is FaultException<MessagingGroupMaxNoOfMembersServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_MessagingGroupMaxNoOfMembersServiceFault_Statement;
                    dialogType = ModalDialogIconType.Information;
                }
                else if (exception is FaultException<MessagingGroupRecursionTooComplexServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_MessagingGroupRecursionTooComplexServiceFault_Statement;
                }
                else if (exception is FaultException<MessagingGroupUnsupportedMemberTypeServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_MessagingGroupUnsupportedMemberTypeServiceFault_Statement;
                }
                else if (exception is FaultException<CircularReferenceServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_CircularReferenceServiceFault_Statement;
                }
                else if (exception is FaultException<MessagingGroupDoesNotExistsOnModuleServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_MessagingGroupDoesNotExistsOnModuleServiceFault_Statement;
                }
                else if (exception is FaultException<UserHasNoCompatibleMessagingDeviceServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_UserHasNoCompatibleMessagingDeviceServiceFault_Statement;
                    dialogType = ModalDialogIconType.Information;
                }
                else if (exception is FaultException<MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault_Statement;
                    dialogType = ModalDialogIconType.Information;
                }
                else if (exception is FaultException<UserDoesNotExistsOnModuleMessagingGroupServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_UserDoesNotExistsOnModuleMessagingGroupServiceFault_Statement;
                }
                else if (exception is FaultException<CallIdOccupiedByMessagingGroupServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_CallIdOccupiedByMessagingGroupServiceFault_Statement;
                }
                else if (exception is FaultException<CallIdOccupiedByUserServiceFault>)
                {
                    statement = LocalizationResource.Users_MessagingGroups_CallIdOccupiedByUserServiceFault_Statement;
                }
                else if (exception is FaultException<PrefixCallIdCollisionServiceFault>)
                {
                    statement = LocalizationResource.UserDetailsViewModel_UpdateUser_PrefixCallIdCollisionServiceFault;
                    dialogType = ModalDialogIconType.Error;
                }
                else
                {
                    statement = LocalizationResource.Users_MessagingGroups_UnknownError;
                    dialogType = ModalDialogIconType.Warning;
                }

                // Only the Warning type gets the error title. Information and Error dialogs both
                // get the information title, so a prefix collision shows an Error icon with the
                // information title.
                var title = dialogType == ModalDialogIconType.Warning ? LocalizationResource.Users_MessagingGroups_MessagingGroupServiceFault_Error_Title : LocalizationResource.Users_MessagingGroups_MessagingGroupServiceFault_Information_Title;

                // An empty statement here can only come from an empty localized resource. In that
                // case no dialog is shown and the method returns false.
                if (statement != string.Empty)
                {
                    // The dialog is queued on the dispatcher rather than shown inline. Title and
                    // statement are captured by the lambdas.
                    Dispatcher.BeginInvoke(() => CommonDialogHelpers.ShowInformationDialog(() => title, () => statement, dialogType));
                    return true;
                }
            }

            // Reached for a null exception, or when no dialog statement was produced.
            return false;
        }

        /// <summary>
        /// Subscribed to MessagingGroupModel.PropertyChanged. Only name, call ID, description,
        /// settings priority, the two team chat flags and Organization start a save. Any other
        /// model property is ignored.
        /// </summary>
        private void MessagingGroupModelChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case NameField:
                case CallIdField:
                case DescriptionField:
                case SettingGroupPriorityField:
                case nameof(EnableInternalTeamChat):
                case nameof(EnableExternalTeamChat):
                case "Organization":
                    // This repeats the nonUserUpdate check in TryUpdateMessagingGroupModel, so
                    // projected values never reach the save path from here.
                    if (!nonUserUpdate)
                    {
                        TryUpdateMessagingGroupModel(args.PropertyName);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
