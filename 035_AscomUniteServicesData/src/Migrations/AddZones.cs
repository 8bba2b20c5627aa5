namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddZones : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "StaffAllocation.Zones",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                        AssignmentAreaId = c.Int(nullable: false),
                        _timestamp = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.AssignmentAreas", t => t.AssignmentAreaId, cascadeDelete: true)
                .Index(t => t.AssignmentAreaId);
            
            CreateTable(
                "StaffAllocation.ZoneLocations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ZoneId = c.Int(nullable: false),
                        LocationId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Locations", t => t.LocationId, cascadeDelete: true)
                .ForeignKey("StaffAllocation.Zones", t => t.ZoneId, cascadeDelete: true)
                .Index(t => t.ZoneId)
                .Index(t => t.LocationId);
            
            AddColumn("StaffAllocation.AssignmentAreas", "ZonesVersionGuid", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropForeignKey("StaffAllocation.ZoneLocations", "ZoneId", "StaffAllocation.Zones");
            DropForeignKey("StaffAllocation.ZoneLocations", "LocationId", "Platform.Locations");
            DropForeignKey("StaffAllocation.Zones", "AssignmentAreaId", "StaffAllocation.AssignmentAreas");
            DropIndex("StaffAllocation.ZoneLocations", new[] { "LocationId" });
            DropIndex("StaffAllocation.ZoneLocations", new[] { "ZoneId" });
            DropIndex("StaffAllocation.Zones", new[] { "AssignmentAreaId" });
            DropColumn("StaffAllocation.AssignmentAreas", "ZonesVersionGuid");
            DropTable("StaffAllocation.ZoneLocations");
            DropTable("StaffAllocation.Zones");
        }

        System.String System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "202007131128370_AddZones";  }
        }
        
        System.String System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        System.String System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddZones));
    }
}
