/*
 * Paginated query for one application's assign adapters, narrowed by AssignAdapterFilter objects;
 * the id constructor and the ByOrganizations factory each wrap their arguments in a single filter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AssignAdapterQuery : PaginatedQuery
    {
        public AssignAdapterQuery()
        {   
        }

        public AssignAdapterQuery(Guid applicationIdentifier, params AssignAdapterFilter[] filters)
        {
            this.ApplicationIdentifier = applicationIdentifier;
            // The filter array is copied into a new list; passing a null array makes the List
            // constructor throw.
            this.Filters = new List<AssignAdapterFilter>(filters);
        }
        
        /// <summary>
        /// Ids holds the caller's params array directly, without copying, and OrganizationIds stays
        /// null.
        /// </summary>
        public AssignAdapterQuery(Guid applicationIdentifier, params int[] ids)
            : this(applicationIdentifier, new AssignAdapterFilter { Ids = ids })
        {   
        }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public IEnumerable<AssignAdapterFilter> Filters { get; set; }

        /// <summary>
        /// Mirrors the id constructor but fills only OrganizationIds, again storing the passed
        /// array itself.
        /// </summary>
        public static AssignAdapterQuery ByOrganizations(Guid applicationIdentifier, params int[] organizationIds)
        {
            return new AssignAdapterQuery(applicationIdentifier, new AssignAdapterFilter() { OrganizationIds = organizationIds });
        }
    }

    [DataContract]
    public class AssignAdapterFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
