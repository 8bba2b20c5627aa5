/*
 * Paginated result of application setting category contracts, with paging inherited from the
 * generic base.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class ApplicationSettingCategoryQueryResult : GenericPaginatedQueryResult<ApplicationSettingCategoryContract>
    {
    }
}
