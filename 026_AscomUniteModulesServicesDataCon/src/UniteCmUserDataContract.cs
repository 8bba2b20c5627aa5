/*
 * Describes a user with names, login, call ids, devices, credentials, image and SIP settings;
 * UserDataContract uses this type for both of its users. Several keys differ from the property
 * names, so JSON must be mapped by the DataMember names.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class UniteCmUserDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Sent as "userName".
        /// </summary>
        [DataMember(Name = "userName")]
        public string LoginId { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        /// <summary>
        /// Devices arrive under "messagingEndpoints", and the main device's call id under
        /// "mainMsgEndpointCallId".
        /// </summary>
        [DataMember(Name = "messagingEndpoints")]
        public DeviceDataContract[] Devices { get; set; }

        [DataMember(Name = "mainMsgEndpointCallId")]
        public string MainDeviceCallId { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        [DataMember(Name = "pin")]
        public string Pin { get; set; }

        [DataMember(Name = "image")]
        public byte[] Image { get; set; }

        [DataMember(Name = "sipId")]
        public string SipId { get; set; }

        [DataMember(Name = "sipPassword")]
        public string SipPassword { get; set; }

        /// <summary>
        /// Sent as "messagingInterfaces".
        /// </summary>
        [DataMember(Name = "messagingInterfaces")]
        public string[] SharedServices { get; set; }

        [DataMember(Name = "userNameNumerical")]
        public string NumericalUserId { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so the serializer neither writes nor reads it.
        /// </summary>
        public int ApiVersion { get; set; }
    }
}
