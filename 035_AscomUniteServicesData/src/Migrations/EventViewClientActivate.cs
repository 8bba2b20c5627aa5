/*
 * Defines an Entity Framework code-first migration that adds four tables in the EventView schema
 * and removes them again. Up creates a settings table, activation records and key/value properties
 * that point at it, and a join table linking settings to Platform.Organizations. Down undoes that
 * work, dropping indexes and foreign keys before the tables. The metadata members let the
 * migrations framework identify this step and compare models.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class EventViewClientActivate : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Looks up resources named after this type; Target reads from it.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(EventViewClientActivate));

        string IMigrationMetadata.Id
        {
            // Entity Framework orders migrations by this identifier, so the leading digits set
            // where this step runs relative to the others.
            get { return "201303261344433_EventViewClientActivate"; }
        }

        string IMigrationMetadata.Source
        {
            // A null source means no earlier model snapshot is stored with this migration.
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // The serialized model after this migration, kept in the resource file and compared
            // against the current model to detect pending changes.
            get { return Resources.GetString("Target"); }
        }

        /// <inheritdoc />
        public override void Up()
        {
            // The rowversion column is a store-generated concurrency token that SQL Server updates
            // on every write. Settings_Id is nullable, so an activation may exist without
            // settings, and its foreign key has no cascade delete.
            CreateTable(
                "EventView.EventViewClientActivates",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    Guid = c.Guid(nullable: false),
                    rowversion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    Version = c.Int(nullable: false),
                    Successful = c.Boolean(nullable: false),
                    Timestamp = c.DateTime(),
                    DeviceName = c.String(),
                    Platform = c.String(),
                    Settings_Id = c.Int(),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EventView.EventViewClientSettings", t => t.Settings_Id)
                .Index(t => t.Settings_Id);
            
            // The principal table that the other three tables reference through their foreign
            // keys.
            CreateTable(
                "EventView.EventViewClientSettings",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    Guid = c.Guid(nullable: false),
                    SettingsBlob = c.String(),
                    SettingsBlob_Version = c.Int(nullable: false),
                    Version = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.Id);
            
            // Each property row must belong to one settings row, because its foreign key column is
            // not nullable.
            CreateTable(
                "EventView.EventViewClientSettingProperties",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    EventViewClientSettings_Id = c.Int(nullable: false),
                    Key = c.String(),
                    Value = c.String(),
                    Encrypted = c.Boolean(nullable: false),
                    Version = c.Int(),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EventView.EventViewClientSettings", t => t.EventViewClientSettings_Id)
                .Index(t => t.EventViewClientSettings_Id);
            
            // The composite key allows each settings/organization pair only once, and cascade
            // delete removes link rows when either side is deleted.
            CreateTable(
                "EventView.EventViewClientSettingsOrganizations",
                c => new
                {
                    EventViewClientSettings_Id = c.Int(nullable: false),
                    Organization_Id = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.EventViewClientSettings_Id, t.Organization_Id })
                .ForeignKey("EventView.EventViewClientSettings", t => t.EventViewClientSettings_Id, cascadeDelete: true)
                .ForeignKey("Platform.Organizations", t => t.Organization_Id, cascadeDelete: true)
                .Index(t => t.EventViewClientSettings_Id)
                .Index(t => t.Organization_Id);
        }

        /// <inheritdoc />
        public override void Down()
        {
            // The indexes and foreign keys go first, so that no constraint still references a
            // table when the tables are dropped below.
            DropIndex("EventView.EventViewClientSettingsOrganizations", new[] { "Organization_Id" });
            DropIndex("EventView.EventViewClientSettingsOrganizations", new[] { "EventViewClientSettings_Id" });
            DropIndex("EventView.EventViewClientSettingProperties", new[] { "EventViewClientSettings_Id" });
            DropIndex("EventView.EventViewClientActivates", new[] { "Settings_Id" });
            DropForeignKey("EventView.EventViewClientSettingsOrganizations", "Organization_Id", "Platform.Organizations");
            DropForeignKey("EventView.EventViewClientSettingsOrganizations", "EventViewClientSettings_Id", "EventView.EventViewClientSettings");
            DropForeignKey("EventView.EventViewClientSettingProperties", "EventViewClientSettings_Id", "EventView.EventViewClientSettings");
            DropForeignKey("EventView.EventViewClientActivates", "Settings_Id", "EventView.EventViewClientSettings");
            DropTable("EventView.EventViewClientSettingsOrganizations");
            DropTable("EventView.EventViewClientSettingProperties");
            DropTable("EventView.EventViewClientSettings");
            DropTable("EventView.EventViewClientActivates");
        }
    }
}
