/*
 * Groups four IP addresses, each kept as an unchecked string.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RelationDataContract
    {
        [DataMember]
        public string DeviceManagementIpAddressFp { get; set; }

        [DataMember]
        public string DeviceManagementIpAddressPp { get; set; }

        [DataMember]
        public string RemoteIpAddress { get; set; }

        [DataMember]
        public string SmsIpAddress { get; set; }
    }
}
