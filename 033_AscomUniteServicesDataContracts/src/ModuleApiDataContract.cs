namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleApiDataContract
    {
        [DataMember]
        public Collection<ApiVersionDataContract> Assignment { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> BroadcastMessagingGroup { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Connection { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Event { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> EventElement { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Integration { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> IntegrationEngine { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Interface { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> IpDect { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Licensing { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Location { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> LocationMap { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> MulticastMessagingGroup { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> NumberPlan { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> RoomConfiguration { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> RtlsUser { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> SequentialMessagingGroup { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> ServiceTask { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> SourceTopology { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Synchronization { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> Translation { get; set; }

        [DataMember]
        public Collection<ApiVersionDataContract> User { get; set; }
    }
}
