/*
 * Full messaging group record: the module and site it belongs to, how it sends and what kind of
 * team it is, its multicast settings and statuses, its members and roles, and its links to parent,
 * child, duplicated and sibling groups. Groups refer to other groups by full nested objects and
 * also by plain id lists.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MessagingGroupDataContract : IDataContract, IDataExtension
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a group with no setting priority is sent as nil rather than 0.
        /// </summary>
        [DataMember]
        public int? SettingGroupPriority { get; set; }

        [DataMember]
        public bool PermitDiversion { get; set; }

        [DataMember]
        public MessagingGroupSendKindDataContract SendKind { get; set; }

        [DataMember]
        public MessagingGroupTeamKindDataContract TeamKind { get; set; }

        [DataMember]
        public string MulticastMessagingGroupNumber { get; set; }

        /// <summary>
        /// A plain string array, unlike the other collections here, which are declared as
        /// sequences.
        /// </summary>
        [DataMember]
        public string[] TotalMulticastCategories { get; set; }

        [DataMember]
        public bool NeedToCheckMulticastStatus { get; set; }

        [DataMember]
        public string ModuleMessagingGroupId { get; set; }

        [DataMember]
        public IEnumerable<CategoryDataContract> BroadcastCategories { get; set; }

        /// <summary>
        /// Parents and children are full group objects. The contract does not set IsReference, so a
        /// parent that lists a child which lists it back forms a cycle that cannot be serialized.
        /// Fill only one direction, or stop the nesting, in a given graph.
        /// </summary>
        [DataMember]
        public IEnumerable<MessagingGroupDataContract> MessagingGroupChildren { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> MessagingGroupParents { get; set; }

        [DataMember]
        public IEnumerable<UserDataContract> Users { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupMulticastUserDataContract> MulticastMembersWithStatus { get; set; }

        /// <summary>
        /// Separate from Users, so the count can be sent without the member list being filled.
        /// </summary>
        [DataMember]
        public int MemberCountInGroup { get; set; }

        [DataMember]
        public IEnumerable<AssignmentRoleInGroupDataContract> AssignmentRoles { get; set; }

        [DataMember]
        public AccessRightGroupDataContract AccessRightGroup { get; set; }

        [DataMember]
        public int UniqueRecipientsWithinSequentialGroup { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> DuplicatedMessagingGroups { get; set; }

        /// <summary>
        /// Siblings go by id only, so they add no nesting to the graph.
        /// </summary>
        [DataMember]
        public IEnumerable<int> AllSiblingGroupIds { get; set; }
    }
}
