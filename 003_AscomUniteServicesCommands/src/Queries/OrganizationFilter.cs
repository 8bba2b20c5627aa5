using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Organization criteria. Locations, Users and Kinds are collections of ids, not sequences.
    /// </summary>
    [DataContract]
    public class OrganizationFilter
    {
        /// <summary>
        /// Gets or sets Ids.
        /// Either one Id or a range of Ids
        /// </summary>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// Gets or sets Names.
        /// Either one name or a range of Names
        /// </summary>
        [DataMember]
        public IEnumerable<string> Names { get; set; }

        /// <summary>
        /// Gets or sets Locations
        /// </summary>
        [DataMember]
        public ICollection<int> Locations { get; set; }

        /// <summary>
        /// Gets or sets Users
        /// </summary>
        [DataMember]
        public virtual ICollection<int> Users { get; set; }

        /// <summary>
        /// Gets or sets Kinds
        /// </summary>
        [DataMember]
        public virtual ICollection<int> Kinds { get; set; }

        /// <summary>
        /// Gets or sets ExternalIdentifiers
        /// </summary>
        [DataMember]
        public IEnumerable<string> ExternalIdentifiers { get; set; }
    }
}
