namespace Ascom.Unite.Services.Authorization
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Security.Claims;

    /// <summary>
    /// Decides whether an identity meets the claim requirements of a service operation.
    /// </summary>
    public static class AuthorizationManager
    {
        /// <summary>
        /// Every requirement must be met. A RequireClaimAttribute needs all its values (any one with
        /// UseOrLogic) as claims of its type; a claim value may carry an organization scope after '@'.
        /// </summary>
        public static bool HasClaim(ClaimsIdentity identity, IEnumerable<IRequireAttribute> requireAttributes)
        {
            return requireAttributes.All(requirement =>
            {
                if (identity == null || !identity.IsAuthenticated)
                {
                    return false;
                }

                var requireClaim = requirement as RequireClaimAttribute;
                if (requireClaim == null)
                {
                    return true;
                }

                bool HasValue(string value) => identity.Claims.Any(claim => claim.Type == requireClaim.Type && ScopeParser.HasValue(claim, value));

                return requireClaim.UseOrLogic ? requireClaim.Values.Any(HasValue) : requireClaim.Values.All(HasValue);
            });
        }

        /// <summary>
        /// Logs a refused call.
        /// </summary>
        public static void LogAction(ClaimsIdentity identity, string action, string resource)
        {
            LoggerSupport.Write(
                TraceEventType.Warning,
                EventIds.Authorization,
                "Authorization",
                string.Format(CultureInfo.InvariantCulture, "Call not authorized on action {0}, resource {1} for user {2}.", action, resource, identity?.Name));
        }
    }
}
