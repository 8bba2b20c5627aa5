namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddUsesEventManagerToIntegrationTemplate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddUsesEventManagerToIntegrationTemplate));
        
        public override void Up()
        {
            AddColumn("StaffAllocation.IntegrationTemplates", "UsesEventManager", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.IntegrationTemplates", "UsesEventManager");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201704211252188_AddUsesEventManagerToIntegrationTemplate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
