/*
 * Rebuilds both foreign keys that reference EventView.EventViewClientSettings. After Up, deleting
 * a settings row also deletes the Clients and EventViewClientSettingProperties rows that point to
 * it. Down rebuilds the keys without cascade. A constraint's delete rule cannot be changed in
 * place, so each direction drops the keys and indexes and then recreates them.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class EventViewClientAddCascadeDelete : DbMigration
    {
        public override void Up()
        {
            // The old keys, which have no cascade, must be gone before keys with the same columns
            // can be added.
            DropForeignKey("EventView.Clients", "Settings_Id", "EventView.EventViewClientSettings");
            DropForeignKey("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id", "EventView.EventViewClientSettings");
            DropIndex("EventView.Clients", new[] { "Settings_Id" });
            DropIndex("EventView.EventViewClientSettingProperties", new[] { "EventViewClientSettings_Id" });
            // cascadeDelete true adds ON DELETE CASCADE to the constraint.
            AddForeignKey("EventView.Clients", "Settings_Id", "EventView.EventViewClientSettings", "Id", cascadeDelete: true);
            AddForeignKey("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id", "EventView.EventViewClientSettings", "Id", cascadeDelete: true);
            // Indexes are recreated on the same columns so that child rows can still be found
            // quickly by settings id.
            CreateIndex("EventView.Clients", "Settings_Id");
            CreateIndex("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id");
        }
        
        public override void Down()
        {
            // Down drops the indexes and keys in the reverse order from Up.
            DropIndex("EventView.EventViewClientSettingProperties", new[] { "EventViewClientSettings_Id" });
            DropIndex("EventView.Clients", new[] { "Settings_Id" });
            DropForeignKey("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id", "EventView.EventViewClientSettings");
            DropForeignKey("EventView.Clients", "Settings_Id", "EventView.EventViewClientSettings");
            CreateIndex("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id");
            CreateIndex("EventView.Clients", "Settings_Id");
            // Without cascadeDelete, deleting a settings row that is still referenced fails again.
            AddForeignKey("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id", "EventView.EventViewClientSettings", "Id");
            AddForeignKey("EventView.Clients", "Settings_Id", "EventView.EventViewClientSettings", "Id");
        }
    }
}
