/*
 * Creates Platform.Beacons, where each beacon has a unique external identifier of up to 40
 * characters and belongs to one required parent location, and Down removes the table.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Beacons : DbMigration
    {
        public override void Up()
        {
            // The rowversion ConcurrencyStamp lets Entity Framework detect concurrent updates,
            // cascadeDelete removes a location's beacons along with it, and the unique index
            // rejects a duplicate ExternalIdentifier.
            CreateTable(
                "Platform.Beacons",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ConcurrencyStamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalIdentifier = c.String(nullable: false, maxLength: 40),
                        ParentLocation_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Locations", t => t.ParentLocation_Id, cascadeDelete: true)
                .Index(t => t.ExternalIdentifier, unique: true)
                .Index(t => t.ParentLocation_Id);
        }
        
        public override void Down()
        {
            // The foreign key and both indexes are dropped before the table, which reverses the
            // order in which they were created.
            DropForeignKey("Platform.Beacons", "ParentLocation_Id", "Platform.Locations");
            DropIndex("Platform.Beacons", new[] { "ParentLocation_Id" });
            DropIndex("Platform.Beacons", new[] { "ExternalIdentifier" });
            DropTable("Platform.Beacons");
        }
    }
}
