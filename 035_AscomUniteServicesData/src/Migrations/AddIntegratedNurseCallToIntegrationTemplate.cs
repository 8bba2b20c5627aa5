namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddIntegratedNurseCallToIntegrationTemplate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIntegratedNurseCallToIntegrationTemplate));
        
        string IMigrationMetadata.Id
        {
            get { return "201904102037108_AddIntegratedNurseCallToIntegrationTemplate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("StaffAllocation.IntegrationTemplates", "IntegratedNurseCall", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.IntegrationTemplates", "IntegratedNurseCall");
        }
    }
}
