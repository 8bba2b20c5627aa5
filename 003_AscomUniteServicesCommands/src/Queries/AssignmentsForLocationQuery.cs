/*
 * Query for the assignments at one location; the organization and role ids default to 0, and the
 * event id list is optional.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AssignmentsForLocationQuery : Query
    {
        public AssignmentsForLocationQuery(int locationId, int organizationId = 0, IEnumerable<int> eventIds = null, int roleId = 0)
        {
            LocationId = locationId;
            OrganizationId = organizationId;
            // ToList snapshots eventIds, so later changes to the source sequence are not seen; a
            // null argument stays null rather than becoming an empty list.
            EventIds = eventIds != null ? eventIds.ToList() : null;
            AssignmentRoleId = roleId;
         }

        /// <summary>
        /// These properties carry DataMember, so the serializer includes them in the
        /// DataContract.
        /// </summary>
        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public IEnumerable<int> EventIds { get; set; }

        [DataMember]
        public int AssignmentRoleId { get; set; }
    }
}
