namespace Ascom.Unite.Services.Authorization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security.Claims;
    using System.Text.RegularExpressions;

    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Authorization;
    using Ascom.Unite.Services.Exceptions;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// Contains extension methods for parsing scope claims into organization ids.
    /// </summary>
    public static class ScopeParser
    {
        /// <summary>
        /// The filter by organization.
        /// </summary>
        /// <typeparam name="T">
        /// Generic type parameter for source.
        /// </typeparam>
        /// <param name="source">
        /// The source to filter.
        /// </param>
        /// <param name="identity">
        /// The claims identity of the caller to create the organization ids from.
        /// </param>
        /// <param name="claimType">
        /// The claim type to filter on.
        /// </param>
        /// <param name="value">
        /// The value of the claim
        /// </param>
        /// <param name="getOrganizationId">
        /// The function to get the organization id from a source item
        /// </param>
        /// <returns>
        /// The filtered source.
        /// </returns>
        public static IEnumerable<T> FilterByOrganization<T>(
            this IEnumerable<T> source,
            ClaimsIdentity identity,
            string claimType,
            string value,
            Func<T, int> getOrganizationId)
        {
            // Wraps the single id in a one-element array so the multi-id overload applies the same
            // matching rules.
            return FilterByOrganization(
                source,
                identity,
                claimType,
                value,
                item => new[] { getOrganizationId(item) });
        }

        /// <summary>
        /// The filter by organization.
        /// </summary>
        /// <typeparam name="T">
        /// Generic type parameter for source
        /// </typeparam>
        /// <param name="source">
        /// The source to filter.
        /// </param>
        /// <param name="identity">
        /// The claims identity of the caller to create the organization ids from.
        /// </param>
        /// <param name="claimType">
        /// The claim type to filter on
        /// </param>
        /// <param name="value">
        /// The value of the claim
        /// </param>
        /// <param name="getOrganizations">
        /// The function to get the organizations from a source item
        /// </param>
        /// <param name="isCaptured">
        /// A predicate that indicates whether the entity is captured by the organization.
        /// Supplying a predicate here results in organizations possibly being excluded by captured/authorized organization mappings.
        /// </param>
        /// <returns>
        /// The filtered source.
        /// </returns>
        public static IEnumerable<T> FilterByOrganization<T>(
            this IEnumerable<T> source,
            ClaimsIdentity identity,
            string claimType,
            string value,
            Func<T, IEnumerable<OrganizationDataContract>> getOrganizations,
            Func<IEnumerable<int>, IEnumerable<int>, bool> isCaptured = null)
        {
            // Projects each item's organizations to their ids. A null organization in the sequence
            // throws when the filter is enumerated.
            return FilterByOrganization(
                source,
                identity,
                claimType,
                value,
                item => getOrganizations(item).Select(organization => organization.Id),
                isCaptured);
        }

        /// <summary>
        /// The filter by organization.
        /// </summary>
        /// <typeparam name="T">
        /// Generic type parameter for source
        /// </typeparam>
        /// <param name="source">
        /// The source to filter.
        /// </param>
        /// <param name="identity">
        /// The claims identity of the caller to create the organization ids from.
        /// </param>
        /// <param name="claimType">
        /// The claim type to filter on
        /// </param>
        /// <param name="value">
        /// The value of the claim
        /// </param>
        /// <param name="getOrganizationIds">
        /// The function to get the organization ids from a source item
        /// </param>
        /// <param name="isCaptured">
        /// A predicate that indicates whether the entity is captured by the organization.
        /// Supplying a predicate here results in organizations possibly being excluded by captured/authorized organization mappings.
        /// </param>
        /// <returns>
        /// The filtered source.
        /// </returns>
        public static IEnumerable<T> FilterByOrganization<T>(
            this IEnumerable<T> source,
            ClaimsIdentity identity,
            string claimType,
            string value,
            Func<T, IEnumerable<int>> getOrganizationIds,
            Func<IEnumerable<int>, IEnumerable<int>, bool> isCaptured = null)
        {
            // A scope containing '*' after its '@' grants every organization. The source is then
            // returned unchanged and unfiltered.
            if (HasAllOrganizations(identity, claimType, value))
            {
                return source;
            }

            // This sequence is deferred, so the claims are parsed again each time the filter below
            // evaluates it.
            var organizations = ParseOrganizations(identity, claimType, value);
            if (HasOwnOrganization(identity, claimType, value))
            {
                // Assigned organization claims count only when the scope also holds an
                // own-organization claim. int.Parse throws FormatException if an organization
                // claim value is not an integer.
                var assignedOrganizations = identity.Claims
                    .Where(claim => claim.Type == AscomClaimTypes.Organization)
                    .Select(claim => int.Parse(claim.Value, CultureInfo.InvariantCulture));
                organizations = organizations.Concat(assignedOrganizations);
            }

            // Keeps an item when any of its ids equals an allowed id, or when isCaptured accepts
            // it. If no ids are allowed, every item is dropped. The result is deferred, so the
            // claims are read only when it is enumerated.
            return source.Where(
                item => organizations.Any(
                    organizationId => getOrganizationIds(item).Any(id => id == organizationId)
                                      || isCaptured != null && isCaptured(getOrganizationIds(item), organizations)));
        }

        /// <summary>
        /// Asserts that the claim type with the value contains the organization.
        /// </summary>
        /// <param name="identity">
        /// The claims identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="organizationId">
        /// The organization id.
        /// </param>
        /// <param name="isCaptured">
        /// The is Captured.
        /// </param>
        public static void AssertOrganization(
            ClaimsIdentity identity,
            string claimType,
            string value,
            int organizationId,
            Func<IEnumerable<int>, IEnumerable<int>, bool> isCaptured = null)
        {
            // The message is built before the check, so it is computed even when access is
            // granted.
            var exceptionMessage = CreateExceptionMessage(identity, claimType, value, organizationId);
            AssertOrganization(identity, claimType, value, organizationId, exceptionMessage, isCaptured);
        }

        /// <summary>
        /// Asserts the organization.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// Type of the claim.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="organizationId">
        /// The organization id.
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message.
        /// </param>
        /// <param name="isCaptured">
        /// The is Captured.
        /// </param>
        public static void AssertOrganization(
            ClaimsIdentity identity,
            string claimType,
            string value,
            int organizationId,
            string exceptionMessage,
            Func<IEnumerable<int>, IEnumerable<int>, bool> isCaptured = null)
        {
            // Delegates with a one-element id list, so single and multiple ids follow the same
            // rules.
            AssertOrganization(identity, claimType, value, new[] { organizationId }, exceptionMessage, isCaptured);
        }

        /// <summary>
        /// Asserts that the claim type with the value contains the organization.
        /// </summary>
        /// <param name="identity">
        /// The claims identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="organizationIds">
        /// The organization ids.
        /// </param>
        /// <param name="isCaptured">
        /// The is Captured.
        /// </param>
        public static void AssertOrganization(
            ClaimsIdentity identity,
            string claimType,
            string value,
            IEnumerable<int> organizationIds,
            Func<IEnumerable<int>, IEnumerable<int>, bool> isCaptured = null)
        {
            // Materializes the ids once, so the message and the check see the same values from a
            // single enumeration.
            var organizations = organizationIds as IList<int> ?? organizationIds.ToList();
            var exceptionMessage = CreateExceptionMessage(identity, claimType, value, organizations);
            AssertOrganization(identity, claimType, value, organizations, exceptionMessage, isCaptured);
        }

        /// <summary>
        /// Asserts the organization.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// Type of the claim.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="organizationIds">
        /// The organization ids.
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message.
        /// </param>
        /// <param name="isCaptured">
        /// The is Captured.
        /// </param>
        public static void AssertOrganization(
            ClaimsIdentity identity,
            string claimType,
            string value,
            IEnumerable<int> organizationIds,
            string exceptionMessage,
            Func<IEnumerable<int>, IEnumerable<int>, bool> isCaptured = null)
        {
            // The checks run in this order: all organizations, assigned organizations under an own
            // scope, ids parsed from the claim, then the capture predicate. The first one that
            // succeeds returns.
            if (HasAllOrganizations(identity, claimType, value))
            {
                return;
            }

            var hasOwnOrganization = HasOwnOrganization(identity, claimType, value);
            var assignedOrganization = identity.Claims
                .Where(claim => claim.Type == AscomClaimTypes.Organization)
                .Select(claim => int.Parse(claim.Value, CultureInfo.InvariantCulture));

            // Avoids enumerating the caller's sequence once per Intersect call.
            var organizations = organizationIds as IList<int> ?? organizationIds.ToList();
            // Assigned organizations grant access only when the scope contains a claim without
            // '@'.
            if (hasOwnOrganization
                && assignedOrganization.Intersect(organizations).Any())
            {
                return;
            }

            var organizationIdsFromClaimValues = ParseOrganizations(identity, claimType, value);
            if (organizationIdsFromClaimValues.Intersect(organizations).Any())
            {
                return;
            }

            // isCaptured receives the requested ids and only the ids parsed from the scope claim,
            // not the assigned organization claims.
            if (isCaptured != null && isCaptured(organizations, organizationIdsFromClaimValues))
            {
                return;
            }

            // Reached as well when organizationIds is empty and the scope does not cover all
            // organizations.
            throw new OrganizationScopeException(exceptionMessage);
        }

        /// <summary>
        /// Asserts that the user is own user. Otherwise asserts organization.
        /// </summary>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="identity">
        /// The claims identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="userValue">
        /// The user value.
        /// </param>
        /// <param name="organizationValue">
        /// The organization value.
        /// </param>
        /// <param name="organizationIds">
        /// The organization ids.
        /// </param>
        public static void AssertOwnUserOrOrganization(
            string userName,
            ClaimsIdentity identity,
            string claimType,
            string userValue,
            string organizationValue,
            IEnumerable<int> organizationIds)
        {
            // Own-user access needs two things: a name claim whose value, with any '@' suffix
            // removed, equals userName exactly, and a scope claim listing Self. Otherwise the
            // organization check runs with the default message.
            if (identity.Claims.Where(claim => HasValue(claim, userName)).Any(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name") &&
                HasSelf(identity, claimType, userValue))
            {
                return;
            }

            AssertOrganization(identity, claimType, organizationValue, organizationIds);
        }

        /// <summary>
        /// Decides whether identity has any organizations.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The bool.
        /// </returns>
        public static bool HasAllOrganizations(ClaimsIdentity identity, string claimType, string value)
        {
            // Matches an '@' followed anywhere later by '*', for example "scope@*" or "scope@3;*".
            var allOrganizationsRegex = @"@.*\*";
            // Only claims of the given type whose part before '@' equals value are considered.
            var relevantClaims = identity.Claims.Where(claim => HasValue(claim, value)).Where(claim => claim.Type == claimType);

            foreach (var claim in relevantClaims)
            {
                if (Regex.IsMatch(claim.Value, allOrganizationsRegex, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides whether identity has its own organization(s).
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// True, when the identity has its own organization(s).
        /// </returns>
        public static bool HasOwnOrganization(ClaimsIdentity identity, string claimType, string value)
        {
            var relevantClaims = identity.Claims.Where(claim => HasValue(claim, value)).Where(claim => claim.Type == claimType);

            foreach (var claim in relevantClaims)
            {
                // A claim without '@' carries no organization list and stands for the caller's own
                // organization.
                if (!claim.Value.Contains("@"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides whether identity has self, where 'Self' is contained in the organization scope.
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// True, when the identity has self.
        /// </returns>
        public static bool HasSelf(ClaimsIdentity identity, string claimType, string value)
        {
            var relevantClaims = identity.Claims.Where(claim => HasValue(claim, value)).Where(claim => claim.Type == claimType);

            foreach (var claim in relevantClaims)
            {
                var indexOfAtSign = claim.Value.IndexOf('@');
                // Requires text after the '@'. The part after the first '@' is split on ';' and
                // must contain "Self" exactly and case-sensitively. For example, "scope@3;Self"
                // gives true.
                if (indexOfAtSign >= 0 && indexOfAtSign != claim.Value.Length - 1
                    && claim.Value.Substring(indexOfAtSign + 1).Split(';').Contains("Self"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the organization(s) from the matching claim type and value
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// All enumerated <see cref="int"/> representing organization ids.
        /// </returns>
        public static IEnumerable<int> GetOrganizations(ClaimsIdentity identity, string claimType, string value)
        {
            // Stays null when the scope covers all organizations, so callers must treat null as
            // unrestricted rather than as none.
            IEnumerable<int> organizationIds = null;
            if (!HasAllOrganizations(identity, claimType, value))
            {
                var getAssignedOrganizations = Enumerable.Empty<int>();
                if (HasOwnOrganization(identity, claimType, value))
                {
                    getAssignedOrganizations = identity.Claims
                        .Where(claim => claim.Type == AscomClaimTypes.Organization)
                        .Select(claim => int.Parse(claim.Value, CultureInfo.InvariantCulture));
                }

                // The result is deferred: claims are parsed, and assigned claims converted, only
                // when it is enumerated.
                organizationIds = new[] { ParseOrganizations(identity, claimType, value), getAssignedOrganizations }
                    .SelectMany(id => id);
            }

            return organizationIds;
        }

        public static IEnumerable<int> GetOrganizations(ClaimsIdentity identity)
        {
            // Returns every assigned organization claim regardless of scope, materialized at once.
            // A non-integer value throws FormatException.
            return identity.Claims
                .Where(claim => claim.Type == AscomClaimTypes.Organization)
                .Select(claim => int.Parse(claim.Value, CultureInfo.InvariantCulture))
                .ToList();
        }

        /// <summary>
        /// Gets the organizations from the matching claim type and value
        /// </summary>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="claimType">
        /// The claim type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// All ids found in the claim's value as enumerable yields of type <see cref="int"/>.
        /// </returns>
        /// <remarks>
        /// This method actually parses integers from the claims value.
        /// The value is expected to have a substring that contains the organization ids like 'some-text-1;some-text-2@3;5;some-text3'
        /// where '3' and '5' are the contained organization ids.
        /// </remarks>
        public static IEnumerable<int> ParseOrganizations(ClaimsIdentity identity, string claimType, string value)
        {
            var relevantClaims = identity.Claims.Where(claim => HasValue(claim, value)).Where(claim => claim.Type == claimType);
            foreach (var claim in relevantClaims)
            {
                // Claims without '@' contribute no ids. The greedy ".*@" removes everything up to
                // the last '@'.
                if (claim.Value.Contains("@"))
                {
                    // Value = <anything>@<int>,<int>,<int>,....,<int>
                    //                      ^-Capturing only this-^
                    var matches = Regex.Matches(Regex.Replace(claim.Value, ".*@", string.Empty, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant), @"(\d+)", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
                    foreach (Match match in matches)
                    {
                        // Every digit run counts as an id, whatever separator sits between runs.
                        // For example, "scope@3;5;Self" yields 3 and 5. Runs too large for int
                        // fail TryParse and are skipped.
                        if (match.Success && int.TryParse(match.Groups[1].Value, out int organizationId))
                        {
                            yield return organizationId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates whether the value is part of the claim
        /// </summary>
        /// <param name="claim">
        /// The claim.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// True, if the claim's value is prefixed by the specified value.
        /// </returns>
        /// <remarks>
        /// This method permits that a claim value is retrieved from two different services.
        /// The value may differ from one value in the claim to the next, but the actual scope claim is unique for a
        /// specified user (the value variable), e.g. the user name.
        /// This specific scope claim is identified by the matching value, e.g. the claim has a value of 'some-text-1;some-text-2@3;5;some-text3'
        /// where 'some-text-2' is the value to match.
        /// </remarks>
        public static bool HasValue(Claim claim, string value)
        {
            // We don't know if the same claim will occur from various services with a different value.
            // That's why we check whether the value is the first part before an '@' symbol, because the same user value will
            // always be the first part.
            // Remove (Regex.Replace(claim.Value, "@\\S*$", String.Empty)) from '...some-text-2@3;5;some-text3' -> '...some-text-2'
            return Regex.Replace(claim.Value, "@\\S*$", String.Empty).Equals(value, StringComparison.Ordinal);
        }

        /// <summary>
        /// Asserts the user module authorization.
        /// </summary>
        /// <param name="claimsIdentity">
        /// The claims identity.
        /// </param>
        /// <param name="moduleId">
        /// The module id.
        /// </param>
        public static void AssertUserModule(
            ClaimsIdentity claimsIdentity,
            int moduleId)
        {
            // Only the first module authorization claim is read. Without such a claim, every
            // module is allowed.
            var claim = claimsIdentity.Claims.FirstOrDefault(c => c.Type == AscomClaimTypes.UserModuleAuthorizations);
            if (claim != null)
            {
                // Split always returns at least one element, so an empty claim value yields a
                // single empty entry that matches no module.
                var modules = claim.Value.Split(',');
                // The comparison is exact and does not trim, so a value like "1, 2" does not allow
                // module 2.
                if (modules.Any() && !modules.Contains(moduleId.ToStringInvariant()))
                {
                    throw new UserModuleAuthorizationScopeException(FormattableString.Invariant($"Access denied to module {moduleId} based on user module authorization scope for user {claimsIdentity.Name}. (Allowed modules={claim.Value})."));
                }
            }
        }

        private static string CreateExceptionMessage(ClaimsIdentity claimsIdentity, string claimType, string value, int organizationId)
        {
            return CreateExceptionMessage(claimsIdentity, claimType, value, new[] { organizationId });
        }

        private static string CreateExceptionMessage(ClaimsIdentity claimsIdentity, string claimType, string value, IEnumerable<int> organizationIds)
        {
            // Uses a prefix match, unlike HasValue, so the message can list claims that did not
            // take part in the check.
            var capturedClaims = claimsIdentity.Claims.Where(claim => claim.Type == claimType && claim.Value.StartsWith(value, StringComparison.Ordinal)).ToList();
            var claimsMessage = capturedClaims.Any() ? FormattableString.Invariant($"The claim values that match claim type {claimType} with value {value} are {string.Join(", ", capturedClaims.Select(claim => claim.Value))}.") : FormattableString.Invariant($"There are no claims that match claim type {claimType} with value {value}.");
            return FormattableString.Invariant($"Access denied to organizations {string.Join(", ", organizationIds)} based on organization scope for user {claimsIdentity.Name}. {claimsMessage}.");
        }
    }
}
