/*
 * A query carrying one location id, 0 if never set, for looking up integration ids.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class IntegrationIdsByLocationIdQuery : Query
    {
        /// <summary>
        /// Location Id
        /// </summary>
        [DataMember]
        public int LocationId { get; set; }
    }
}
