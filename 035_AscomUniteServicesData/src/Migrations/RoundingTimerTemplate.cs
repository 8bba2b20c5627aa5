/*
 * Reshapes the rounding-timer schema so each RoundingTimers row acts as a template owning any
 * number of trigger rows, each linked to many locations through a join table. This replaces the
 * single location, name and start time a timer held before. Up works in dependency order: it
 * removes the constraints and indexes tied to the old shape, rebuilds the primary key, adds the
 * new tables and columns, and drops the old columns last. Down reverses the steps and restores the
 * old columns without their former values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RoundingTimerTemplate : DbMigration
    {
        public override void Up()
        {
            // The foreign key from SourceNeeds depends on the RoundingTimers primary key, so it
            // must be removed before that key can be dropped and recreated without an explicit
            // name.
            DropForeignKey("Platform.RoundingTimers", "FK_dbo.RoundingTimers_Platform.Locations_Location_Id");
            DropForeignKey("SourceTopology.SourceNeeds", "RoundingTimer_Id", "dbo.RoundingTimers");
            DropPrimaryKey("Platform.RoundingTimers", "PK_dbo.RoundingTimers");
            // These indexes cover RoundingTimer_Id and Location_Id, which are dropped at the end
            // of Up, so the indexes have to go first.
            DropIndex("SourceTopology.SourceNeeds", new[] { "RoundingTimer_Id" });
            DropIndex("Platform.RoundingTimers", new[] { "Location_Id" });
            AddPrimaryKey("Platform.RoundingTimers", "Id");
            
            // This table is created only after the key is back in place, because Template_Id
            // references RoundingTimers.Id. Cascade delete means removing a template also removes
            // its triggers.
            CreateTable(
                "Platform.RoundingTimerTriggers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Time = c.DateTime(),
                        DaysOfWeek = c.String(),
                        DaysOfMonth = c.String(),
                        Template_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.RoundingTimers", t => t.Template_Id, cascadeDelete: true)
                .Index(t => t.Template_Id);
            
            // The composite key allows each trigger-location pair only once. Deleting either a
            // trigger or a location removes the matching link rows.
            CreateTable(
                "Platform.RoundingTimerTriggerLocations",
                c => new
                    {
                        RoundingTimerTrigger_Id = c.Int(nullable: false),
                        Location_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.RoundingTimerTrigger_Id, t.Location_Id })
                .ForeignKey("Platform.RoundingTimerTriggers", t => t.RoundingTimerTrigger_Id, cascadeDelete: true)
                .ForeignKey("Platform.Locations", t => t.Location_Id, cascadeDelete: true)
                .Index(t => t.RoundingTimerTrigger_Id)
                .Index(t => t.Location_Id);
            
            AddColumn("Platform.RoundingTimers", "Active", c => c.Boolean(nullable: false));
            AddColumn("Platform.RoundingTimers", "AllLocations", c => c.Boolean(nullable: false));
            AddColumn("Platform.RoundingTimers", "ResetOnPresence", c => c.Boolean(nullable: false));
            AddColumn("Platform.RoundingTimers", "Prio", c => c.Int(nullable: false));
            AddColumn("Platform.RoundingTimers", "Reason", c => c.String());
            AddColumn("Platform.RoundingTimers", "IsDefault", c => c.Boolean(nullable: false));
            // Organization_Id and Staff_Id are nullable, and their foreign keys have no cascade
            // delete, so a template may belong to neither. Staff_Id points at CompetenceTitles.
            AddColumn("Platform.RoundingTimers", "Organization_Id", c => c.Int());
            AddColumn("Platform.RoundingTimers", "Staff_Id", c => c.Int());
            CreateIndex("Platform.RoundingTimers", "Organization_Id");
            CreateIndex("Platform.RoundingTimers", "Staff_Id");
            AddForeignKey("Platform.RoundingTimers", "Organization_Id", "Platform.Organizations", "Id");
            AddForeignKey("Platform.RoundingTimers", "Staff_Id", "Platform.CompetenceTitles", "Id");
            // The old columns are dropped only after the new structure exists. Their values are
            // lost, and Down brings the columns back empty.
            DropColumn("SourceTopology.SourceNeeds", "RoundingTimer_Id");
            DropColumn("Platform.RoundingTimers", "Name");
            DropColumn("Platform.RoundingTimers", "TriggerId");
            DropColumn("Platform.RoundingTimers", "StartTime");
            DropColumn("Platform.RoundingTimers", "Location_Id");
        }
        
        /// <summary>
        /// Down rebuilds the old layout in reverse order. The old columns come back first, then
        /// each new foreign key is dropped before the indexes and tables that depend on it.
        /// </summary>
        public override void Down()
        {
            AddColumn("Platform.RoundingTimers", "Location_Id", c => c.Int());
            AddColumn("Platform.RoundingTimers", "StartTime", c => c.DateTime());
            AddColumn("Platform.RoundingTimers", "TriggerId", c => c.String());
            AddColumn("Platform.RoundingTimers", "Name", c => c.String());
            AddColumn("SourceTopology.SourceNeeds", "RoundingTimer_Id", c => c.Int());
            DropForeignKey("Platform.RoundingTimerTriggers", "Template_Id", "Platform.RoundingTimers");
            DropForeignKey("Platform.RoundingTimerTriggerLocations", "Location_Id", "Platform.Locations");
            DropForeignKey("Platform.RoundingTimerTriggerLocations", "RoundingTimerTrigger_Id", "Platform.RoundingTimerTriggers");
            DropForeignKey("Platform.RoundingTimers", "Staff_Id", "Platform.CompetenceTitles");
            DropForeignKey("Platform.RoundingTimers", "Organization_Id", "Platform.Organizations");
            DropIndex("Platform.RoundingTimerTriggerLocations", new[] { "Location_Id" });
            DropIndex("Platform.RoundingTimerTriggerLocations", new[] { "RoundingTimerTrigger_Id" });
            DropIndex("Platform.RoundingTimerTriggers", new[] { "Template_Id" });
            DropIndex("Platform.RoundingTimers", new[] { "Staff_Id" });
            DropIndex("Platform.RoundingTimers", new[] { "Organization_Id" });
            DropColumn("Platform.RoundingTimers", "Staff_Id");
            DropColumn("Platform.RoundingTimers", "Organization_Id");
            DropColumn("Platform.RoundingTimers", "IsDefault");
            DropColumn("Platform.RoundingTimers", "Reason");
            DropColumn("Platform.RoundingTimers", "Prio");
            DropColumn("Platform.RoundingTimers", "ResetOnPresence");
            DropColumn("Platform.RoundingTimers", "AllLocations");
            DropColumn("Platform.RoundingTimers", "Active");
            // Tables go only after their foreign keys. The link table is dropped before the
            // trigger table it references.
            DropTable("Platform.RoundingTimerTriggerLocations");
            DropTable("Platform.RoundingTimerTriggers");
            // Indexes and foreign keys are restored last, once their columns exist again. The
            // primary key keeps the name Up gave it.
            CreateIndex("Platform.RoundingTimers", "Location_Id");
            CreateIndex("SourceTopology.SourceNeeds", "RoundingTimer_Id");
            AddForeignKey("SourceTopology.SourceNeeds", "RoundingTimer_Id", "Platform.RoundingTimers", "Id");
            AddForeignKey("Platform.RoundingTimers", "Location_Id", "Platform.Locations", "Id");
        }
    }
}
