/*
 * Query holding several organization ids, copied from the params array into a new list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AssignAdapterApplicationsByOrganizationsQuery : Query
    {
        public AssignAdapterApplicationsByOrganizationsQuery(params int[] organizationIds)
        {
            // ToList takes a snapshot, so later edits to a passed array are not seen; a null array
            // makes ToList throw.
            this.OrganizationIds = organizationIds.ToList();
        }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
