/*
 * Optional addresses of related services, each a string that stays null when its key is absent.
 * The "dmIpAddrPP" and "dmIpAddrFP" keys fill the Pp and Fp device management properties.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class RelationDataContract
    {
        [DataMember(Name = "smsIpAddr", IsRequired = false)]
        public string SmsIpAddress { get; set; }

        [DataMember(Name = "dmIpAddrPP", IsRequired = false)]
        public string DeviceManagementIpAddressPp { get; set; }

        [DataMember(Name = "dmIpAddrFP", IsRequired = false)]
        public string DeviceManagementIpAddressFp { get; set; }

        [DataMember(Name = "remoteIpAddr", IsRequired = false)]
        public string RemoteIpAddress { get; set; }
    }
}
