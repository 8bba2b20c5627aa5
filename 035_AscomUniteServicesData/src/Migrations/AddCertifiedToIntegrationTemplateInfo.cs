namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class AddCertifiedToIntegrationTemplateInfo : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddCertifiedToIntegrationTemplateInfo));
        
        public override void Up() {
            this.AddColumn("StaffAllocation.IntegrationTemplates", "Certified", c => c.Boolean(nullable: false, defaultValue: false));
            Sql("Update [StaffAllocation].[IntegrationTemplates] SET Approved = 'false'");
            AlterColumn("StaffAllocation.IntegrationTemplates", "Approved", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down() {
            AlterColumn("StaffAllocation.IntegrationTemplates", "Approved", c => c.String(nullable: false));
            this.DropColumn("StaffAllocation.IntegrationTemplates", "Certified");
        }
        
        string IMigrationMetadata.Id {
            get { return "201406271521339_AddCertifiedToIntegrationTemplateInfo"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
