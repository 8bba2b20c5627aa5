/*
 * Serialized integration criteria: optional sequences of ids, names, kind enum values, extended
 * kind Guids and organization ids. Each sequence is independent, and the class holds no logic of
 * its own.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Ascom.Unite.Services.Commands.DataContracts;
using System;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class IntegrationFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }

        [DataMember]
        public IEnumerable<IntegrationKindEnum> Kinds { get; set; }

        [DataMember]
        public IEnumerable<Guid> KindExtendedIds { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
