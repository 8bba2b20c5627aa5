using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.MessagingGroups
{
    /// <summary>
    /// A trimmed version of MessagingGroupLiteContract without users, child groups or roles.
    /// Disciplines use their own Mini types.
    /// </summary>
    [DataContract]
    public class MessagingGroupMiniContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string Description { get; set; }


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


        // This is set on Organization Groups only. Used to decide links on UI card
        [DataMember]
        public int? OrganizationId { get; set; }

        // This is set on Organization Groups only. Used to determine the team kind of the organization group.
        [DataMember]
        public int TeamKind { get; set; }

        /// <summary>
        /// Declared as ICollection, so deserialized values must support Add.
        /// </summary>
        [DataMember]
        public ICollection<MessagingGroupDisciplineMiniContract> MessagingGroupDisciplines { get; set; }
    }

    [DataContract]
    public class MessagingGroupDisciplineMiniContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDisciplineRoleMiniContract> MessagingGroupDisciplineRoles { get; set; }
    }

    /// <summary>
    /// One role within a discipline at a given Level, pointing to a minimal assignment role.
    /// </summary>
    [DataContract]
    public class MessagingGroupDisciplineRoleMiniContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public MessagingGroupDisciplineAssignmentRoleMiniContract AssignmentRole { get; set; }
    }

    /// <summary>
    /// Only the role id and the area that owns it, enough to link to the area without loading it.
    /// </summary>
    [DataContract]
    public class MessagingGroupDisciplineAssignmentRoleMiniContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int AssignmentAreaId { get; set; }
    }
}
