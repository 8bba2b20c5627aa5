/*
 * Adds PasswordHash and PasswordSalt string columns to SyncActiveDirectoryUsers, and Down drops
 * them in reverse order, discarding any stored values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSyncUserPassword : DbMigration
    {
        public override void Up()
        {
            // Both columns are nullable, so existing rows simply get null.
            AddColumn("Platform.SyncActiveDirectoryUsers", "PasswordHash", c => c.String());
            AddColumn("Platform.SyncActiveDirectoryUsers", "PasswordSalt", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncActiveDirectoryUsers", "PasswordSalt");
            DropColumn("Platform.SyncActiveDirectoryUsers", "PasswordHash");
        }
    }
}
