namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddSortOrderToZones : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.Zones", "SortOrder", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.Zones", "SortOrder");
        }
    }
}
