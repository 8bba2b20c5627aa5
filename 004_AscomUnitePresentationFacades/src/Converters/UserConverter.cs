/*
 * Converts users between service data contracts and presentation models, and builds the rows of a
 * messaging group's member and candidate list. For each row, the user is wrapped and
 * SetMemberAndGuiProperties marks functional devices and decides membership and selectability. It
 * also checks whether the current session user may open the group's module. SetMulticastStatus
 * runs last; it may clear membership and enabling based on the group's per-user multicast status,
 * and it attaches a localized tooltip. Image is set by hand after the AutoMapper calls in Convert
 * and Project, and Url as well when converting from a contract.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;

    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class UserConverter
    {
        /// <summary>
        /// Tooltip texts are looked up in the LocalizationResource resources embedded in this
        /// assembly.
        /// </summary>
        private static readonly System.Resources.ResourceManager ResourceManagerInstance =
            new System.Resources.ResourceManager("Ascom.Unite.Presentation.Facades.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        static UserConverter()
        {
            MapperInitializer.Initialize();
        }

        // Because of a bug in AutoMapper the image is being converted to an empty array (instead of the contents of the UserDataContract).
        // So after the actual convert we set it manually.
        public static UserModel Convert(this UserDataContract dataContract)
        {
            // When the mapper returns null, nothing is copied by hand and null is returned.
            var result = Mapper.Map<UserModel>(dataContract);
            if (result != null)
            {
                result.Image = dataContract.Image;
                // Url is set by hand only in this contract-to-model direction.
                result.Url = dataContract.Url;
            }

            return result;
        }

        /// <summary>
        /// With a null user, the row comes back with only User set, and none of the member or GUI
        /// properties are computed.
        /// </summary>
        public static MessagingGroupMemberOrCandidateModel ConvertToMessagingGroupMemberOrCandidate(
                        this UserModel user,
                        MessagingGroupModel messagingGroup)
        {
            var messagingGroupMemberOrCandidateModel = new MessagingGroupMemberOrCandidateModel { User = user };
            if (messagingGroupMemberOrCandidateModel.User != null)
            {
                messagingGroupMemberOrCandidateModel.SetMemberAndGuiProperties(messagingGroup);
            }

            return messagingGroupMemberOrCandidateModel;
        }
        public static MessagingGroupMemberOrCandidateModel ConvertToMessagingGroupMemberOrCandidate(
                                    this UserDataContract dataContract,
                                    MessagingGroupModel messagingGroup)
        {
            // This overload maps directly and does not use Convert, so Image and Url are not set
            // by hand here.
            var messagingGroupMemberOrCandidateModel = new MessagingGroupMemberOrCandidateModel { User = Mapper.Map<UserModel>(dataContract) };

            if (messagingGroupMemberOrCandidateModel.User != null)
            {
                messagingGroupMemberOrCandidateModel.SetMemberAndGuiProperties(messagingGroup);
            }

            return messagingGroupMemberOrCandidateModel;
        }

        /// <summary>
        /// Needs a non-null User with a non-null MessagingGroups collection, and a current claims
        /// session. The order matters: IsMember and IsEnabledInGui set here can be overwritten by
        /// SetMulticastStatus, which runs last.
        /// </summary>
        public static void SetMemberAndGuiProperties(
                    this MessagingGroupMemberOrCandidateModel messagingGroupMemberOrCandidateModel,
                    MessagingGroupModel messagingGroup)
        {
            FunctionalDeviceFix(messagingGroupMemberOrCandidateModel);

            // The user is a member when any group in the user's MessagingGroups has the same Id as
            // this group.
            messagingGroupMemberOrCandidateModel.IsMember = messagingGroupMemberOrCandidateModel.User.MessagingGroups.Any(item => item.Id == messagingGroup.Id);
            messagingGroupMemberOrCandidateModel.IsSelectable = IsSelectable(messagingGroup.SendKind, messagingGroupMemberOrCandidateModel, messagingGroup.ModuleId);
            // This depends on whether the signed-in session user has access to the group's module,
            // not on anything about the listed member.
            messagingGroupMemberOrCandidateModel.IsEnabledInGui = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(messagingGroup.ModuleId);

            SetMulticastStatus(messagingGroupMemberOrCandidateModel, messagingGroup);
        }

        /// <summary>
        /// Sets IsFunctionalDevice to true only when the user is hidden and has a main device
        /// address with a non-null Organization; in every other case it is set to false.
        /// </summary>
        private static void FunctionalDeviceFix(MessagingGroupMemberOrCandidateModel member)
        {
            var mainDeviceAddress = member.User.MainDeviceAddress;
            var isFunctionalDevice = member.User.IsHidden && mainDeviceAddress != null && mainDeviceAddress.Organization != null;
            member.IsFunctionalDevice = isFunctionalDevice;
        }

        private static bool IsSelectable(MessagingGroupSendKindModel sendKind, MessagingGroupMemberOrCandidateModel result,
                                         int moduleId)
        {
            // These four send kinds make every user selectable, with no device check.
            if (sendKind == MessagingGroupSendKindModel.Settings
                || sendKind == MessagingGroupSendKindModel.PredefinedAccess
                || sendKind == MessagingGroupSendKindModel.CustomAccess
                || sendKind == MessagingGroupSendKindModel.License)
            {
                return true;
            }

            // For any other send kind, the user needs a message-capable main device. For
            // Multicast, that device's category must also be multicast-capable and belong to the
            // group's module. Example: a Multicast group in module 5, with a message-capable main
            // device whose category module is 7, gives false here.
            var can = result.User.MainDeviceAddress != null && result.User.MainDeviceAddress.DeviceTypeWithCategory.DeviceType.MessageCapable &&
                      (sendKind != MessagingGroupSendKindModel.Multicast ||
                       (result.User.MainDeviceAddress.DeviceTypeWithCategory.Category.MultiCast &&
                        result.User.MainDeviceAddress.DeviceTypeWithCategory.Category.Module.Id == moduleId));

            // Failing that, a Sequential group still accepts a user who has any message-capable
            // device shared as SharedWithDeviceExtension. The shared list is read for every send
            // kind, so it must be non-null.
            return can ||
                   (result.User.SharedDeviceTypeWithCategories.Any(
                            x =>
                            x.ShareKind == DeviceShareKindModel.SharedWithDeviceExtension &&
                            x.DeviceType.MessageCapable) && sendKind == MessagingGroupSendKindModel.Sequential);
        }

        /// <summary>
        /// With no multicast status list, or an empty one, the row gets status None; if the list
        /// has no entry for this user, the status is Ok, and the tooltip is left untouched in both
        /// cases. When the user has an entry, its status kind is cast to the status type. A module
        /// status id of zero or above sets the tooltip and, for ids 3 and 4, also clears IsMember
        /// and IsEnabledInGui. A negative id sets an empty tooltip.
        /// </summary>
        public static void SetMulticastStatus(this MessagingGroupMemberOrCandidateModel messagingGroupMemberOrCandidateModel, MessagingGroupModel messagingGroup)
        {
            if (messagingGroup.MulticastMembersWithStatus != null && messagingGroup.MulticastMembersWithStatus.Count > 0)
            {
                // SingleOrDefault throws if two entries have this user's Id, so the list must hold
                // at most one entry per user.
                var messagingGroupMulticastUserModel = messagingGroup.MulticastMembersWithStatus.SingleOrDefault(item => item.UserId == messagingGroupMemberOrCandidateModel.User.Id);
                if (messagingGroupMulticastUserModel != null)
                {
                    // This is a plain cast, so the numeric values of MulticastStatusKind must line
                    // up with those of MessagingGroupMulticastStatusType.
                    messagingGroupMemberOrCandidateModel.MulticastStatus = (MessagingGroupMulticastStatusType)messagingGroupMulticastUserModel.MulticastStatusKind;

                    if (messagingGroupMulticastUserModel.MulticastModuleStatusId > -1)
                    {
                        // Ids 3 and 4 both clear membership and disable the row; every other id
                        // keeps the flags set earlier.
                        switch (messagingGroupMulticastUserModel.MulticastModuleStatusId)
                        {
                            case 3:
                                messagingGroupMemberOrCandidateModel.IsMember = false;
                                messagingGroupMemberOrCandidateModel.IsEnabledInGui = false;
                                break;
                            case 4:
                                messagingGroupMemberOrCandidateModel.IsMember = false;
                                messagingGroupMemberOrCandidateModel.IsEnabledInGui = false;
                                break;
                        }

                        messagingGroupMemberOrCandidateModel.MulticastStatusToolTip = GetMulticastStatusToolTip(messagingGroupMulticastUserModel.MulticastModuleStatusId);
                    }
                    else
                    {
                        messagingGroupMemberOrCandidateModel.MulticastStatusToolTip = string.Empty;
                    }
                }
                else
                {
                    messagingGroupMemberOrCandidateModel.MulticastStatus = MessagingGroupMulticastStatusType.Ok;
                }
            }
            else
            {
                messagingGroupMemberOrCandidateModel.MulticastStatus = MessagingGroupMulticastStatusType.None;
            }
        }

        /// <summary>
        /// Starts from the default text with the id filled in using invariant culture, so 42 is
        /// formatted as "42". Ids 0, 1, 3, 4 and 10 through 20 replace this with their own resource
        /// text, and id 2 replaces it with an empty string. ResourceManager.GetString returns null
        /// if one of those keys is missing.
        /// </summary>
        private static string GetMulticastStatusToolTip(int multicastModuleStatusId)
        {
            var multicastStatusToolTip = string.Format(ResourceManagerInstance.GetStringSafe("UserConverter_MulticastStatusToolTip_Default"),
                                          multicastModuleStatusId.ToString(CultureInfo.InvariantCulture));
            switch (multicastModuleStatusId)
            {
                case 0:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_0");
                    break;
                case 1:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_1");
                    break;
                case 2:
                    multicastStatusToolTip = string.Empty;
                    break;
                case 3:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_3");
                    break;
                case 4:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_4");
                    break;
                case 10:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_10");
                    break;
                case 11:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_11");
                    break;
                case 12:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_12");
                    break;
                case 13:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_13");
                    break;
                case 14:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_14");
                    break;
                case 15:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_15");
                    break;
                case 16:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_16");
                    break;
                case 17:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_17");
                    break;
                case 18:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_18");
                    break;
                case 19:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_19");
                    break;
                case 20:
                    multicastStatusToolTip = ResourceManagerInstance.GetString("UserConverter_MulticastStatusToolTip_20");
                    break;
            }

            return multicastStatusToolTip;
        }

        /// <summary>
        /// protect(false) runs in the finally block, so it always follows protect(true), even if
        /// the copy throws.
        /// </summary>
        public static void Project(this UserModel source, UserModel target, Action<bool> protect)
        {
            protect(true);

            try
            {
                source.Project(target);
            }
            finally
            {
                protect(false);
            }
        }

        /// <summary>
        /// Image is set from the source after Map, replacing whatever the mapper wrote to the
        /// target's Image.
        /// </summary>
        public static void Project(this UserModel source, UserModel target)
        {
            Mapper.Map(source, target);
            target.Image = source.Image;
        }

        public static UserDataContract Convert(this UserModel model)
        {
            var dataContract = Mapper.Map<UserDataContract>(model);

            // Because of a bug in AutoMapper the image is being set to an empty array (when it should copy the contents of the UserModel).
            // So after the actual convert we set it manually.
            if (dataContract != null)
            {
                dataContract.Image = model.Image;
            }

            return dataContract;
        }
    }
}
