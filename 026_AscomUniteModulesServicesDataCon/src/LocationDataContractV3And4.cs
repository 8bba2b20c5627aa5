/*
 * Describes a location by id, name, parent id and type, with any number of conditions, a host id,
 * external locations and a short name. LocationDataContractV5 derives from it unchanged and
 * LocationDataContract extends V5, so members added here reach both.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class LocationDataContractV3And4
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "parentId")]
        public int ParentId { get; set; }

        [DataMember(Name = "type")]
        public int Type { get; set; }

        [DataMember(Name = "conditions")]
        public LocationConditionDataContract[] Conditions { get; set; }

        [DataMember(Name = "hostId")]
        public int HostId { get; set; }

        [DataMember(Name = "externalLocations")]
        public ExternalLocationDataContract[] ExternalLocations { get; set; }

        [DataMember(Name = "shortName")]
        public string ShortName { get; set; }
    }
}
