using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for Sequential messaging groups
    /// </summary>
    public interface ISequentialMessagingGroupModuleCommunicator
    {
        /// <summary>
        /// Creates a new Sequential messaging group for the specified module
        /// </summary>
        /// <param name="messagingGroup">The Sequential messaging group to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created Sequential messaging group including new id</returns>
        SequentialMessagingGroupHeadDataContract AddSequentialMessagingGroup(SequentialMessagingGroupHeadDataContract messagingGroup, ModuleDataContract module);

        /// <summary>
        /// Updates the Sequential messaging group that matches the Id of the specified messaging group in the specified module
        /// </summary>
        /// <param name="updatedMessagingGroup">The Sequential messaging group to update</param>
        /// <param name="module">The current module context</param>
        void UpdateSequentialMessagingGroup(SequentialMessagingGroupHeadDataContract updatedMessagingGroup, ModuleDataContract module);

        /// <summary>
        /// Deletes the Sequential messaging group with the same Id as the supplied Sequential messaging group
        /// </summary>
        /// <param name="messagingGroupToBeDeleted">The Sequential messaging group that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteSequentialMessagingGroup(SequentialMessagingGroupHeadDataContract messagingGroupToBeDeleted, ModuleDataContract module);

        /// <summary>
        /// Gets a list of Sequential messaging group Ids for all Sequential messaging groups defined in the specified module
        /// </summary>
        /// <param name="module">The module from where the Sequential messaging groups should be returned</param>
        /// <returns>An array of string with all the Sequential messaging group Ids defined in the specified module</returns>
        string[] GetSequentialMessagingGroupIdList(ModuleDataContract module);

        /// <summary>
        /// Gets the complete Sequential messaging group for the specified messaging group from the specified module
        /// </summary>
        /// <param name="messagingGroupId">The Sequential messaging group Id to query for</param>
        /// <param name="module">The module to query the Sequential messaging group from</param>
        /// <returns>The complete Sequential messaging group for the specified messaging group</returns>
        SequentialMessagingGroupCompleteDataContract GetSequentialMessagingGroupComplete(string messagingGroupId, ModuleDataContract module);

        /// <summary>
        /// Adds a member to an existing Sequential messaging group
        /// </summary>
        /// <param name="messagingGroupId">The Sequential messaging group to add the member to</param>
        /// <param name="newMember">The new member to add</param>
        /// <param name="module">The module where the Sequential messaging group is defined</param>
        /// <returns>The added Sequential messaging group member with a new id</returns>
        SequentialMessagingGroupMemberDataContract AddSequentialMessagingGroupMember(string messagingGroupId, SequentialMessagingGroupMemberDataContract newMember, ModuleDataContract module);

        /// <summary>
        /// Updates a member in an existing Sequential messaging group
        /// </summary>
        /// <param name="messagingGroupId">The Sequential messaging group that the member belongs to</param>
        /// <param name="updatedMember">The member that should be updatet</param>
        /// <param name="module">The module where the Sequential messaging group is defined</param>
        void UpdateSequentialMessagingGroupMember(string messagingGroupId, SequentialMessagingGroupMemberDataContract updatedMember, ModuleDataContract module);

        /// <summary>
        /// Deletes a member from an existing Sequential messaging group
        /// </summary>
        /// <param name="messagingGroupId">The Sequential messaging group to delete the member from</param>
        /// <param name="memberToBeDeleted">The member that should be deleted</param>
        /// <param name="module">The module where the Sequential messaging group is defined</param>
        void DeleteSequentialMessagingGroupMember(string messagingGroupId, SequentialMessagingGroupMemberDataContract memberToBeDeleted, ModuleDataContract module);      
       
        /// <summary>
        /// Delete all Sequential messaging groups in the specified module
        /// </summary>
        /// <param name="module">The module that all Sequential messaging groups should be deleted from</param>
        void DeleteAllSequentialMessagingGroups(ModuleDataContract module);

        /// <summary>
        /// Bulk counterpart to UpdateSequentialMessagingGroup, but takes complete group contracts
        /// rather than head contracts, so each element carries a group together with its members.
        /// It offers a way to push several groups to the module in one call instead of separate
        /// group and member updates. Nothing in the signature says whether the module applies the
        /// array as one unit or group by group, so a caller should not assume that a failure part
        /// way leaves every group unchanged. Unlike the other members of this interface it has no
        /// documentation, and it returns nothing, so any ids the module assigns to new members are
        /// not reported back; read them afterwards with GetSequentialMessagingGroupComplete.
        /// </summary>
        void UpdateSequentialMessagingGroups(SequentialMessagingGroupCompleteDataContract[] groups, ModuleDataContract module);
    }
}
