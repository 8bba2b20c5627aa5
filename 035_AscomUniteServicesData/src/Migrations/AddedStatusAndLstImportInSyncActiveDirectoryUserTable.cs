/*
 * Adds a required integer Status and a nullable LastImport timestamp to SyncActiveDirectoryUsers,
 * and Down removes both in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedStatusAndLstImportInSyncActiveDirectoryUserTable : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.SyncActiveDirectoryUsers", "Status", c => c.Int(nullable: false));
            AddColumn("Platform.SyncActiveDirectoryUsers", "LastImport", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Dropping these columns loses every recorded status and import time.
            DropColumn("Platform.SyncActiveDirectoryUsers", "LastImport");
            DropColumn("Platform.SyncActiveDirectoryUsers", "Status");
        }
    }
}
