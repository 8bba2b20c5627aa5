/*
 * Reports a badge's state for a user and location: its badge id string and a low-battery flag.
 * Timestamp is nullable, so a report may carry no time.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class RtlsInfoDataContract
    {
        [DataMember]
        public string BadgeId { get; set; }

        [DataMember]
        public bool LowBattery { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public DateTime? Timestamp { get; set; }
    }
}
