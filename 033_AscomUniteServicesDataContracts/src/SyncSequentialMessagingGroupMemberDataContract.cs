using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{

    /// <summary>
    /// Describes one member in a SequentialMessagingGroup
    /// </summary>
    [DataContract]
    public class SyncSequentialMessagingGroupMemberDataContract
    {

        #region Properties

        /// <summary>
        /// The identity of the member.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The call id that messages to this member go to.
        /// </summary>
        [DataMember]
        public string CallId { get; set; }


        /// <summary>
        /// The identity of the MessagingGroup in the AD.
        /// Format: "ADGroupName;DomainName,ModuleId"
        /// </summary>
        [DataMember]
        public string ModuleMessagingGroupMemberId { get; set; }

        /// <summary>
        /// The Id of the owning SyncSequentialMessagingGroupDataContract.
        /// </summary>
        [DataMember]
        public int SyncSequentialMessagingGroupId { get; set; }

        #endregion
    }
}
