namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddBatteryConditions : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddBatteryConditions));
        
        string IMigrationMetadata.Id
        {
            get { return "201606271228288_AddBatteryConditions"; }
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
            CreateTable(
                "StaffAllocation.BatteryConditions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        NominalPowerIn = c.Int(nullable: false),
                        Condition = c.String(),
                        Integration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.Integrations", t => t.Integration_Id, cascadeDelete: true)
                .Index(t => t.Integration_Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("StaffAllocation.BatteryConditions", "Integration_Id", "StaffAllocation.Integrations");
            DropIndex("StaffAllocation.BatteryConditions", new[] { "Integration_Id" });
            DropTable("StaffAllocation.BatteryConditions");
        }
    }
}
