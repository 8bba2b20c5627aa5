/*
 * Entity Framework migration that replaces dbo.ApplicationSettings with
 * Platform.ApplicationSettings. Up drops the old table without copying its rows, and Down is
 * empty, so rolling back keeps the new table and does not restore the old one.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeSchemaForApplicationSettings : DbMigration
    {
        public override void Up()
        {
            DropTable("dbo.ApplicationSettings");
            // The composite key allows one row per setting key for each application, and cascade
            // delete removes an application's settings along with the application.
            CreateTable(
                "Platform.ApplicationSettings",
                c => new
                    {
                        ApplicationIdentifier = c.Guid(nullable: false),
                        SettingKey = c.String(nullable: false, maxLength: 255),
                        IsCustomized = c.Boolean(defaultValue: false),
                        IsCustomizedAfterLastUpgrade = c.Int(),
                        CustomizedDataUpdatedUtc = c.DateTime(),
                        CustomizedDataTimeSinceLastUpgrade = c.Time(precision: 7),
                        SharedValue = c.String(),
                        CustomizedValue = c.String(),
                    })
                .PrimaryKey(t => new { t.ApplicationIdentifier, t.SettingKey })
                .ForeignKey("Platform.Applications", t => t.ApplicationIdentifier, cascadeDelete: true)
                .Index(t => t.ApplicationIdentifier);
        }
        
        public override void Down()
        {
        }
    }
}
