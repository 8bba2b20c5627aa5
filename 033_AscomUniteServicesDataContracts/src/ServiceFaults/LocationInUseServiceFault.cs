/*
 * Fault pairing a LocationInUseReason with the LocationOperation involved and integer id lists for
 * location conditions, locations and integrations.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationInUseServiceFault : ServiceFault
    {
        [DataMember]
        public LocationInUseReason Reason { get; set; }

        /// <summary>
        /// Reads as None when unset, because None is the zero value of LocationOperation.
        /// </summary>
        [DataMember]
        public LocationOperation Operation { get; set; }

        [DataMember]
        public IEnumerable<int> LocationConditionIds { get; set; }

        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        [DataMember]
        public IEnumerable<int> IntegrationIds { get; set; }
    }
}
