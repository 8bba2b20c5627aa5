/*
 * Describes a request for per-user module authorizations. The constructors turn a user id, a
 * module id, lists of either, or ready-made filters into Filters. The parameterless constructor
 * leaves Filters null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class UserModuleAuthorizationQuery : Query
  {
    public UserModuleAuthorizationQuery(params int[] userIds)
    {
      // The int array matches the IEnumerable<int> filter overload, so the params array itself
      // becomes UserIds, with no module limit.
      Filters = new[] { new UserModuleAuthorizationFilter(userIds, null) };
    }

    public UserModuleAuthorizationQuery(int? userId = null, int? moduleId = null)
    {
      Filters = new[] { new UserModuleAuthorizationFilter(userId, moduleId) };
    }

    public UserModuleAuthorizationQuery()
    {
    }

    public UserModuleAuthorizationQuery(IEnumerable<int> userIds = null, IEnumerable<int> moduleIds = null)
    {
      Filters = new[] { new UserModuleAuthorizationFilter(userIds, moduleIds) };
    }

    public UserModuleAuthorizationQuery(params UserModuleAuthorizationFilter[] filters)
    {
      // Stores the passed array itself as Filters, without copying it.
      Filters = filters;
    }

    [DataMember]
    public IEnumerable<UserModuleAuthorizationFilter> Filters { get; set; }
  }

  [DataContract]
  public class UserModuleAuthorizationFilter
  {
    public UserModuleAuthorizationFilter(int? id = null, int? moduleId = null)
    {
      // Each given id becomes a one-element array and each missing id stays null. For example, (7,
      // null) yields UserIds [7] and ModuleIds null.
      UserIds = id.HasValue ? new[] { id.Value } : null;
      ModuleIds = moduleId.HasValue ? new[] { moduleId.Value } : null;
    }

    public UserModuleAuthorizationFilter(IEnumerable<int> userIds = null, IEnumerable<int> moduleIds = null)
    {
      UserIds = userIds;
      ModuleIds = moduleIds;
    }

    [DataMember]
    public IEnumerable<int> UserIds { get; set; }

    [DataMember]
    public IEnumerable<int> ModuleIds { get; set; }
  }
}
