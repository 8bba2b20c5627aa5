using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System;

    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddRelatedDevicesTableAndSwingLocationIdToSourceLocationAndUniqueSourceIdToSourceHost : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            this.CreateTable(
                "SourceTopology.RelatedDevices",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    RelatedDeviceId = c.Int(nullable: false),
                    ModuleId = c.String(),
                    Module_Id = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);

            this.CreateTable(
                "SourceTopology.SourceLocationRelatedDevices",
                c => new
                {
                    SourceLocation_Id = c.Int(nullable: false),
                    RelatedDevice_Id = c.Int(nullable: false),
                })
                .PrimaryKey(
                    t => new
                    {
                        t.SourceLocation_Id,
                        t.RelatedDevice_Id
                    })
                .ForeignKey("SourceTopology.SourceLocations", t => t.SourceLocation_Id, true)
                .ForeignKey("SourceTopology.RelatedDevices", t => t.RelatedDevice_Id, true)
                .Index(t => t.SourceLocation_Id)
                .Index(t => t.RelatedDevice_Id);

            this.AddColumn("SourceTopology.SourceLocations", "SwingLocationId", c => c.Int(nullable: false));
            this.AddColumn("SourceTopology.SourceHosts", "UniqueSourceId", c => c.Int(nullable: false));
        }

        public override void Down()
        {
            this.DropForeignKey("SourceTopology.RelatedDevices", "Module_Id", "Platform.Modules");
            this.DropForeignKey("SourceTopology.SourceLocationRelatedDevices", "RelatedDevice_Id", "SourceTopology.RelatedDevices");
            this.DropForeignKey("SourceTopology.SourceLocationRelatedDevices", "SourceLocation_Id", "SourceTopology.SourceLocations");
            this.DropIndex("SourceTopology.SourceLocationRelatedDevices", new[] { "RelatedDevice_Id" });
            this.DropIndex("SourceTopology.SourceLocationRelatedDevices", new[] { "SourceLocation_Id" });
            this.DropIndex("SourceTopology.RelatedDevices", new[] { "Module_Id" });
            this.DropColumn("SourceTopology.SourceHosts", "UniqueSourceId");
            this.DropColumn("SourceTopology.SourceLocations", "SwingLocationId");
            this.DropTable("SourceTopology.SourceLocationRelatedDevices");
            this.DropTable("SourceTopology.RelatedDevices");
        }

        string IMigrationMetadata.Id
        {
            get { return "201605041446341_AddRelatedDevicesTableAndSwingLocationIdToSourceLocationAndUniqueSourceIdToSourceHost"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddRelatedDevicesTableAndSwingLocationIdToSourceLocationAndUniqueSourceIdToSourceHost));
    }
}
