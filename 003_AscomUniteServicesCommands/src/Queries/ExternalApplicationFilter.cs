/*
 * Serialized criteria for external applications: an optional sequence of names and an optional
 * sequence of Guid identifiers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ExternalApplicationFilter
    {
        [DataMember]
        public IEnumerable<string> ApplicationNames { get; set; }

        [DataMember]
        public IEnumerable<Guid> ApplicationIdentifiers { get; set; }
    }
}
