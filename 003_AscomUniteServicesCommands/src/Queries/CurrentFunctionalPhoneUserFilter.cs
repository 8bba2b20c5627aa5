using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter for filtering commands.
    /// </summary>
    [DataContract]
    public class CurrentFunctionalPhoneUserFilter
    {
        /// <summary>
        /// All members may be left null. How several set members combine is decided by the
        /// receiving service.
        /// </summary>
        [DataMember]
        public IEnumerable<int> AssignmentAreaIds { get; set; }

        [DataMember]
        public IEnumerable<int> UserIds { get; set; }

        [DataMember]
        public IEnumerable<int> DeviceAddressIds { get; set; }

        /// <summary>
        /// ModuleIps and Services are matched as strings, with no parsing in this class.
        /// </summary>
        [DataMember]
        public IEnumerable<string> ModuleIps { get; set; }

        [DataMember]
        public IEnumerable<string> Services { get; set; }

        /// <summary>
        /// Gets or sets the number addresses.
        /// </summary>
        /// <value>
        /// The number addresses.
        /// </value>
        [DataMember]
        public IEnumerable<string> NumberAddresses { get; set; }
    }
}
