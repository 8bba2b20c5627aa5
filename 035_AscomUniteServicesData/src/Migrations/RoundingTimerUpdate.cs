namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class RoundingTimerUpdate : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RoundingTimerUpdate));
        
        public override void Up()
        {
            MoveTable(name: "dbo.RoundingTimers", newSchema: "Platform");
            AddColumn("Platform.Jobs", "ManagedByScheduler", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("Platform.RoundingTimers", "TriggerId", c => c.String());
            AddColumn("Platform.RoundingTimers", "StartTime", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("Platform.RoundingTimers", "StartTime");
            DropColumn("Platform.RoundingTimers", "TriggerId");
            DropColumn("Platform.Jobs", "ManagedByScheduler");
            MoveTable(name: "Platform.RoundingTimers", newSchema: "dbo");
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201605261249460_RoundingTimer-Update"; }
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
