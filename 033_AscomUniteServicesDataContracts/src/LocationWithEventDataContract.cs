/*
 * Location tree node that also carries its events, with organizations given as nullable ids.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationWithEventDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public int ParentId { get; set; }

        [DataMember]
        public LocationKindDataContract Kind { get; set; }

        [DataMember]
        public int? PrimaryOrganization { get; set; }

        [DataMember]
        public int? CurrentOrganization { get; set; }

        [DataMember]
        public IEnumerable<EventLiteDataContract> Events { get; set; }

        /// <summary>
        /// Sub-locations nest recursively under this name rather than as Children, and each one
        /// holds its own Events list.
        /// </summary>
        [DataMember]
        public IEnumerable<LocationWithEventDataContract> Locations { get; set; }
    }
}
