/*
 * Serializable set of criteria for selecting messaging groups: id, call id and name lists, flags
 * named for starts-with matching on the call id and name lists, and organization and assignment id
 * lists. Two params constructors seed either the id list or the call id list. Every other member
 * starts null and is set through its property.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries.MessagingGroups
{
    [DataContract]
    public class MessagingGroupsFilter
    {
        public MessagingGroupsFilter()
        {
        }

        public MessagingGroupsFilter(params int[] ids)
        {
            this.Ids = new List<int>(ids);
        }

        public MessagingGroupsFilter(params string[] callIds)
        {
            this.CallIds = new List<string>(callIds);
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> CallIds { get; set; }

        [DataMember]
        public bool CallIdStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }

        [DataMember]
        public bool NameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignmentRoleIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignmentAreaIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignmentRoleIdsInDiscipline { get; set; }
    }
}
