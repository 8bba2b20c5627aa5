namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class AddLogCategoryToEventsTable : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddLogCategoryToEventsTable));
        
        public override void Up() {
            this.AddColumn("StaffAllocation.Events", "LogCategory", c => c.String());
        }
        
        public override void Down() {
            this.DropColumn("StaffAllocation.Events", "LogCategory");
        }
        
        string IMigrationMetadata.Id {
            get { return "201408071319386_AddLogCategoryToEventsTable"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
