/*
 * Generic query result of currently assigned users with their roles, tagged with the assignment
 * area and organization, plus every voice number used by those roles.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts.Assign;

namespace Ascom.Unite.Services.Commands.QueryResults.Assign
{
    [DataContract]
    public class CurrentlyAssignedUsersWithRolesQueryResult : GenericQueryResult<CurrentlyAssignedUserWithRoleContract>
    {
        [DataMember]
        public int AssignmentAreaId { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        /// <summary>
        /// Read-only alias of the inherited Items; it has no DataMember attribute, so it is not
        /// serialized under this name.
        /// </summary>
        public IEnumerable<CurrentlyAssignedUserWithRoleContract> CurrentlyAssignedUsersWithRoles => Items;

        [DataMember]
        public IEnumerable<string> AllVoiceNumbersForRoles { get; set; }
    }
}
