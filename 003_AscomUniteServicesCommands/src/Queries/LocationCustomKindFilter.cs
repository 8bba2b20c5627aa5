using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Custom location kind criteria.
    /// </summary>
    [DataContract]
    public class LocationCustomKindFilter
    {
        public LocationCustomKindFilter()
        { }

        /// <summary>
        /// Copies the ids into a list and leaves Names, Kinds and ExternalIdentifiers null.
        /// </summary>
        public LocationCustomKindFilter(params int[] ids)
        {
            Ids = new List<int>(ids);
        }

        /// <summary>
        /// Copies the names into a list and leaves the other criteria null.
        /// </summary>
        public LocationCustomKindFilter(params string[] names)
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

        /// <summary>
        /// Gets or sets Kinds
        /// </summary>
        [DataMember]
        public IEnumerable<LocationKind> Kinds { get; set; }

        /// <summary>
        /// Gets or sets ExternalIdentifiers
        /// </summary>
        [DataMember]
        public IEnumerable<string> ExternalIdentifiers { get; set; }
    }
}
