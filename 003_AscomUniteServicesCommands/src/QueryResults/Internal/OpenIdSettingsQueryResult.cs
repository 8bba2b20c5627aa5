using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults.Internal
{
    /// <summary>
    /// Identical to OpenIdSettingsAnonymousQueryResult, but should only be used by internal services.
    /// </summary>
    [DataContract]
    public class OpenIdSettingsQueryResult : OpenIdSettingsAnonymousQueryResult
    {
    }
}
