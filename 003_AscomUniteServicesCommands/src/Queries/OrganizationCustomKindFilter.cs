using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Organization kind matched by id or by name.
    /// </summary>
    [DataContract]
    public class OrganizationCustomKindFilter
    {
        public OrganizationCustomKindFilter() { }

        /// <summary>
        /// Copies the ids and leaves Names null.
        /// </summary>
        public OrganizationCustomKindFilter(params int[] ids)
        {
            Ids = new List<int>(ids);
        }

        /// <summary>
        /// Copies the names and leaves Ids null.
        /// </summary>
        public OrganizationCustomKindFilter(params string[] names)
        {
            Names = new List<string>(names);
        }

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
    }
}
