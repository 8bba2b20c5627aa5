/*
 * Describes a request for the user assignments at one location, given by LocationId.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class UserAssignmentsForLocationQuery : Query
  {
    [DataMember]
    public int LocationId { get; set; }
  }
}
