using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using UserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The sequential messaging group member converter.
    /// </summary>
    public static class SequentialMessagingGroupMemberConverter
    {
        /// <summary>
        /// Converts the specified user member to sequential messaging group member.
        /// </summary>
        /// <param name="userMember">The user member.</param>
        /// <param name="moduleMessagingGroupMemberId">The module messaging group member id.</param>
        /// <param name="groupModule">The group module.</param>
        /// <returns>The sequential messaging group member.</returns>
        public static SequentialMessagingGroupMemberDataContract ConvertToSequentialMessagingGroupMember(this UserDataContract userMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule)
        {
            // The prefix is added only when the user's main device belongs to a different module
            // than the group; a device in the group's own module, or no device at all, leaves the
            // call id as it is. With no main device the comparison is null against the group id,
            // so the prefix expression is evaluated and yields null, which concatenates as
            // nothing. Example: prefix "9" and call id "1234" give "91234".
            var callIdPrefix =
                userMember.MainDeviceAddress?.Modules.FirstOrDefault()?.Id != groupModule.Id
                    ? userMember.MainDeviceAddress?.Modules.FirstOrDefault()?.Prefix
                    : string.Empty;

            // The member keeps the module's own member id, not a service-layer id, so the module
            // can match it on the next synchronisation.
            return new SequentialMessagingGroupMemberDataContract
            {
                Id = moduleMessagingGroupMemberId,
                CallId = callIdPrefix + userMember.CallId
            };
        }

        /// <summary>
        /// Converts the specified messaging group member to sequential messaging group member.
        /// </summary>
        /// <param name="messagingGroupMember">The messaging group member.</param>
        /// <param name="moduleMessagingGroupMemberId">The module messaging group member id.</param>
        /// <param name="groupModule">The group user module.</param>
        /// <param name="memberModule">The group member module.</param>
        /// <returns>The sequential messaging group member.</returns>
        public static SequentialMessagingGroupMemberDataContract ConvertToSequentialMessagingGroupMember(this MessagingGroupDataContract messagingGroupMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule, ModuleDataContract memberModule)
        {
            // A nested group from another module is dialled through that module's dial prefix;
            // when the member module is unknown (null) or has no prefix, the call id is used
            // unprefixed.
            var callIdPrefix =
                messagingGroupMember.ModuleId != groupModule.Id
                    ? memberModule?.Prefix ?? string.Empty
                    : string.Empty;

            // Concatenation of a null call id with an empty prefix yields an empty string, not
            // null.
            return new SequentialMessagingGroupMemberDataContract
            {
                Id = moduleMessagingGroupMemberId,
                CallId = callIdPrefix + messagingGroupMember.CallId
            };
        }

        /// <summary>
        /// Converts the specified messaging group member to sequential messaging group member.
        /// </summary>
        /// <param name="messagingGroupMember">The messaging group member.</param>
        /// <param name="moduleMessagingGroupMemberId">The module messaging group member id.</param>
        /// <param name="groupModule">The group user module.</param>
        /// <param name="siteModules">The site modules.</param>
        /// <returns>The sequential messaging group member.</returns>
        public static SequentialMessagingGroupMemberDataContract ConvertToSequentialMessagingGroupMember(this MessagingGroupDataContract messagingGroupMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule, System.Collections.ObjectModel.Collection<ModuleDataContract> siteModules)
        {
            // The member's module is looked up among the site modules by id; if none matches, null
            // is passed on and no prefix is added. The first match wins if ids repeat.
            return ConvertToSequentialMessagingGroupMember(messagingGroupMember, moduleMessagingGroupMemberId, groupModule, siteModules.FirstOrDefault(item => item.Id == messagingGroupMember.ModuleId));
        }

        /// <summary>
        /// Converts the specified messaging group member to synchronize messaging group member.
        /// </summary>
        /// <param name="messagingGroupMember">The messaging group member.</param>
        /// <returns>The sync messaging group member.</returns>
        public static SyncSequentialMessagingGroupMemberDataContract ConvertSync(this SequentialMessagingGroupMemberDataContract messagingGroupMember)
        {
            // Only the id and call id cross over; no prefix is added or stripped here, so the call
            // id already carries any prefix applied earlier.
            return new SyncSequentialMessagingGroupMemberDataContract
            {
                CallId = messagingGroupMember.CallId,
                ModuleMessagingGroupMemberId = messagingGroupMember.Id
            };
        }

        /// <summary>
        /// Converts the specified sync messaging group member to messaging group member.
        /// </summary>
        /// <param name="messagingGroupMember">The messaging group member.</param>
        /// <returns>The messaging group member.</returns>
        public static SequentialMessagingGroupMemberDataContract ConvertSync(this SyncSequentialMessagingGroupMemberDataContract messagingGroupMember)
        {
            // Inverse of the mapping above, so converting back and forth keeps both fields
            // unchanged.
            return new SequentialMessagingGroupMemberDataContract
            {
                CallId = messagingGroupMember.CallId,
                Id = messagingGroupMember.ModuleMessagingGroupMemberId
            };
        }

        /// <summary>
        /// Populates the sync messaging member group with source information.
        /// </summary>
        /// <param name="target">The target synchronize messaging member group.</param>
        /// <param name="source">The source messaging member group.</param>
        public static void Populate(this SyncSequentialMessagingGroupMemberDataContract target, SequentialMessagingGroupMemberDataContract source)
        {
            // Overwrites the existing sync record in place so it keeps its own identity while
            // taking the module's values.
            target.ModuleMessagingGroupMemberId = source.Id;
            target.CallId = source.CallId;
        }
    }
}
