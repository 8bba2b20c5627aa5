/*
 * Claim type strings for authorization, exposed as static read-only properties that return
 * literals or concatenations rather than const fields, so none can be used where C# needs a
 * compile-time constant, such as an attribute argument.
 */
namespace Ascom.Unite.Services.DataContracts.Authorization
{
    /// <summary>
    /// Constant values for the AscomClaimTypes class.
    /// </summary>
    public static class AscomClaimTypes
    {
        public static string Service { get { return "urn:claim:unite/service"; } }

        public static string Organization { get { return "urn:claim:unite/organization"; } }

        /// <summary>
        /// Widget and SettingsWidget use http-style URIs rather than the urn:claim form of the
        /// other claim types.
        /// </summary>
        public static string Widget { get { return "http://ascom.com/unite/claims/widget"; } }
        
        public static string SettingsWidget { get { return "http://ascom.com/unite/claims/settingswidget"; } }

        public static string UserModuleAuthorizations { get { return "urn:claim:unite/UserModuleAuthorizations"; } }
        
        public static string Axess { get { return "urn:claim:unite/axess"; } }

        /// <summary>
        /// Base for the extra user info claims below, each formed by appending a suffix; for
        /// example, Site yields urn:claim:extrauserinfo/site.
        /// </summary>
        public static string ExtraUserInfoPrefix { get { return "urn:claim:extrauserinfo/"; } }

        public static string MiddleName { get { return ExtraUserInfoPrefix + "middlename"; } }

        public static string Initials { get { return ExtraUserInfoPrefix + "initials"; } }

        public static string Site { get { return ExtraUserInfoPrefix + "site"; } }

        /// <summary>
        /// Returns the plain text null rather than a claim URI.
        /// </summary>
        public static string NullSite { get { return "null"; } }

        public static string OpenIdOrganizations { get { return ExtraUserInfoPrefix + "oiorgs"; } }

        public static string OpenIdAccessRight { get { return ExtraUserInfoPrefix + "oiaccessright"; } }
    }
}
