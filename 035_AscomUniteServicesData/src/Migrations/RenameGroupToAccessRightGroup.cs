/*
 * Migration that renames the Platform Groups table to AccessRightGroups, and its join tables
 * GroupUsers and RoleAssociationGroups to AccessRightGroupUsers and
 * RoleAssociationAccessRightGroups. It also renames their Group_Id columns to AccessRightGroup_Id.
 * Up first removes every foreign key, index and primary key that refers to the old names, then
 * renames, then rebuilds the keys and indexes under the new names.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RenameGroupToAccessRightGroup : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameGroupToAccessRightGroup));

        string IMigrationMetadata.Id
        {
            get { return "201301071346016_RenameGroupToAccessRightGroup"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // The foreign keys are dropped by their explicit names, which contain the old table
            // names. They must go before the primary keys, because SQL Server refuses to drop a
            // primary key that a foreign key still references.
            DropForeignKey("Platform.RoleAssociationGroups", "FK_RoleAssociationGroups_Groups_Group_Id");
            DropForeignKey("Platform.RoleAssociationGroups", "FK_RoleAssociationGroups_RoleAssociations_RoleAssociation_Id");
            DropForeignKey("Platform.GroupUsers", "FK_GroupUsers_Groups_Group_Id");
            DropForeignKey("Platform.GroupUsers", "FK_GroupUsers_Users_User_Id");
            // The Group_Id indexes are dropped before the columns are renamed. This lets them be
            // recreated below on AccessRightGroup_Id with names that match the new column.
            DropIndex("Platform.RoleAssociationGroups", new[] { "Group_Id" });
            DropIndex("Platform.GroupUsers", new[] { "Group_Id" });
            // The primary keys are also dropped by their old explicit names, then added again
            // after the rename under names based on the new tables.
            DropPrimaryKey("Platform.RoleAssociationGroups", "PK_RoleAssociationGroups");
            DropPrimaryKey("Platform.GroupUsers", "PK_GroupUsers");
            DropPrimaryKey("Platform.Groups", "PK_Groups");
            // newName has no schema part, so the table stays in Platform. That is why later calls
            // address it as Platform.AccessRightGroups.
            RenameTable(name: "Platform.Groups", newName: "AccessRightGroups");
            RenameTable(name: "Platform.GroupUsers", newName: "AccessRightGroupUsers");
            RenameTable(name: "Platform.RoleAssociationGroups", newName: "RoleAssociationAccessRightGroups");
            // The columns are renamed after the tables, so these calls must use the new table
            // names.
            RenameColumn(table: "Platform.AccessRightGroupUsers", name: "Group_Id", newName: "AccessRightGroup_Id");
            RenameColumn(table: "Platform.RoleAssociationAccessRightGroups", name: "Group_Id", newName: "AccessRightGroup_Id");
            AddPrimaryKey("Platform.AccessRightGroups", "Id");
            // The composite keys keep one row per user and group pair, and one per role
            // association and group pair. Adding the same pair twice fails.
            AddPrimaryKey("Platform.AccessRightGroupUsers", new[] { "AccessRightGroup_Id", "User_Id" });
            AddPrimaryKey("Platform.RoleAssociationAccessRightGroups", new[] { "RoleAssociation_Id", "AccessRightGroup_Id" });
            CreateIndex("Platform.AccessRightGroupUsers", "AccessRightGroup_Id");
            CreateIndex("Platform.RoleAssociationAccessRightGroups", "AccessRightGroup_Id");
            // All four foreign keys are recreated with cascade delete. Deleting a user, an access
            // right group or a role association removes its rows from the join tables.
            AddForeignKey("Platform.AccessRightGroupUsers", "User_Id", "Platform.Users", "Id", cascadeDelete: true);
            AddForeignKey("Platform.AccessRightGroupUsers", "AccessRightGroup_Id", "Platform.AccessRightGroups", "Id", cascadeDelete: true);
            AddForeignKey("Platform.RoleAssociationAccessRightGroups", "RoleAssociation_Id", "Platform.RoleAssociations", "Id", cascadeDelete: true);
            AddForeignKey("Platform.RoleAssociationAccessRightGroups", "AccessRightGroup_Id", "Platform.AccessRightGroups", "Id", cascadeDelete: true);
        }
        
        public override void Down()
        {
        }
    }
}
