using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter for filtering commands.
    /// </summary>
    [DataContract]
    public class DeviceInformationFilter
    {
        /// <summary>
        /// Filter for devices. Each params constructor sets one member and leaves the others null.
        /// </summary>
        public DeviceInformationFilter()
        {
        }

        /// <summary>
        /// Ids are copied. A null array throws ArgumentNullException.
        /// </summary>
        public DeviceInformationFilter(params int[] ids)
        {
            Ids = new List<int>(ids);
        }

        /// <summary>
        /// Identifiers are copied.
        /// </summary>
        public DeviceInformationFilter(params string[] identifiers)
        {
            Identifiers = new List<string>(identifiers);
        }

        /// <summary>
        /// Kinds are copied.
        /// </summary>
        public DeviceInformationFilter(params DeviceKindContract[] kinds)
        {
            Kinds = new List<DeviceKindContract>(kinds);
        }

        /// <summary>
        /// Gets or sets the id's.
        /// </summary>
        /// <value>
        /// The id's.
        /// </value>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// Gets or sets the device kinds.
        /// </summary>
        /// <value>
        /// The device kinds.
        /// </value>
        [DataMember]
        public IEnumerable<DeviceKindContract> Kinds { get; set; }

        /// <summary>
        /// Gets or sets the identifiers.
        /// </summary>
        /// <value>
        /// The identifiers.
        /// </value>
        [DataMember]
        public IEnumerable<string> Identifiers { get; set; }

        /// <summary>
        /// This member has no constructor of its own. It is set through QueryByPatterns or an
        /// initializer.
        /// </summary>
        [DataMember]
        public IEnumerable<string> Patterns { get; set; }
    }
}
