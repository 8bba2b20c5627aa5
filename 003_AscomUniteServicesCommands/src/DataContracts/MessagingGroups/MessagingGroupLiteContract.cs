/*
 * Describes a messaging group as a tree for serialization. Each group carries its users and,
 * through ChildGroups, further groups of the same type, so a consumer walks it recursively. Nested
 * types describe users, assignment roles and disciplines. Roles appear in two places: as a list on
 * the group, and inside each discipline role ranked by level. Both places use the nested
 * AssignmentRoleLiteContract, and users refer to roles by id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.MessagingGroups
{
    [DataContract]
    public class MessagingGroupLiteContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Users use the nested UserLiteContract, not a shared user contract, so only name, call
        /// id, role ids and group links travel here.
        /// </summary>
        [DataMember]
        public IEnumerable<UserLiteContract> Users { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupLiteContract> ChildGroups { get; set; }

        [DataMember]
        public bool DiversionMaxLevelReached { get; set; }

        [DataMember]
        public SendKindContract SendKind { get; set; }

        /// <summary>
        /// Which organization this message group belongs to
        /// </summary>
        [DataMember]
        public int? AssignmentTeamId { get; set; }

        /// <summary>
        /// A messaging group belonging to an organization can have internal team chat enabled
        /// </summary>
        [DataMember]
        public bool EnableInternalTeamChat { get; set; }

        /// <summary>
        /// A messaging group belonging to an organization can have external team chat enabled
        /// </summary>
        [DataMember]
        public bool EnableExternalTeamChat { get; set; }

        /// <summary>
        /// Resolves to the nested AssignmentRoleLiteContract below, not the Assign namespace type
        /// of the same name. This list therefore carries organization id and voice number rather
        /// than event ids or sort order.
        /// </summary>
        [DataMember]
        public IEnumerable<AssignmentRoleLiteContract> AssignmentRoles { get; set; }

        // This is set on Organization Groups only. Used to switch between viewing organization group message and team chat.
        [DataMember]
        public int? OrganizationId { get; set; }

        // This is set on Organization Groups only. Used to determine the team kind of the organization group.
        [DataMember]

        public int TeamKind { get; set; }

        [DataMember]
        public ICollection<MessagingGroupDisciplineLiteContract> MessagingGroupDisciplines { get; set; }

        /// <summary>
        /// Unlike the other nested types, UserLiteContract has no DataContract attribute.
        /// AssignmentRoleIds refer to roles by id only, and MessagingGroups lists further groups as
        /// id-name pairs.
        /// </summary>
        public class UserLiteContract
        {
            [DataMember]
            public int Id { get; set; }

            [DataMember]
            public string FirstName { get; set; }

            [DataMember]
            public string LastName { get; set; }

            [DataMember]
            public string CallId { get; set; }

            [DataMember]
            public IEnumerable<int> AssignmentRoleIds { get; set; }

            [DataMember]
            public bool HasCollaborationClaim { get; set; }

            [DataMember]
            public List<IdNameContract> MessagingGroups { get; set; }
        }

        [DataContract]
        public class AssignmentRoleLiteContract
        {
            [DataMember]
            public int Id { get; set; }

            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public int OrganizationId { get; set; }

            [DataMember]
            public AssignmentRoleTypeEnumContract AssignmentRoleType { get; set; }

            /// <summary>
            /// VoiceNumber starts as an empty string rather than null, so a role created without
            /// setting it still holds a string.
            /// </summary>
            [DataMember]
            public string VoiceNumber { get; set; } = string.Empty;

            [DataMember]
            public int UserRoleId { get; set; }
        }

        [DataContract]
        public class MessagingGroupDisciplineLiteContract
        {
            [DataMember]
            public int Id { get; set; }

            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public IEnumerable<MessagingGroupDisciplineRoleLiteContract> MessagingGroupDisciplineRoles { get; set; }
        }

        /// <summary>
        /// Each discipline role ties one nested assignment role to a Level inside its discipline.
        /// </summary>
        [DataContract]
        public class MessagingGroupDisciplineRoleLiteContract
        {
            [DataMember]
            public int Id { get; set; }

            [DataMember]
            public int Level { get; set; }

            [DataMember]
            public AssignmentRoleLiteContract AssignmentRole { get; set; }
        }

        /// <summary>
        /// Values are pinned explicitly from 0 to 3, so the numbers sent for AssignmentRoleType
        /// stay the same if members are reordered.
        /// </summary>
        [DataContract]
        public enum AssignmentRoleTypeEnumContract
        {
            [EnumMember]
            Location = 0,

            [EnumMember]
            Organization = 1,

            [EnumMember]
            General = 2,

            [EnumMember]
            OnCall = 3,
        }
    }
}
