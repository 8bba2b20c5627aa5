namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddAutoStartToAssignmentArea : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.AssignmentAreas", "UsesAutomaticShiftStart", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.AssignmentAreas", "UsesAutomaticShiftStart");
        }

        readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddAutoStartToAssignmentArea));
        
        string IMigrationMetadata.Id
        {
            get { return "201503251230136_AddAutoStartToAssignmentArea"; }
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
