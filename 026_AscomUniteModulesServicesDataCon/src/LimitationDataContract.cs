/*
 * Lists numeric capacity limits, one int per key, with each key spelled exactly like its property.
 * Every member is optional on read, so a missing key leaves its property at 0, which this type
 * cannot tell apart from a limit of zero.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class LimitationDataContract
    {
        [DataMember(Name = "MaxNoUsers", IsRequired = false)]
        public int MaxNoUsers { get; set; }

        [DataMember(Name = "MaxNoIpDectUsers", IsRequired = false)]
        public int MaxNoIpDectUsers { get; set; }

        [DataMember(Name = "MaxNoRtlsUsers", IsRequired = false)]
        public int MaxNoRtlsUsers { get; set; }

        /// <summary>
        /// MaxNoMembersInSeqGroup and MaxNoSeqGroupMembers are separate keys with separate values;
        /// the same pairing repeats for multicast groups below.
        /// </summary>
        [DataMember(Name = "MaxNoMembersInSeqGroup", IsRequired = false)]
        public int MaxNoMembersInSeqGroup { get; set; }

        [DataMember(Name = "MaxNoSeqGroupMembers", IsRequired = false)]
        public int MaxNoSeqGroupMembers { get; set; }

        [DataMember(Name = "MaxNoMembersInMcastGroup", IsRequired = false)]
        public int MaxNoMembersInMcastGroup { get; set; }

        [DataMember(Name = "MaxNoMcastGroupMembers", IsRequired = false)]
        public int MaxNoMcastGroupMembers { get; set; }

        [DataMember(Name = "MaxNoEventElements", IsRequired = false)]
        public int MaxNoEventElements { get; set; }

        [DataMember(Name = "MaxNoLevels", IsRequired = false)]
        public int MaxNoLevels { get; set; }

        [DataMember(Name = "MaxNoAssignments", IsRequired = false)]
        public int MaxNoAssignments { get; set; }

        [DataMember(Name = "MaxNoLocations", IsRequired = false)]
        public int MaxNoLocations { get; set; }

        [DataMember(Name = "MaxNoDataBytes", IsRequired = false)]
        public int MaxNoDataBytes { get; set; }

        [DataMember(Name = "MaxNoRoomConfigurations", IsRequired = false)]
        public int MaxNoRoomConfigurations { get; set; }
    }
}
