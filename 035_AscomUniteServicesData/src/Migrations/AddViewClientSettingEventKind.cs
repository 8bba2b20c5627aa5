/*
 * Adds a many-to-many link table between EventView.EventViewClientSettings and
 * StaffAllocation.EventKinds; Up creates it and Down removes it, undoing the steps in reverse.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddViewClientSettingEventKind : DbMigration
    {
        public override void Up()
        {
            // The composite key allows each settings and event kind pair only once, and cascade
            // deletes remove link rows when either side is deleted; each key column also gets its
            // own index for lookups from that side.
            CreateTable(
                "EventView.EventViewClientSettingsEventKinds",
                c => new
                    {
                        EventViewClientSettings_Id = c.Int(nullable: false),
                        EventKind_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.EventViewClientSettings_Id, t.EventKind_Id })
                .ForeignKey("EventView.EventViewClientSettings", t => t.EventViewClientSettings_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.EventKinds", t => t.EventKind_Id, cascadeDelete: true)
                .Index(t => t.EventViewClientSettings_Id)
                .Index(t => t.EventKind_Id);
            
        }
        
        public override void Down()
        {
            // Indexes and foreign keys are removed before the table, mirroring Up in reverse.
            DropIndex("EventView.EventViewClientSettingsEventKinds", new[] { "EventKind_Id" });
            DropIndex("EventView.EventViewClientSettingsEventKinds", new[] { "EventViewClientSettings_Id" });
            DropForeignKey("EventView.EventViewClientSettingsEventKinds", "EventKind_Id", "StaffAllocation.EventKinds");
            DropForeignKey("EventView.EventViewClientSettingsEventKinds", "EventViewClientSettings_Id", "EventView.EventViewClientSettings");
            DropTable("EventView.EventViewClientSettingsEventKinds");
        }
    }
}
