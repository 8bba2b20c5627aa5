using IdentityModel.OidcClient;

namespace Presentation.WPF.ConfigTool.Helpers
{
    /// <summary>
    /// The OpenID client and identity token of the current login, kept so that logging out can end
    /// the provider session.
    /// </summary>
    public static class OpenIdLogout
    {
        public static OidcClient Client { get; set; }

        public static bool LoginUsingOIDC { get; set; }

        public static string OpenIdToken { get; set; }
    }
}
