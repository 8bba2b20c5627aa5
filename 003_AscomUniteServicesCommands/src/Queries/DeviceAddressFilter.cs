using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter for device addresses, shared by both device address queries.
    /// </summary>
    [DataContract]
    public class DeviceAddressFilter
    {
        public DeviceAddressFilter()
        {
        }

        /// <summary>
        /// Ids are copied. A null array throws ArgumentNullException.
        /// </summary>
        public DeviceAddressFilter(params int[] ids)
        {
            Ids = new List<int>(ids);
        }

        /// <summary>
        /// This is three-state: null leaves main-address status unset, while true or false selects
        /// by it.
        /// </summary>
        [DataMember]
        public bool? IsUserMainDeviceAddress { get; set; }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> UserIds { get; set; }

        /// <summary>
        /// DeviceAddressKindDataContract comes from the DataContracts namespace.
        /// </summary>
        [DataMember]
        public IEnumerable<DeviceAddressKindDataContract> Kinds { get; set; }

        /// <summary>
        /// Only the member name suggests partial matching. This class does no matching itself.
        /// </summary>
        [DataMember]
        public IEnumerable<string> NumbersContains { get; set; }

        /// <summary>
        /// Gets or sets the cellular numbers. This cellular number like a 'number1;number2' to filter.
        /// </summary>
        /// <value>
        /// The cellular numbers.
        /// </value>
        [DataMember]
        public IEnumerable<string> CellularNumbers { get; set; }

        /// <summary>
        /// Gets or sets the public numbers. This public number like a 'number1;number2' to filter.
        /// </summary>
        /// <value>
        /// The public numbers.
        /// </value>
        [DataMember]
        public IEnumerable<string> PublicNumbers { get; set; }

        /// <summary>
        /// Gets or sets the local numbers. This local number like a 'number1;number2' to filter.
        /// </summary>
        /// <value>
        /// The local numbers.
        /// </value>
        [DataMember]
        public IEnumerable<string> LocalNumbers { get; set; }

        /// <summary>
        /// Gets or sets the number addresses.
        /// </summary>
        /// <value>
        /// The number addresses.
        /// </value>
        [DataMember]
        public IEnumerable<string> NumberAddresses { get; set; }

        /// <summary>
        /// Gets or sets the input numbers.
        /// </summary>
        /// <value>
        /// The input numbers.
        /// </value>
        [DataMember]
        public IEnumerable<string> InputNumbers { get; set; }

        /// <summary>
        /// This member and OrganizationIds are plain id lists that this class does not check.
        /// </summary>
        [DataMember]
        public IEnumerable<int> DeviceTypeWithCategoryIds { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
