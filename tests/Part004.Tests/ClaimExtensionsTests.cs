/*
 * Tests the claim-based permission extensions: each case puts a principal with the given claims on
 * the current thread and reads the user back through the session manager.
 */
using System.Security.Claims;
using System.Threading;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.DataContracts.Authorization;
using Xunit;

public class ClaimExtensionsTests
{
    private static UserClaims.UserClaimsIdentity SignedIn(params Claim[] claims)
    {
        // The test relies on Current.User being built from Thread.CurrentPrincipal, so replacing
        // the principal changes the user returned.
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(claims, "test"));
        return ClaimsIdentitySessionManager.Current.User;
    }

    [Fact]
    public void PermissionChecks_FollowScopeOrganizationAndModuleClaims()
    {
        // UserUpdate@12 scopes the right to organization 12: updating is allowed for 12 but not
        // for 13 or with no organization, and modules 1 and 4 are the only ones listed.
        var user = SignedIn(
            new Claim(AscomClaimTypes.Service, "UserUpdate@12"),
            new Claim(AscomClaimTypes.Organization, "12"),
            new Claim(AscomClaimTypes.UserModuleAuthorizations, "1,4"));

        Assert.True(user.HasClaim(AscomClaims.UserUpdate));
        Assert.False(user.HasClaim(AscomClaims.UserUpdate, true));
        Assert.True(user.AllowedToUpdateUserInformation(12));
        Assert.False(user.AllowedToUpdateUserInformation(13));
        Assert.False(user.AllowedToUpdateUserInformation());
        Assert.True(user.HasAccessToModule(4));
        Assert.False(user.HasAccessToModule(2));

        // The scope * allows every organization, and a user with no module claim at all has access
        // to any module.
        Assert.True(SignedIn(new Claim(AscomClaimTypes.Service, "UserUpdate@*")).AllowedToUpdateUserInformation(13));
        Assert.True(SignedIn().HasAccessToModule(2));
    }
}
