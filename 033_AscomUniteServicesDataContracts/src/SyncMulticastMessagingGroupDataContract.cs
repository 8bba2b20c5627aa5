using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines a group that broadcasts a message in parallel to all members.
    /// </summary>
    [DataContract]
    public class SyncMulticastMessagingGroupDataContract 
    {
        #region Properties

        /// <summary>
        /// The identity of the MulticastMessagingGroup.
        /// </summary>
        [DataMember]
        public int Id { get; set; }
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
        /// The group number.
        /// </summary>
        [DataMember]
        public string GroupNumber { get; set; }

        /// <summary>
        /// No DataMember, so IsImported is never serialized and always arrives as false.
        /// </summary>
        public bool IsImported { get; set; }

        /// <summary>
        /// The group identity in the source module.
        /// </summary>
        [DataMember]
        public string ModuleMessagingGroupId { get; set; }

        [DataMember]
        public IEnumerable<int> ModuleCategoryIds { get; set; }

        /// <summary>
        /// The module this group was synced from.
        /// </summary>
        [DataMember]
        public int ModuleId { get; set; }

        /// <summary>
        /// Members are received in parallel. Each member points back through
        /// SyncMulticastMessagingGroupId.
        /// </summary>
        [DataMember]
        public IEnumerable<SyncMulticastMessagingGroupMemberDataContract> MessagingGroupMembers { get; set; }

        #endregion
    }
}
