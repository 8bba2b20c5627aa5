/*
 * Reshapes the EventView.ActiveEvents table when Entity Framework migrations run. Up adds status,
 * timing and color columns. It also replaces the plain LocationId, EventId and UserId integers and
 * their text copies with nullable foreign keys to Platform.Locations, StaffAllocation.Events and
 * Platform.Users, then drops the old columns. Down undoes each step in the opposite order. The
 * three explicit interface properties give the migration its identity and target model, which the
 * migrator uses to order it and record it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed class ActiveEventUpdates : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        /// <summary>
        /// Finds resources stored under this class's type name. Only the Target property reads from
        /// it.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ActiveEventUpdates));

        /// <summary>
        /// Builds the up part of the migration.
        /// </summary>
        public override void Up()
        {
            // New columns are added first because the foreign keys and indexes below refer to the
            // new *_Id columns. No statement here copies values from the dropped columns, so
            // existing rows don't carry their old location, event or user values into the new
            // ones.
            AddColumn("EventView.ActiveEvents", "Color", c => c.Int(nullable: false));
            AddColumn("EventView.ActiveEvents", "ActivatedTime", c => c.DateTime());
            AddColumn("EventView.ActiveEvents", "StateDeactivated", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "DeactivatedTime", c => c.DateTime());
            AddColumn("EventView.ActiveEvents", "StatusUserPresenceSupported", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusUserPresence", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "UserPresenceTime", c => c.DateTime());
            AddColumn("EventView.ActiveEvents", "UserAckTime", c => c.DateTime());
            AddColumn("EventView.ActiveEvents", "SilencedEquipmentTime", c => c.DateTime());
            AddColumn("EventView.ActiveEvents", "StatusUnhandledSupported", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusUnhandled", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "UnhandledTime", c => c.DateTime());
            // The three reference columns are nullable, unlike the non-nullable integer ids they
            // replace. A row may therefore have no location, event or acknowledging user.
            AddColumn("EventView.ActiveEvents", "Location_Id", c => c.Int());
            AddColumn("EventView.ActiveEvents", "Event_Id", c => c.Int());
            AddColumn("EventView.ActiveEvents", "UserAckUser_Id", c => c.Int());
            // Each key points at the Id column of its parent table. Once an *_Id value is set, it
            // must match an existing row in that table.
            AddForeignKey("EventView.ActiveEvents", "Location_Id", "Platform.Locations", "Id");
            AddForeignKey("EventView.ActiveEvents", "Event_Id", "StaffAllocation.Events", "Id");
            AddForeignKey("EventView.ActiveEvents", "UserAckUser_Id", "Platform.Users", "Id");
            // One index per foreign key column, so lookups and joins on these references don't
            // need to scan the whole table.
            CreateIndex("EventView.ActiveEvents", "Location_Id");
            CreateIndex("EventView.ActiveEvents", "Event_Id");
            CreateIndex("EventView.ActiveEvents", "UserAckUser_Id");
            // Old columns are removed last, after their replacements and constraints are in place.
            DropColumn("EventView.ActiveEvents", "LocationId");
            DropColumn("EventView.ActiveEvents", "LocationText");
            DropColumn("EventView.ActiveEvents", "EventId");
            DropColumn("EventView.ActiveEvents", "EventText");
            DropColumn("EventView.ActiveEvents", "StatusNursePresence");
            DropColumn("EventView.ActiveEvents", "UserId");
            DropColumn("EventView.ActiveEvents", "UserText");
            DropColumn("EventView.ActiveEvents", "StatusNursePresenceSupported");
            DropColumn("EventView.ActiveEvents", "TimeOccured");
            DropColumn("EventView.ActiveEvents", "TimeUpdated");
        }
        
        /// <summary>
        /// Builds the down part of the migration.
        /// </summary>
        public override void Down()
        {
            // Restores the old columns with their earlier shapes. The text columns are nullable
            // strings, while the ids, flags and times are non-nullable.
            AddColumn("EventView.ActiveEvents", "TimeUpdated", c => c.DateTime(nullable: false));
            AddColumn("EventView.ActiveEvents", "TimeOccured", c => c.DateTime(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusNursePresenceSupported", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "UserText", c => c.String());
            AddColumn("EventView.ActiveEvents", "UserId", c => c.Int(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusNursePresence", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "EventText", c => c.String());
            AddColumn("EventView.ActiveEvents", "EventId", c => c.Int(nullable: false));
            AddColumn("EventView.ActiveEvents", "LocationText", c => c.String());
            AddColumn("EventView.ActiveEvents", "LocationId", c => c.Int(nullable: false));
            // Indexes and foreign keys are removed before their columns are dropped, because the
            // database won't drop a column that either one still uses.
            DropIndex("EventView.ActiveEvents", new[] { "UserAckUser_Id" });
            DropIndex("EventView.ActiveEvents", new[] { "Event_Id" });
            DropIndex("EventView.ActiveEvents", new[] { "Location_Id" });
            DropForeignKey("EventView.ActiveEvents", "UserAckUser_Id", "Platform.Users");
            DropForeignKey("EventView.ActiveEvents", "Event_Id", "StaffAllocation.Events");
            DropForeignKey("EventView.ActiveEvents", "Location_Id", "Platform.Locations");
            DropColumn("EventView.ActiveEvents", "UserAckUser_Id");
            DropColumn("EventView.ActiveEvents", "Event_Id");
            DropColumn("EventView.ActiveEvents", "Location_Id");
            DropColumn("EventView.ActiveEvents", "UnhandledTime");
            DropColumn("EventView.ActiveEvents", "StatusUnhandled");
            DropColumn("EventView.ActiveEvents", "StatusUnhandledSupported");
            DropColumn("EventView.ActiveEvents", "SilencedEquipmentTime");
            DropColumn("EventView.ActiveEvents", "UserAckTime");
            DropColumn("EventView.ActiveEvents", "UserPresenceTime");
            DropColumn("EventView.ActiveEvents", "StatusUserPresence");
            DropColumn("EventView.ActiveEvents", "StatusUserPresenceSupported");
            DropColumn("EventView.ActiveEvents", "DeactivatedTime");
            DropColumn("EventView.ActiveEvents", "StateDeactivated");
            DropColumn("EventView.ActiveEvents", "ActivatedTime");
            DropColumn("EventView.ActiveEvents", "Color");
        }

        /// <summary>
        /// Migrations are applied in the order of this id, and the migrator records this id once
        /// the migration has run. Renaming it makes the migration look unapplied.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201301280932401_ActiveEventUpdates"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            // No source model is supplied for this migration.
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            // Reads the model that the migration produces from the resource entry named Target.
            get { return Resources.GetString("Target"); }
        }
    }
}
