/*
 * Adds an optional link from each data-link row to an integration row in another schema: a
 * nullable key column, its index and its foreign key. Down undoes these in reverse order.
 */
using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddIntegrationDataLink : DbMigration
    {
        public override void Up()
        {
            // Optional column, as DataLink.Integration is in the model: existing rows keep no integration.
            AddColumn("Platform.DataLinks", "Integration_Id", c => c.Int());
            CreateIndex("Platform.DataLinks", "Integration_Id");
            // With cascade delete off, deleting an integration that links still reference fails
            // instead of removing those links.
            AddForeignKey("Platform.DataLinks", "Integration_Id", "StaffAllocation.Integrations", "Id", cascadeDelete: false);
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.DataLinks", "Integration_Id", "StaffAllocation.Integrations");
            DropIndex("Platform.DataLinks", new[] { "Integration_Id" });
            DropColumn("Platform.DataLinks", "Integration_Id");
        }
    }
}
