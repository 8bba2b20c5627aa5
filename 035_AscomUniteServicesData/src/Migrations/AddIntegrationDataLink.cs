using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddIntegrationDataLink : DbMigration
    {
        public override void Up()
        {
            // Required column, so existing rows must receive a value when it is added.
            AddColumn("Platform.DataLinks", "Integration_Id", c => c.Int(nullable: false));
            CreateIndex("Platform.DataLinks", "Integration_Id");
            // Without cascade delete, an Integration that still has DataLinks cannot be deleted.
            AddForeignKey("Platform.DataLinks", "Integration_Id", "StaffAllocation.Integrations", "Id", cascadeDelete: false);
        }
        
        public override void Down()
        {
            // The foreign key comes off before the index and column it depends on.
            DropForeignKey("Platform.DataLinks", "Integration_Id", "StaffAllocation.Integrations");
            DropIndex("Platform.DataLinks", new[] { "Integration_Id" });
            DropColumn("Platform.DataLinks", "Integration_Id");
        }
    }
}
