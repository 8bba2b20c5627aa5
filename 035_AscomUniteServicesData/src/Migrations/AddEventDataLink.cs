namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddEventDataLink : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddEventDataLink));
        
        string IMigrationMetadata.Id
        {
            get { return "201903281309161_AddEventDataLink"; }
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
            AddColumn("Platform.DataLinks", "Event_Id", c => c.Int());
            CreateIndex("Platform.DataLinks", "Event_Id");
            AddForeignKey("Platform.DataLinks", "Event_Id", "StaffAllocation.Events", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.DataLinks", "Event_Id", "StaffAllocation.Events");
            DropIndex("Platform.DataLinks", new[] { "Event_Id" });
            DropColumn("Platform.DataLinks", "Event_Id");
        }
    }
}
