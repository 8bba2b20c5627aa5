/*
 * Describes a paged request for the RTLS users of one site, optionally limited to specific user
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class RtlsUsersQuery : PaginatedQuery
  {
    public RtlsUsersQuery() { }
    public RtlsUsersQuery(int siteId)
    {
      SiteId = siteId;
    }
    
    public RtlsUsersQuery(int siteId, IEnumerable<int> userIds) : this(siteId)
    {
      // A null list stays null. Any other sequence is enumerated once, here, into a List.
      UserIds = userIds?.ToList();
    }
    
    [DataMember]
    public int SiteId { get; set; }

    [DataMember]
    public IEnumerable<int> UserIds { get; set; }
  }
}
