/*
 * Creates Platform.DetectedBeacons, a single-column table keyed by ExternalIdentifier so that each
 * identifier is stored only once, and Down drops it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DetectedBeacon : DbMigration
    {
        public override void Up()
        {
            // There is no foreign key to Platform.Beacons, so a row may hold an identifier that
            // matches no registered beacon.
            CreateTable(
                "Platform.DetectedBeacons",
                c => new
                    {
                        ExternalIdentifier = c.String(nullable: false, maxLength: 40),
                    })
                .PrimaryKey(t => t.ExternalIdentifier);
            
        }
        
        public override void Down()
        {
            DropTable("Platform.DetectedBeacons");
        }
    }
}
