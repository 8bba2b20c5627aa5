/*
 * Holds the criteria for a device-address search: a server endpoint, id and kind collections to
 * filter on, two organization-related switches, and the converter kind that shapes the results.
 * The collections are plain IEnumerable members, so any that are not sent arrive as null rather
 * than empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DeviceAddressSearchFilterDataContract {
        /// <summary>
        /// The members have no explicit numbers, so Normal is 0 and is the value of Converter when
        /// none is sent. The data-contract serializer writes enum members by name, so renaming a
        /// member changes the value on the wire.
        /// </summary>
        public enum ConverterKind {
            Normal,
            IdAndNumberAddressOnly,
            WithoutUserImage,
            Small,
            IdAndCallIdAndNumberAddressOnly,
        }

        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        [DataMember]
        public System.Collections.Generic.IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public System.Collections.Generic.IEnumerable<int> DeviceTypeWithCategoryIds { get; set; }

        [DataMember]
        public System.Collections.Generic.IEnumerable<DeviceAddressKindDataContract> DeviceAddressKinds { get; set; }

        [DataMember]
        public System.Collections.Generic.IEnumerable<DeviceShareKindDataContract> ShareKinds { get; set; }

        [DataMember]
        public System.Collections.Generic.IEnumerable<int> MemberOfModuleIds { get; set; }

        [DataMember]
        public ConverterKind Converter { get; set; }

        [DataMember]
        public bool IncludePersonalDevicesWhenFilteringByOrganization { get; set; }

        [DataMember]
        public bool ExcludeUnusedDevicesWhenNotFilteringByOrganization { get; set; }
    }
}
