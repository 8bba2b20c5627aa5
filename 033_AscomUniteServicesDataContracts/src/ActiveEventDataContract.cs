/*
 * Base shape of an active event: ids, activation time, alert text and comment, priority, color and
 * location id. The nested enums have no data contract attribute, so they serialize by member name,
 * and renaming a member changes the wire form.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveEventDataContract
    {
        /// <summary>
        /// Alarm is 0, so an event whose Priority is never set reads as Alarm.
        /// </summary>
        public enum Priorities
        {
            Alarm,
            High,
            Medium,
            Low,
            Info
        }

        /// <summary>
        /// NotSet is last (13), so a Color that is never set defaults to Red, not NotSet.
        /// </summary>
        public enum Colors
        {
            Red,
            Green,
            Blue,
            Yellow,
            Orange,
            Cyan,
            Purple,
            Brown,
            Burgundy,
            Pink,
            Grey,
            Black,
            White,
            NotSet
        }

        [DataMember]
        public int EventActivationId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public DateTime? ActivatedTime { get; set; }

        [DataMember]
        public string AlertText { get; set; }

        [DataMember]
        public string AlertTextComment { get; set; }

        [DataMember]
        public Priorities Priority { get; set; }

        [DataMember]
        public Colors Color { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public int EventId { get; set; }
    }
}
