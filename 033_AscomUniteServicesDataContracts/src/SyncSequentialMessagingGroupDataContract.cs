using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines a MessagingGroup.
    /// </summary>
    [DataContract]
    public class SyncSequentialMessagingGroupDataContract
    {
        #region Properties

        /// <summary>
        /// The identity of the SequentialMessagingGroup.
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
        /// The group identity in the source module.
        /// </summary>
        [DataMember]
        public string ModuleMessagingGroupId { get; set; }

        /// <summary>
        /// Whether a member is allowed to divert the messages.
        /// </summary>
        [DataMember]
        public bool PermitDiversion { get; set; }

        /// <summary>
        /// No DataMember, so IsImported is never serialized and always arrives as false.
        /// </summary>
        public bool IsImported { get; set; }

        /// <summary>
        /// Members are called in sequence, one after another.
        /// </summary>
        [DataMember]
        public IEnumerable<SyncSequentialMessagingGroupMemberDataContract> MessagingGroupMembers { get; set; }

        #endregion
    }
}
