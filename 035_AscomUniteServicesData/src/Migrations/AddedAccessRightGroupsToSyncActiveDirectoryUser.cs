/*
 * Creates a join table that links SyncActiveDirectoryUsers to AccessRightGroups many-to-many,
 * keyed on both ids, and removes it on downgrade. Down takes apart the foreign keys and indexes
 * before the table, reversing the order in which Up built them.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedAccessRightGroupsToSyncActiveDirectoryUser : DbMigration
    {
        public override void Up()
        {
            // The composite primary key lets each user and group pair appear at most once.
            // cascadeDelete removes the join rows when either the user or the group is deleted, so
            // links never block those deletes.
            CreateTable(
                "Platform.SyncActiveDirectoryUserAccessRightGroups",
                c => new
                    {
                        SyncActiveDirectoryUser_Id = c.Int(nullable: false),
                        AccessRightGroup_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.SyncActiveDirectoryUser_Id, t.AccessRightGroup_Id })
                .ForeignKey("Platform.SyncActiveDirectoryUsers", t => t.SyncActiveDirectoryUser_Id, cascadeDelete: true)
                .ForeignKey("Platform.AccessRightGroups", t => t.AccessRightGroup_Id, cascadeDelete: true)
                .Index(t => t.SyncActiveDirectoryUser_Id)
                .Index(t => t.AccessRightGroup_Id);
            
        }
        
        public override void Down()
        {
            // Dropping the table discards every stored user and group link, and rolling forward
            // again starts with an empty table.
            DropForeignKey("Platform.SyncActiveDirectoryUserAccessRightGroups", "AccessRightGroup_Id", "Platform.AccessRightGroups");
            DropForeignKey("Platform.SyncActiveDirectoryUserAccessRightGroups", "SyncActiveDirectoryUser_Id", "Platform.SyncActiveDirectoryUsers");
            DropIndex("Platform.SyncActiveDirectoryUserAccessRightGroups", new[] { "AccessRightGroup_Id" });
            DropIndex("Platform.SyncActiveDirectoryUserAccessRightGroups", new[] { "SyncActiveDirectoryUser_Id" });
            DropTable("Platform.SyncActiveDirectoryUserAccessRightGroups");
        }
    }
}
