namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class MakeEventLevelsCascadeDelete : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MakeEventLevelsCascadeDelete));
        
        string IMigrationMetadata.Id
        {
            get { return "201606020934229_MakeEventLevelsCascadeDelete"; }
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
            DropForeignKey("StaffAllocation.EventLevels", "Event_Id", "StaffAllocation.Events");
            DropIndex("StaffAllocation.EventLevels", new[] { "Event_Id" });
            AlterColumn("StaffAllocation.EventLevels", "Event_Id", c => c.Int(nullable: false));
            CreateIndex("StaffAllocation.EventLevels", "Event_Id");
            AddForeignKey("StaffAllocation.EventLevels", "Event_Id", "StaffAllocation.Events", "Id", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("StaffAllocation.EventLevels", "Event_Id", "StaffAllocation.Events");
            DropIndex("StaffAllocation.EventLevels", new[] { "Event_Id" });
            AlterColumn("StaffAllocation.EventLevels", "Event_Id", c => c.Int());
            CreateIndex("StaffAllocation.EventLevels", "Event_Id");
            AddForeignKey("StaffAllocation.EventLevels", "Event_Id", "StaffAllocation.Events", "Id");
        }
    }
}
