/*
 * Gives paged results of DeviceAddressDataContract items a concrete, non-generic contract type.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DeviceAddressSearchResultDataContract : PaginatedResultDataContract<DeviceAddressDataContract> {
    }
}
