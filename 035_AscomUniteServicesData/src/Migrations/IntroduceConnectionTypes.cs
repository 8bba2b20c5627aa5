/*
 * Adds a ConnectionType string column with default "Automatic" to dbo.DefaultSetting in Up, and
 * Down drops that column to reverse the change.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class IntroduceConnectionTypes : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.DefaultSetting", "ConnectionType", c => c.String(defaultValue: "Automatic"));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DefaultSetting", "ConnectionType");
        }
    }
}
