/*
 * Availability snapshot for a user: an integer availability value with an optional time, details
 * typed by a type nested in UserContract, a DndOrBusyMemory integer and the user's capability
 * names.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserAvailabilityInfoQueryResult : QueryResult
    {
        [DataMember]
        public int AvailabilityInfo { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset with the time; null when no time was set.
        /// </summary>
        [DataMember]
        public DateTimeOffset? AvailabilityInfoTime { get; set; }

        /// <summary>
        /// Uses the AvailabilityInfoDetails type nested inside UserContract.
        /// </summary>
        [DataMember]
        public UserContract.AvailabilityInfoDetails AvailabilityInfoDetails { get; set; }

        [DataMember]
        public int DndOrBusyMemory { get; set; }

        /// <summary>
        /// Each access right group is a capability.
        /// </summary>
        [DataMember]
        public IEnumerable<string> Capabilities { get; set; }
    }
}
