/*
 * Maps multicast group members between users, messaging groups, the member contract and the sync
 * contract. A member carries only a call id and a module-side member id. The two
 * ConvertToMulticastMessagingGroupMember overloads let either a user or a messaging group become a
 * member. The two ConvertSync overloads map Id to ModuleMessagingGroupMemberId and back, and
 * Populate writes the same pair onto an existing sync instance.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using UserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class MulticastMessagingGroupMemberConverter
    {
        #region Methods

        /// <summary>
        /// The member id comes from the caller, and only the user's CallId is copied.
        /// </summary>
        public static MulticastMessagingGroupMemberDataContract ConvertToMulticastMessagingGroupMember(this UserDataContract userMember, string moduleMessagingGroupMemberId)
        {
            MulticastMessagingGroupMemberDataContract messagingGroupMember = new MulticastMessagingGroupMemberDataContract
            {
                Id = moduleMessagingGroupMemberId,
                CallId = userMember.CallId
            };

            return messagingGroupMember;
        }

        /// <summary>
        /// A messaging group becomes a member the same way, taking its CallId and the id given by
        /// the caller.
        /// </summary>
        public static MulticastMessagingGroupMemberDataContract ConvertToMulticastMessagingGroupMember(this MessagingGroupDataContract messagingGroupMember, string moduleMessagingGroupMemberId)
        {
            MulticastMessagingGroupMemberDataContract multicastMemberMessagingGroup = new MulticastMessagingGroupMemberDataContract
            {
                Id = moduleMessagingGroupMemberId,
                CallId = messagingGroupMember.CallId
            };

            return multicastMemberMessagingGroup;
        }

        /// <summary>
        /// Id becomes ModuleMessagingGroupMemberId, and CallId is copied.
        /// </summary>
        public static SyncMulticastMessagingGroupMemberDataContract ConvertSync(this MulticastMessagingGroupMemberDataContract multicastMessagingGroupMember)
        {
            var messagingGroupMember = new SyncMulticastMessagingGroupMemberDataContract
            {
                CallId = multicastMessagingGroupMember.CallId,
                ModuleMessagingGroupMemberId = multicastMessagingGroupMember.Id
            };

            return messagingGroupMember;
        }

        /// <summary>
        /// This is the inverse of the overload above, so the round trip keeps both fields.
        /// </summary>
        public static MulticastMessagingGroupMemberDataContract ConvertSync(this SyncMulticastMessagingGroupMemberDataContract syncMulticastMessagingGroupMember)
        {
            var messagingGroupMember = new MulticastMessagingGroupMemberDataContract
            {
                CallId = syncMulticastMessagingGroupMember.CallId,
                Id = syncMulticastMessagingGroupMember.ModuleMessagingGroupMemberId
            };

            return messagingGroupMember;
        }

        /// <summary>
        /// Overwrites the two fields of an existing sync member instead of creating a new instance.
        /// </summary>
        public static void Populate(this SyncMulticastMessagingGroupMemberDataContract target, MulticastMessagingGroupMemberDataContract source)
        {
            target.CallId = source.CallId;
            target.ModuleMessagingGroupMemberId = source.Id;
        }

        #endregion
    }
}
