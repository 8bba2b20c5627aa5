/*
 * Produces a sequential messaging group member contract for a related group, as seen from a given
 * module.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// The RelatedMessagingGroup converter class
    /// </summary>
    internal static class RelatedMessagingGroupConverter
    {
        /// <summary>
        /// Convert a <see cref="RelatedMessagingGroup"/> to a <see cref="SequentialMessagingGroupMemberDataContract"/>
        /// </summary>
        public static SequentialMessagingGroupMemberDataContract ConvertToSequentialMessagingGroupMember(this RelatedMessagingGroup group, Module module)
        {
            // The member's call id gets its module's Prefix only when that module differs from the
            // one passed in. For example, a member of module 7 with prefix "9" and call id "123"
            // yields "9123" when viewed from module 3, and "123" when viewed from module 7.
            var prefix = group.MessagingGroupMember.Module.Id != module.Id ? group.MessagingGroupMember.Module.Prefix : string.Empty;
            return new SequentialMessagingGroupMemberDataContract
            {
                Id = group.ModuleMessagingGroupMemberId,
                CallId = prefix + group.MessagingGroupMember.CallId,
            };
        }
    }
}
