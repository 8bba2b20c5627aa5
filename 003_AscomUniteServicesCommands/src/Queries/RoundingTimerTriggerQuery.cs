/*
 * Describes a request for rounding-timer triggers, filtered by id, location, trigger or patient.
 * It declares its own BatchCount, which defaults to 100, and its own Index, and adds a short log
 * form of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class RoundingTimerTriggerQuery : Query
    {
        [DataMember]
        public IEnumerable<RoundingTimerTriggerFilter> Filters { get; set; }

        [DataMember]
        public int BatchCount { get; set; } = 100;

        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// A freshly built query prints "{ BC:100 I: 0 F: No }". F switches to Yes once Filters is
        /// non-null, even if the sequence is empty.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class RoundingTimerTriggerFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        [DataMember]
        public IEnumerable<string> TriggerIds { get; set; }

        [DataMember]
        public IEnumerable<string> PatientIds { get; set; }
    }
}
