/*
 * A serializable device family: an int id and a name, linked to one category and one device type.
 * All four members are sent.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DeviceFamilyDataContract {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CategoryDataContract Category { get; set; }

        [DataMember]
        public DeviceTypeDataContract DeviceType { get; set; }
    }
}
