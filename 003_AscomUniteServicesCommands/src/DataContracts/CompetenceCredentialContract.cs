/*
 * Extends the credential update command with a type id and the user roles and assignment-role
 * organizations, shown as id and name pairs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class CompetenceCredentialContract : CompetenceCredentialUpdateCommand
    {
        [DataMember]
        public int? TypeId { get; set; }
        [DataMember]
        public IEnumerable<IdNameContract> UserRoles { get; set; }
        [DataMember]
        public IEnumerable<IdNameContract> AssignmentRoleOrganizations { get; set; }

    }
}
