/*
 * Describes a request for one user's competence credentials, with a flag that excludes dynamic
 * ones.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class UserCompetenceCredentialQuery : Query
  {
    [DataMember]
    public int UserId { get; set; }
    
    [DataMember]
    public bool ExcludeDynamic { get; set; }
  }
}
