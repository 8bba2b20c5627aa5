/*
 * Tracks the processing state of an alert reference id: a lock expiry and completed and failed
 * flags.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertRefIdContract
    {
        [DataMember]
        public string RefId { get; set; }
        [DataMember]
        public DateTime? LockedUntil { get; set; }
        [DataMember]
        public bool Completed { get; set; }
        [DataMember]
        public bool Failed { get; set; }
        /// <summary>
        /// SentAsapRequest has no DataMember, so it is not serialized.
        /// </summary>
        public string SentAsapRequest { get; set; }
    }
}
