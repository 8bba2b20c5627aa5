using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class Initial : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {

        /// <summary>
        /// Reverts the whole initial schema in three passes: indexes, then foreign keys, then
        /// tables. A table cannot be dropped while another table's foreign key still points at it,
        /// so every constraint is removed before any DropTable runs. If a constraint is added to
        /// Up, its DropForeignKey must go in the middle pass, ahead of the table drops.
        /// </summary>
        public override void Down()
        {
            // Indexes on the link tables of many-to-many pairs come first, each pair listed in
            // reverse order of its key columns. Every index here sits on a foreign key column, so
            // these calls must name the same table and columns as the CreateIndex calls in Up or
            // they fail.
            DropIndex("LocationConditionEventKinds", new[] { "EventKind_Id" });
            DropIndex("LocationConditionEventKinds", new[] { "LocationCondition_Id" });
            DropIndex("EventLocations", new[] { "Location_Id" });
            DropIndex("EventLocations", new[] { "Event_Id" });
            DropIndex("IntegrationOrganizations", new[] { "Organization_Id" });
            DropIndex("IntegrationOrganizations", new[] { "Integration_Id" });
            DropIndex("GroupUsers", new[] { "User_Id" });
            DropIndex("GroupUsers", new[] { "Group_Id" });
            DropIndex("OrganizationScopeOrganizations", new[] { "Organization_Id" });
            DropIndex("OrganizationScopeOrganizations", new[] { "OrganizationScope_Id" });
            DropIndex("NumberPlanSites", new[] { "Site_Id" });
            DropIndex("NumberPlanSites", new[] { "NumberPlan_Id" });
            DropIndex("OrganizationUsers", new[] { "User_Id" });
            DropIndex("OrganizationUsers", new[] { "Organization_Id" });
            DropIndex("LocationOrganizations", new[] { "Organization_Id" });
            DropIndex("LocationOrganizations", new[] { "Location_Id" });
            DropIndex("OrganizationScopeRoleAssociations", new[] { "RoleAssociation_Id" });
            DropIndex("OrganizationScopeRoleAssociations", new[] { "OrganizationScope_Id" });
            DropIndex("RoleAssociationGroups", new[] { "Group_Id" });
            DropIndex("RoleAssociationGroups", new[] { "RoleAssociation_Id" });
            DropIndex("RoleRoleAssociations", new[] { "RoleAssociation_Id" });
            DropIndex("RoleRoleAssociations", new[] { "Role_Id" });
            DropIndex("ClaimRoles", new[] { "Role_Id" });
            DropIndex("ClaimRoles", new[] { "Claim_Id" });
            DropIndex("WorkShiftTemplateItems", new[] { "AssignmentArea_Id" });
            DropIndex("WorkShiftAssignments", new[] { "DeviceAddress_Id" });
            DropIndex("WorkShiftAssignments", new[] { "Team_Id" });
            DropIndex("WorkShiftAssignments", new[] { "User_Id" });
            DropIndex("WorkShiftAssignments", new[] { "WorkShift_Id" });
            DropIndex("AssignmentAreaOrganizations", new[] { "Organization_Id" });
            DropIndex("AssignmentAreaOrganizations", new[] { "AssignmentArea_Id" });
            DropIndex("SubscribeNotifications", new[] { "SubscribeTopic_Id" });
            DropIndex("WorkShifts", new[] { "AssignmentArea_Id" });
            DropIndex("Teams", new[] { "AssignmentArea_Id" });
            DropIndex("UserAssignments", new[] { "Event_Id" });
            DropIndex("UserAssignments", new[] { "WorkShift_Id" });
            DropIndex("UserAssignments", new[] { "Team_Id" });
            DropIndex("UserAssignments", new[] { "DeviceAddress_Id" });
            DropIndex("UserAssignments", new[] { "User_Id" });
            DropIndex("UserAssignments", new[] { "Location_Id" });
            DropIndex("Events", new[] { "Integration_Id" });
            DropIndex("Events", new[] { "Kind_Id" });
            DropIndex("EventElements", new[] { "Integration_Id" });
            DropIndex("EventTemplates", new[] { "IntegrationTemplate_Id" });
            DropIndex("EventTemplates", new[] { "Kind_Id" });
            DropIndex("EventElementTemplates", new[] { "IntegrationTemplate_Id" });
            DropIndex("TemplateLocationKinds", new[] { "IntegrationTemplate_Id" });
            DropIndex("Integrations", new[] { "Site_Id" });
            DropIndex("Integrations", new[] { "Module_Id" });
            DropIndex("Integrations", new[] { "Template_Id" });
            DropIndex("LocationConditions", new[] { "Integration_Id" });
            DropIndex("LocationConditions", new[] { "Location_Id" });
            DropIndex("DeviceAddresses", new[] { "User_Id" });
            DropIndex("DeviceAddresses", new[] { "NumberPlan_Id" });
            DropIndex("DeviceAddresses", new[] { "Organization_Id" });
            DropIndex("DeviceAddresses", new[] { "DeviceTypeWithCategory_Id" });
            DropIndex("DeviceAddresses", new[] { "Site_Id" });
            DropIndex("Locations", new[] { "Site_Id" });
            // ParentId is the self reference that builds the location tree. It is named without
            // the underscore used by the other keys, so this call has to keep that exact column
            // name.
            DropIndex("Locations", new[] { "ParentId" });
            DropIndex("Organizations", new[] { "Site_Id" });
            DropIndex("Organizations", new[] { "ParentId" });
            DropIndex("UserKeyValueDatas", new[] { "UserId" });
            DropIndex("Users", new[] { "Site_Id" });
            DropIndex("Modules", new[] { "Site_Id" });
            DropIndex("ModuleCapabilities", new[] { "Module_Id" });
            DropIndex("DeviceTypeWithCategories", new[] { "Category_Id" });
            DropIndex("DeviceTypeWithCategories", new[] { "DeviceType_Id" });
            DropIndex("Categories", new[] { "Site_Id" });
            // With the indexes gone, the constraints are dropped in the same table order. Each
            // call names the dependent table, its column and the principal table, matching how the
            // key was declared.
            DropForeignKey("LocationConditionEventKinds", "EventKind_Id", "EventKinds");
            DropForeignKey("LocationConditionEventKinds", "LocationCondition_Id", "LocationConditions");
            DropForeignKey("EventLocations", "Location_Id", "Locations");
            DropForeignKey("EventLocations", "Event_Id", "Events");
            DropForeignKey("IntegrationOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("IntegrationOrganizations", "Integration_Id", "Integrations");
            DropForeignKey("GroupUsers", "User_Id", "Users");
            DropForeignKey("GroupUsers", "Group_Id", "Groups");
            DropForeignKey("OrganizationScopeOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("OrganizationScopeOrganizations", "OrganizationScope_Id", "OrganizationScopes");
            DropForeignKey("NumberPlanSites", "Site_Id", "Sites");
            DropForeignKey("NumberPlanSites", "NumberPlan_Id", "NumberPlans");
            DropForeignKey("OrganizationUsers", "User_Id", "Users");
            DropForeignKey("OrganizationUsers", "Organization_Id", "Organizations");
            DropForeignKey("LocationOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("LocationOrganizations", "Location_Id", "Locations");
            DropForeignKey("OrganizationScopeRoleAssociations", "RoleAssociation_Id", "RoleAssociations");
            DropForeignKey("OrganizationScopeRoleAssociations", "OrganizationScope_Id", "OrganizationScopes");
            DropForeignKey("RoleAssociationGroups", "Group_Id", "Groups");
            DropForeignKey("RoleAssociationGroups", "RoleAssociation_Id", "RoleAssociations");
            DropForeignKey("RoleRoleAssociations", "RoleAssociation_Id", "RoleAssociations");
            DropForeignKey("RoleRoleAssociations", "Role_Id", "Roles");
            DropForeignKey("ClaimRoles", "Role_Id", "Roles");
            DropForeignKey("ClaimRoles", "Claim_Id", "Claims");
            DropForeignKey("WorkShiftTemplateItems", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("WorkShiftAssignments", "DeviceAddress_Id", "DeviceAddresses");
            DropForeignKey("WorkShiftAssignments", "Team_Id", "Teams");
            DropForeignKey("WorkShiftAssignments", "User_Id", "Users");
            DropForeignKey("WorkShiftAssignments", "WorkShift_Id", "WorkShifts");
            DropForeignKey("AssignmentAreaOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("AssignmentAreaOrganizations", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("SubscribeNotifications", "SubscribeTopic_Id", "SubscribeTopics");
            DropForeignKey("WorkShifts", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("Teams", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("UserAssignments", "Event_Id", "Events");
            DropForeignKey("UserAssignments", "WorkShift_Id", "WorkShifts");
            DropForeignKey("UserAssignments", "Team_Id", "Teams");
            DropForeignKey("UserAssignments", "DeviceAddress_Id", "DeviceAddresses");
            DropForeignKey("UserAssignments", "User_Id", "Users");
            DropForeignKey("UserAssignments", "Location_Id", "Locations");
            DropForeignKey("Events", "Integration_Id", "Integrations");
            DropForeignKey("Events", "Kind_Id", "EventKinds");
            DropForeignKey("EventElements", "Integration_Id", "Integrations");
            DropForeignKey("EventTemplates", "IntegrationTemplate_Id", "IntegrationTemplates");
            DropForeignKey("EventTemplates", "Kind_Id", "EventKinds");
            DropForeignKey("EventElementTemplates", "IntegrationTemplate_Id", "IntegrationTemplates");
            DropForeignKey("TemplateLocationKinds", "IntegrationTemplate_Id", "IntegrationTemplates");
            DropForeignKey("Integrations", "Site_Id", "Sites");
            DropForeignKey("Integrations", "Module_Id", "Modules");
            DropForeignKey("Integrations", "Template_Id", "IntegrationTemplates");
            DropForeignKey("LocationConditions", "Integration_Id", "Integrations");
            DropForeignKey("LocationConditions", "Location_Id", "Locations");
            DropForeignKey("DeviceAddresses", "User_Id", "Users");
            DropForeignKey("DeviceAddresses", "NumberPlan_Id", "NumberPlans");
            DropForeignKey("DeviceAddresses", "Organization_Id", "Organizations");
            DropForeignKey("DeviceAddresses", "DeviceTypeWithCategory_Id", "DeviceTypeWithCategories");
            DropForeignKey("DeviceAddresses", "Site_Id", "Sites");
            DropForeignKey("Locations", "Site_Id", "Sites");
            // This constraint points from Locations back to Locations. It must be dropped before
            // Locations itself, or the table would still hold a key that refers to it.
            DropForeignKey("Locations", "ParentId", "Locations");
            DropForeignKey("Organizations", "Site_Id", "Sites");
            // This is the same self reference for the organization hierarchy.
            DropForeignKey("Organizations", "ParentId", "Organizations");
            DropForeignKey("UserKeyValueDatas", "UserId", "Users");
            DropForeignKey("Users", "Site_Id", "Sites");
            DropForeignKey("Modules", "Site_Id", "Sites");
            DropForeignKey("ModuleCapabilities", "Module_Id", "Modules");
            DropForeignKey("DeviceTypeWithCategories", "Category_Id", "Categories");
            DropForeignKey("DeviceTypeWithCategories", "DeviceType_Id", "DeviceTypes");
            // After this line no foreign keys remain between the tables below, so the order of the
            // drops that follow is no longer held by constraints. The link tables still go first
            // and Sites near the end, which mirrors how the tables depend on each other.
            DropForeignKey("Categories", "Site_Id", "Sites");
            // The link tables for the many-to-many pairs are dropped first. They only hold pairs
            // of keys that point into the tables dropped later.
            DropTable("LocationConditionEventKinds");
            DropTable("EventLocations");
            DropTable("IntegrationOrganizations");
            DropTable("GroupUsers");
            DropTable("OrganizationScopeOrganizations");
            DropTable("NumberPlanSites");
            DropTable("OrganizationUsers");
            DropTable("LocationOrganizations");
            DropTable("OrganizationScopeRoleAssociations");
            DropTable("RoleAssociationGroups");
            DropTable("RoleRoleAssociations");
            DropTable("ClaimRoles");
            // Installations, Licenses, IntegrationModuleMappings, ModuleSyncRuns and SchemaVersion
            // have no foreign keys dropped above. They can be removed at any point in this pass.
            DropTable("Installations");
            DropTable("Licenses");
            DropTable("IntegrationModuleMappings");
            DropTable("ModuleSyncRuns");
            DropTable("SchemaVersion");
            DropTable("WorkShiftTemplateItems");
            DropTable("WorkShiftAssignments");
            DropTable("AssignmentAreaOrganizations");
            DropTable("ServerEndpoints");
            DropTable("SubscribeNotifications");
            DropTable("SubscribeTopics");
            DropTable("WorkShifts");
            DropTable("AssignmentAreas");
            DropTable("Teams");
            DropTable("UserAssignments");
            DropTable("Events");
            DropTable("EventElements");
            DropTable("EventKinds");
            DropTable("EventTemplates");
            DropTable("EventElementTemplates");
            DropTable("TemplateLocationKinds");
            DropTable("IntegrationTemplates");
            DropTable("Integrations");
            DropTable("LocationConditions");
            DropTable("NumberPlans");
            DropTable("DeviceAddresses");
            // Locations and Organizations go only after their self-referencing keys and every
            // inbound key have been dropped above.
            DropTable("Locations");
            DropTable("Organizations");
            DropTable("OrganizationScopes");
            DropTable("Claims");
            DropTable("Roles");
            DropTable("RoleAssociations");
            DropTable("Groups");
            DropTable("UserKeyValueDatas");
            DropTable("Users");
            DropTable("Modules");
            DropTable("ModuleCapabilities");
            DropTable("DeviceTypeWithCategories");
            DropTable("DeviceTypes");
            // Sites is the root that most tables refer to through Site_Id. Categories follows it
            // even though Categories referred to Sites. That order works only because the
            // Categories constraint was already dropped above.
            DropTable("Sites");
            DropTable("Categories");
        }

        /// <summary>
        /// This is the key Entity Framework writes to and looks up in its migration history table,
        /// and it also sets the order of this migration among the others. Changing it after the
        /// database has been migrated makes the recorded row no longer match, so the migration
        /// would be treated as not yet applied.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id => "201205150854521_Initial";

        /// <summary>
        /// There is no model snapshot from before this migration. The schema it reverts to is
        /// empty.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source => null;
    }

}
