namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Linq;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    public class EventKindQueryResult : GenericPaginatedQueryResult<EventKindContract>
    {
    }
}
