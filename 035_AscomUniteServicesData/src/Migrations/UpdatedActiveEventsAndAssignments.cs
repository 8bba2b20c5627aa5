/*
 * Schema migration for the active-event tables. Up creates an assignment table linked to
 * ActiveEvents by a nullable foreign key, adds text columns and status-flag columns to
 * ActiveEvents, and drops four older columns. Down reverses each of these steps. The migration Id
 * and target model come from the designer half of this partial class, and Source is null.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedActiveEventsAndAssignments : DbMigration
    {
        public override void Up()
        {
            // Each row links one assignable item, given by id, type and name, to an active event.
            // ActiveEvent_Id is nullable, so a row can exist without an event, and the index
            // supports lookups by event.
            CreateTable(
                "dbo.ActiveEventAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        rowversion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        AssignableId = c.Int(nullable: false),
                        AssignableType = c.Int(nullable: false),
                        AssignableName = c.String(),
                        ActiveEvent_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ActiveEvents", t => t.ActiveEvent_Id)
                .Index(t => t.ActiveEvent_Id);
            
            AddColumn("dbo.ActiveEvents", "AlertText", c => c.String());
            AddColumn("dbo.ActiveEvents", "EventText", c => c.String());
            AddColumn("dbo.ActiveEvents", "UserText", c => c.String());
            AddColumn("dbo.ActiveEvents", "StatusUserAckSupported", c => c.Boolean(nullable: false));
            AddColumn("dbo.ActiveEvents", "StatusNursePresenceSupported", c => c.Boolean(nullable: false));
            AddColumn("dbo.ActiveEvents", "StatusSilencedEquipmentSupported", c => c.Boolean(nullable: false));
            AddColumn("dbo.ActiveEvents", "StatusDeactivatedSupported", c => c.Boolean(nullable: false));
            // Dropping these columns discards the values stored in them. Down re-creates them as
            // nullable strings but does not restore the data.
            DropColumn("dbo.ActiveEvents", "Name");
            DropColumn("dbo.ActiveEvents", "Text");
            DropColumn("dbo.ActiveEvents", "EventDescription");
            DropColumn("dbo.ActiveEvents", "UserName");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ActiveEvents", "UserName", c => c.String());
            AddColumn("dbo.ActiveEvents", "EventDescription", c => c.String());
            AddColumn("dbo.ActiveEvents", "Text", c => c.String());
            AddColumn("dbo.ActiveEvents", "Name", c => c.String());
            // The index and foreign key are removed before DropTable, the reverse of the order in
            // which Up created them.
            DropIndex("dbo.ActiveEventAssignments", new[] { "ActiveEvent_Id" });
            DropForeignKey("dbo.ActiveEventAssignments", "ActiveEvent_Id", "dbo.ActiveEvents");
            DropColumn("dbo.ActiveEvents", "StatusDeactivatedSupported");
            DropColumn("dbo.ActiveEvents", "StatusSilencedEquipmentSupported");
            DropColumn("dbo.ActiveEvents", "StatusNursePresenceSupported");
            DropColumn("dbo.ActiveEvents", "StatusUserAckSupported");
            DropColumn("dbo.ActiveEvents", "UserText");
            DropColumn("dbo.ActiveEvents", "EventText");
            DropColumn("dbo.ActiveEvents", "AlertText");
            DropTable("dbo.ActiveEventAssignments");
        }
    }
}
