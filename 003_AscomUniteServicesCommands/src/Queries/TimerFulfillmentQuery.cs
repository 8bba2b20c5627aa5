/*
 * A query keyed by one organization id, which the only constructor requires; the public setter
 * still allows it to be changed later.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class TimerFulfillmentQuery : Query
    {
        public TimerFulfillmentQuery(int organizationId)
        {
            OrganizationId = organizationId;
        }

        /// <summary>
        /// Id of requested organization.
        /// </summary>
        [DataMember]
        public int OrganizationId { get; set; }
    }
}
