/*
 * Carries thirteen integer limits, each serialized as a DataMember. None is marked IsRequired, so
 * a member missing from incoming data stays at 0.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LimitationDataContract
    {
        [DataMember]
        public int MaxNoAssignments { get; set; }

        [DataMember]
        public int MaxNoDataBytes { get; set; }

        [DataMember]
        public int MaxNoEventElements { get; set; }

        [DataMember]
        public int MaxNoLevels { get; set; }

        [DataMember]
        public int MaxNoLocations { get; set; }

        [DataMember]
        public int MaxNoRoomConfigurations { get; set; }

        [DataMember]
        public int MaxNoUsers { get; set; }

        /// <summary>
        /// MaxNoMembersInSeqGroup and MaxNoSeqGroupMembers are separate members serialized
        /// independently, and the same holds for the two Mcast values below; neither of a pair is
        /// computed from the other.
        /// </summary>
        [DataMember]
        public int MaxNoMembersInSeqGroup { get; set; }

        [DataMember]
        public int MaxNoSeqGroupMembers { get; set; }

        [DataMember]
        public int MaxNoMembersInMcastGroup { get; set; }

        [DataMember]
        public int MaxNoMcastGroupMembers { get; set; }

        [DataMember]
        public int MaxNoIpDectUsers { get; set; }

        [DataMember]
        public int MaxNoRtlsUsers { get; set; }
    }
}
