/*
 * Paginated result of full application setting contracts that reuses the generic base's paging
 * fields.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class ApplicationSettingFullQueryResult : GenericPaginatedQueryResult<ApplicationSettingFullContract>
    {
    }
}
