/*
 * Renames the EventView.EventViewClientActivates table to EventView.Clients. Up first drops the
 * foreign key, index and primary key tied to the old table. It then recreates them on the renamed
 * table, so they get names that match Clients.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RenameEventViewClientActivatesToClients : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameEventViewClientActivatesToClients));

        string IMigrationMetadata.Id
        {
            get { return "201306040745223_RenameEventViewClientActivatesToClients"; }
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
            DropForeignKey("EventView.EventViewClientActivates", "Settings_Id", "EventView.EventViewClientSettings");
            DropIndex("EventView.EventViewClientActivates", new[] { "Settings_Id" });
            // The primary key is dropped before the rename and added again after it, so the
            // constraint is named for the new table.
            DropPrimaryKey("EventView.EventViewClientActivates");
            // The new name has no schema, so the table stays in the EventView schema.
            RenameTable("EventView.EventViewClientActivates", "Clients");
            AddPrimaryKey("EventView.Clients", "Id");
            CreateIndex("EventView.Clients", "Settings_Id");
            // The foreign key to EventViewClientSettings is recreated without cascade delete.
            AddForeignKey("EventView.Clients", "Settings_Id", "EventView.EventViewClientSettings", "Id", cascadeDelete: false);
        }
        
        public override void Down()
        {
        }
    }
}
