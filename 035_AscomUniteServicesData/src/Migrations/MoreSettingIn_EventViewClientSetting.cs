/*
 * Adds location filtering and further options to EventView client settings. Up creates a link
 * table that pairs each client setting with any number of locations, then adds five required
 * integer columns to EventViewClientSettings. Down removes the link table's indexes and foreign
 * keys, then the five columns, and finally the table.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class MoreSettingIn_EventViewClientSetting : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MoreSettingIn_EventViewClientSetting));

        public override void Up()
        {
            // The composite primary key on both ids lets a given setting and location be paired
            // only once. Cascade delete on both foreign keys removes link rows when either the
            // setting or the location is deleted. The separate index on each id serves lookups
            // from either side.
            this.CreateTable("EventView.EventViewClientSettingsLocations",
                c => new   {
                    EventViewClientSettings_Id = c.Int(nullable: false),
                    Location_Id = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.EventViewClientSettings_Id, t.Location_Id })
                .ForeignKey("EventView.EventViewClientSettings", t => t.EventViewClientSettings_Id, cascadeDelete: true)
                .ForeignKey("Platform.Locations", t => t.Location_Id, cascadeDelete: true)
                .Index(t => t.EventViewClientSettings_Id)
                .Index(t => t.Location_Id);

            // All five new columns are non-nullable ints. Down drops them by the same names, so
            // renaming one here means renaming it there too.
            this.AddColumn("EventView.EventViewClientSettings", "SpecificNumber", c => c.Int(nullable: false));
            this.AddColumn("EventView.EventViewClientSettings", "NumberOfClientsInGroup", c => c.Int(nullable: false));
            this.AddColumn("EventView.EventViewClientSettings", "PrioritySort", c => c.Int(nullable: false));
            this.AddColumn("EventView.EventViewClientSettings", "PriorityFilter", c => c.Int(nullable: false));
            this.AddColumn("EventView.EventViewClientSettings", "LocationMode", c => c.Int(nullable: false));
        }

        public override void Down()
        {
            // The link table's indexes and foreign keys are dropped before the table itself, so
            // nothing still ties it to the settings or location tables when it is removed.
            this.DropIndex("EventView.EventViewClientSettingsLocations", new[] { "Location_Id" });
            this.DropIndex("EventView.EventViewClientSettingsLocations", new[] { "EventViewClientSettings_Id" });
            this.DropForeignKey("EventView.EventViewClientSettingsLocations", "Location_Id", "Platform.Locations");
            this.DropForeignKey("EventView.EventViewClientSettingsLocations", "EventViewClientSettings_Id", "EventView.EventViewClientSettings");

            this.DropColumn("EventView.EventViewClientSettings", "LocationMode");
            this.DropColumn("EventView.EventViewClientSettings", "PriorityFilter");
            this.DropColumn("EventView.EventViewClientSettings", "PrioritySort");
            this.DropColumn("EventView.EventViewClientSettings", "NumberOfClientsInGroup");
            this.DropColumn("EventView.EventViewClientSettings", "SpecificNumber");
            this.DropTable("EventView.EventViewClientSettingsLocations");
        }

        string IMigrationMetadata.Id
        {
            get { return "201304230620172_MoreSettingIn_EventViewClientSetting"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }
    }
}
