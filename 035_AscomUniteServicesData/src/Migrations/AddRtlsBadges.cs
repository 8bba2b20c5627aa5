/*
 * Migration that adds the Platform.RtlsBadges table: Up creates it with its keys and indexes, and
 * Down drops them again. The paired partial declaration supplies the migration Id and the target
 * model.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddRtlsBadges : DbMigration
    {
        public override void Up()
        {
            // Only Module_Id is required and cascades, so deleting a module removes its badges.
            // Site_Id and User_Id are nullable with no cascade, so a badge may lack a site or a
            // user. Timestamp is a rowversion used for concurrency checks.
            this.CreateTable(
                "Platform.RtlsBadges",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Address = c.String(),
                        Site_Id = c.Int(),
                        Module_Id = c.Int(nullable: false),
                        User_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Sites", t => t.Site_Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id, cascadeDelete: true)
                .ForeignKey("Platform.Users", t => t.User_Id)
                .Index(t => t.Site_Id)
                .Index(t => t.Module_Id)
                .Index(t => t.User_Id);
            
        }
        
        public override void Down()
        {
            // Indexes and foreign keys are removed before the table, the reverse of the order in
            // which Up adds them.
            this.DropIndex("Platform.RtlsBadges", new[] { "User_Id" });
            this.DropIndex("Platform.RtlsBadges", new[] { "Module_Id" });
            this.DropIndex("Platform.RtlsBadges", new[] { "Site_Id" });
            this.DropForeignKey("Platform.RtlsBadges", "User_Id", "Platform.Users");
            this.DropForeignKey("Platform.RtlsBadges", "Module_Id", "Platform.Modules");
            this.DropForeignKey("Platform.RtlsBadges", "Site_Id", "Platform.Sites");
            this.DropTable("Platform.RtlsBadges");
        }
    }
}
