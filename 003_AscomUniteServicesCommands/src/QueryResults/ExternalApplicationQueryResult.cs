/*
 * Paginated result of external application contracts that reuses the generic base's paging fields.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class ExternalApplicationQueryResult : GenericPaginatedQueryResult<ExternalApplicationContract>
    {
    }
}
