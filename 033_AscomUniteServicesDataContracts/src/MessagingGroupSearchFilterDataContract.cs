/*
 * Search filter for messaging groups by server endpoint, modules, send kinds and organizations.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MessagingGroupSearchFilterDataContract
    {
        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        [DataMember]
        public IEnumerable<int> ModuleIds { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupSendKindDataContract> SendKinds { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        /// <summary>
        /// Nullable, so callers can leave these team filters unset; the code shown here does not
        /// say what null means to the search.
        /// </summary>
        [DataMember]
        public bool? IncludeAssignmentTeams { get; set; }

        [DataMember]
        public bool? IncludeResponseTeams { get; set; }
    }
}
