/*
 * A serializable description of one device address: its site, its kind, several number forms, its
 * device type with category, the owning organization, and two separate user references, User and
 * CurrentUser. Every property except Modules is a [DataMember]. Modules is left out of the
 * contract and has no initializer, so after deserialization it is null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DeviceAddressDataContract : IDataContract, IDataExtension {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public DeviceAddressKindDataContract Kind { get; set; }

        [DataMember]
        public string InputNumber { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public string CellularNumber { get; set; }

        [DataMember]
        public string PublicNumber { get; set; }

        [DataMember]
        public string LocalNumber { get; set; }

        [DataMember]
        public string NumberAddress { get; set; }

        [DataMember]
        public bool IsUserMainDeviceAddress { get; set; }

        [DataMember]
        public DeviceTypeWithCategoryDataContract DeviceTypeWithCategory { get; set; }

        [DataMember]
        public OrganizationDataContract Organization { get; set; }

        [DataMember]
        public UserDataContract User { get; set; }

        [DataMember]
        public UserDataContract CurrentUser { get; set; }

        public ICollection<ModuleDataContract> Modules { get; set; }
    }
}
