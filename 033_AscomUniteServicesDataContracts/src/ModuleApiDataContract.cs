/*
 * Lists the API versions a module supports, with one collection for each functional area. All 22
 * properties share the element type ApiVersionDataContract.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleApiDataContract
    {
        /// <summary>
        /// DataMember leaves IsRequired false, so an area missing from the incoming data stays null
        /// rather than empty. Check for null before counting versions.
        /// </summary>
        [DataMember]
        public ICollection<ApiVersionDataContract> Assignment { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> BroadcastMessagingGroup { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Connection { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Event { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> EventElement { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Integration { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> IntegrationEngine { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Interface { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> IpDect { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Licensing { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Location { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> LocationMap { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> MulticastMessagingGroup { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> NumberPlan { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> RoomConfiguration { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> RtlsUser { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> SequentialMessagingGroup { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> ServiceTask { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> SourceTopology { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Synchronization { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> Translation { get; set; }

        [DataMember]
        public ICollection<ApiVersionDataContract> User { get; set; }
    }
}
