using System;
using System.Linq;
using System.Security.Claims;
using System.Text.RegularExpressions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Authorization;
using Ascom.Unite.UtilityLibrary.Extensions;
using static Ascom.Unite.Presentation.Facades.UserClaims;

namespace Ascom.Unite.Presentation.Facades.Extensions
{
    public static class ClaimExtensions
    {
        public static bool EqualsWithoutScope(this Claim claim, string claimType, string value)
        {
            return claim.Type.Equals(claimType, StringComparison.Ordinal) && Regex.Replace(claim.Value, @"@\S*$", string.Empty).Equals(value, StringComparison.Ordinal);
        }

        public static bool EqualsWithAllScope(this Claim claim, string claimType, string value)
        {
            // True only for claims of the form "value@*", meaning the permission is granted for
            // every scope.
            return claim.Type.Equals(claimType, StringComparison.Ordinal) && claim.Value.StartsWith($"{value}@*", StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether [has access to module] [the specified user].
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>
        /// <c>true</c> if [has access to module] [the specified user]; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasAccessToModule(this UserClaimsIdentity user, int moduleId)
        {
            // An empty module list means no restriction: users without the module claim may open
            // every module.
            var moduleIds = GetUserModuleIds(user);
            return moduleIds.IsNullOrEmpty() || moduleIds.Contains(moduleId);
        }

        /// <summary>
        /// Gets the user module ids.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>module ids of the user.</returns>
        public static int[] GetUserModuleIds(this UserClaimsIdentity user)
        {
            var claim = user.ClaimsIdentity.Claims.FirstOrDefault(c => c.Type == AscomClaimTypes.UserModuleAuthorizations);
            // A missing or empty claim gives an empty array, which HasAccessToModule treats as
            // access to all modules.
            if (claim == null || claim.Value.IsNullOrEmpty())
            {
                return new int[0];
            }

            // Expects a comma-separated list such as "1,4,7"; a blank or non-numeric item makes
            // int.Parse throw.
            return claim.Value.Split(',').Select(int.Parse).ToArray();
        }

        public static bool HasAllClaims(this UserClaimsIdentity user, System.Collections.Generic.IEnumerable<ClaimModel> claims, bool scopeAll)
        {
            // True for an empty claim set, because All over no items is true.
            return claims.All(claim => user.HasClaim(claim.ClaimType, claim.Value, scopeAll));
        }

        /// <summary>
        /// Gets whether the user is allowed to update some information of one or several users.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="organizationIds">Organizations to which the users belong. List may be left empty if not tested against organizations.</param>
        /// <returns></returns>
        public static bool AllowedToUpdateUserInformation(this UserClaimsIdentity user, params int[] organizationIds)
        {
            // Checks the unrestricted "@*" grant first; it alone decides when no organizations are
            // given.
            const bool scopeAll = true;
            var userUpdate = AscomClaims.UserUpdate;
            var hasScopeAll = user.HasClaim(userUpdate, scopeAll);
            if (hasScopeAll || organizationIds == null || organizationIds.Length == 0)
            {
                return hasScopeAll;
            }
            // Without the global grant, the user needs the claim and membership of at least one of
            // the given organizations.
            return user.HasClaim(userUpdate, !scopeAll) && organizationIds.Any(organizationId => HasOrganizationClaim(user, organizationId));
        }

        /// <summary>
        /// Gets whether the user is allowed to update some device information of one or several users.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="organizationIds">Organizations to which the users belong. List may be left empty if not tested against organizations.</param>
        /// <returns></returns>
        public static bool AllowedToUpdateDevicesOnUser(this UserClaimsIdentity user, params int[] organizationIds)
        {
            const bool scopeAll = true;
            var userNumberUpdate = AscomClaims.UserNumberUpdate;
            var userNumberCreate = AscomClaims.UserNumberCreate;
            var userNumberRemove = AscomClaims.UserNumberRemove;
            // All three device permissions are required together; holding any two is not enough.
            var hasScopeAll = user.HasClaim(userNumberUpdate, scopeAll) && user.HasClaim(userNumberCreate, scopeAll) && user.HasClaim(userNumberRemove, scopeAll);
            if (hasScopeAll || organizationIds == null || organizationIds.Length == 0)
            {
                return hasScopeAll;
            }
            // Scoped fallback: all three claims plus a claim for at least one of the
            // organizations.
            return user.HasClaim(userNumberUpdate, !scopeAll) && user.HasClaim(userNumberCreate, !scopeAll) && user.HasClaim(userNumberRemove, !scopeAll) && organizationIds.Any(organizationId => HasOrganizationClaim(user, organizationId));
        }

        /// <summary>
        /// Determines whether current user is allowed to update organization on any user
        /// </summary>
        /// <param name="user">User with claims</param>
        /// <param name="organizationId">Organization of user to be updated</param>
        /// <returns>true if permisson is granted else false</returns>
        public static bool AllowedToUpdateOrganizationOnUser(this UserClaimsIdentity user, int organizationId)
        {
            var userOrganizationUpdate = AscomClaims.UserOrganizationUpdate;
            const bool hasScopeAll = true;
            const bool hasNoScopeAll = false;
            // The global grant wins outright, without checking the organization.
            if (user.HasClaim(userOrganizationUpdate, hasScopeAll)) return true;
            var hasNoScopePermission = user.HasClaim(userOrganizationUpdate, hasNoScopeAll);
            var hasPermissionOnOrganisation = HasOrganizationClaim(user, organizationId);
            return hasNoScopePermission && hasPermissionOnOrganisation;
        }

        public static bool HasClaim(this UserClaimsIdentity user, ClaimDataContract claimToTest, bool scopeAll = false)
        {
            return user.HasClaim(claimToTest.ClaimType, claimToTest.Value, scopeAll);
        }

        private static bool HasClaim(this UserClaimsIdentity user, string claimTypeToTest, string valueToTest, bool scopeAll)
        {
            // Prefix match: with scopeAll the value must start with "value@*"; without it any
            // claim beginning with the value counts, including scoped ones.
            return user.ClaimsIdentity.Claims.Any(claim => claim.Type == claimTypeToTest && claim.Value.StartsWith($"{valueToTest}{(scopeAll ? "@*" : string.Empty)}"));
        }

        private static bool HasOrganizationClaim(UserClaimsIdentity user, int organizationId)
        {
            // Organization ids compare as invariant-culture strings, so "12" matches id 12
            // exactly.
            return user.ClaimsIdentity.Claims.Any(claim => claim.Type == AscomClaimTypes.Organization && claim.Value == organizationId.ToStringInvariant());
        }
    }
}
