/*
 * Describes one staff search that can cover users, devices and assignment roles together. A text
 * Pattern and explicit id lists narrow the search. Three filter objects scope each kind, and each
 * kind has its own sort order and direction pair. A set of Include flags completes the request.
 * Matching fields can be forced in or out, ExtraSearchableFields add per-user values to match, and
 * Index with BatchCount page the result.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    using System.Runtime.Serialization;

    [DataContract]
    public class StaffSearchQuery : Query
    {
        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public IEnumerable<int> UserIds { get; set; }

        [DataMember]
        public IEnumerable<int> DeviceAddressIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignmentRoleIds { get; set; }

        /// <summary>
        /// [Obsolete] flags each use of this property in code. Because it is still a DataMember, it
        /// keeps being serialized.
        /// </summary>
        [DataMember]
        [Obsolete("Use UserFilter or DeviceFilter instead.")]
        public int? OrganizationId { get; set; }

        [DataMember]
        public StaffSearchUserFilter UserFilter { get; set; }

        [DataMember]
        public StaffSearchDeviceFilter DeviceFilter { get; set; }

        [DataMember]
        public StaffSearchAssignmentRoleFilter AssignmentRoleFilter { get; set; }

        /// <summary>
        /// Each result kind has its own order and direction pair. When left unset, each enum
        /// property holds its zero value.
        /// </summary>
        [DataMember]
        public UserSortOrder UserSortOrder { get; set; }

        [DataMember]
        public UserSortDirection UserSortDirection { get; set; }

        [DataMember]
        public DeviceSortOrder DeviceSortOrder { get; set; }

        [DataMember]
        public DeviceSortDirection DeviceSortDirection { get; set; }

        [DataMember]
        public AssignmentRoleSortOrder AssignmentRoleSortOrder { get; set; }

        [DataMember]
        public AssignmentRoleSortDirection AssignmentRoleSortDirection { get; set; }

        /// <summary>
        /// All Include flags start false, so callers enable each one they need.
        /// </summary>
        [DataMember]
        public bool IncludeUsers { get; set; }

        [DataMember]
        public bool IncludeDevices { get; set; }

        [DataMember]
        public bool IncludeAssignmentRoles { get; set; }

        [DataMember]
        public bool IncludeAssignmentInformation { get; set; }

        [DataMember]
        public bool IncludeAvailabilityDetails { get; set; }

        [DataMember]
        public bool IncludeDelegationInformation { get; set; }

        [DataMember]
        public bool IncludeTeamInformation { get; set; }

        [DataMember]
        public bool IncludeTeamAncestors { get; set; }

        [DataMember]
        public bool IncludeUserCapabilities { get; set; }

        [DataMember]
        public bool IncludeVoiceAndMessagingNumbers { get; set; }

        /// <summary>
        /// Both this list and IgnoreMatchingFields use the MatchingField enum nested in
        /// StaffSearchResultUserContract.
        /// </summary>
        [DataMember]
        public IEnumerable<StaffSearchResultUserContract.MatchingField> UseMatchingFields { get; set; }

        [DataMember]
        public IEnumerable<StaffSearchResultUserContract.MatchingField> IgnoreMatchingFields { get; set; }

        [DataMember]
        public IEnumerable<ExtraSearchableField> ExtraSearchableFields { get; set; }
        
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Defaults to int.MaxValue, so unless it is set, one batch may be as large as an int
        /// allows.
        /// </summary>
        [DataMember]
        public int BatchCount { get; set; } = int.MaxValue;
    }

    /// <summary>
    /// User-side scope. It holds three separate organization id lists (plain, assigned, and
    /// affiliated-or-assigned), plus role, availability, capability, role-name and RTLS badge
    /// lists.
    /// </summary>
    [DataContract]
    public class StaffSearchUserFilter
    {
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignedOrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> AffiliatedOrAssignedOrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> RoleTypes { get; set; }

        [DataMember]
        public IEnumerable<int> UserRoleIds { get; set; }

        [DataMember]
        public IEnumerable<int> Availability { get; set; }

        [DataMember]
        public IEnumerable<int> UserCapabilities { get; set; }

        [DataMember]
        public IEnumerable<string> RoleNames { get; set; }

        [DataMember]
        public IEnumerable<string> RtlsBadges { get; set; }
    }

    [DataContract]
    public class StaffSearchDeviceFilter
    {
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }

    /// <summary>
    /// Assignment-role scope by organization, role type and user role. OnlyUnassignedRoles starts
    /// false.
    /// </summary>
    [DataContract]
    public class StaffSearchAssignmentRoleFilter
    {
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> RoleTypes { get; set; }

        [DataMember]
        public IEnumerable<int> UserRoleIds { get; set; }

        [DataMember]
        public bool OnlyUnassignedRoles { get; set; }
    }

    /// <summary>
    /// Pairs a user id with an extra value to search. It names the MatchingField that value counts
    /// as and the SearchCondition to apply.
    /// </summary>
    [DataContract]
    public class ExtraSearchableField
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string SearchableValue { get; set; }

        [DataMember]
        public StaffSearchResultUserContract.MatchingField MatchingField { get; set; }

        [DataMember]
        public SearchCondition SearchCondition { get; set; }
    }
}
