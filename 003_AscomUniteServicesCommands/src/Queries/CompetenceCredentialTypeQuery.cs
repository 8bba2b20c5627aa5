/*
 * Serializable query with no criteria beyond what Query holds.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CompetenceCredentialTypeQuery : Query
    {
        public CompetenceCredentialTypeQuery() { }
    }
}
