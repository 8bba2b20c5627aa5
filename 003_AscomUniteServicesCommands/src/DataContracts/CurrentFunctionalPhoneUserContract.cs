/*
 * Links a user on an assignment area to the device address and module routing details used to
 * reach them.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class CurrentFunctionalPhoneUserContract
    {
        [DataMember]
        public int AssignmentAreaId { get; set; }
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public int DeviceAddressId { get; set; }
        [DataMember]
        public string ModuleIp { get; set; }
        [DataMember]
        public string Service { get; set; }
        [DataMember]
        public string NumberAddress { get; set; }
    }
}
