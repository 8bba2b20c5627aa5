/*
 * Defines the lighter form of an assignment area, plus the assignment role record it shares with
 * the full area contract in this namespace. The area keeps the same scalar fields as the full
 * form. Instead of listing teams it only reports whether teams exist, it drops zones, and it can
 * carry the users currently assigned along with their roles.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class AssignmentAreaLiteContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int MaxEscalationLevels { get; set; }

        [DataMember]
        public bool UsesAutomaticShiftStart { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public bool IsCatchNetChanged { get; set; }

        [DataMember]
        public WorkShiftStrategyV2DataContract WorkShiftStrategy { get; set; }

        [DataMember]
        public IdNameContract Organization { get; set; }

        [DataMember]
        public int OrganizationKind { get; set; }

        /// <summary>
        /// Replaces the full contract's Teams collection with a single flag, so no team data is
        /// serialized in this form.
        /// </summary>
        [DataMember]
        public bool HasTeams { get; set; }

        [DataMember]
        public IEnumerable<AssignmentRoleLiteContract> AssignmentRoles { get; set; }

        // This is set on area skeleton only, so frontend can display them without an extra call
        [DataMember]
        public IEnumerable<CurrentlyAssignedUserWithRoleContract> CurrentlyAssignedUsersWithRoles { get; set; }
    }

    /// <summary>
    /// Also serves as the element type of AssignmentAreaContract.AssignmentRoles. It links to a
    /// user role by UserRoleId and to events and competence credentials through lists, and it holds
    /// a MaxNoOfAssignees count alongside its sort order.
    /// </summary>
    [DataContract]
    public class AssignmentRoleLiteContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool AllowRoleChat { get; set; }

        /// <summary>
        /// Mandatory is carried as text rather than as a bool; the values it may take are not fixed
        /// by this contract.
        /// </summary>
        [DataMember]
        public string Mandatory { get; set; }

        [DataMember]
        public AssignmentRoleTypeEnumDataContract AssignmentRoleType { get; set; }

        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        public int UserRoleId { get; set; }

        [DataMember]
        public IEnumerable<int> EventIds { get; set; }

        [DataMember]
        public bool IsSystemStatusNotificationReceiver { get; set; }

        [DataMember]
        public bool IsShiftStatusNotificationReceiver { get; set; }

        [DataMember]
        public IEnumerable<IdNameContract> CompetenceCredentials { get; set; }

        [DataMember]
        public int MaxNoOfAssignees { get; set; }
    }
}
