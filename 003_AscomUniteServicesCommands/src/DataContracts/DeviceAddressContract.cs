using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// No DataContract attribute, so ModuleId and Modules are serialized too, as public members.
    /// </summary>
    public class DeviceAddressContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public DeviceAddressKindDataContract Kind { get; set; }
        // This field is being assigned by whoever handles the data transfer object (mapping from and to) and it
        // makes/can not be part of any validation that is done. I've set it to read+write for the time being.
        [DataMember]
        public string CallId { get; set; }
        [DataMember]
        public string CellularNumber { get; set; }
        [DataMember]
        public string PublicNumber { get; set; }
        [DataMember]
        public string LocalNumber { get; set; }
        [DataMember]
        public string NumberAddress { get; set; }
        [DataMember]
        public string InputNumber { get; set; }
        [DataMember]
        public bool IsUserMainDeviceAddress { get; set; }
        /// <summary>
        /// Has no DataMember attribute, but without DataContract it is still serialized.
        /// </summary>
        public int ModuleId { get; set; }
        [DataMember]
        public DeviceTypeWithCategoryContract DeviceTypeWithCategory { get; set; }
        public IEnumerable<ModuleContract> Modules { get; set; }
    }
}
