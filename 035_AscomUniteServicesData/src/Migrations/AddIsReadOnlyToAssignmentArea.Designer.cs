namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.CodeDom.Compiler;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddIsReadOnlyToAssignmentArea : DbMigration, IMigrationMetadata {
        
        public override void Up() {
            AddColumn("StaffAllocation.AssignmentAreas", "IsReadOnly", c => c.Boolean(nullable: false));
        }
        
        public override void Down() {
            DropColumn("StaffAllocation.AssignmentAreas", "IsReadOnly");
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsReadOnlyToAssignmentArea));
        
        string IMigrationMetadata.Id {
            get { return "201504081146168_AddIsReadOnlyToAssignmentArea"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
