/*
 * Maps a sequential messaging group member between entity and contract.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SyncSequentialMessagingGroupMemberConverter
    {
        public static SyncSequentialMessagingGroupMemberDataContract Convert(
            this SyncSequentialMessagingGroupMember syncSequentialMessagingGroupMember)
        {
            // SyncSequentialMessagingGroup is read without a null check to fill
            // SyncSequentialMessagingGroupId, so the parent group must be present on the member.
            return new SyncSequentialMessagingGroupMemberDataContract
            {
                CallId = syncSequentialMessagingGroupMember.CallId,
                Id = syncSequentialMessagingGroupMember.Id,
                ModuleMessagingGroupMemberId = syncSequentialMessagingGroupMember.ModuleMessagingGroupMemberId,
                SyncSequentialMessagingGroupId = syncSequentialMessagingGroupMember.SyncSequentialMessagingGroup.Id
            };
        }

        /// <summary>
        /// Only CallId and ModuleMessagingGroupMemberId are written back. The entity's Id and
        /// parent group stay as they are.
        /// </summary>
        public static void Populate(this SyncSequentialMessagingGroupMember target, SyncSequentialMessagingGroupMemberDataContract source)
        {
            target.CallId = source.CallId;
            target.ModuleMessagingGroupMemberId = source.ModuleMessagingGroupMemberId;
        }
    }
}
