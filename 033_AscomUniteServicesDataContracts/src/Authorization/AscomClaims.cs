/*
 * Defines a fixed catalogue of 172 claim objects that callers use when asking for or granting a
 * permission, so every part of the program names the same claim the same way. Each public static
 * field holds one ClaimDataContract, built once when the class is first used. Each object gets a
 * ClaimType from the claim-type constants class, a Value string and a DisplayName text. ClaimType
 * splits the catalogue into four groups: 3 settings-widget claims, 4 application-widget claims,
 * 164 service claims and 1 site claim. There are no methods, so the only shared state is these
 * field objects.
 */
namespace Ascom.Unite.Services.DataContracts.Authorization
{
    /// <summary>
    /// Being static, the class cannot be instantiated, and its fields are reached only through the
    /// type name. A static class with field initializers and no static constructor has those
    /// initializers run once per application domain, before the first field is read. After that,
    /// every read of a field returns the same object reference, so a property change made through
    /// one reader is seen by all others. Treat the objects as fixed values; a fresh
    /// ClaimDataContract with equal properties is a different instance and does not affect these.
    /// </summary>
    public static class AscomClaims
    {
        public static ClaimDataContract UniteAssignSettingsWidget = new ClaimDataContract { ClaimType = AscomClaimTypes.SettingsWidget, Value = "UniteAssignSettingsWidget", DisplayName = "Unite Assign settings widget" };
        /// <summary>
        /// This claim differs from its neighbours only in Value and DisplayName; ClaimType stays
        /// the same. The Value string is what separates one claim in a group from another. If two
        /// fields were given the same Value under the same ClaimType, a match on those two
        /// properties could not tell them apart.
        /// </summary>
        public static ClaimDataContract UniteSharedAssignSettingsWidget = new ClaimDataContract { ClaimType = AscomClaimTypes.SettingsWidget, Value = "UniteSharedAssignSettingsWidget", DisplayName = "Unite Shared Assign settings widget" };
        /// <summary>
        /// This is the last settings-widget entry. A blank line then begins the application-widget
        /// group. The blank lines mark group boundaries for readers only; the grouping the code
        /// actually carries is the ClaimType each object gets.
        /// </summary>
        public static ClaimDataContract UniteViewSettingsWidget = new ClaimDataContract { ClaimType = AscomClaimTypes.SettingsWidget, Value = "UniteViewSettingsWidget", DisplayName = "Unite View settings widget" };

        public static ClaimDataContract ActiveEventView = new ClaimDataContract { ClaimType = AscomClaimTypes.Widget, Value = "ActiveEventView", DisplayName = "Active event view application widget" };
        /// <summary>
        /// The DisplayName texts in this group all end with the same phrase, which keeps widget
        /// entries recognisable in any list that shows DisplayName. The Value is the short key
        /// without spaces. Code that compares claims should use Value rather than DisplayName,
        /// since DisplayName is free text and can change wording.
        /// </summary>
        public static ClaimDataContract ManageStaff = new ClaimDataContract { ClaimType = AscomClaimTypes.Widget, Value = "ManageStaff", DisplayName = "Manage staff application widget" };
        /// <summary>
        /// This widget Value is reused nowhere else in the class, including the service group,
        /// where assignment claims carry longer Values with a verb suffix.
        /// </summary>
        public static ClaimDataContract PatientAssignment = new ClaimDataContract { ClaimType = AscomClaimTypes.Widget, Value = "PatientAssignment", DisplayName = "Patient assignment application widget" };
        /// <summary>
        /// This widget claim's Value is a prefix of the service claim SystemSetupAggregation
        /// further down. Matching therefore has to compare whole strings: a starts-with test on
        /// this Value would also accept the service claim's Value.
        /// </summary>
        public static ClaimDataContract SystemSetup = new ClaimDataContract { ClaimType = AscomClaimTypes.Widget, Value = "SystemSetup", DisplayName = "System setup application widget" };

        public static ClaimDataContract AccessRightsCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AccessRightsCreate", DisplayName = "Create access rights" };
        public static ClaimDataContract AccessRightsDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AccessRightsDelete", DisplayName = "Delete access rights" };
        public static ClaimDataContract AccessRightsRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AccessRightsRead", DisplayName = "Read access rights" };
        /// <summary>
        /// Update here also covers relations held inside access rights, per its DisplayName. No
        /// separate relation claim is defined for access rights, unlike locations, users or
        /// integrations, which have their own relation claims further down.
        /// </summary>
        public static ClaimDataContract AccessRightsUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AccessRightsUpdate", DisplayName = "Update access rights or relations within access rights" };
        /// <summary>
        /// This pair covers a directory configuration with only Read and Write verbs, not the
        /// four-verb Create, Read, Update and Delete pattern. Code that checks for edit permission
        /// on it must ask for the Write claim, since no Update or Create claim exists for this
        /// entity.
        /// </summary>
        public static ClaimDataContract ActiveDirectoryRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ActiveDirectoryRead", DisplayName = "Read Active Directory configuration" };
        public static ClaimDataContract ActiveDirectoryWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ActiveDirectoryWrite", DisplayName = "Edit Active Directory configuration" };
        public static ClaimDataContract ActiveEventRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ActiveEventRead", DisplayName = "Read active events" };
        public static ClaimDataContract ActiveEventWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ActiveEventWrite", DisplayName = "Write active events" };
        /// <summary>
        /// Assignment activation has its own claim apart from the assignment-area claims that
        /// follow. A permission check for activation should request this Value rather than any of
        /// the area claims.
        /// </summary>
        public static ClaimDataContract AssignmentActivate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AssignmentActivate", DisplayName = "Activate assignments" };
        public static ClaimDataContract AssignmentAreaCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AssignmentAreaCreate", DisplayName = "Create assignment areas" };
        public static ClaimDataContract AssignmentAreaDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AssignmentAreaDelete", DisplayName = "Delete assignment areas" };
        public static ClaimDataContract AssignmentAreaRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AssignmentAreaRead", DisplayName = "Read assignment areas" };
        public static ClaimDataContract AssignmentAreaUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "AssignmentAreaUpdate", DisplayName = "Update assignment areas" };
        /// <summary>
        /// This pair is another entity with only Read and Write. Its Values join the entity name
        /// directly to the verb, with no separator, so a check must use the exact casing and
        /// spelling shown.
        /// </summary>
        public static ClaimDataContract CatchNetProcedureRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CatchNetProcedureRead", DisplayName = "Read Catch Net Procedure" };
        public static ClaimDataContract CatchNetProcedureWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CatchNetProcedureWrite", DisplayName = "Write Catch Net Procedure" };
        public static ClaimDataContract CategoryCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CategoryCreate", DisplayName = "Create categories" };
        public static ClaimDataContract CategoryDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CategoryDelete", DisplayName = "Delete categories" };
        public static ClaimDataContract CategoryRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CategoryRead", DisplayName = "Read categories" };
        public static ClaimDataContract CategoryRefresh = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CategoryRefresh", DisplayName = "Refresh categories TODO: I think this should be replaced by an AND." };
        public static ClaimDataContract CategoryUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "CategoryUpdate", DisplayName = "Update categories" };
        /// <summary>
        /// This is a write-only claim: no matching Read claim with this entity prefix exists in the
        /// class. Its DisplayName describes creating a link, which differs in wording from the
        /// Value.
        /// </summary>
        public static ClaimDataContract DataIntegrationWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DataIntegrationWrite", DisplayName = "Create a Datalink" };
        public static ClaimDataContract DeviceAddressCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceAddressCreate", DisplayName = "Create device addresses" };
        public static ClaimDataContract DeviceAddressDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceAddressDelete", DisplayName = "Delete device addresses" };
        public static ClaimDataContract DeviceAddressRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceAddressRead", DisplayName = "Read device addresses" };
        public static ClaimDataContract DeviceAddressUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceAddressUpdate", DisplayName = "Update device addresses" };
        public static ClaimDataContract DeviceTypeRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeRead", DisplayName = "Read device types" };
        public static ClaimDataContract DeviceTypeSiteCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeSiteCreate", DisplayName = "Create device type - site relations" };
        public static ClaimDataContract DeviceTypeSiteRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeSiteRead", DisplayName = "Read device type - site relations" };
        public static ClaimDataContract DeviceTypeSiteRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeSiteRemove", DisplayName = "Remove device type - site relations" };
        public static ClaimDataContract DeviceTypeSiteUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeSiteUpdate", DisplayName = "Update device type - site relations" };
        public static ClaimDataContract DeviceTypeWithCategoryCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeWithCategoryCreate", DisplayName = "Create device type with categories" };
        public static ClaimDataContract DeviceTypeWithCategoryDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeWithCategoryDelete", DisplayName = "Delete device type with categories" };
        public static ClaimDataContract DeviceTypeWithCategoryRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeWithCategoryRead", DisplayName = "Read device type with categories. TODO: Does it imply DeviceTypeRead and CategoryRead too?" };
        public static ClaimDataContract DeviceTypeWithCategoryUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DeviceTypeWithCategoryUpdate", DisplayName = "Update device type with categories" };
        /// <summary>
        /// Dispatch is the one service claim here whose entity prefix is not shared with any read
        /// or update claim.
        /// </summary>
        public static ClaimDataContract DispatchWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "DispatchWrite", DisplayName = "Dispatch active events" };
        public static ClaimDataContract EventCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventCreate", DisplayName = "Create events" };
        public static ClaimDataContract EventDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventDelete", DisplayName = "Delete events" };
        public static ClaimDataContract EventElementCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventElementCreate", DisplayName = "Create event elements" };
        public static ClaimDataContract EventElementDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventElementDelete", DisplayName = "Delete event elements" };
        public static ClaimDataContract EventElementRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventElementRead", DisplayName = "Read event elements" };
        public static ClaimDataContract EventElementUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventElementUpdate", DisplayName = "Update event elements" };
        public static ClaimDataContract EventKindCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventKindCreate", DisplayName = "Create event kinds" };
        public static ClaimDataContract EventKindDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventKindDelete", DisplayName = "Delete event kinds" };
        public static ClaimDataContract EventKindRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventKindRead", DisplayName = "Read event kinds" };
        public static ClaimDataContract EventKindUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventKindUpdate", DisplayName = "Update event kinds" };
        public static ClaimDataContract EventRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventRead", DisplayName = "Read events" };
        public static ClaimDataContract EventUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "EventUpdate", DisplayName = "Update events" };
        public static ClaimDataContract IntegrationBuild = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationBuild", DisplayName = "Build an integration" };
        public static ClaimDataContract IntegrationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationCreate", DisplayName = "Create integrations" };
        public static ClaimDataContract IntegrationDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationDelete", DisplayName = "Delete integrations" };
        public static ClaimDataContract IntegrationOrganizationActivate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationOrganizationActivate", DisplayName = "Activate organization and integration relations" };
        public static ClaimDataContract IntegrationOrganizationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationOrganizationCreate", DisplayName = "Create organization and integration relations" };
        public static ClaimDataContract IntegrationOrganizationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationOrganizationRead", DisplayName = "Read organization and integration relations" };
        public static ClaimDataContract IntegrationOrganizationRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationOrganizationRemove", DisplayName = "Remove organization and integration relations" };
        public static ClaimDataContract IntegrationOrganizationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationOrganizationUpdate", DisplayName = "Update organization and integration relations" };
        public static ClaimDataContract IntegrationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationRead", DisplayName = "Read integrations" };
        public static ClaimDataContract IntegrationRebuild = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationRebuild", DisplayName = "Rebuild an integration" };
        /// <summary>
        /// Reset is a separate claim from Rebuild and TearDown, even though all three act on an
        /// existing integration. Each check in calling code must pick the exact Value for the
        /// action it guards.
        /// </summary>
        public static ClaimDataContract IntegrationReset = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationReset", DisplayName = "Reset integrations" };
        public static ClaimDataContract IntegrationTearDown = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationTearDown", DisplayName = "Tear down an integration" };
        public static ClaimDataContract IntegrationTemplateRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationTemplateRead", DisplayName = "Read integration templates" };
        public static ClaimDataContract IntegrationTemplateWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationTemplateWrite", DisplayName = "Write integration templates" };
        public static ClaimDataContract IntegrationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "IntegrationUpdate", DisplayName = "Update integrations" };
        /// <summary>
        /// This service claim has a Value with no verb suffix. Such whole-service claims
        /// (Licensing, Logging, Metadata, SystemSetupAggregation, UserAggregation, UserAssignment
        /// and WorkShift) name a service as a whole. There are seven of them in this group.
        /// </summary>
        public static ClaimDataContract Licensing = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "Licensing", DisplayName = "Licensing service" };
        public static ClaimDataContract LocationConditionCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationConditionCreate", DisplayName = "Create location conditions" };
        public static ClaimDataContract LocationConditionDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationConditionDelete", DisplayName = "Delete location - condition" };
        public static ClaimDataContract LocationConditionExecute = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationConditionExecute", DisplayName = "Enable or disable location conditions" };
        public static ClaimDataContract LocationConditionRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationConditionRead", DisplayName = "Read location conditions" };
        public static ClaimDataContract LocationConditionUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationConditionUpdate", DisplayName = "Update location - condition" };
        public static ClaimDataContract LocationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationCreate", DisplayName = "Create locations" };
        public static ClaimDataContract LocationDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationDelete", DisplayName = "Delete locations" };
        /// <summary>
        /// Location-event relations define only Create and Remove; no Read or Update claim exists
        /// with this prefix. A check that reads these relations has to rely on some other claim.
        /// </summary>
        public static ClaimDataContract LocationEventCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationEventCreate", DisplayName = "Create location - event relations" };
        public static ClaimDataContract LocationEventRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationEventRemove", DisplayName = "Delete location - event relations" };
        public static ClaimDataContract LocationOrganizationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationOrganizationCreate", DisplayName = "Create organization - location relations" };
        public static ClaimDataContract LocationOrganizationDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationOrganizationDelete", DisplayName = "Delete organization - location relations" };
        public static ClaimDataContract LocationOrganizationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationOrganizationRead", DisplayName = "Read organization - location relations" };
        public static ClaimDataContract LocationOrganizationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationOrganizationUpdate", DisplayName = "Update organization - location relations" };
        public static ClaimDataContract LocationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationRead", DisplayName = "Read locations" };
        public static ClaimDataContract LocationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "LocationUpdate", DisplayName = "Update locations" };
        /// <summary>
        /// Another whole-service claim without a verb suffix; its DisplayName ends in "Service" to
        /// match.
        /// </summary>
        public static ClaimDataContract Logging = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "Logging", DisplayName = "Logging Service" };
        public static ClaimDataContract MessagingGroupCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "MessagingGroupCreate", DisplayName = "Create messaging groups" };
        public static ClaimDataContract MessagingGroupDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "MessagingGroupDelete", DisplayName = "Delete messaging groups" };
        public static ClaimDataContract MessagingGroupRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "MessagingGroupRead", DisplayName = "Read messaging groups" };
        public static ClaimDataContract MessagingGroupUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "MessagingGroupUpdate", DisplayName = "Update messaging group" };
        public static ClaimDataContract Metadata = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "Metadata", DisplayName = "Metadata Service" };
        public static ClaimDataContract ModuleCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ModuleCreate", DisplayName = "Create modules" };
        public static ClaimDataContract ModuleDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ModuleDelete", DisplayName = "Delete modules" };
        public static ClaimDataContract ModuleRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ModuleRead", DisplayName = "Read modules" };
        public static ClaimDataContract ModuleSyncRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ModuleSyncRead", DisplayName = "Read module synchronization information" };
        public static ClaimDataContract ModuleUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ModuleUpdate", DisplayName = "Update modules" };
        public static ClaimDataContract NumberDeviceTypeCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "NumberDeviceTypeCreate", DisplayName = "Create device address - device type relations" };
        public static ClaimDataContract NumberDeviceTypeRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "NumberDeviceTypeRead", DisplayName = "Read device address - device type relations" };
        public static ClaimDataContract NumberDeviceTypeRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "NumberDeviceTypeRemove", DisplayName = "Remove device address - device type relations" };
        public static ClaimDataContract NumberDeviceTypeUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "NumberDeviceTypeUpdate", DisplayName = "Update device address - device type relations" };
        public static ClaimDataContract OrganizationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "OrganizationCreate", DisplayName = "Create organizations" };
        public static ClaimDataContract OrganizationDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "OrganizationDelete", DisplayName = "Delete organizations" };
        public static ClaimDataContract OrganizationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "OrganizationRead", DisplayName = "Read organizations" };
        public static ClaimDataContract OrganizationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "OrganizationUpdate", DisplayName = "Update organizations" };
        public static ClaimDataContract PatientDemographicsRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "PatientDemographicsRead", DisplayName = "Read patient demographics from cache" };
        public static ClaimDataContract PatientInformationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "PatientInformationRead", DisplayName = "Read patient information from cache" };
        public static ClaimDataContract PatientInformationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "PatientInformationUpdate", DisplayName = "Update or create patient information in the cache" };
        public static ClaimDataContract RelationalMappingRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "RelationalMappingRead", DisplayName = "Read relational mapping" };
        public static ClaimDataContract RelationalMappingWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "RelationalMappingWrite", DisplayName = "Write relational mapping" };
        /// <summary>
        /// Search claims end in Execute rather than Read. A search check must ask for this Value,
        /// and holding MessagingGroupRead does not produce it.
        /// </summary>
        public static ClaimDataContract SearchMessagingGroupExecute = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SearchMessagingGroupExecute", DisplayName = "Search messaging groups" };
        public static ClaimDataContract SearchUserExecute = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SearchUserExecute", DisplayName = "Search users" };
        public static ClaimDataContract ServerCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ServerCreate", DisplayName = "Create servers" };
        public static ClaimDataContract ServerDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ServerDelete", DisplayName = "Delete servers" };
        public static ClaimDataContract ServerRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ServerRead", DisplayName = "Read servers" };
        public static ClaimDataContract ServerUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ServerUpdate", DisplayName = "Update servers" };
        public static ClaimDataContract SharedAssignmentRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SharedAssignmentRead", DisplayName = "Read shared assignments" };
        /// <summary>
        /// Despite the Write suffix, its DisplayName covers reading, creating, updating and
        /// deleting shared assignments in one claim. A separate SharedAssignmentRead claim exists
        /// on the line above for read-only access.
        /// </summary>
        public static ClaimDataContract SharedAssignmentWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SharedAssignmentWrite", DisplayName = "Read, create, update and delete shared assignments" };
        public static ClaimDataContract SiteCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SiteCreate", DisplayName = "Create sites" };
        public static ClaimDataContract SiteDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SiteDelete", DisplayName = "Delete sites" };
        public static ClaimDataContract SiteRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SiteRead", DisplayName = "Read sites" };
        public static ClaimDataContract SiteUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SiteUpdate", DisplayName = "Update sites" };
        public static ClaimDataContract SourceTopologyCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SourceTopologyCreate", DisplayName = "Create source topology data" };
        public static ClaimDataContract SourceTopologyRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SourceTopologyRead", DisplayName = "Read source topology" };
        public static ClaimDataContract SourceTopologyUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SourceTopologyUpdate", DisplayName = "Update source topology data" };
        public static ClaimDataContract SourceTopologyDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SourceTopologyDelete", DisplayName = "Delete source topology data" };
        /// <summary>
        /// Static assignments use only a Read and Write pair, like shared assignments above.
        /// </summary>
        public static ClaimDataContract StaticAssignmentRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "StaticAssignmentRead", DisplayName = "Read Static Assignments" };
        public static ClaimDataContract StaticAssignmentWrite = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "StaticAssignmentWrite", DisplayName = "Write Static Assignments" };
        public static ClaimDataContract SystemSetupAggregation = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "SystemSetupAggregation", DisplayName = "System setup aggregarion service" };
        public static ClaimDataContract TeamCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "TeamCreate", DisplayName = "Create teams" };
        public static ClaimDataContract TeamDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "TeamDelete", DisplayName = "Delete teams" };
        public static ClaimDataContract TeamRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "TeamRead", DisplayName = "Read teams" };
        public static ClaimDataContract TeamUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "TeamUpdate", DisplayName = "Update teams" };
        /// <summary>
        /// This field's Value is "UniteAnalyzeRead", not the field name. It is the one service
        /// entry where the two differ. Code that compares claims by Value must look for that
        /// string; searching for the field name as text will not match it.
        /// </summary>
        public static ClaimDataContract UniteAnalyzeViewReports = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UniteAnalyzeRead", DisplayName = "Read analyze reports" };
        /// <summary>
        /// Unlike the entry above, this Value matches its field name exactly.
        /// </summary>
        public static ClaimDataContract UniteAnalyzeAdmin = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UniteAnalyzeAdmin", DisplayName = "Administrate analyze reports." };
        public static ClaimDataContract UserAccessRoleCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAccessRoleCreate", DisplayName = "Create user access rights" };
        public static ClaimDataContract UserAccessRoleRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAccessRoleRead", DisplayName = "Read user access rights" };
        public static ClaimDataContract UserAccessRoleRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAccessRoleRemove", DisplayName = "Remove user access rights" };
        public static ClaimDataContract UserAccessRoleUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAccessRoleUpdate", DisplayName = "Update user access rights" };
        public static ClaimDataContract UserAggregation = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAggregation", DisplayName = "User aggregation service" };
        public static ClaimDataContract UserAssignment = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAssignment", DisplayName = "User assignment service" };
        public static ClaimDataContract UserAssignmentCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAssignmentCreate", DisplayName = "Create user assignments" };
        public static ClaimDataContract UserAssignmentDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAssignmentDelete", DisplayName = "Delete user assignments" };
        public static ClaimDataContract UserAssignmentRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAssignmentRead", DisplayName = "Read user assignments" };
        public static ClaimDataContract UserAssignmentUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserAssignmentUpdate", DisplayName = "Update user assignments" };
        public static ClaimDataContract UserCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserCreate", DisplayName = "Create users" };
        public static ClaimDataContract UserDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserDelete", DisplayName = "Delete users" };
        public static ClaimDataContract UserFileImport = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserFileImport", DisplayName = "Import files with users" };
        public static ClaimDataContract UserModuleAuthorizationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserModuleAuthorizationCreate", DisplayName = "Create UserModuleAuthorization" };
        public static ClaimDataContract UserModuleAuthorizationDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserModuleAuthorizationDelete", DisplayName = "Delete UserModuleAuthorization" };
        public static ClaimDataContract UserModuleAuthorizationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserModuleAuthorizationRead", DisplayName = "Read UserModuleAuthorization" };
        public static ClaimDataContract UserNumberCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserNumberCreate", DisplayName = "Create user - device relations" };
        public static ClaimDataContract UserNumberRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserNumberRead", DisplayName = "Read user - device relations" };
        public static ClaimDataContract UserNumberRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserNumberRemove", DisplayName = "Remove user - device relations" };
        public static ClaimDataContract UserNumberUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserNumberUpdate", DisplayName = "Update user - device relations" };
        public static ClaimDataContract UserOrganizationCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserOrganizationCreate", DisplayName = "Create user - organization relations" };
        public static ClaimDataContract UserOrganizationRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserOrganizationRead", DisplayName = "Read user - organization relations" };
        public static ClaimDataContract UserOrganizationRemove = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserOrganizationRemove", DisplayName = "Remove user - organization relations" };
        public static ClaimDataContract UserOrganizationUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserOrganizationUpdate", DisplayName = "Update user - organization relations" };
        public static ClaimDataContract UserRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserRead", DisplayName = "Read users" };
        public static ClaimDataContract UserUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "UserUpdate", DisplayName = "Update users" };
        public static ClaimDataContract WorkShift = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShift", DisplayName = "Work shift service" };
        public static ClaimDataContract WorkShiftAssignmentCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftAssignmentCreate", DisplayName = "Create work shift assignments" };
        public static ClaimDataContract WorkShiftAssignmentDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftAssignmentDelete", DisplayName = "Delete work shift assignments" };
        public static ClaimDataContract WorkShiftAssignmentRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftAssignmentRead", DisplayName = "Read work shift assignments" };
        public static ClaimDataContract WorkShiftAssignmentUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftAssignmentUpdate", DisplayName = "Update work shift assignments" };
        public static ClaimDataContract WorkShiftRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftRead", DisplayName = "Read work shift" };
        public static ClaimDataContract WorkShiftTemplateCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftTemplateCreate", DisplayName = "Create work shift template" };
        public static ClaimDataContract WorkShiftTemplateDelete = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftTemplateDelete", DisplayName = "Delete work shift template" };
        public static ClaimDataContract WorkShiftTemplateRead = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftTemplateRead", DisplayName = "Read work shift template" };
        public static ClaimDataContract WorkShiftTemplateUpdate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "WorkShiftTemplateUpdate", DisplayName = "Update work shift template" };
        /// <summary>
        /// This is the last service entry and sits after the alphabetical run. It defines only a
        /// Create verb for configuration audit entries.
        /// </summary>
        public static ClaimDataContract ConfigAuditCreate = new ClaimDataContract { ClaimType = AscomClaimTypes.Service, Value = "ConfigAuditCreate", DisplayName = "Create Config Audit" };

        /// <summary>
        /// This is the only claim of the Site claim type. Its Value comes from a constant on the
        /// claim-type class rather than a literal string, so the text it matches is set there.
        /// Changing that constant changes this claim's Value for every reader of this field.
        /// </summary>
        public static ClaimDataContract UserSite = new ClaimDataContract { ClaimType = AscomClaimTypes.Site, Value = AscomClaimTypes.NullSite, DisplayName = "User Site" };
    }

}
