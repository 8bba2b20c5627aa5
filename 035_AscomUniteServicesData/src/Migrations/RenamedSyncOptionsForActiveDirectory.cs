/*
 * Adds four required boolean setting flags to Platform.ActiveDirectories, and Down drops them
 * again. No existing column is renamed or removed.
 */
using System;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class RenamedSyncOptionsForActiveDirectory : DbMigration
    {
        public override void Up()
        {
            // A default of false turns every setting off for existing rows. It also lets the
            // non-nullable columns be added to a table that holds data.
            AddColumn("Platform.ActiveDirectories", "EnableOrganizationSetting", c => c.Boolean(nullable: false,defaultValue:false));
            AddColumn("Platform.ActiveDirectories", "EnableAccessRightsSetting", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("Platform.ActiveDirectories", "EnableDeviceTypeSetting", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("Platform.ActiveDirectories", "EnableTitleSetting", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            // Drops the columns in the reverse of the order Up added them. None of them has an
            // index or key.
            DropColumn("Platform.ActiveDirectories", "EnableTitleSetting");
            DropColumn("Platform.ActiveDirectories", "EnableDeviceTypeSetting");
            DropColumn("Platform.ActiveDirectories", "EnableAccessRightsSetting");
            DropColumn("Platform.ActiveDirectories", "EnableOrganizationSetting");
        }
    }
}
