/*
 * Reads the current user's claims from the identity of the thread's current principal, which it
 * casts to ClaimsIdentity and queries again on every property access without caching.
 */
using System.Linq;
using System.Security.Claims;
using System.Threading;

namespace Ascom.Unite.Presentation.Facades
{
	/// <summary> Provides access to the claims of the current logged in user from the code-behind of the view </summary>
	public class UserClaims
	{
		public UserClaimsIdentity User => new UserClaimsIdentity();

		public string OriginatorId
        {
	        get
	        {
		        // Takes the first hash-type claim, so any duplicates are ignored.
		        var claim = ((ClaimsIdentity) Thread.CurrentPrincipal.Identity).Claims.FirstOrDefault(c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash");

		        return claim != null
			        ? claim.Value
			        : null;
	        }
        }
		public int UserId
		{
			get
			{
				var claim = ((ClaimsIdentity) Thread.CurrentPrincipal.Identity).Claims.FirstOrDefault(
					c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/sid");

				// A missing sid claim yields -1; a non-numeric value makes int.Parse throw.
				return claim != null
					? int.Parse(claim.Value)
					: -1;
			}
		}

		public class UserClaimsIdentity 
		{
			public ClaimsIdentity ClaimsIdentity => (ClaimsIdentity) Thread.CurrentPrincipal.Identity;
		}
	}
}
