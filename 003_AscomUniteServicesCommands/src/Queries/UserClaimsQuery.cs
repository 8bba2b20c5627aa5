/*
 * Describes a request for a user's claims, identified by id or username, with an
 * organization-scope flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class UserClaimsQuery : Query
  {
    [DataMember]
    public int UserId { get; set; }

    [DataMember]
    public string Username { get; set; }

    [DataMember]
    public IEnumerable<string> Claims { get; set; }

    [DataMember]
    public bool RequireOrganizationScopeAll { get; set; }

    /// <summary>
    /// Prints UserId and the claims, e.g. "{ Id: 5 C: read, write }". A null Claims prints nothing
    /// after "C:", and Username is left out.
    /// </summary>
    public override string ToString()
    {
      return $"{{ Id: {UserId} C: {string.Join(", ", Claims ?? Enumerable.Empty<string>())} }}";
    }
  }
}
