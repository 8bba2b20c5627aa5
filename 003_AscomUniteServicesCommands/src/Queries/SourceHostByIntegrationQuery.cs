/*
 * Describes a request for the source hosts of one integration. Its id is required by the only
 * constructor.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SourceHostByIntegrationQuery : Query
    {
        public SourceHostByIntegrationQuery(int integrationId)
        {
            IntegrationId = integrationId;
        }

        [DataMember]
        public int IntegrationId { get; set; }
    }
}
