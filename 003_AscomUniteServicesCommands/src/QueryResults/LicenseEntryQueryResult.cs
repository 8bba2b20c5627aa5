namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class LicenseEntryQueryResult : GenericQueryResult<LicenseEntryDataContract>
    {
    }
}
