/*
 * Creates a many-to-many link table between synced directory users and directory groups, keyed by
 * both ids. Down takes it apart in the reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddADMemberOfGroupsToADSyncUser : DbMigration
    {
        public override void Up()
        {
            // The composite key stops the same user-group pair from being stored twice. The
            // cascading keys on both sides remove link rows when either the user or the group is
            // deleted.
            CreateTable(
                "Platform.SyncActiveDirectoryUserActiveDirectoryGroups",
                c => new
                    {
                        SyncActiveDirectoryUser_Id = c.Int(nullable: false),
                        ActiveDirectoryGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SyncActiveDirectoryUser_Id, t.ActiveDirectoryGroup_Id })
                .ForeignKey("Platform.SyncActiveDirectoryUsers", t => t.SyncActiveDirectoryUser_Id, cascadeDelete: true)
                .ForeignKey("Platform.ActiveDirectoryGroups", t => t.ActiveDirectoryGroup_Id, cascadeDelete: true)
                .Index(t => t.SyncActiveDirectoryUser_Id)
                .Index(t => t.ActiveDirectoryGroup_Id);
            
        }
        
        public override void Down()
        {
            // Both foreign keys are dropped first, because each depends on an index and on the
            // table that are removed after it.
            DropForeignKey("Platform.SyncActiveDirectoryUserActiveDirectoryGroups", "ActiveDirectoryGroup_Id", "Platform.ActiveDirectoryGroups");
            DropForeignKey("Platform.SyncActiveDirectoryUserActiveDirectoryGroups", "SyncActiveDirectoryUser_Id", "Platform.SyncActiveDirectoryUsers");
            // Each column's index is dropped separately, matching the two separate Index calls in
            // Up.
            DropIndex("Platform.SyncActiveDirectoryUserActiveDirectoryGroups", new[] { "ActiveDirectoryGroup_Id" });
            DropIndex("Platform.SyncActiveDirectoryUserActiveDirectoryGroups", new[] { "SyncActiveDirectoryUser_Id" });
            DropTable("Platform.SyncActiveDirectoryUserActiveDirectoryGroups");
        }
    }
}
