/*
 * Paginated result of alert template contracts, with its paging fields taken from the generic
 * base.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class AlertTemplateQueryResult : GenericPaginatedQueryResult<AlertTemplateContract>
    {
    }
}
