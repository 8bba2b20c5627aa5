/*
 * Serializable competence credential criteria. The convenience constructors fill either Ids or
 * Names and leave every other list null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CompetenceCredentialFilter
    {
        public CompetenceCredentialFilter()
        {
        }

        public CompetenceCredentialFilter(params int[] ids)
        {
            // The params array is copied into a new list, so edits to the caller's array
            // afterwards do not affect the filter.
            Ids = new List<int>(ids);
        }

        public CompetenceCredentialFilter(params string[] names)
        {
            Names = new List<string>(names);
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> UserRoleIds { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }

        [DataMember]
        public IEnumerable<string> Abbreviations { get; set; }

        [DataMember]
        public IEnumerable<string> Types { get; set; }
    }
}
