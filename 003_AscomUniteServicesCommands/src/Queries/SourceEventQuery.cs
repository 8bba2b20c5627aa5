/*
 * Describes a request for the source events of one site. The only constructor requires the site
 * id.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SourceEventQuery : Query
    {
        public SourceEventQuery(int siteId)
        {
            SiteId = siteId;
        }

        [DataMember]
        public int SiteId { get; set; }
    }
}
