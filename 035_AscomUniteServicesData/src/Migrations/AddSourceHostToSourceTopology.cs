/*
 * Entity Framework migration that adds a SourceHosts table, with each row tied to one
 * Platform.Modules row, and lets each SourceLocations row optionally point to a host. Down undoes
 * Up in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSourceHostToSourceTopology : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "SourceTopology.SourceHosts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Module_Id = c.Int(nullable: false),
                        Name = c.String(),
                        State = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // Host_Id is nullable, so existing location rows stay valid without a host assigned.
            AddColumn("SourceTopology.SourceLocations", "Host_Id", c => c.Int());
            CreateIndex("SourceTopology.SourceLocations", "Host_Id");
            AddForeignKey("SourceTopology.SourceLocations", "Host_Id", "SourceTopology.SourceHosts", "Id");
        }
        
        public override void Down()
        {
            // The foreign keys are dropped first, so nothing still references SourceHosts when
            // that table is dropped at the end.
            DropForeignKey("SourceTopology.SourceLocations", "Host_Id", "SourceTopology.SourceHosts");
            DropForeignKey("SourceTopology.SourceHosts", "Module_Id", "Platform.Modules");
            DropIndex("SourceTopology.SourceHosts", new[] { "Module_Id" });
            DropIndex("SourceTopology.SourceLocations", new[] { "Host_Id" });
            DropColumn("SourceTopology.SourceLocations", "Host_Id");
            DropTable("SourceTopology.SourceHosts");
        }
    }
}
