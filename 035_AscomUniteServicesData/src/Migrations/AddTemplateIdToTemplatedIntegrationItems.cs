namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class AddTemplateIdToTemplatedIntegrationItems : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTemplateIdToTemplatedIntegrationItems));
        
        public override void Up() {
            this.AddColumn("StaffAllocation.Events", "TemplateId", c => c.Guid(nullable: false));
            this.AddColumn("StaffAllocation.EventAssignments", "TemplateId", c => c.Guid(nullable: false));
            this.AddColumn("StaffAllocation.EventConditions", "TemplateId", c => c.Guid(nullable: false));
            this.AddColumn("StaffAllocation.EventElements", "TemplateId", c => c.Guid(nullable: false));
        }
        
        public override void Down() {
            this.DropColumn("StaffAllocation.EventElements", "TemplateId");
            this.DropColumn("StaffAllocation.EventConditions", "TemplateId");
            this.DropColumn("StaffAllocation.EventAssignments", "TemplateId");
            this.DropColumn("StaffAllocation.Events", "TemplateId");
        }
        
        string IMigrationMetadata.Id {
            get { return "201405282014073_AddTemplateIdToTemplatedIntegrationItems"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
