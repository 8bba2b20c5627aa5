/*
 * Result of a query for locations with conditions: the matching rows plus two flags saying whether
 * locations without a condition, or with an erroneous one, exist.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationWithConditionResultDataContract
    {
        [DataMember]
        public IEnumerable<LocationWithConditionDataContract> LocationsWithCondition { get; set; }

        [DataMember]
        public bool LocationsWithoutConditionExist { get; set; }

        [DataMember]
        public bool LocationsWithErroneousConditionExist { get; set; }
    }
}
