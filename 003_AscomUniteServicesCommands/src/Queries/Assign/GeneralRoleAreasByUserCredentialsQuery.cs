/*
 * Request for general role areas keyed by user credentials. Both constructor parameters are
 * optional, so a call with no arguments works like a parameterless constructor and leaves both
 * flags false.
 */
namespace Ascom.Unite.Services.Commands.Queries.Assign
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GeneralRoleAreasByUserCredentialsQuery : Query
    {
        public GeneralRoleAreasByUserCredentialsQuery(
            bool onlyRolesWithCredentials = false,
            bool includeCurrentAssignments = false)
        {
            this.OnlyRolesWithCredentials = onlyRolesWithCredentials;
            this.IncludeCurrentAssignments = includeCurrentAssignments;
        }

        [DataMember]
        public bool OnlyRolesWithCredentials { get; set; }

        [DataMember]
        public bool IncludeCurrentAssignments { get; set; }
    }
}
