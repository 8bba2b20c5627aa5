using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines a group that broadcasts a message in parallel to all members.
    /// </summary>
    [DataContract]
    public class SyncBroadcastMessagingGroupDataContract
    {
        #region Properties

        /// <summary>
        /// The identity of the BroadcastMessagingGroup.
        /// </summary>
        [DataMember]
        public int Id { get; set; }
        
        /// <summary>
        /// The module id.
        /// </summary>
        [DataMember]
        public int ModuleId { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// CallId.
        /// </summary>
        [DataMember]
        public string CallId { get; set; }

        /// <summary>
        /// The group identity in the source module, which links the synced group to its origin.
        /// </summary>
        [DataMember]
        public string ModuleMessagingGroupId { get; set; }

        /// <summary>
        /// The module categories whose devices belong to this group.
        /// </summary>
        [DataMember]
        public IEnumerable<int> ModuleCategoryIds { get; set; }

        #endregion
    }
}
