namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class RoundingTimerAndServiceTaskAPI : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RoundingTimerAndServiceTaskAPI));
        
        public override void Up()
        {
            CreateTable(
                "dbo.RoundingTimers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Interval = c.Int(nullable: false),
                        IntervalSetPoint = c.Int(nullable: false),
                        Duration = c.Int(nullable: false),
                        OnDelay = c.Int(nullable: false),
                        Type = c.Short(nullable: false),
                        Name = c.String(),
                        State = c.Int(),
                        Location_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Locations", t => t.Location_Id)
                .Index(t => t.Location_Id);
            
            AddColumn("Platform.ApiVersions", "ModuleApiServiceTask_Id", c => c.Int());
            AddColumn("SourceTopology.SourceNeeds", "RoundingTimer_Id", c => c.Int());
            CreateIndex("Platform.ApiVersions", "ModuleApiServiceTask_Id");
            CreateIndex("SourceTopology.SourceNeeds", "RoundingTimer_Id");
            AddForeignKey("Platform.ApiVersions", "ModuleApiServiceTask_Id", "Platform.ModuleApis", "Id");
            AddForeignKey("SourceTopology.SourceNeeds", "RoundingTimer_Id", "dbo.RoundingTimers", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("SourceTopology.SourceNeeds", "RoundingTimer_Id", "dbo.RoundingTimers");
            DropForeignKey("dbo.RoundingTimers", "Location_Id", "Platform.Locations");
            DropForeignKey("Platform.ApiVersions", "ModuleApiServiceTask_Id", "Platform.ModuleApis");
            DropIndex("dbo.RoundingTimers", new[] { "Location_Id" });
            DropIndex("SourceTopology.SourceNeeds", new[] { "RoundingTimer_Id" });
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiServiceTask_Id" });
            DropColumn("SourceTopology.SourceNeeds", "RoundingTimer_Id");
            DropColumn("Platform.ApiVersions", "ModuleApiServiceTask_Id");
            DropTable("dbo.RoundingTimers");
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201605170834251_RoundingTimerAndServiceTaskAPI"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
