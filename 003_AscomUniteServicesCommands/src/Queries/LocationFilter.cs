using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Location criteria. A null list adds no condition.
    /// </summary>
    [DataContract]
    public class LocationFilter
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
        /// Gets or sets Kinds
        /// </summary>
        [DataMember]
        public IEnumerable<LocationKind> Kinds { get; set; }

        /// <summary>
        /// Gets or sets KindNames
        /// </summary>
        [DataMember]
        public IEnumerable<string> KindNames { get; set; }

        /// <summary>
        /// Gets or sets OrganizationIds
        /// </summary>
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        /// <summary>
        /// Gets or sets ExternalIdentifiers
        /// </summary>
        [DataMember]
        public IEnumerable<string> ExternalIdentifiers { get; set; }
    }
}
