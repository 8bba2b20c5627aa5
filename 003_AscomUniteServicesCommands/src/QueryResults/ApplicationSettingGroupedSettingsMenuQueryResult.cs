/*
 * Paginated result of grouped settings menu contracts for application settings, reusing the
 * generic paging base.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class ApplicationSettingGroupedSettingsMenuQueryResult : GenericPaginatedQueryResult<ApplicationSettingGroupedSettingsMenuContract>
    {
    }
}
