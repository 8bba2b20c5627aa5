/*
 * Declares the group claim values as constants in the nested GroupValues class, sorted by name and
 * each equal to its own identifier. They can therefore serve as attribute arguments and be
 * compared by plain string equality with the Value strings they mirror.
 */
namespace Ascom.Unite.Services.Authorization
{
    /// <summary>
    /// Claim values for the RequireClaim attributes of the service contracts. They are the Value
    /// strings of the matching AscomClaims entries.
    /// </summary>
    public static class ServiceClaims
    {
        /// <summary>
        /// Values are grouped by resource with verb suffixes, but not every resource has all four
        /// verbs; each gap below is a value that does not exist, not one left empty.
        /// </summary>
        public static class GroupValues
        {
            public const string AccessRightsCreate = "AccessRightsCreate";
            public const string AccessRightsDelete = "AccessRightsDelete";
            public const string AccessRightsRead = "AccessRightsRead";
            public const string AccessRightsUpdate = "AccessRightsUpdate";
            /// <summary>
            /// Active directory access is split only into Read and Write, with no separate Create,
            /// Update or Delete.
            /// </summary>
            public const string ActiveDirectoryRead = "ActiveDirectoryRead";
            public const string ActiveDirectoryWrite = "ActiveDirectoryWrite";
            public const string CategoryRead = "CategoryRead";
            /// <summary>
            /// Categories have Read and Refresh only.
            /// </summary>
            public const string CategoryRefresh = "CategoryRefresh";
            public const string DeviceAddressCreate = "DeviceAddressCreate";
            public const string DeviceAddressDelete = "DeviceAddressDelete";
            public const string DeviceAddressRead = "DeviceAddressRead";
            public const string DeviceAddressUpdate = "DeviceAddressUpdate";
            public const string DeviceTypeRead = "DeviceTypeRead";
            public const string DeviceTypeWithCategoryCreate = "DeviceTypeWithCategoryCreate";
            public const string DeviceTypeWithCategoryDelete = "DeviceTypeWithCategoryDelete";
            public const string DeviceTypeWithCategoryRead = "DeviceTypeWithCategoryRead";
            public const string DeviceTypeWithCategoryUpdate = "DeviceTypeWithCategoryUpdate";
            public const string LocationCreate = "LocationCreate";
            public const string LocationDelete = "LocationDelete";
            /// <summary>
            /// Linking locations to organizations has only Create and Delete, apart from the plain
            /// location values.
            /// </summary>
            public const string LocationOrganizationCreate = "LocationOrganizationCreate";
            public const string LocationOrganizationDelete = "LocationOrganizationDelete";
            /// <summary>
            /// This string is identical to ClaimConstants.Service.LocationRead, so a check against
            /// either constant matches the same claim.
            /// </summary>
            public const string LocationRead = "LocationRead";
            public const string LocationUpdate = "LocationUpdate";
            /// <summary>
            /// Metadata and Supervision stand alone with no verb suffix.
            /// </summary>
            public const string Metadata = "Metadata";
            public const string ModuleCreate = "ModuleCreate";
            public const string ModuleDelete = "ModuleDelete";
            public const string ModuleRead = "ModuleRead";
            /// <summary>
            /// ModuleSyncRead is a separate value from ModuleRead, so holding one does not satisfy
            /// a check for the other.
            /// </summary>
            public const string ModuleSyncRead = "ModuleSyncRead";
            public const string ModuleUpdate = "ModuleUpdate";
            public const string OrganizationCreate = "OrganizationCreate";
            public const string OrganizationDelete = "OrganizationDelete";
            public const string OrganizationRead = "OrganizationRead";
            public const string OrganizationUpdate = "OrganizationUpdate";
            /// <summary>
            /// Servers have Create, Delete and Read but no Update value.
            /// </summary>
            public const string ServerCreate = "ServerCreate";
            public const string ServerDelete = "ServerDelete";
            public const string ServerRead = "ServerRead";
            /// <summary>
            /// Settings have only Create and Read.
            /// </summary>
            public const string SettingsCreate = "SettingsCreate";
            public const string SettingsRead = "SettingsRead";
            public const string SiteCreate = "SiteCreate";
            public const string SiteDelete = "SiteDelete";
            public const string SiteRead = "SiteRead";
            public const string SiteUpdate = "SiteUpdate";
            public const string SourceTopologyCreate = "SourceTopologyCreate";
            public const string SourceTopologyDelete = "SourceTopologyDelete";
            public const string SourceTopologyRead = "SourceTopologyRead";
            public const string SourceTopologyUpdate = "SourceTopologyUpdate";
            public const string Supervision = "Supervision";
            public const string UserNumberCreate = "UserNumberCreate";
            /// <summary>
            /// User numbers use Remove rather than Delete, so a lookup built from a Delete suffix
            /// would not find this value.
            /// </summary>
            public const string UserNumberRemove = "UserNumberRemove";
            public const string UserRead = "UserRead";
        }
    }
}
