/*
 * Flat row describing a location together with its condition, its level and parent, and the names
 * of its current and primary organizations. The names are copied into the row, so no organization
 * objects travel with it.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationWithConditionDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public LocationKindDataContract Kind { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ParentId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        /// <summary>
        /// Null when the location has no condition; the result contract reports that case
        /// separately through a flag.
        /// </summary>
        [DataMember]
        public LocationConditionDataContract Condition { get; set; }

        /// <summary>
        /// Null when no organization is set, and the matching name fields then carry nothing
        /// useful.
        /// </summary>
        [DataMember]
        public int? OrganizationId { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        [DataMember]
        public string OrganizationParentName { get; set; }

        [DataMember]
        public int? PrimaryOrganizationId { get; set; }

        [DataMember]
        public string PrimaryOrganizationName { get; set; }

        [DataMember]
        public string PrimaryOrganizationParentName { get; set; }
    }
}
