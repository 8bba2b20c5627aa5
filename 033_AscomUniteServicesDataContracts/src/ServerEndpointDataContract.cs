/*
 * Server endpoint given as a Host string and an integer Port, plus an Id and a Timestamp byte
 * array.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServerEndpointDataContract
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The data contract serializer writes this as base64 binary; its content is opaque to this
        /// type.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Host { get; set; }

        [DataMember]
        public int Port { get; set; }
    }
}
