/*
 * Enforces per-method authorization. It gathers the RequireClaimAttribute and
 * RequireAuthenticationAttribute markers on a method and asks AuthorizationManager whether the
 * current thread principal's claims identity satisfies them. On refusal it logs the attempt and
 * throws SecurityAccessDeniedException. The two overloads differ only in the resource name used in
 * the log entry and the error text.
 */
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.ServiceModel.Security;
using System.Threading;
using Ascom.Unite.Services.Authorization;
using System.Globalization;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// This class provides support for validating params
    /// </summary>
    public class ClaimsValidator
    {
        /// <summary>
        /// The caller supplies resourceName, which appears in both the logged action and the
        /// exception message.
        /// </summary>
        public static void ValidateClaims(MethodInfo method, string resourceName)
        {
            var requireClaimAttributes = method.GetCustomAttributes(typeof(RequireClaimAttribute)).Cast<IRequireAttribute>();
            var requireAuthenticationAttributes = method.GetCustomAttributes(typeof(RequireAuthenticationAttribute)).Cast<IRequireAttribute>();

            var requireAttributes = requireClaimAttributes.Concat(requireAuthenticationAttributes);

            // The identity comes from Thread.CurrentPrincipal, so the caller's principal must
            // already be set on this thread. An identity that is not a ClaimsIdentity becomes null
            // here.
            var identity = Thread.CurrentPrincipal.Identity as ClaimsIdentity;

            if (!AuthorizationManager.HasClaim(identity, requireAttributes))
            {
                AuthorizationManager.LogAction(identity, method.Name, resourceName);

                throw new SecurityAccessDeniedException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Call not authorized on action {0}, resource {1} for user {2}.",
                        method.Name,
                        resourceName,
                        identity.Name));
            }
        }

        /// <summary>
        /// The resource name is method.GetBaseDefinition().Name, the name of the method's first
        /// declaration in its class hierarchy.
        /// </summary>
        public static void ValidateClaims(MethodInfo method)
        {
            var requireClaimAttributes = method.GetCustomAttributes(typeof(RequireClaimAttribute)).Cast<IRequireAttribute>();
            var requireAuthenticationAttributes = method.GetCustomAttributes(typeof(RequireAuthenticationAttribute)).Cast<IRequireAttribute>();

            var requireAttributes = requireClaimAttributes.Concat(requireAuthenticationAttributes);

            var identity = Thread.CurrentPrincipal.Identity as ClaimsIdentity;

            if (!AuthorizationManager.HasClaim(identity, requireAttributes))
            {
                AuthorizationManager.LogAction(identity, method.Name, method.GetBaseDefinition().Name);

                throw new SecurityAccessDeniedException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Call not authorized on action {0}, resource {1} for user {2}.",
                        method.Name,
                        method.GetBaseDefinition().Name,
                        identity.Name));
            }
        }
    }
}
