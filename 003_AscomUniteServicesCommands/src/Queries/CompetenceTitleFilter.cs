/*
 * Serializable competence title criteria. Abbrevations and Level are ICollection rather than
 * IEnumerable, and Level is virtual so a subclass can override it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CompetenceTitleFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }

        [DataMember]
        public ICollection<string> Abbrevations { get; set; }

        [DataMember]
        public virtual ICollection<int> Level { get; set; }
    }
}
