/*
 * Query for one integration's extension data, keyed by IntegrationId, which stays 0 when the
 * parameterless constructor is used.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class IntegrationExtensionDataQuery : Query
    {
        public IntegrationExtensionDataQuery()
        {
        }

        public IntegrationExtensionDataQuery(int id)
        {
            IntegrationId = id;
        }

        [DataMember]
        public int IntegrationId { get; set; }
    }
}
