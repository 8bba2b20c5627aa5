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
        /// Both properties carry DataMember, so both are serialized.
        /// </summary>
        [DataMember]
        public Guid SourceHost { get; set; }

        [DataMember]
        public int? SourceLocationId { get; set; }
    }
}
