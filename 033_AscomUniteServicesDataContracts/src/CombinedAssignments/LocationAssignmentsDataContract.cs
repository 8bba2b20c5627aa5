using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.CombinedAssignments
{
    /// <summary>
    /// Summary data for a assignment on a location.
    /// If Replace is set to true, then all other assignments on the location
    /// with the same role will be deleted before. This gives you the same behavior
    /// as the previous assignment data.
    ///
    /// If both AddAssignments and RemoveAssignments are empty, then all Assignments
    /// will be invalidated. This is equivalent to the AssignAssignments with Replace set
    /// to true and AssignAssignments empty[].
    /// </summary>
    [DataContract]
    public class LocationAssignmentsDataContract
    {
        /// <summary>
        /// The ExternalId of the Location for the new assignments
        /// </summary>
        [DataMember]
        public string LocationExternalId { get; set; }

        /// <summary>
        /// The Id of the Location for the new assignments
        /// </summary>
        [DataMember]
        public int? LocationId { get; set; }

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
        /// When the assignment shall exclude other users regardless of whether the user(s) that shall be assigned
        /// is the only ones assigned, or whether there is a user that is already assigned on the location you should set this member to true.
        /// If set to false, the assignment of the users to that location can still exclude default assigned users - but the backend
        /// backend will check if you try to exclude a user already assigned to that location. In that case the backend will return
        /// an exception. Setting the Replace member to true overwrites the default behaviour of the backend and the backend automatically removes
        /// the users which are already assigned to that location with the given role.
        /// Additional the Replace member can help you to make the backend remove all assignments on a location and a role, because no user
        /// with this role will be assigned to the location.
        /// This command therefore tracks who assigned this user and doesn't assume to be a default assignment from the system.
        /// </summary>
        [DataMember]
        public bool Replace { get; set; }

        /// <summary>
        /// The list of assignments which shall be assigned to the location. If both AssignAssignments and RemoveAssignments are empty,
        /// all assignments for the location and the role of these location assignments will be removed.
        /// </summary>
        [DataMember]
        public IEnumerable<AssignmentDataContract> AddAssignments { get; set; }

        /// <summary>
        /// The list of assignments which shall be removed. When the command finds in the same location there should be a RemoveLocationAssignments command
        /// with a Replace member set to true, the UnAssignments will be ignored. If on the other hand there is no existing RemoveLocationAssignments command on the
        /// same location with the member Replace set to true, this behaviour depends on the single users. When there is a GridAdmin user for example on the organization
        /// the organization has access to via it's assignmentarea binding relation, then this GridAdmin user will be removed. Located users that cannot be removed because
        /// they only have been assigned by a local operator will throw an exception.
        /// If both AssignAssignments and RemoveAssignments are empty, all assignments for the location and the role of these location assignments will be removed.
        /// </summary>
        [DataMember]
        public IEnumerable<AssignmentDataContract> RemoveAssignments { get; set; }
    }
}
