/*
 * Result types for assign adapter queries: a paginated adapter list, groups of event ids per
 * adapter, and application lists for one organization or several. AssignAdapterEventIds is a
 * nested item type, not a result, and pairs one adapter id with its event ids.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class AssignAdapterQueryResult : GenericPaginatedQueryResult<AssignAdapterContract>
    {
    }

    [DataContract]
    public class AssignAdapterEventIdsQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<AssignAdapterEventIds> AdapterEventIds { get; set; }
    }

    [DataContract]
    public class AssignAdapterEventIds
    {
        [DataMember]
        public int AdapterId { get; set; }

        [DataMember]
        public IEnumerable<int> EventIds { get; set; }
    }

    [DataContract]
    public class AssignAdapterApplicationsByOrganizationQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<ApplicationLightContract> Applications { get; set; }
    }

    /// <summary>
    /// Has the same shape as the single-organization result above; only the type name differs.
    /// </summary>
    [DataContract]
    public class AssignAdapterApplicationsByOrganizationsQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<ApplicationLightContract> Applications { get; set; }
    }
}
