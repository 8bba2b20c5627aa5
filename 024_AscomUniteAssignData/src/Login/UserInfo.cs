using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.Authorization;

namespace Ascom.Unite.Assign.Data.Login
{
    /// <summary>
    /// The logged in user: names and assign rights read from the claims of the session token.
    /// </summary>
    public class UserInfo
    {
        public UserInfo(IEnumerable<Claim> claims)
        {
            Claims = claims.ToList();
            Username = ClaimValue(ClaimTypes.Name);
            Givenname = ClaimValue(ClaimTypes.GivenName);
            Sirname = ClaimValue(ClaimTypes.Surname);
            // A service claim such as "AssignmentActivate@*" also grants the plain right.
            HasReadAccess = HasService(nameof(UserAssignmentFunction.UserAssignmentRead));
            HasActivationAccess = HasService(nameof(UserAssignmentFunction.AssignmentActivate));
            HasUpdatorAccess = HasService("UserAssignmentUpdate");
            // A right granted for "*" covers every unit of the site.
            HasAllUnitsAssignAccess = Claims.Any(claim => claim.Type == AscomClaimTypes.Service
                                                          && (claim.Value == "UserAssignmentUpdate@*" || claim.Value == "AssignmentActivate@*"));
            OrganizationIdsFromClaims = Claims.Where(claim => claim.Type == AscomClaimTypes.Organization).Select(claim => int.Parse(claim.Value)).ToList();
            OrganizationIdsForAssign = OrganizationIdsFromClaims;
        }

        /// <summary>
        /// A user without claims, as the designer shows one; the call customer and assign target flags are not kept.
        /// </summary>
        public UserInfo(string username, string givenname, string sirname, bool isview, bool iscallcustomer, bool isassigntarget, bool isassign,
            bool ismanagestaff, IEnumerable<int> organizationIdsForAssign)
        {
            Claims = new List<Claim>();
            Username = username;
            Givenname = givenname;
            Sirname = sirname;
            HasReadAccess = isview;
            HasActivationAccess = isassign;
            HasUpdatorAccess = ismanagestaff;
            OrganizationIdsFromClaims = organizationIdsForAssign.ToList();
            OrganizationIdsForAssign = OrganizationIdsFromClaims;
        }

        public IReadOnlyList<Claim> Claims { get; }

        public string Username { get; }

        public string Givenname { get; }

        public string Sirname { get; }

        public bool HasReadAccess { get; }

        public bool HasActivationAccess { get; }

        public bool HasUpdatorAccess { get; }

        public bool HasAllUnitsAssignAccess { get; }

        /// <summary>
        /// Units listed in the organization claims of the user.
        /// </summary>
        public IReadOnlyList<int> OrganizationIdsFromClaims { get; }

        /// <summary>
        /// Units the user may assign in, narrowed by the organization selector.
        /// </summary>
        public IReadOnlyList<int> OrganizationIdsForAssign { get; private set; }

        public void SetOrganizationIdsForAssign(IEnumerable<int> organizationIds)
        {
            OrganizationIdsForAssign = organizationIds.ToList();
        }

        private string ClaimValue(string type) => Claims.FirstOrDefault(claim => claim.Type == type)?.Value;

        private bool HasService(string function) =>
            Claims.Any(claim => claim.Type == AscomClaimTypes.Service && claim.Value.StartsWith(function, StringComparison.Ordinal));
    }
}
