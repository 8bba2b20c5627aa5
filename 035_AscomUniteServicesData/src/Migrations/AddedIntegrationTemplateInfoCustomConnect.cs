namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class AddedIntegrationTemplateInfoCustomConnect : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedIntegrationTemplateInfoCustomConnect));
        
        public override void Up() {
            this.AddColumn("StaffAllocation.IntegrationTemplates", "Approved", c => c.String());
            this.AddColumn("StaffAllocation.IntegrationTemplates", "TemplateRevision", c => c.String());
            this.AddColumn("StaffAllocation.IntegrationTemplates", "Origin", c => c.String());
        }
        
        public override void Down() {
            this.DropColumn("StaffAllocation.IntegrationTemplates", "Origin");
            this.DropColumn("StaffAllocation.IntegrationTemplates", "TemplateRevision");
            this.DropColumn("StaffAllocation.IntegrationTemplates", "Approved");
        }
        
        string IMigrationMetadata.Id {
            get { return "201406261817327_AddedIntegrationTemplateInfoCustomConnect"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
