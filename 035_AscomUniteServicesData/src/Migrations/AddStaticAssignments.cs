/*
 * Creates the static-assignment table, which ties a location and an event to an optional device
 * address and an optional messaging group with an integer level; Down removes it again. Each
 * foreign key column gets its own index.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddStaticAssignments : DbMigration
    {
        public override void Up()
        {
            // Deleting a location or an event cascades to its assignments, while the device
            // address and messaging group keys have no cascade, so those rows cannot be deleted
            // while an assignment still references them.
            CreateTable(
                "StaffAllocation.StaticAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Level = c.Int(nullable: false),
                        Location_Id = c.Int(nullable: false),
                        Event_Id = c.Int(nullable: false),
                        DeviceAddress_Id = c.Int(),
                        MessagingGroup_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Locations", t => t.Location_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.Events", t => t.Event_Id, cascadeDelete: true)
                .ForeignKey("Platform.DeviceAddresses", t => t.DeviceAddress_Id)
                .ForeignKey("Platform.MessagingGroups", t => t.MessagingGroup_Id)
                .Index(t => t.Location_Id)
                .Index(t => t.Event_Id)
                .Index(t => t.DeviceAddress_Id)
                .Index(t => t.MessagingGroup_Id);
            
        }
        
        public override void Down()
        {
            // Indexes and foreign keys are removed by the same column and table names Up used
            // before the table itself is dropped.
            DropIndex("StaffAllocation.StaticAssignments", new[] { "MessagingGroup_Id" });
            DropIndex("StaffAllocation.StaticAssignments", new[] { "DeviceAddress_Id" });
            DropIndex("StaffAllocation.StaticAssignments", new[] { "Event_Id" });
            DropIndex("StaffAllocation.StaticAssignments", new[] { "Location_Id" });
            DropForeignKey("StaffAllocation.StaticAssignments", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropForeignKey("StaffAllocation.StaticAssignments", "DeviceAddress_Id", "Platform.DeviceAddresses");
            DropForeignKey("StaffAllocation.StaticAssignments", "Event_Id", "StaffAllocation.Events");
            DropForeignKey("StaffAllocation.StaticAssignments", "Location_Id", "Platform.Locations");
            DropTable("StaffAllocation.StaticAssignments");
        }
    }
}
