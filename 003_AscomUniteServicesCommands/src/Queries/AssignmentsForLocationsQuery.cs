/*
 * Multi-location counterpart of AssignmentsForLocationQuery, with the same defaults for
 * organization, events and role.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AssignmentsForLocationsQuery : Query
    {
        public AssignmentsForLocationsQuery(IEnumerable<int> locationIds, int organizationId = 0, IEnumerable<int> eventIds = null, int roleId = 0)
        {
            // Unlike eventIds, locationIds is required: ToList throws on null, and the list is a
            // snapshot taken here.
            LocationIds = locationIds.ToList();
            OrganizationId = organizationId;
            // A null eventIds stays null rather than becoming an empty list.
            EventIds = eventIds != null ? eventIds.ToList() : null;
            AssignmentRoleId = roleId;
        }

        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public IEnumerable<int> EventIds { get; set; }

        [DataMember]
        public int AssignmentRoleId { get; set; }
    }
}
