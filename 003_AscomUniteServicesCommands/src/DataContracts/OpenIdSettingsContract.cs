/*
 * Holds the OpenID Connect values as plain strings plus an enabling flag, serialized by property
 * name, so the server and client copies must keep the same names.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// OpenID Connect settings a client needs before login.
    /// </summary>
    [DataContract]
    public class OpenIdSettingsContract
    {
        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public string Authority { get; set; }

        [DataMember]
        public string UniteAdminClientId { get; set; }

        [DataMember]
        public string Scope { get; set; }

        [DataMember]
        public string WpfRedirectUri { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
    }
}
