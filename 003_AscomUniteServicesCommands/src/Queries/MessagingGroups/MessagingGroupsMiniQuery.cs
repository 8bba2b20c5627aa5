using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries.MessagingGroups
{
    /// <summary>
    /// Same shape as the lite query, without ExpandChildren or FlattenUserLists. SortOrder is a
    /// data member here too, so it is part of the data contract.
    /// </summary>
    [DataContract]
    public class MessagingGroupsMiniQuery : PaginatedQuery
    {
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
        public MessagingGroupsMiniQuery()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filters"></param>
        public MessagingGroupsMiniQuery(params MessagingGroupsFilter[] filters) : this()
        {
            // An empty params call still produces an empty, non-null list. The int and string
            // constructors always pass exactly one filter.
            Filters = new List<MessagingGroupsFilter>(filters);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ids"></param>
        public MessagingGroupsMiniQuery(params int[] ids) : this(new MessagingGroupsFilter(ids))
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="callIds"></param>
        public MessagingGroupsMiniQuery(params string[] callIds) : this(new MessagingGroupsFilter(callIds))
        {
        }

        /// <summary>
        /// Filter parameters
        /// </summary>
        [DataMember]
        public IEnumerable<MessagingGroupsFilter> Filters { get; set; }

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
        /// Logs paging values and whether Filters is set, never its contents, so the output carries
        /// no pattern text.
        /// </summary>
        public override string ToString()
        {
            // Example: BatchCount 20, Index 40, Filters null gives "{ BC:20 I: 40 F: No }".
            var sb = new StringBuilder()
                .Append("{ ")
                .Append($"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}")
                .Append(" }");

            return sb.ToString();
        }
    }
}
