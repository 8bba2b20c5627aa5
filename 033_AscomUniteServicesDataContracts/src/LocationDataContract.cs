/*
 * Full description of a location for the service contract, with its site, kind, organizations and
 * child locations. Children nest as a tree of the same type, and ParentId links a node back to its
 * parent by id.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationDataContract : IDataContract, IDataExtension
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ShortName { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string ExternalIdentifier { get; set; }

        /// <summary>
        /// ParentId is a plain int, not nullable, so an unset parent arrives as 0.
        /// </summary>
        [DataMember]
        public int ParentId { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public LocationKindDataContract Kind { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        [DataMember]
        public bool HasTaskSupport { get; set; }

        [DataMember]
        public OrganizationDataContract PrimaryOrganization { get; set; }

        [DataMember]
        public OrganizationDataContract CurrentOrganization { get; set; }

        [DataMember]
        public IEnumerable<OrganizationDataContract> Organizations { get; set; }

        /// <summary>
        /// The contract does not set IsReference, so each child is written out in full. A location
        /// that appears again inside its own subtree cannot be serialized.
        /// </summary>
        [DataMember]
        public IEnumerable<LocationDataContract> Children { get; set; }
    }
}
