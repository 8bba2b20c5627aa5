using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Extends the update command with read-only usage information, so every update field is also
    /// carried on reads.
    /// </summary>
    [DataContract]
    public class UserRoleContract : UserRoleUpdateCommand
    {
        // Used by UniteAssign.
        [DataMember]
        public bool InUseByUniteAssign { get; set; }


        /// <summary>
        /// Organizations where on-call service role is reserved.
        /// </summary>
        [DataMember]
        public IEnumerable<IdNameContract> OnCallRoleOrganizations { get; set; }

        /// <summary>
        /// Organizations where a response team reserves the service role.
        /// </summary>
        [DataMember]
        public IEnumerable<IdNameContract> ResponseTeamOrganizations { get; set; }

        /// <summary>
        /// Organizations with competence credentials (info) that reserves the service role.
        /// </summary>
        [DataMember]
        public IEnumerable<IdNameContract> CompetenceCredentials { get; set; }
    }
}
