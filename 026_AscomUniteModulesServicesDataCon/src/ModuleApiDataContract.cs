/*
 * Lists the API versions a module offers for each functional area, one ApiVersionDataContract
 * array per area. ConnectionDataContract embeds it under the wire name APIs. Most wire names use
 * PascalCase, some are abbreviated (BcastMsgGroup, McastMsgGroup, SeqMsgGroup), two contain spaces
 * and two start in lowercase, so each Name must be kept exactly as the peer sends it.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleApiDataContract
    {
        /// <summary>
        /// IsRequired = false only restates the DataMember default; an area missing from the
        /// payload leaves its array null, so callers must null-check before iterating.
        /// </summary>
        [DataMember(Name = "Assignment", IsRequired = false)]
        public ApiVersionDataContract[] Assignment { get; set; }

        [DataMember(Name = "BcastMsgGroup", IsRequired = false)]
        public ApiVersionDataContract[] BroadcastMessagingGroup { get; set; }

        [DataMember(Name = "Connection", IsRequired = false)]
        public ApiVersionDataContract[] Connection { get; set; }

        [DataMember(Name = "Event", IsRequired = false)]
        public ApiVersionDataContract[] Event { get; set; }

        /// <summary>
        /// The space in this wire name is part of the contract; renaming the C# property is
        /// harmless, but changing Name breaks matching with the peer.
        /// </summary>
        [DataMember(Name = "Event element", IsRequired = false)]
        public ApiVersionDataContract[] EventElement { get; set; }

        [DataMember(Name = "Integration", IsRequired = false)]
        public ApiVersionDataContract[] Integration { get; set; }

        [DataMember(Name = "Interface", IsRequired = false)]
        public ApiVersionDataContract[] Interface { get; set; }

        [DataMember(Name = "IpDect", IsRequired = false)]
        public ApiVersionDataContract[] IpDect { get; set; }

        [DataMember(Name = "Licensing", IsRequired = false)]
        public ApiVersionDataContract[] Licensing { get; set; }

        [DataMember(Name = "Location", IsRequired = false)]
        public ApiVersionDataContract[] Location { get; set; }

        [DataMember(Name = "McastMsgGroup", IsRequired = false)]
        public ApiVersionDataContract[] MulticastMessagingGroup { get; set; }

        [DataMember(Name = "Room configuration", IsRequired = false)]
        public ApiVersionDataContract[] RoomConfiguration { get; set; }

        [DataMember(Name = "SeqMsgGroup", IsRequired = false)]
        public ApiVersionDataContract[] SequentialMessagingGroup { get; set; }

        [DataMember(Name = "Synchronization", IsRequired = false)]
        public ApiVersionDataContract[] Synchronization { get; set; }

        [DataMember(Name = "User", IsRequired = false)]
        public ApiVersionDataContract[] User { get; set; }
        
        [DataMember(Name = "SourceTopology", IsRequired = false)]
        public ApiVersionDataContract[] SourceTopology { get; set; }

        /// <summary>
        /// Members from here on omit IsRequired, which behaves the same as the explicit false used
        /// above.
        /// </summary>
        [DataMember(Name = "RtlsUser")]
        public ApiVersionDataContract[] RtlsUser { get; set; }

        [DataMember(Name = "integrationEngine")]
        public ApiVersionDataContract[] IntegrationEngine { get; set; }

        [DataMember(Name = "translation")]
        public ApiVersionDataContract[] Translation { get; set; }

        [DataMember(Name = "LocationMap")]
        public ApiVersionDataContract[] LocationMap { get; set; }

        [DataMember(Name = "ServiceTask")]
        public ApiVersionDataContract[] ServiceTask { get; set; }

        [DataMember(Name = "NumberPlan")]
        public ApiVersionDataContract[] NumberPlan { get; set; }
    }
}
