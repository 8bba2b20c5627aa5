/*
 * Describes a paged request for predefined messages, filtered by message ids and organization ids.
 * Each convenience constructor builds exactly one filter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  public class UniteMessagePredefinedQuery : PaginatedQuery
  {
    [DataMember]
    public IEnumerable<UniteMessagePredefinedFilter> Filters { get; set; }

    public UniteMessagePredefinedQuery()
    {
    }

    public UniteMessagePredefinedQuery(IEnumerable<int> ids = null, IEnumerable<int> organizationIds = null)
    {
      Filters = new[] { new UniteMessagePredefinedFilter(ids, organizationIds) };
    }

    /// <summary>
    /// Wraps the single id in a list and leaves the organization ids null.
    /// </summary>
    public UniteMessagePredefinedQuery(int id) : this(new List<int> { id }, null)
    {
    }

    /// <summary>
    /// A call with one list argument binds here rather than to the two-parameter overload. C#
    /// prefers the candidate that needs no defaulted parameters, so that list is read as
    /// organization ids.
    /// </summary>
    public UniteMessagePredefinedQuery(IEnumerable<int> organizationIds = null) : this(null, organizationIds)
    {
    }
  }

  [DataContract]
  public class UniteMessagePredefinedFilter
  {
    [DataMember]
    public IEnumerable<int> Ids { get; set; }

    [DataMember]
    public IEnumerable<int> OrganizationIds { get; set; }

    public UniteMessagePredefinedFilter(IEnumerable<int> ids = null, IEnumerable<int> organizationIds = null)
    {
      Ids = ids;
      OrganizationIds = organizationIds;
    }
  }
}
