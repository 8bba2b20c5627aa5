namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddLogIdAndActionToAlert : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("Platform.Alerts", "LogId", c => c.String(maxLength: 19));
            AddColumn("Platform.Alerts", "Action", c => c.Int(nullable: false));
            CreateIndex("Platform.Alerts", "LogId");
        }
        
        public override void Down()
        {
            DropIndex("Platform.Alerts", new[] { "LogId" });
            DropColumn("Platform.Alerts", "Action");
            DropColumn("Platform.Alerts", "LogId");
        }

        System.String System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "202008311053297_AddLogIdAndActionToAlert";  }
        }
        
        System.String System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        System.String System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddLogIdAndActionToAlert));
    }
}
