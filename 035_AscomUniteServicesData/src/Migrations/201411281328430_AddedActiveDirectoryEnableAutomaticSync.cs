/*
 * Adds a required automatic-sync flag to active directory entries, and drops it again on rollback.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedActiveDirectoryEnableAutomaticSync : DbMigration
    {
        public override void Up()
        {
            // No default is given, so existing rows take the value the provider fills in for a
            // non-nullable column.
            AddColumn("Platform.ActiveDirectories", "EnableAutomaticSync", c => c.Boolean(nullable: false));
            
        }
        
        public override void Down()
        {
            DropColumn("Platform.ActiveDirectories", "EnableAutomaticSync");
        }
    }
}
