/*
 * Adds GroupHeader, a string column, to application settings, so existing rows hold null there;
 * Down drops the column and any values in it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddGroupHeaderToApplicationSetting : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.ApplicationSettings", "GroupHeader", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.ApplicationSettings", "GroupHeader");
        }
    }
}
