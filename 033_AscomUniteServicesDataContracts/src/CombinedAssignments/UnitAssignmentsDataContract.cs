using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.CombinedAssignments
{
    /// <summary>
    /// Summary data for a assignment on a location.
    /// When Replace is set on true, then all other assignments with the same
    /// role will be deleted before.
    /// If both AddAssignee and Remove are empty, then all Assignee of that role will be removed.
    /// This is equivalent to the AssignAssignee with Replace set to true
    /// and AssignAssignee empty.
    /// </summary>
    [DataContract]
    public class UnitAssignmentsDataContract
    {
        /// <summary>
        /// The name of the role of the new assignment. Used is this member only when the AssignmentRoleId has not valid values.
        /// </summary>
        [DataMember]
        public string AssignmentRoleName { get; set; }

        /// <summary>
        /// The id of the role of the new assignment. This member must have valid values if the AssignmentRoleName member is null or the empty string.
        /// </summary>
        [DataMember]
        public int? AssignmentRoleId { get; set; }

        /// <summary>
        /// If the assignment shall exclude other users regardless of whether the user(s) that shall be assigned is the only one who shall be,
        /// or whether there is a user that is already assigned you should set this member to true. If set to false the assignment of the users
        /// can still exclude default assigned users - but the backend will inform you that you try to exclude a user already assigned.
        /// Setting the Replace member to true overwrites the default behaviour of the backend and the backend automatically removes the users which
        /// are already assigned with that role.
        /// Additional the Replace member can help you to make the backend remove all assignments on a location and a role, because no user
        /// with this role will be assigned to the location.
        /// This command therefore tracks who assigned this user and doesn't assume to be a default assignment from the system.
        /// </summary>
        [DataMember]
        public bool Replace { get; set; }

        /// <summary>
        /// The list of assignments that shall be assigned to the location. If both AssignAssignee and RemoveAssignee are empty, all assignments
        /// for the location and the role of these location assignments will be removed.
        /// </summary>
        [DataMember]
        public IEnumerable<AssignmentDataContract> AddAssignments { get; set; }

        /// <summary>
        /// The list of assignments that shall be removed. When the command finds in the same location there should be a RemoveLocationAssignments command
        /// with a Replace member set to true, the UnAssignments will be ignored. If on the other hand there is no existing RemoveLocationAssignments command on the
        /// same location with the member Replace set to true, this behaviour depends on the single users. When there is a GridAdmin user for example on the organization
        /// the organization has access to via it's assignmentarea binding relation, then this GridAdmin user will be removed. Located users that cannot be removed because
        /// they only have been assigned by a local operator will throw an exception.
        /// If both AssignAssignee and RemoveAssignee are empty, all assignments for the location and the role of these location assignments will be removed.
        /// </summary>
        [DataMember]
        public IEnumerable<AssignmentDataContract> RemoveAssignments { get; set; }
    }
}
