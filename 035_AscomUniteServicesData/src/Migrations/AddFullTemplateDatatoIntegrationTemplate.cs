namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class AddFullTemplateDatatoIntegrationTemplate : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddFullTemplateDatatoIntegrationTemplate));
        
        public override void Up() {
            this.AddColumn("StaffAllocation.IntegrationTemplates", "TemplateData", c => c.String());
        }
        
        public override void Down() {
            this.DropColumn("StaffAllocation.IntegrationTemplates", "TemplateData");
        }
        
        string IMigrationMetadata.Id {
            get { return "201405301923024_AddFullTemplateDatatoIntegrationTemplate"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
