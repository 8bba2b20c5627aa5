/*
 * Holds one user record for synchronization: login name, names, hashed PIN and password, call and
 * SIP identifiers, shared services and title, all serialized through [DataMember].
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UniteUserSyncContract
    {
        [DataMember]
        public int UusId { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Firstname { get; set; }

        [DataMember]
        public string Lastname { get; set; }

        [DataMember]
        public string PinHash { get; set; }

        [DataMember]
        public string PasswordHash2 { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string SipId { get; set; }

        [DataMember]
        public string SipPassword { get; set; }

        [DataMember]
        public string NumericalUserId { get; set; }

        [DataMember]
        public string[] SharedServices { get; set; }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Lacking [DataMember] on a [DataContract] class, this id is left out when
        /// DataContractSerializer or Newtonsoft.Json serializes the contract.
        /// </summary>
        public int UniteAmUserId { get; set; }
    }
}
