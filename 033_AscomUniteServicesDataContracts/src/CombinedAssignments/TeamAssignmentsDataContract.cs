using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts.CombinedAssignments
{
    /// <summary>
    /// Teams and roles can be given by id or by name. The name is used only when the id is not
    /// valid, the same rule as for location and unit assignments.
    /// </summary>
    [DataContract]
    public class TeamAssignmentsDataContract
    {
        /// <summary>
        /// The name of the team. Used is this member only when the TeamId has not valid values.
        /// </summary>
        [DataMember]
        public string TeamName { get; set; }

        /// <summary>
        /// The Id of the team. This member must have valid values if the TeamName member is null or the empty string.
        /// </summary>
        [DataMember]
        public int? TeamId { get; set; }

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
        /// Replace and the add and remove lists have the same meaning as the same-named members on
        /// the location and unit assignment contracts.
        /// </summary>
        [DataMember]
        public bool Replace { get; set; }

        [DataMember]
        public IEnumerable<TeamAssigneeDataContract> AddAssignees { get; set; }

        [DataMember]
        public IEnumerable<TeamAssigneeDataContract> RemoveAssignees { get; set; }
    }
}
