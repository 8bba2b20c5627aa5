/*
 * Route node carrying ServerIp as a plain string, an integer Timeout and a Lead string, on top of
 * the inherited node fields.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ImageRequestDataContract : RouteNodeBaseDataContract
    {
        [DataMember]
        public string ServerIp { get; set; }

        [DataMember]
        public int Timeout { get; set; }

        [DataMember]
        public string Lead { get; set; }
    }
}
