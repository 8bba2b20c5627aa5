namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class AddBaselineFieldToTemplates : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddBaselineFieldToTemplates));
        
        public override void Up() {
            this.AddColumn("StaffAllocation.IntegrationTemplates", "Baseline", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down() {
            this.DropColumn("StaffAllocation.IntegrationTemplates", "Baseline");
        }
        
        string IMigrationMetadata.Id {
            get { return "201407182127582_AddBaselineFieldToTemplates"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
