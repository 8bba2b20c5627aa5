using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the SyncMulticastMessagingGroupMember type.
    /// </summary>
    public static class SyncMulticastMessaingGroupMemberConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMember">The source data model.</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static SyncMulticastMessagingGroupMemberDataContract Convert(this SyncMulticastMessagingGroupMember syncMulticastMessagingGroupMember)
        {
            // SyncMulticastMessagingGroup is dereferenced without a check, so the parent group
            // must be loaded.
            return new SyncMulticastMessagingGroupMemberDataContract
                   {
                       CallId = syncMulticastMessagingGroupMember.CallId,
                       Id = syncMulticastMessagingGroupMember.Id,
                       ModuleMessagingGroupMemberId = syncMulticastMessagingGroupMember.ModuleMessagingGroupMemberId,
                       SyncMulticastMessagingGroupId = syncMulticastMessagingGroupMember.SyncMulticastMessagingGroup.Id
                   };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract model.</param>
        public static void Populate(this SyncMulticastMessagingGroupMember target, SyncMulticastMessagingGroupMemberDataContract source)
        {
            // Id and the parent group are not written, so a member cannot be moved to another
            // group here.
            target.CallId = source.CallId;
            target.ModuleMessagingGroupMemberId = source.ModuleMessagingGroupMemberId;
        }

        #endregion
    }
}
