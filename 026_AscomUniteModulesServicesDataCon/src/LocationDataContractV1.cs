/*
 * Describes a location by id, name, parent id and type with a single condition, whereas
 * LocationDataContractV3And4 carries an array of them under "conditions".
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class LocationDataContractV1
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "parentId")]
        public int ParentId { get; set; }

        [DataMember(Name = "type")]
        public int Type { get; set; }

        [DataMember(Name = "condition")]
        public LocationConditionDataContract Condition { get; set; }
    }
}
