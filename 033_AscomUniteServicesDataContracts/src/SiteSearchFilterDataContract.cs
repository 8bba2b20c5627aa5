/*
 * WCF search filter for sites whose only criterion is a server endpoint.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SiteSearchFilterDataContract
    {
        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }
    }
}
