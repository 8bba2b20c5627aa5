namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.CodeDom.Compiler;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddIconRefColumnToEvents : DbMigration, IMigrationMetadata {
        
        public override void Up() {
            AddColumn("StaffAllocation.Events", "IconRef", c => c.Guid(nullable: false));
        }
        
        public override void Down() {
            DropColumn("StaffAllocation.Events", "IconRef");
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIconRefColumnToEvents));
        
        string IMigrationMetadata.Id {
            get { return "201504141320412_AddIconRefColumnToEvents"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
