/*
 * A serialized set of optional event criteria, one sequence per attribute, keyed by integers,
 * strings or Guids. The class holds no behavior, so any matching logic lives with whoever consumes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class EventFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> ModuleEventIds { get; set; }

        [DataMember]
        public IEnumerable<String> UniteIds { get; set; }

        [DataMember]
        public IEnumerable<Guid> TemplateIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignableLevels { get; set; }

        [DataMember]
        public IEnumerable<int> IntegrationIds { get; set; }

        [DataMember]
        public IEnumerable<Guid> KindIds { get; set; }
    }
}
