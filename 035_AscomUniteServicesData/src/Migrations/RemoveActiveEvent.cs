/*
 * Entity Framework code-based migration that drops two EventView tables on upgrade and rebuilds
 * them, with their indexes and foreign keys, on downgrade. The migrations runner calls Up or Down,
 * and reads the explicit IMigrationMetadata members to identify this step and get its stored model
 * snapshot.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class RemoveActiveEvent : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Resource lookup for this type, read only by the Target property.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveActiveEvent));

        public override void Up()
        {
            // The assignments table goes first because its foreign key references ActiveEvents,
            // and a table still referenced by a foreign key cannot be dropped.
            DropTable("EventView.ActiveEventAssignments");
            DropTable("EventView.ActiveEvents");
        }

        public override void Down()
        {
            // Both tables are created before any index or key, since AddForeignKey needs the
            // referencing and referenced tables to exist.
            CreateTable(
                "EventView.ActiveEventAssignments",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    Rowversion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    ActiveEvent_Id = c.Int(nullable: false),
                    User_Id = c.Int(nullable: false),
                    CustomField1 = c.String(),
                    CustomField2 = c.Int(),
                })
                .PrimaryKey(t => t.Id);

            CreateTable(
                "EventView.ActiveEvents",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    AcknowledgedByName = c.String(),
                    Event_Id = c.Int(nullable: false),
                    Location_Id = c.Int(nullable: false),
                    EventType = c.Int(nullable: false),
                    Priority = c.Int(nullable: false),
                    Started = c.DateTime(),
                    IsAcknowledged = c.Boolean(nullable: false),
                    Acknowledged = c.DateTime(),
                    IsActioned = c.Boolean(nullable: false),
                    Actioned = c.DateTime(),
                    IsEscalated = c.Boolean(nullable: false),
                    Escalated = c.DateTime(),
                    IsCompleted = c.Boolean(nullable: false),
                    Completed = c.DateTime(),
                    IsCancelled = c.Boolean(nullable: false),
                    Cancelled = c.DateTime(),
                    UserAckUser_Id = c.Int(),
                    CustomField2 = c.Int(),
                    CustomField3 = c.Int(),
                })
                .PrimaryKey(t => t.Id);

            // Indexes cover the foreign-key columns that are wired up below.
            CreateIndex("EventView.ActiveEventAssignments", "ActiveEvent_Id");
            CreateIndex("EventView.ActiveEvents", "UserAckUser_Id");
            CreateIndex("EventView.ActiveEvents", "Event_Id");
            CreateIndex("EventView.ActiveEvents", "Location_Id");

            // The external keys point at Users, Events and Locations tables, which must already
            // exist when this step is rolled back.
            AddForeignKey("EventView.ActiveEventAssignments", "ActiveEvent_Id", "EventView.ActiveEvents", "Id");
            AddForeignKey("EventView.ActiveEvents", "UserAckUser_Id", "Platform.Users", "Id");
            AddForeignKey("EventView.ActiveEvents", "Event_Id", "StaffAllocation.Events", "Id");
            AddForeignKey("EventView.ActiveEvents", "Location_Id", "Platform.Locations", "Id");
        }

        /// <summary>
        /// Entity Framework orders migrations by this Id and records it in the migration history,
        /// so it must stay unique and unchanged.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201310230900346_RemoveActiveEvent"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // The compressed model snapshot after Up, stored as the "Target" resource and compared
            // against when the next migration is scaffolded.
            get { return Resources.GetString("Target"); }
        }
    }
}
