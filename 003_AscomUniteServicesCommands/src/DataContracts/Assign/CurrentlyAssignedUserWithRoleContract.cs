/*
 * Holds one user's current assignment: team, role, device users, assignment area and organization,
 * plus role-chat and unit-role details. Every property is a DataMember.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class CurrentlyAssignedUserWithRoleContract
    {
        [DataMember] public int UserId { get; set; }
        [DataMember] public int TeamIdOrZero { get; set; }
        [DataMember] public int UserRoleIdOrZero { get; set; }
        [DataMember] public int SharedDeviceUserIdOrZero { get; set; }
        [DataMember] public int FunctionalDeviceUserIdOrZero { get; set; }
        [DataMember] public string RoleName { get; set; }
        [DataMember] public bool IsUnitRole { get; set; }
        [DataMember] public string UnitRoleVoiceNumber { get; set; }
        /// <summary>
        /// This is the only nullable number here, so a missing assignment role id can be told apart
        /// from 0.
        /// </summary>
        [DataMember] public int? AssignmentRoleId { get; set; }
        [DataMember] public int AssignmentRoleType { get; set; }
        [DataMember] public int AssignmentAreaId { get; set; }
        [DataMember] public int OrganizationId { get; set; }
        [DataMember] public bool AllowRoleChat { get; set; }
    }
}
