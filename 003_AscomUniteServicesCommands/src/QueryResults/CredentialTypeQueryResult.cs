namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// Use this query result to get certain credentials for a user
    /// </summary>
    [DataContract]
    public class CredentialTypeQueryResult : GenericQueryResult<IdNameContract>
    {
    }
}
