namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class LoggedInUserDeviceCapabilitiesQueryResult : QueryResult
    {
        /// <summary>
        /// The ID of the logged in user as saved in the SiteServer module user table.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; }

        /// <summary>
        /// Capabilities of a logged in user device.
        /// </summary>
        [DataMember]
        public IEnumerable<LoggedInDeviceCapabilitesContract> DeviceCapabilites { get; set; }

        /// <summary>Last indication of the functional phone's reachability. ASUVW-20320</summary>
        [DataMember]
        public bool? Reachable { get; set; }
    }
}
