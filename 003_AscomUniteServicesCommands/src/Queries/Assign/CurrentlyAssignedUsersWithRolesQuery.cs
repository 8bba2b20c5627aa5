namespace Ascom.Unite.Services.Commands.Queries.Assign
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Gets users with roles. Accepts filters in various combinations
    /// </summary>
    [DataContract]
    public class CurrentlyAssignedUsersWithRolesQuery : Query
    {
        /// <summary>
        /// All filters start null or false. A user query should set UserId, as QueryByUserId does.
        /// </summary>
        public CurrentlyAssignedUsersWithRolesQuery()
        {
        }

        /// <summary>
        /// The optional flags default to false, so a call with only an area id returns roles
        /// without voice-number filtering, assign teams or extra voice numbers.
        /// </summary>
        public CurrentlyAssignedUsersWithRolesQuery(int assignmentAreaId, bool onlyUnitRolesWithVoiceNumber = false, bool includeCurrentAssignTeams = false, bool includeAllVoiceNumbers = false)
        {
            this.AssignmentAreaId = assignmentAreaId;
            this.OnlyUnitRolesWithVoiceNumber = onlyUnitRolesWithVoiceNumber;
            this.IncludeCurrentAssignTeams = includeCurrentAssignTeams;
            this.IncludeAllVoiceNumbers = includeAllVoiceNumbers;
        }

        /// <summary>
        /// Convenience method to create query for all current assignments for a user id
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="onlyUnitRolesWithVoiceNumber"></param>
        /// <param name="includeCurrentAssignTeams"></param>
        /// <returns></returns>
        public static CurrentlyAssignedUsersWithRolesQuery QueryByUserId(int userId, bool onlyUnitRolesWithVoiceNumber = false, bool includeCurrentAssignTeams = false)
        {
            // Leaves AssignmentAreaId and IncludeAllVoiceNumbers unset.
            // OnlyUnitRolesWithVoiceNumber only has meaning together with UserId, which is always
            // set here.
            return new CurrentlyAssignedUsersWithRolesQuery
            {
                UserId = userId,
                OnlyUnitRolesWithVoiceNumber = onlyUnitRolesWithVoiceNumber,
                IncludeCurrentAssignTeams = includeCurrentAssignTeams,
            };
        }

        /// <summary>
        /// Gets or sets the optional filter parameter 'Assignment Area Id'
        /// </summary>
        [DataMember]
        public int? AssignmentAreaId { get; set; }

        /// <summary>
        /// Gets or sets the optional filter parameter 'Organization Id'.
        /// </summary>
        [DataMember]
        public int? OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the optional filter parameter 'only roles with voice number'.
        /// </summary>
        /// <remarks>Note that this filter only makes sense if UserId filter is set.</remarks>
        [DataMember]
        public bool OnlyUnitRolesWithVoiceNumber { get; set; }

        /// <summary>
        /// Gets or sets the optional filter parameter 'Include current assign teams'
        /// </summary>
        [DataMember]
        public bool IncludeCurrentAssignTeams { get; set; }

        /// <summary>
        /// Include possible extra voice numbers    
        /// </summary>
        [DataMember]
        public bool IncludeAllVoiceNumbers { get; set; }

        /// <summary>
        /// Optional filter parameter 'UserId'.
        /// </summary>
        /// <remarks>When set results will only contain UnitRoles matching this filter.</remarks>
        [DataMember]
        public int? UserId { get; set; }

        /// <summary>
        /// Gets or sets the optional filter parameter 'AssignmentRoles'.
        /// </summary>
        /// <remarks>When set results will only contain Assignment Roles matching this filter.</remarks>
        [DataMember]
        public IEnumerable<int> AssignmentRoleTypes { get; set; }

        /// <summary>
        /// Gets or sets the optional filter parameter 'Assignment roles ids'.
        /// </summary>
        /// <remarks>When set results will only contain Assignment Roles matching this filter.</remarks>
        [DataMember]
        public IEnumerable<int> AssignmentRoleIds { get; set; }
    }
}
