using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Query for fetching location from integration
    /// </summary>
    [DataContract]
    public class LocationByIntegrationQuery : Query
    {
        /// <summary>
        /// The parameterless constructor is absent, so the id must be given.
        /// </summary>
        public LocationByIntegrationQuery(int integrationId)
        {
            IntegrationId = integrationId;
        }

        /// <summary>
        /// Has no DataMember attribute, so it is not part of the data contract.
        /// </summary>
        public int IntegrationId { get; set; }
    }
}
