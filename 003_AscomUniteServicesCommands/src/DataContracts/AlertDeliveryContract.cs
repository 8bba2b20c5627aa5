/*
 * Records one delivery attempt of an alert to a user or group device. It holds the delivery and
 * response times and statuses, routing details (SubAddress, Ip, Service), redirect markers and the
 * device address used.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertDeliveryContract
    {
        [DataMember]
        public int Id { get; set; }
        // A unique identifer for a delivery attempt to a specific target (That means UserId + GroupId + Kind).
        [DataMember]
        public string CallId { get; set; }
        [DataMember]
        public int? UserId { get; set; }
        [DataMember]
        public int? GroupId { get; set; }
        /// <summary>
        /// The delivered and response times and statuses are nullable, so null stands for "not
        /// recorded" rather than a default date or enum value.
        /// </summary>
        [DataMember]
        public DateTime? DeliveredTimeUtc { get; set; }
        [DataMember]
        public AlertDeliveredStatusEnum? DeliveredStatus { get; set; }
        [DataMember]
        public DateTime? ResponseTimeUtc { get; set; }
        [DataMember]
        public AlertResponseStatusEnum? ResponseStatus { get; set; }

        [DataMember]
        public string SubAddress { get; set; }
        [DataMember]
        public string Ip { get; set; }
        [DataMember]
        public string Service { get; set; }
        /// <summary>
        /// RedirectedFrom is an optional int, kept apart from the HasBeenRedirected flag below.
        /// </summary>
        [DataMember]
        public int? RedirectedFrom { get; set; }
        [DataMember]
        public bool IsUserMainDeviceAddress { get; set; }
        [DataMember]
        public int? DeviceAddressId { get; set; }
        [DataMember]
        public bool HasBeenRedirected { get; set; }
        [DataMember]
        public string RefId { get; set; }
    }
}
