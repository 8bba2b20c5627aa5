/*
 * Paginated query with no fields of its own; only the inherited index and batch size are
 * serialized.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingGroupedSettingsMenuQuery : PaginatedQuery
    {
        public ApplicationSettingGroupedSettingsMenuQuery()
        {
        }
    }
}
