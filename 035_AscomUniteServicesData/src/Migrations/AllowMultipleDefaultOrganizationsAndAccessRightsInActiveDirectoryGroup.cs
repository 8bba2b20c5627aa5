/*
 * Turns the single default organization and single default access right group on each Active
 * Directory group into many-to-many links. Up drops the old foreign keys and indexes, creates two
 * join tables keyed on the group id and the target id, then drops the old columns. Down reverses
 * every step in mirror order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AllowMultipleDefaultOrganizationsAndAccessRightsInActiveDirectoryGroup : DbMigration
    {
        public override void Up()
        {
            // Keys and indexes go before their columns, because the database would otherwise
            // refuse to drop those columns.
            DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id", "Platform.AccessRightGroups");
            DropForeignKey("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id", "Platform.Organizations");
            DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultAcessRightGroup_Id" });
            DropIndex("Platform.ActiveDirectoryGroups", new[] { "DefaultOrganization_Id" });
            // The composite primary key allows each group and access right group pair only once,
            // and cascade delete removes the link row when either side is deleted.
            // AccessRightGroup_Id is a Guid, matching the old column's type.
            CreateTable(
                "Platform.ActiveDirectoryGroupAccessRightGroups",
                c => new
                    {
                        ActiveDirectoryGroup_Id = c.Int(nullable: false),
                        AccessRightGroup_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ActiveDirectoryGroup_Id, t.AccessRightGroup_Id })
                .ForeignKey("Platform.ActiveDirectoryGroups", t => t.ActiveDirectoryGroup_Id, cascadeDelete: true)
                .ForeignKey("Platform.AccessRightGroups", t => t.AccessRightGroup_Id, cascadeDelete: true)
                .Index(t => t.ActiveDirectoryGroup_Id)
                .Index(t => t.AccessRightGroup_Id);
            
            // This table has the same shape but an integer Organization_Id; for example, group 5
            // linked to organizations 2 and 7 is stored as the two rows (5,2) and (5,7).
            CreateTable(
                "Platform.ActiveDirectoryGroupOrganizations",
                c => new
                    {
                        ActiveDirectoryGroup_Id = c.Int(nullable: false),
                        Organization_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ActiveDirectoryGroup_Id, t.Organization_Id })
                .ForeignKey("Platform.ActiveDirectoryGroups", t => t.ActiveDirectoryGroup_Id, cascadeDelete: true)
                .ForeignKey("Platform.Organizations", t => t.Organization_Id, cascadeDelete: true)
                .Index(t => t.ActiveDirectoryGroup_Id)
                .Index(t => t.Organization_Id);
            
            // The join tables start empty, so whatever these columns held is discarded with them.
            DropColumn("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id");
            DropColumn("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id");
        }
        
        public override void Down()
        {
            // The old columns come back nullable, so every group starts with no default
            // organization or access right group.
            AddColumn("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id", c => c.Int());
            AddColumn("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id", c => c.Guid());
            // Join-table keys and indexes are dropped before the tables themselves, and all link
            // rows are lost.
            DropForeignKey("Platform.ActiveDirectoryGroupOrganizations", "Organization_Id", "Platform.Organizations");
            DropForeignKey("Platform.ActiveDirectoryGroupOrganizations", "ActiveDirectoryGroup_Id", "Platform.ActiveDirectoryGroups");
            DropForeignKey("Platform.ActiveDirectoryGroupAccessRightGroups", "AccessRightGroup_Id", "Platform.AccessRightGroups");
            DropForeignKey("Platform.ActiveDirectoryGroupAccessRightGroups", "ActiveDirectoryGroup_Id", "Platform.ActiveDirectoryGroups");
            DropIndex("Platform.ActiveDirectoryGroupOrganizations", new[] { "Organization_Id" });
            DropIndex("Platform.ActiveDirectoryGroupOrganizations", new[] { "ActiveDirectoryGroup_Id" });
            DropIndex("Platform.ActiveDirectoryGroupAccessRightGroups", new[] { "AccessRightGroup_Id" });
            DropIndex("Platform.ActiveDirectoryGroupAccessRightGroups", new[] { "ActiveDirectoryGroup_Id" });
            DropTable("Platform.ActiveDirectoryGroupOrganizations");
            DropTable("Platform.ActiveDirectoryGroupAccessRightGroups");
            // The index and foreign key are rebuilt only after the columns exist again, restoring
            // the single-valued references.
            CreateIndex("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id");
            CreateIndex("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id");
            AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultOrganization_Id", "Platform.Organizations", "Id");
            AddForeignKey("Platform.ActiveDirectoryGroups", "DefaultAcessRightGroup_Id", "Platform.AccessRightGroups", "Id");
        }
    }
}
