/*
 * Address of an integration engine as an ip string and an integer port, plus a message prototype
 * that wraps a data string.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class IntegrationEngineDataContract
    {
        [DataMember(Name = "ip")]
        public string Ip { get; set; }

        [DataMember(Name = "port")]
        public int Port { get; set; }

        [DataMember(Name = "messagePrototype")]
        public MessagePrototypeDataContract MessagePrototype { get; set; }
    }
}
