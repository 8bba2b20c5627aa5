/*
 * Serialized event kind criteria: an optional sequence of Guid identifiers and an optional
 * sequence of names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class EventKindFilter
    {
        [DataMember]
        public IEnumerable<Guid> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }
    }
}
