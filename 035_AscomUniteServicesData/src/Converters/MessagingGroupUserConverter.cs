/*
 * Turns a messaging group membership into a multicast member contract or a sequential member
 * contract. For a sequential member, the CallId may be prefixed with the module prefix of the
 * user's main device.
 */
using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class MessagingGroupUserConverter
    {
        /// <summary>
        /// MessagingGroup and User are read without null checks, so both must be present on the
        /// membership.
        /// </summary>
        public static MessagingGroupMulticastUserDataContract ConvertToMulticastUser(this MessagingGroupUser messagingGroupUser)
        {
            return new MessagingGroupMulticastUserDataContract
            {
                Id = messagingGroupUser.Id,
                MessagingGroupId = messagingGroupUser.MessagingGroup.Id,
                UserId = messagingGroupUser.User.Id,
                ModuleMessagingGroupMemberId = messagingGroupUser.ModuleMessagingGroupMemberId
            };
        }

        public static SequentialMessagingGroupMemberDataContract ConvertToSequentialMessagingGroupMember(
            this MessagingGroupUser messagingGroupUser, Module module)
        {
            // First throws InvalidOperationException when none of the user's device addresses is
            // flagged as the main one. The module is taken from that device's type category.
            var modulePrefix = messagingGroupUser.User.DeviceAddresses.First(device => device.IsUserMainDeviceAddress).DeviceTypeWithCategory.Category.Module;

            string prefix;
            // If the main device belongs to the requested module, the bare CallId is used.
            // Otherwise the other module's Prefix is prepended, so Prefix "9" with CallId "1234"
            // gives "91234", and a null Prefix adds nothing.
            if (modulePrefix.Id == module.Id)
            {
                prefix = string.Empty;
            }
            else
            {
                prefix = modulePrefix.Prefix ?? string.Empty;
            }

            return new SequentialMessagingGroupMemberDataContract
            {
                Id = messagingGroupUser.ModuleMessagingGroupMemberId,
                CallId = prefix + messagingGroupUser.User.CallId
            };
        }
    }
}
