/*
 * Reports the outcome of a client activation check: whether activation is automatic, whether it
 * succeeded, and whether the id was unknown. It also carries version support flags, credentials, a
 * token and a JSON string.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class EventViewClientIsActivateDataContract
    {
        [DataMember]
        public bool IsAutomatic { get; set; }

        [DataMember]
        public bool Activated { get; set; }

        [DataMember]
        public bool IdNotFound { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool IsUnsupportedVersion { get; set; }

        /// <summary>
        /// This flag is separate from IsUnsupportedVersion; each member's name, casing included, is
        /// its serialized name.
        /// </summary>
        [DataMember]
        public bool IsUnSupportedServerVersion { get; set; }

        [DataMember]
        public string Json { get; set; }

        [DataMember]
        public string Token { get; set; }
    }
}
