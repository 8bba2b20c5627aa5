/*
 * Carries the condition configured for one location over the service boundary: the location and
 * integration it belongs to, the event value and event kinds it reacts to, whether it is enabled,
 * the organizations involved and a timeout in seconds.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationConditionDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public string EventValue { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public IEnumerable<EventKindDataContract> EventKinds { get; set; }

        /// <summary>
        /// Organizations are bare nullable ids here, so null means none is set; the serializer
        /// writes null values as nil rather than dropping them.
        /// </summary>
        [DataMember]
        public int? PrimaryOrganization { get; set; }

        [DataMember]
        public int? CurrentOrganization { get; set; }

        [DataMember]
        public int EventTimeoutInSeconds { get; set; }
    }
}
