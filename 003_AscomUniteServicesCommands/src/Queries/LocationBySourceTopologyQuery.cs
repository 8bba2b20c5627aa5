using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Query for fetching location by source topology
    /// </summary>
    [DataContract]
    public class LocationBySourceTopologyQuery : Query
    {
        /// <summary>
        /// Leaves SourceLocationId null.
        /// </summary>
        public LocationBySourceTopologyQuery(Guid sourceHost)
        {
            SourceHost = sourceHost;
        }

        public LocationBySourceTopologyQuery(Guid host, int? sourceLocationId)
        {
            SourceHost = host;
            SourceLocationId = sourceLocationId;
        }

        /// <summary>
        /// Neither property has a DataMember attribute, so neither is serialized.
        /// </summary>
        public Guid SourceHost { get; set; }

        public int? SourceLocationId { get; set; }
    }
}
