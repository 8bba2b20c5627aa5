/*
 * Describes a request for a lightweight staff view of given users, optionally narrowed by a
 * nullable badge type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class StaffLiteQuery : Query
  {
    [DataMember]
    public IEnumerable<int> UserIds { get; set; }

    [DataMember]
    public int? BadgeType { get; set; }
  }
}
