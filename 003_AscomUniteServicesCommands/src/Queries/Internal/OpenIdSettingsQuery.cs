/*
 * Request for OpenID settings that carries no parameters of its own.
 */
namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    [DataContract]
    public class OpenIdSettingsQuery : Query
    {
    }
}
