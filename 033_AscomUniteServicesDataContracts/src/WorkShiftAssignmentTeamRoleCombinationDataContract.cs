/*
 * Pairs a team id with an optional role id, with its own id and a Guid assignments version.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentTeamRoleCombinationDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int TeamId { get; set; }

        [DataMember]
        public int? RoleId { get; set; }

        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }
    }
}
