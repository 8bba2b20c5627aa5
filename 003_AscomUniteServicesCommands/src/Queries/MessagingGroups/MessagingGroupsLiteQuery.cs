using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries.MessagingGroups
{
    /// <summary>
    /// Paged request for messaging groups. Sequential, multicast and child-group inclusion default
    /// to on, so a bare instance asks for all three.
    /// </summary>
    [DataContract]
    public class MessagingGroupsLiteQuery : PaginatedQuery
    {
        /// <summary>
        /// Flag indicates if all children group should included also.
        /// </summary>
        [DataMember]
        public bool ExpandChildren { get; set; } = true;

        /// <summary>
        /// Flag indicates if to include groups that should behave as normal sequential teams
        /// </summary>
        [DataMember]
        public bool IncludeSequential { get; set; } = true;

        /// <summary>
        /// Flag indicates if to include groups that should behave as multicast groups
        /// </summary>
        [DataMember]
        public bool IncludeMulticast { get; set; } = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public MessagingGroupsLiteQuery()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filters"></param>
        public MessagingGroupsLiteQuery(params MessagingGroupsFilter[] filters) : this()
        {
            // Copies the params array into a new list. A call with no arguments gives an empty
            // filter list, not null, so ToString reports "F: Yes".
            Filters = new List<MessagingGroupsFilter>(filters);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ids"></param>
        public MessagingGroupsLiteQuery(params int[] ids) : this(new MessagingGroupsFilter(ids))
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="callIds"></param>
        public MessagingGroupsLiteQuery(params string[] callIds) : this(new MessagingGroupsFilter(callIds))
        {
        }

        /// <summary>
        /// Filter parameters
        /// </summary>
        [DataMember]
        public IEnumerable<MessagingGroupsFilter> Filters { get; set; }

        /// <summary>
        /// Flag to return groups as a flat list.
        /// </summary>
        [DataMember]
        public bool FlattenUserLists { get; set; }

        /// <summary>
        /// Flag to only include chat teams
        /// </summary>
        [DataMember]
        public bool OnlyChatTeams { get; set; }

        /// <summary>
        /// Flag to only include chat teams for internal chats
        /// </summary>
        [DataMember]
        public bool OnlyInternalChatTeams { get; set; }

        /// <summary>
        /// Flag to only include chat teams for external chats
        /// </summary>
        [DataMember]
        public bool OnlyExternalChatTeams { get; set; }

        /// <summary>
        /// If true, include teams that should behave as a broadcast group
        /// </summary>
        [DataMember]
        public bool IncludeBroadcast { get; set; }

        /// <summary>
        /// For sub-organization sync, include AccessRightsOrganizationUnit information
        /// </summary>
        [DataMember]
        public bool IncludeAccessRightsAndLicense { get; set; }

        /// <summary>
        /// Flag to only include response teams
        /// </summary>
        [DataMember]
        public bool OnlyResponseTeams { get; set; }

        /// <summary>
        /// Flag to only include dynamic setting groups (used in Dynamic Settings feature)
        /// </summary>
        [DataMember]
        public bool OnlySettingGroups { get; set; }

        /// <summary>
        /// Group name search pattern
        /// </summary>
        [DataMember]
        public string Pattern { get; set; }

        /// <summary>
        /// Add CallIdWithPrefix to search filter, default false (i.e. not included in search)
        /// </summary>
        [DataMember]
        public bool IncludeCallIdInPatternSearch { get; set; }

        /// <summary>
        /// Sort order
        /// </summary>
        [DataMember]
        public GroupSortOrderEnum SortOrder { get; set; }

        /// <summary>
        /// Short log form: batch count, index and only whether Filters is non-null. The pattern and
        /// flags are left out.
        /// </summary>
        public override string ToString()
        {
            // Example: BatchCount 50, Index 0 with filters gives "{ BC:50 I: 0 F: Yes }".
            var sb = new StringBuilder()
                .Append("{ ")
                .Append($"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}")
                .Append(" }");

            return sb.ToString();
        }
    }
}
