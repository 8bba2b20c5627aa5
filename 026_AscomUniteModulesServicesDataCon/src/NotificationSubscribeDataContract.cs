/*
 * Carries an IP, port, resource path and action code for a notification subscription. The resource
 * arrives under "resource" and is stored in Uri as a plain string.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class NotificationSubscribeDataContract
    {
        [DataMember(Name = "ip")]
        public string Ip { get; set; }

        [DataMember(Name = "port")]
        public int Port { get; set; }

        [DataMember(Name = "resource")]
        public string Uri { get; set; }

        [DataMember(Name = "action")]
        public int Action { get; set; }
    }
}
