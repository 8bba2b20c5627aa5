/*
 * Reads identity data from the principal of the current thread: the user name and the values of
 * two custom claims. Each method first checks that the identity is a ClaimsIdentity. If it is not,
 * the name method returns a fixed text and the claim methods return null.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    public static class CurrentUser
    {
        public static string GetUserName()
        {
            if (Thread.CurrentPrincipal.Identity is ClaimsIdentity claimsIdentity)
            {
                // A ClaimsIdentity without a name claim yields its Name as is, which can be null,
                // not the fixed text below.
                return claimsIdentity.Name;
            }

            return "Not a registered user";
        }

        public static string GetOpenIdOrganizations()
        {
            const string OiOrgsClaim = "urn:claim:extrauserinfo/oiorgs";
            if (Thread.CurrentPrincipal.Identity is ClaimsIdentity claimsIdentity)
            {

                // If several claims share this type, the first one wins. If there is none, the
                // method returns null.
                var orgs = claimsIdentity.Claims?.FirstOrDefault(x => x.Type == OiOrgsClaim);
                if (orgs != null)
                {
                    return orgs.Value;
                }
            }

            return null;
        }

        public static string GetOpenIdAccessRightGroup()
        {
            const string OiARGsClaim = "urn:claim:extrauserinfo/oiaccessright";
            if (Thread.CurrentPrincipal.Identity is ClaimsIdentity claimsIdentity)
            {
                // Same lookup as the organizations claim: the first matching claim's value, or
                // null.
                var arg = claimsIdentity.Claims?.FirstOrDefault(x => x.Type == OiARGsClaim);
                if (arg != null)
                {
                    return arg.Value;
                }
            }

            return null;
        }
    }
}
