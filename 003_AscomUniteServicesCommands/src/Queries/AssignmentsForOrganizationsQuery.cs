/*
 * Serializable query naming the organizations whose assignments are wanted, with flags for
 * covering all organizations and for uncommitted reads; the list constructor snapshots its input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AssignmentsForOrganizationsQuery : Query
    {
        public AssignmentsForOrganizationsQuery()
        {
        }

        public AssignmentsForOrganizationsQuery(IEnumerable<int> organizationIds, bool allOrganizations = false)
        {
            // ToList enumerates the argument at once, so later changes to the source sequence do
            // not reach the query, and a null argument throws here.
            OrganizationIds = organizationIds.ToList();
            AllOrganizations = allOrganizations;
        }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public bool AllOrganizations { get; set; }

        [DataMember]
        public bool ReadUncommitted { get; set; }
    }
}
