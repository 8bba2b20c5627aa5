/*
 * Describes one staff member as a staff search returns it, as a tree of property bags with no
 * behaviour. The outer class carries identity, names, device addresses, availability, delegations,
 * badges, assignments, teams and contact numbers, and each nested class shapes one of those
 * branches. Because the outer class is marked [DataContract], only its [DataMember] properties
 * take part in serialization, while the nested classes have no [DataContract] of their own. Some
 * nested types reuse others: TeamAssignmentContract extends AssignmentContract, DelegatorContract
 * extends DelegateContract, and TeamContract serves both team lists. No member validates or
 * derives a value, so callers set and read each property directly.
 */
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// The attribute makes serialization opt-in: DataContractSerializer and Newtonsoft.Json both
    /// write only the properties of this class that carry [DataMember], so a new property added
    /// without the tag is left out of the payload.
    /// </summary>
    [DataContract]
    public class StaffSearchUserContract
    {
        [DataMember]
        public string Checksum { get; set; }
        [DataMember]
        public int Id { get; set; }
        /// <summary>
        /// Kept as raw bytes, which Newtonsoft.Json writes as a base64 string.
        /// </summary>
        [DataMember]
        public byte[] TimeStamp { get; set; }
        [DataMember]
        public string CallId { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string MiddleName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string Initials { get; set; }
        [DataMember]
        public bool HasImageOrImageUrl { get; set; }
        [DataMember]
        public CompetenceTitleMini CompetenceTitle { get; set; }
        /// <summary>
        /// No property here has an initializer, so this and every other collection starts as null
        /// and readers must check before enumerating.
        /// </summary>
        [DataMember]
        public IEnumerable<int> DeviceAddressIds { get; set; }
        /// <summary>
        /// Being nullable, the payload can carry no main address at all, which a plain int could
        /// not tell apart from an id of 0.
        /// </summary>
        [DataMember]
        public int? MainDeviceAddressId { get; set; }
        [DataMember]
        public IEnumerable<IdNameContract> Organizations { get; set; }
        [DataMember]
        public IEnumerable<SharedDeviceAddressMini> SharedDeviceAddresses { get; set; }
        [DataMember]
        public AvailabilityInfoMini AvailabilityInfo { get; set; }
        [DataMember]
        public IEnumerable<DelegationInformationContract> DelegationInformation { get; set; }
        [DataMember]
        public IEnumerable<RtlsBadgeMini> RtlsBadges { get; set; }
        /// <summary>
        /// With no [DataMember] on an opt-in [DataContract] class, EmployeeId is skipped by both
        /// serializers, so its value does not travel with the contract.
        /// </summary>
        public string EmployeeId { get; set; }
        /// <summary>
        /// Nullable, so an unset value is written as null rather than as false.
        /// </summary>
        [DataMember]
        public bool? Reachable { get; set; }
        [DataMember]
        public string MessagingCapability { get; set; }
        [DataMember]
        public AssignmentInformationContract AssignmentInformation { get; set; }
        /// <summary>
        /// Teams and TeamAncestors share TeamContract, so a change to that class alters both lists.
        /// </summary>
        [DataMember]
        public IEnumerable<TeamContract> Teams { get; set; }
        [DataMember]
        public IEnumerable<TeamContract> TeamAncestors { get; set; }
        [DataMember]
        public AvailabilityInfoDetailsContract AvailabilityDetails { get; set; }
        [DataMember]
        public IEnumerable<MessagingNumberContract> MessagingNumbers { get; set; }
        [DataMember]
        public UserCapabilitiesContract UserCapabilities { get; set; }
        [DataMember]
        public IEnumerable<VoiceNumberContract> VoiceNumbers { get; set; }
        [DataMember]
        public IEnumerable<int> CompetenceCredentialIds { get; set; }
        public class CompetenceTitleMini
        {
            [DataMember]
            public string Abbreviation { get; set; }

            [DataMember]
            public string Name { get; set; }
            /// <summary>
            /// CompetenceTitleMini has no [DataContract], so Newtonsoft.Json does not treat it as
            /// opt-in and still writes Level despite the missing [DataMember].
            /// </summary>
            public int? Level { get; set; }
        }

        public class SharedDeviceAddressMini
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public string UserCallId { get; set; }
        }

        public class AvailabilityInfoMini
        {
            [DataMember]
            public int AvailabilityInfo { get; set; }
            [DataMember]
            public DateTimeOffset Time { get; set; }
            [DataMember]
            public IEnumerable<string> AvailabilityCapabilities { get; set; }
            /// <summary>
            /// JsonIgnore keeps this property out of Newtonsoft.Json input and output, and Obsolete
            /// makes each compile-time reference raise a warning with the given text.
            /// </summary>
            [JsonIgnore, Obsolete("For internal use only")]
            public string AvailabilityCapabilitiesJson { get; set; }
        }

        public class RtlsBadgeMini
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public string BadgeId { get; set; }
            [DataMember]
            public int BadgeType { get; set; }
            [DataMember]
            public bool IsPersonal { get; set; }
            [DataMember]
            public int? OrganizationId { get; set; }
        }

        public class AssignmentInformationContract
        {
            [DataMember]
            public IEnumerable<AssignmentContract> Assignments { get; set; }
            [DataMember]
            public IEnumerable<TeamAssignmentContract> TeamAssignments { get; set; }
            [DataMember]
            public IEnumerable<IdNameContract> AssignedOrganizations { get; set; }
            [DataMember]
            public IEnumerable<ResponseTeamAssignmentContract> ResponseTeamAssignments { get; set; }
        }

        public class AssignmentContract
        {
            [DataMember]
            public int UserRoleId { get; set; }
            [DataMember]
            public string RoleName { get; set; }
            [DataMember]
            public bool IsMandatory { get; set; }
            [DataMember]
            public int AssignmentRoleId { get; set; }
            [DataMember]
            public int RoleType { get; set; }
            [DataMember]
            public string VoiceNumber { get; set; }
            [DataMember]
            public bool AllowRoleChat { get; set; }
            [DataMember]
            public int MaxNoOfAssignees { get; set; }
            [DataMember]
            public IdNameContract Organization { get; set; }
            [DataMember]
            public IEnumerable<int> LocationIds { get; set; }
        }

        /// <summary>
        /// Holds the role fields of AssignmentContract minus IsMandatory, MaxNoOfAssignees and
        /// LocationIds; VoiceNumberContract.RoleInformation uses it.
        /// </summary>
        public class RoleInformationContract
        {
            [DataMember]
            public int UserRoleId { get; set; }
            [DataMember]
            public string RoleName { get; set; }
            [DataMember]
            public int AssignmentRoleId { get; set; }
            [DataMember]
            public int RoleType { get; set; }
            [DataMember]
            public string VoiceNumber { get; set; }
            [DataMember]
            public bool AllowRoleChat { get; set; }
            [DataMember]
            public IdNameContract Organization { get; set; }
        }

        /// <summary>
        /// Inherits each AssignmentContract member and adds the team id, so a team assignment
        /// serializes as a role assignment plus AssignmentTeamId.
        /// </summary>
        public class TeamAssignmentContract : AssignmentContract
        {
#pragma warning disable FCS028 // DataMember names must be unique
            [DataMember]
            public int AssignmentTeamId { get; set; }
        }

        public class ResponseTeamAssignmentContract
        {
            [DataMember]
            public int MessagingGroupId { get; set; }
            [DataMember]
            public int DisciplineId { get; set; }
            [DataMember]
            public string DisciplineName { get; set; }
            [DataMember]
            public int AssignmentRoleId { get; set; }
            [DataMember]
            public int Level { get; set; }
        }

        public class TeamContract
        {
            [DataMember]
            public int MessagingGroupId { get; set; }
            /// <summary>
            /// Nullable here, unlike the int AssignmentTeamId of TeamAssignmentContract, so a team
            /// can be listed with no assignment team id.
            /// </summary>
            [DataMember]
            public int? AssignmentTeamId { get; set; }
            [DataMember]
            public int TeamKind { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string CallId { get; set; }
            [DataMember]
            public IdNameContract Organization { get; set; }
            [DataMember]
            public bool EnableExternalTeamChat { get; set; }
            [DataMember]
            public bool EnableInternalTeamChat { get; set; }
        }

        public class AvailabilityInfoDetailsContract
        {
            [DataMember]
            public int ProfileId { get; set; }
            [DataMember]
            public DateTimeOffset ExpireTime { get; set; }
            [DataMember]
            public string ReasonText { get; set; }
            [DataMember]
            public DelegateContract Delegate { get; set; }
            [DataMember]
            public int AlertPriorityThreshold { get; set; }
            [DataMember]
            public bool AllowVoiceCall { get; set; }
            [DataMember]
            public bool AllowChat { get; set; }
            [DataMember]
            public int AllowChatEnum { get; set; }
        }

        /// <summary>
        /// Carries the availability fields of AvailabilityInfoDetailsContract plus AvailabilityInfo
        /// and Time, with the other person typed as DelegatorContract rather than DelegateContract.
        /// </summary>
        public class DelegationInformationContract
        {
            [DataMember]
            public int AvailabilityInfo { get; set; }
            [DataMember]
            public DateTimeOffset Time { get; set; }
            [DataMember]
            public int ProfileId { get; set; }
            [DataMember]
            public DateTimeOffset ExpireTime { get; set; }
            [DataMember]
            public string ReasonText { get; set; }
            [DataMember]
            public DelegatorContract Delegator { get; set; }
            [DataMember]
            public int AlertPriorityThreshold { get; set; }
            [DataMember]
            public bool AllowVoiceCall { get; set; }
            [DataMember]
            public bool AllowChat { get; set; }
            [DataMember]
            public int AllowChatEnum { get; set; }
        }

        public class DelegateContract
        {
            [DataMember]
            public int UserId { get; set; }
            [DataMember]
            public string FirstName { get; set; }
            [DataMember]
            public string LastName { get; set; }
        }

        /// <summary>
        /// Adds no members, so it serializes exactly like DelegateContract and exists as a distinct
        /// type for the Delegator property.
        /// </summary>
        public class DelegatorContract : DelegateContract
        {
        }

        /// <summary>
        /// Shares Number and Volatile with VoiceNumberContract, but the two classes are unrelated
        /// types, so a change to one does not reach the other.
        /// </summary>
        public class MessagingNumberContract
        {
            [DataMember]
            public string Number { get; set; }
            [DataMember]
            public bool Volatile { get; set; }
            [DataMember]
            public string MessagingCapability { get; set; }
        }

        public class VoiceNumberContract
        {
            [DataMember]
            public string Number { get; set; }
            [DataMember]
            public bool Volatile { get; set; }
            [DataMember]
            public string Type { get; set; }
            [DataMember]
            public bool IsDefault { get; set; }
            [DataMember]
            public string UnitRoleName { get; set; }
            [DataMember]
            public RoleInformationContract RoleInformation { get; set; }
        }

        public class UserCapabilitiesContract
        {
            [DataMember]
            public bool CanUseSharedDeviceWithDeviceExtension { get; set; }
            [DataMember]
            public bool HasCollaborationClaim { get; set; }
            [DataMember]
            public bool HasCollaborateByod { get; set; }
        }
    }
}
