using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for multicast messaging groups
    /// </summary>
    public interface IMulticastMessagingGroupModuleCommunicator
    {
        /// <summary>
        /// Creates a new multicast messaging group for the specified module
        /// </summary>
        /// <param name="messagingGroup">The multicast messaging group to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created multicast messaging group including new id</returns>
        MulticastMessagingGroupHeadDataContract AddMulticastMessagingGroup(MulticastMessagingGroupHeadDataContract messagingGroup, ModuleDataContract module);
        
        /// <summary>
        /// Updates the multicast messaging group that matches the Id of the specified messaging group in the specified module
        /// </summary>
        /// <param name="updatedMessagingGroup">The multicast messaging group to update</param>
        /// <param name="module">The current module context</param>
        void UpdateMulticastMessagingGroup(MulticastMessagingGroupHeadDataContract updatedMessagingGroup, ModuleDataContract module);

        /// <summary>
        /// Gets the complete multicast messaging group for the specified messaging group from the specified module
        /// </summary>
        /// <param name="messagingGroupId">The multicast messaging group Id to query for</param>
        /// <param name="module">The module to query the multicast messaging group from</param>
        /// <returns>The complete multicast messaging group for the specified messaging group</returns>
        MulticastMessagingGroupCompleteDataContract GetMulticastMessagingGroupComplete(string messagingGroupId, ModuleDataContract module);

        /// <summary>
        /// Deletes the multicast messaging group with the same Id as the supplied multicast messaging group
        /// </summary>
        /// <param name="messagingGroupToBeDeleted">The multicast messaging group that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteMulticastMessagingGroup(MulticastMessagingGroupHeadDataContract messagingGroupToBeDeleted, ModuleDataContract module);
        
        /// <summary>
        /// Gets a multicast messaging group's status information form the specified module
        /// </summary>
        /// <param name="messagingGroupId">The multicast messaging group to query for</param>
        /// <param name="memberIdList">The members to query for</param>
        /// <param name="statusTypeMode">The type of status to query for</param>
        /// <param name="module">The module to query for multicast messaging group status</param>
        /// <returns>The multicast messaging group's status data</returns>
        MulticastMessagingGroupMemberDataContract[] GetMulticastMessagingGroupStatus(string messagingGroupId, string[] memberIdList, int statusTypeMode, ModuleDataContract module);

        /// <summary>
        /// Gets a list of multicast messaging group Ids for all multicast messaging groups defined in the specified module
        /// </summary>
        /// <param name="module">The module from where the multicast messaging groups should be returned</param>
        /// <returns>An array of string with all the multicast messaging group Ids defined in the specified module</returns>
        string[] GetMulticastMessagingGroupIdList(ModuleDataContract module);

        /// <summary>
        /// Adds a member to an existing multicast messaging group
        /// </summary>
        /// <param name="messagingGroupId">The multicast messaging group to add the member to</param>
        /// <param name="newMember">The new member to add</param>
        /// <param name="module">The module where the multicast messaging group is defined</param>
        /// <returns>The added multicast messaging group member with a new id</returns>
        MulticastMessagingGroupMemberDataContract AddMulticastMessagingGroupMember(string messagingGroupId, MulticastMessagingGroupMemberDataContract newMember, ModuleDataContract module);
        
        /// <summary>
        /// Deletes a member from an existing multicast messaging group
        /// </summary>
        /// <param name="messagingGroupId">The multicast messaging group to delete the member from</param>
        /// <param name="memberToBeDeleted">The member that should be deleted</param>
        /// <param name="module">The module where the multicast messaging group is defined</param>
        void DeleteMulticastMessagingGroupMember(string messagingGroupId, MulticastMessagingGroupMemberDataContract memberToBeDeleted, ModuleDataContract module);

        /// <summary>
        /// Delete all multicast messaging groups in the specified module
        /// </summary>
        /// <param name="module">The module that all multicast messaging groups should be deleted from</param>
        void DeleteAllMulticastMessagingGroups(ModuleDataContract module);
    }
}
