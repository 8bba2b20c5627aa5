namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Linq;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class LocationConditionWithLocationQueryResult :
        GenericPaginatedQueryResult<LocationConditionWithLocationContract>
    {
    }
}
