using System.Security.Claims;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// default proxy to resolve identity.
    /// </summary>
    public class OperationContextIdentityProxy : IClaimsIdentityProxy
    {
        /// <summary>
        /// gets the current client ClaimsIdentity.
        /// </summary>
        public ClaimsIdentity Identity
        {
            // The as cast yields null when the current identity is not a ClaimsIdentity.
            get { return ClaimsPrincipal.Current.Identity as ClaimsIdentity; }
        }
    }
}
