/*
 * Drops the ClientId column from EventView.EventViewClientSettings.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveEventViewClientSettingsClientId : DbMigration
    {
        public override void Up()
        {
            DropColumn("EventView.EventViewClientSettings", "ClientId");
        }
        
        public override void Down()
        {
            // Re-adds the column as a required Guid. The dropped values are not restored.
            AddColumn("EventView.EventViewClientSettings", "ClientId", c => c.Guid(nullable: false));
        }
    }
}
