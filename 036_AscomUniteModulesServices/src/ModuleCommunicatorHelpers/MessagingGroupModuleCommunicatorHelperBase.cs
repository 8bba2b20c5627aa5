/*
 * Declares the operations every messaging group helper must supply: adding, updating and deleting
 * groups; adding, updating and deleting members that are either users or other groups; and
 * refreshing multicast member status. User and group members have separate overloads because the
 * group forms also take the member group's module.
 */
namespace Ascom.Unite.Modules.Services.ModuleCommunicatorHelpers
{
    using Ascom.Unite.Services.DataContracts;
    using UserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;
    using DataContracts;

    /// <summary>
    /// Has no state and no shared logic, so each implementation decides alone how a send kind maps
    /// to module calls.
    /// </summary>
    public abstract class MessagingGroupModuleCommunicatorHelperBase
    {
        #region Messaging groups handling

        public abstract string AddMessagingGroup(MessagingGroupDataContract messagingGroup, ModuleDataContract module);

        public abstract void UpdateMessagingGroup(MessagingGroupDataContract messagingGroup, ModuleDataContract module);

        #endregion

        #region Messaging group members involving user handling

        /// <summary>
        /// Returns a verdict, whereas the group-member overload declared below returns nothing and
        /// can only reject by throwing.
        /// </summary>
        public abstract bool CheckAddMessagingGroupMemberRules(MessagingGroupDataContract messagingGroup, UserDataContract newMember);
        public abstract string AddMessagingGroupMember(MessagingGroupDataContract messagingGroup, UserDataContract newMember, ModuleDataContract groupModule);
        /// <summary>
        /// Named for sequential members. An implementation may ignore other send kinds instead of
        /// failing.
        /// </summary>
        public abstract void UpdateSequentialMessagingGroupMember(MessagingGroupDataContract messagingGroup, UserDataContract updatedMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule);

        #endregion

        #region Messaging group members involving group handling

        public abstract void CheckAddMessagingGroupMemberRules(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract newMember);

        /// <summary>
        /// memberModule is the module of the group being added, kept apart from groupModule, which
        /// owns the target group.
        /// </summary>
        public abstract string AddMessagingGroupMember(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract newMember, ModuleDataContract groupModule, ModuleDataContract memberModule);

        public abstract void UpdateSequentialMessagingGroupMember(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract updatedMember, string moduleMessagingGroupMemberId, ModuleDataContract groupModule, ModuleDataContract memberModule);

        #endregion

        #region Messaging group members generic handling

        public abstract void DeleteMessagingGroupMember(MessagingGroupDataContract messagingGroup, MessagingGroupDataContract memberToBeDeleted, string moduleMessagingGroupMemberId, ModuleDataContract groupModule, ModuleDataContract memberModule);

        public abstract void DeleteMessagingGroupMember(MessagingGroupDataContract messagingGroup, UserDataContract memberToBeDeleted, string moduleMessagingGroupMemberId, ModuleDataContract groupModule);

        public abstract void DeleteMessagingGroup(MessagingGroupDataContract messagingGroup, ModuleDataContract module);

        /// <summary>
        /// needToCheckMulticastStatus is reported through an out parameter alongside the returned
        /// module records, so callers can tell whether a later status check is wanted.
        /// </summary>
        public abstract Modules.Services.DataContracts.MulticastMessagingGroupMemberDataContract[] SetMulticastMessagingGroupMemberStatus(MessagingGroupDataContract messagingGroup, MessagingGroupMulticastUserDataContract[] multicastUserMembers, ModuleDataContract module, out bool needToCheckMulticastStatus);
        #endregion
    }
}
