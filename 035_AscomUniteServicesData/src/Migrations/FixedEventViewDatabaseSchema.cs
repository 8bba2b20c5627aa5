/*
 * Moves the two active-event tables from the dbo schema into the EventView schema; Down moves them
 * back in the reverse order of Up.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixedEventViewDatabaseSchema : DbMigration
    {
        public override void Up()
        {
            MoveTable("dbo.ActiveEvents", "EventView");
            MoveTable("dbo.ActiveEventAssignments", "EventView");
        }
        
        public override void Down()
        {
            MoveTable("EventView.ActiveEventAssignments", "dbo");
            MoveTable("EventView.ActiveEvents", "dbo");
        }
    }
}
