using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for messaging groups
    /// </summary>
    public interface IBroadcastMessagingGroupModuleCommunicator
    {
        /// <summary>
        /// Creates a new broadcast messaging group for the specified module
        /// </summary>
        /// <param name="messagingGroup">The broadcast messaging group to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created broadcast messaging group including new id</returns>
        BroadcastMessagingGroupDataContract AddBroadcastMessagingGroup(BroadcastMessagingGroupDataContract messagingGroup, ModuleDataContract module);

        /// <summary>
        /// Updates the broadcast messaging group that matches the Id of the specified messaging group in the specified module
        /// </summary>
        /// <param name="updatedMessagingGroup">The broadcast messaging group to update</param>
        /// <param name="module">The current module context</param>
        void UpdateBroadcastMessagingGroup(BroadcastMessagingGroupDataContract updatedMessagingGroup, ModuleDataContract module);

        /// <summary>
        /// Deletes the broadcast messaging group with the same Id as the supplied broadcast messaging group
        /// </summary>
        /// <param name="messagingGroupToBeDeleted">The broadcast messaging group that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteBroadcastMessagingGroup(BroadcastMessagingGroupDataContract messagingGroupToBeDeleted, ModuleDataContract module);

        /// <summary>
        /// Gets a list of broadcast messaging group Ids for all broadcast messaging groups defined in the specified module
        /// </summary>
        /// <param name="module">The module from where the broadcast messaging groups should be returned</param>
        /// <returns>An array of string with all the broadcast messaging group Ids defined in the specified module</returns>
        string[] GetBroadcastMessagingGroupIdList(ModuleDataContract module);

        /// <summary>
        /// Gets the broadcast messaging group that has the specified broadcastMessagingGroupId from the specified module
        /// </summary>
        /// <param name="broadcastMessagingGroupId">The Id of the broadcast messaging group to query</param>
        /// <param name="module">The module to query the broadcast messaging group from</param>
        /// <returns>The complete broadcast messaging group with the specified broadcastMessagingGroupId</returns>
        BroadcastMessagingGroupDataContract GetBroadcastMessagingGroupComplete(string broadcastMessagingGroupId, ModuleDataContract module);

        /// <summary>
        /// Delete all broadcast messaging groups in the specified module
        /// </summary>
        /// <param name="module">The module that all broadcast messaging groups should be deleted from</param>
        void DeleteAllBroadcastMessagingGroups(ModuleDataContract module);
    }
}
