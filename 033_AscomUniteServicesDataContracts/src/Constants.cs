/*
 * Collects the fixed names the program uses to look up settings, categories, menus and
 * command-line switches, plus default values for status notifications. Most entries are const
 * strings, which the compiler copies into every assembly that reads them, so changing a value
 * means rebuilding those assemblies. The identifier Guid, its string form and the helper methods
 * run at run time instead. The helpers build per-domain and per-area keys from templates, and a
 * private table maps earlier access-right group names to their current ones. That table is private
 * and is only read, by the two AccessRightIsRenamedTo overloads.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Services.DataContracts {
    public static class Constants {
        /// <summary>
        /// Parsed once, when the type is initialized. If the literal were malformed, the type
        /// initializer would throw and every later use of the run-time members would fail.
        /// </summary>
        public static Guid PlatformApplicationIdentifierGuid { get; } = Guid.Parse("A9B9FC03-5150-4F27-86D0-2E1D1F51E554");
        /// <summary>
        /// Recomputed on each read. Guid.ToString() gives the hyphenated form in lowercase hex, so
        /// this string does not match the uppercase literal above character for character, and
        /// comparing against it needs a case-insensitive comparison.
        /// </summary>
        public static string PlatformApplicationIdentifierString => PlatformApplicationIdentifierGuid.ToString();

        /// <summary>
        /// A command-line style switch, marked by its leading slash, unlike the setting and
        /// category keys around it.
        /// </summary>
        public const string TokenTimeoutArgument = "/tokentimeout";

        public const string CommonMenuCategoryKey = "common";
        public const string MasterNodeHostNameSettingKey = "MasterNodeHostName";

        public const string HaCategoryKey = "ha";
        public const string UniteAdminCategoryKey = "uniteadmin";
        public const string UniteAssignCategoryKey = "uniteassign";
        public const string AutoLockMinutesSettingKey = "AutoLockMinutes";
        public const string AutoLockWarningSecondsSettingKey = "AutoLockWarningSeconds";
        public const string ExtendedAutoStartIsAllowedSettingKey = "ExtendedAutoStartIsAllowed";

        public const string UnreachableNotificationDelaySecondsSettingKey = "UnreachableNotificationDelaySeconds";
        public const string CentralContactsCategoryKey = "CentralContacts";
        /// <summary>
        /// The stored key text is "MobilePhonebookNumber", which differs from the constant's name;
        /// match on the value, not the name.
        /// </summary>
        public const string MobilePhonebookSettingKey = "MobilePhonebookNumber";
        public const string NameShorteningAlgorithmSettingKey = "NameShorteningAlgorithm";

        public const string OpenIdIntegrationMenuKey = "OpenIdIntegrationMenu";
        public const string OpenIdIntegrationCategoryKey = "OpenIdIntegrationParameters";
        /// <summary>
        /// The same text "IsEnabled" is also held by the user-availability, integration and
        /// test-environment constants below. Equal strings compare equal, so code that must tell
        /// these settings apart has to pair each key with its category.
        /// </summary>
        public const string OpenIdIsEnabledKey = "IsEnabled";
        public const string OpenIdAuthorityKey = "Authority";
        public const string OpenIdDisplayNameKey = "DisplayName";
        public const string OpenIdUniteAdminClientIdKey = "UniteAdminClientId";
        public const string OpenIdUniteAssignWebClientIdKey = "UniteAssignWebClientId";
        public const string OpenIdUniteViewClientIdKey = "UniteViewClientId";
        public const string OpenIdUniteAnalyzeClientIdKey = "UniteAnalyzeClientId";
        public const string OpenIdUniteCollaborateWebClientIdKey = "UniteCollaborateWebClientId";
        public const string OpenIdUniteAlertTracClientIdKey = "UniteAlertTracClientId";
        public const string OpenIdUniteTaskClientIdKey = "UniteTaskClientId";
        public const string OpenIdAndroidClientIdKey = "AndroidClientId";
        public const string OpenIdiOSClientIdKey = "iOSClientId";
        public const string OpenIdiOSDontLogoutKey = "iOSDontLogout";
        public const string OpenIdScopeKey = "Scope";
        public const string OpenIdWpfRedirectUriKey = "WpfRedirectUri";
        public const string OpenIdAccessRightsGroupFieldKey = "AccessRightsGroupField";
        public const string OpenIdOrganizationIdTypeKey = "OrganizationIdType";
        public const string OpenIdOrganizationIdsFieldKey = "OrganizationIdsField";
        /// <summary>
        /// Unlike its neighbours, this key repeats the "OpenId" prefix inside its text.
        /// </summary>
        public const string OpenIdOrganizationExpansionKey = "OpenIdOrganizationExpansion";
        public const string OpenIdCompetenceCredentialsFieldKey = "CompetenceCredentialsField";
        public const string OpenIdUsernameClaimKey = "UsernameClaim";

        /// <summary>
        /// A slash-prefixed switch, like the token-timeout argument, not a settings key.
        /// </summary>
        public const string OpenIdTestModeSwitch = "/openidtest";

        public const string UserAvailabilityMenuKey = "UserAvailability";
        public const string UserAvailabilityDndCategoryKey = "UserAvailabilityDnd";
        public const string UserAvailabilityBusyCategoryKey = "UserAvailabilityBusy";
        public const string UserAvailabilityStatusKey = "Status";
        public const string UserAvailabilityNameKey = "Name";
        public const string UserAvailabilityIsEnabledKey = "IsEnabled";
        public const string UserAvailabilityTimeOutsKey = "TimeOuts";
        public const string UserAvailabilityDefaultTimeOutKey = "DefaultTimeOut";
        public const string UserAvailabilityReasonTextsKey = "ReasonTexts";
        public const string UserAvailabilityAlertPriorityThresholdKey = "AlertPriorityThreshold";
        public const string UserAvailabilityAllowVoiceCallKey = "AllowVoiceCall";
        public const string UserAvailabilityAllowChatEnumKey = "AllowChatEnum";
        /// <summary>
        /// This is a key even though its name lacks the Key suffix; its text is "EnableDelegation".
        /// </summary>
        public const string UserAvailabilityEnableDelegation = "EnableDelegation";

        public const string UniteAdminAccessRightModeKey = "AccessRightMode";
        public const string UniteAdminStorePasswordHash2 = "StorePasswordHash2";

        public const string AvayaIntegrationCategoryKey = "AvayaIntegration";
        public const string AvayaIntegrationIsEnabledKey = "IsEnabled";

        /// <summary>
        /// The PBX integration keys carry their full prefix in the key text itself, unlike the
        /// short OpenID keys.
        /// </summary>
        public const string PbxIntegrationInnovaphoneSoapServiceUrlKey = "PbxIntegrationInnovaphoneSoapServiceUrl";
        public const string PbxIntegrationInnovaPhoneUserNameKey = "PbxIntegrationInnovaPhoneUserName";
        public const string PbxIntegrationInnovaphonePasswordKey = "PbxIntegrationInnovaphonePassword";
        public const string PbxIntegrationInnovaphonePrefixKey = "PbxIntegrationInnovaphonePrefix";
        public const string PbxIntegrationInnovaphonePhoneFieldKey = "PbxIntegrationInnovaphonePhoneField";
        public const string PbxIntegrationInnovaphoneTimeoutSecondsKey = "PbxIntegrationInnovaphoneTimeoutSeconds";

        public const string AlertsSettingsCategoryKey = "AlertSettings";
        public const string DefaultMultiDeviceModeKey = "DefaultMultiDeviceMode";

        public const string ScimIntegrationCategoryKey = "ScimIntegration";
        public const string ScimIntegrationTokenAudienceKey = "TokenAudience";
        public const string ScimIntegrationTokenExpirationKey = "TokenExpiration";
        public const string AutoGeneratedNumbersPoolCategoryKey = "AutoGeneratedNumbersPool";
        public const string AutoGeneratedNumbersPoolRangeKey = "NumberRange";
        public const string AutoGeneratedNumbersPoolDeviceTypeWithCategoryKey = "DeviceTypeWithCategory";
        public const string TestEnvironmentCategoryKey = "TestEnvironment";
        public const string TestEnvironmentIsEnabledKey = "IsEnabled";

        /// <summary>
        /// The category text contains a dot, and its key reuses "TestEnvironment", which is also
        /// the text of the test-environment category key above.
        /// </summary>
        public const string AxessServerSettingsCategoryKey = "AxessServer.Settings";
        public const string AxessServerTestEnvironmentKey = "TestEnvironment";

        /// <summary>
        /// A prefix shared by both per-domain formats. The formats can stay const because the
        /// compiler performs the const string concatenation.
        /// </summary>
        public const string LocalDomainBaseSettingsKey = "LocalDomain=";

        /// <summary>
        /// A composite format with a single {0} slot for the local domain name.
        /// </summary>
        public const string DomainByLocalDomainSettingKeyStringFormat = LocalDomainBaseSettingsKey + "{0};DomainUps";
        /// <summary>
        /// Fills the slot, so "site1" gives "LocalDomain=site1;DomainUps". A null name formats as
        /// an empty string, giving "LocalDomain=;DomainUps". Any ';' or '=' inside the name is
        /// copied as is.
        /// </summary>
        public static string GetDomainByLocalDomainSettingKey(string localDomain) {
            return string.Format(DomainByLocalDomainSettingKeyStringFormat, localDomain);
        }

        public const string DomainIpByLocalDomainSettingKeyStringFormat = LocalDomainBaseSettingsKey + "{0};DomainIpUps";
        /// <summary>
        /// Uses the same scheme with the DomainIpUps suffix, so "site1" gives
        /// "LocalDomain=site1;DomainIpUps".
        /// </summary>
        public static string GetDomainIpByLocalDomainSettingKey(string localDomain) {
            return string.Format(DomainIpByLocalDomainSettingKeyStringFormat, localDomain);
        }

        /// <summary>
        /// Maps an access-right group's earlier name to its current name. The dictionary uses the
        /// default comparer, which is ordinal and case-sensitive, so a name must match a key
        /// exactly. Some entries map a name to itself; it still counts as known to both overloads
        /// below. A key added twice would make Add in the initializer throw, and the class would
        /// then fail to initialize.
        /// </summary>
        private static Dictionary<string, string> accessRightGroupRenameDict = new Dictionary<string, string> {
            { "Assignment Viewer, All Organizations", "Unite Assign Assignment Viewers, All Organizations" },
            { "Assignment Viewer, Own Organization", "Unite Assign Assignment Viewers, Own Organization" },
            { "Groups Administrator", "Groups Administrators" },
            { "Unite SmartSense Operator", "Ascom SmartSense Operators" },
            { "Unite SmartSense Operators", "Ascom SmartSense Operators" },
            { "Assignment Updater, Own Assignments", "Unite Assign Assignment Updaters, Own Assignments" },
            { "Unite Task Coordinator", "Unite Task Coordinators" },
            { "Unite Task Administrator, Own organizations", "Unite Task Administrators, Own organizations" },
            { "Alerts Smart Devices (Medical Device)", "Alerts Smart Devices (Medical Device)" },
            { "Assignment Activator, Own Organization", "Unite Assign Assignment Activators, Own Organization" },
            { "Integration Edit", "Integration Editors" },
            { "Alerts (Non-Medical Device)", "Alerts Smart Devices (Non-Medical Device)" },
            { "Alerts Generic Feature Devices", "Alerts Generic Feature Devices" },
            { "Assignment Updater, Own Organization", "Unite Assign Assignment Updaters, Own Organization" },
            { "Patient Information", "Patient Information Viewers" },
            { "Alerts Myco 3 (Medical Device)", "Alerts Myco 3 and Myco 4 (Medical Device)" },
            { "Unite SmartSense Administrator", "Ascom SmartSense Administrators" },
            { "Unite SmartSense Administrators", "Ascom SmartSense Administrators" },
            { "Users and Numbers Administrator, All Organizations", "Users and Numbers Administrators, All Organizations" },
            { "Patient Information Updater", "Patient Information Updaters" },
            { "Unite AlertTrac Administrator, Own organizations", "Unite AlertTrac Administrators, Own organizations" },
            { "System Administrator", "System Administrators" },
            { "Users and Numbers Viewer, Own Organization", "Users and Numbers Viewers, Own Organization" },
            { "Unite Task Operator", "Unite Task Operators" },
            { "Unite View Operator", "Unite View Operators" },
            { "Unite View Administrator", "Unite View Administrators" },
            { "Unite Task Creator", "Unite Task Creators" },
            { "Assignment Updater, All Organizations", "Unite Assign Assignment Updaters, All Organizations" },
            { "Users and Numbers Administrator, Own Organization", "Users and Numbers Administrators, Own Organization" },
            { "Users and Numbers Viewer, All Organizations", "Users and Numbers Viewers, All Organizations" },
            { "Unite View Viewer", "Unite View Viewers" },
            { "Application Administrator", "Unite Assign Application Administrators" },
            { "Assignment Administrator, All Organizations", "Unite Assign Assignment Administrators, All Organizations" },
            { "System Setup Viewer", "System Setup Viewers" },
            { "Unite Collaborate, BYOD", "Unite Collaborate, BYOD" },
            { "Integrations Administrator", "Integrations Administrators" },
            { "Unite Task Administrator, All organizations", "Unite Task Administrators, All organizations" },
            { "System Setup Editor", "System Setup Editors" },
            { "Unite SmartSense Viewer", "Ascom SmartSense Viewers" },
            { "Unite SmartSense Viewers", "Ascom SmartSense Viewers" },
            { "Unite Analyze Administrator", "Unite Analyze Administrators" },
            { "Unite Collaborate", "Unite Collaborate" },
            { "Unite AlertTrac Administrator, All organizations", "Unite AlertTrac Administrators, All organizations" },
            { "Peronal Alarm", "Personal Alarm" },
            { "Assignment Activator, All Organizations", "Unite Assign Assignment Activators, All Organizations" },
            { "Unite AlertTrac Operator", "Unite AlertTrac Operators" },
            { "Assignment Administrator, Own Organization", "Unite Assign Assignment Administrators, Own Organization" },
            { "Unite Analyze Report Viewer", "Unite Analyze Report Viewers" },
            { "Integration Viewer", "Integration Viewers" }
        };

        /// <summary>
        /// Returns true only when oldName is a key and its mapped name equals possiblyRenamedTo
        /// exactly. For example, ("System Administrator", "System Administrators") gives true, but
        /// ("System Administrators", "System Administrators") gives false, because the current name
        /// is not itself a key. A null oldName makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public static bool AccessRightIsRenamedTo(string oldName, string possiblyRenamedTo) {
            return accessRightGroupRenameDict.TryGetValue(oldName, out var rightGroupName) &&
                   possiblyRenamedTo == rightGroupName;
        }
        /// <summary>
        /// Returns the current name for a known old name and hands any other input back unchanged,
        /// so unknown or already-current names pass through. For example, "Integration Edit"
        /// becomes "Integration Editors". A null argument throws, as in the overload above.
        /// </summary>
        public static string AccessRightIsRenamedTo(string oldName) {
            if (accessRightGroupRenameDict.TryGetValue(oldName, out var rightGroupName)) {
                return rightGroupName;
            }
            return oldName;
        }

        /// <summary>
        /// Keys for the assignment application. Each per-area getter goes through
        /// GetAssignmentAreaSettingsKey, so the key shape is defined in one place.
        /// </summary>
        public static class AssignApplication {
            public const string AutoStartShifts = "AutoStartShifts";

            public static string GetDefaultOverrideEventIdSettingsKey(int assignmentAreaId) {
                return GetAssignmentAreaSettingsKey(assignmentAreaId, "DefaultOverrideEventId");
            }

            public static string GetUsesAllEventTypeAssignmentsSettingsKey(int assignmentAreaId) {
                return GetAssignmentAreaSettingsKey(assignmentAreaId, "UsesAllEventTypeAssignments");
            }

            public static string GetAlertTypeDockSettingsKey(int assignmentAreaId) {
                return GetAssignmentAreaSettingsKey(assignmentAreaId, "AlertTypeDock");
            }

            public static string GetExpandRoomsInRoleBasedAssignSettingsKey(int assignmentAreaId) {
                return GetAssignmentAreaSettingsKey(assignmentAreaId, "ExpandRoomsInRoleBasedAssign");
            }

            /// <summary>
            /// Builds "Area=&lt;id&gt;/&lt;valueName&gt;" with no escaping. For example, area 7
            /// with "AlertTypeDock" gives "Area=7/AlertTypeDock".
            /// </summary>
            public static string GetAssignmentAreaSettingsKey(int assignmentAreaId, string valueName) {
                return $"Area={assignmentAreaId}/{valueName}";
            }
        }

        /// <summary>
        /// Keys and fallback values for status notifications. Every key starts with
        /// "StatusNotifications."; the Default constants are plain values, not keys.
        /// </summary>
        public static class StatusNotification {
            public const string NotifyIfLessThanKey = "StatusNotifications.NotifyIfLessThan";
            public const string UseMobileDevicesForSystemStatusNotificationsKey = "StatusNotifications.UseMobileDevicesForSystemStatusNotifications";
            public const string MinAssignedReceiversKey = "StatusNotifications.MinAssignedReceivers";
            public const string ShiftStatusMessageTemplateKey = "StatusNotifications.ShiftStatusMessageTemplate";
            public const string ShiftStatusMessagePriorityKey = "StatusNotifications.ShiftStatusMessagePriority";
            public const string RoleAssignmentMessagePriorityKey = "StatusNotifications.RoleAssignmentMessagePriorityKey";
            public const string GetRoleStatusMessageTemplateKey = "StatusNotifications.GetRoleStatusMessageTemplate";
            public const string LoseRoleStatusMessageTemplateKey = "StatusNotifications.LoseRoleStatusMessageTemplate";

            public const bool DefaultUseMobileDevicesForSystemStatusNotifications = false;
            /// <summary>
            /// These numeric defaults pair by name with the NotifyIfLessThan and
            /// MinAssignedReceivers keys: 2 and 3.
            /// </summary>
            public const int DefaultNotifyIfLessThan = 2;
            public const int DefaultMinAssignedReceivers = 3;
            /// <summary>
            /// The templates hold angle-bracket tokens such as &lt;role&gt;, &lt;unit&gt; and
            /// &lt;organization&gt; as literal text; nothing here fills them in. Each unit-based
            /// template has a counterpart that names an organization.
            /// </summary>
            public const string DefaultLosingAssignmentMessageTemplate = "You are no longer assigned as <role> on unit <unit>.";
            public const string DefaultLosingGeneralAssignmentMessageTemplate = "You are no longer assigned as <role> on organization <organization>.";
            /// <summary>
            /// Both message-priority defaults are 0.
            /// </summary>
            public const int DefaultAssignmentMessagePriority = 0;
            public const string DefaultGettingAssignmentMessageTemplate = "You are now assigned as <role> on unit <unit>.";
            public const string DefaultGettingGeneralAssignmentMessageTemplate = "You are now assigned as <role> on organization <organization>.";
            public const int DefaultShiftMessagePriority = 0;
            public const string DefaultShiftMessageTemplate = "The staff assigned as <role> on unit <unit> cannot be reached. Please take appropriate action.";
        }

        /// <summary>
        /// The brackets are part of the value, so any match on this group name must include them.
        /// </summary>
        public const string DefaultSettingsGroup = "[Default settings]";
        public const string ModuleMessagingServiceRequireDeliveryReceiptAlertsSettingsKey = "ModuleMessagingServiceRequireDeliveryReceiptAlerts";
    }
}
