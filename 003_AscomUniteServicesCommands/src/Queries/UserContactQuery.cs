/*
 * Paginated, serializable query for user contacts: a list of UserContactFilter entries plus a
 * search pattern, require-messaging and require-voice flags, flags choosing which related
 * collections and device kinds to include, and a sort order. The ids constructor wraps its ids in
 * a single filter and hands it to the filters constructor. ToString gives a one-line summary.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UserContactQuery : PaginatedQuery
    {
        public UserContactQuery()
        {
        }

        public UserContactQuery(params UserContactFilter[] filters)
        {
            Filters = new List<UserContactFilter>(filters);
        }

        /// <summary>
        /// Chains to the filters constructor, so new UserContactQuery(4, 7) yields Filters holding
        /// one filter whose Ids are 4 and 7.
        /// </summary>
        public UserContactQuery(params int[] ids) : this(new UserContactFilter(ids))
        {
        }

        [DataMember]
        public IEnumerable<UserContactFilter> Filters { get; set; }

        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public bool RequireMessaging { get; set; }

        [DataMember]
        public bool RequireVoice { get; set; }

        [DataMember]
        public bool PopulateAssignedRolesCollection { get; set; }

        [DataMember]
        public bool IncludeOnCallAndGeneralRoles { get; set; }

        [DataMember]
        public bool PopulateAssignedUnitsCollection { get; set; }

        [DataMember]
        public bool IncludeFunctionalDevices { get; set; }

        [DataMember]
        public bool IncludeSharedDevices { get; set; }

        [DataMember]
        public bool PopulateMessagingGroupsCollection { get; set; }

        [DataMember]
        public bool PopulateMessagingGroupAncestorsCollection { get; set; }

        [DataMember]
        public SortOrder SortOrder { get; set; }

        public override string ToString()
        {
            // Doubled braces print literal braces, and BatchCount and Index come from the
            // paginated base. BatchCount 50, Index 0, Pattern "an" and a set Filters give "{ BC:50
            // I: 0 P: 'an' RM: False RV: False IFD: False F: Yes }". Filter contents, sort order
            // and the populate flags are not shown.
            return new StringBuilder($"{{ {$"BC:{BatchCount} I: {Index} P: '{Pattern}' RM: {RequireMessaging} RV: {RequireVoice} IFD: {IncludeFunctionalDevices} F: {(Filters != null ? "Yes" : "No")}"} }}").ToString();
        }
    }
}
