/*
 * Drops the StaffAllocation.UserAssignments table on upgrade; downgrade rebuilds it with its
 * columns, primary key, one index per foreign-key column and the foreign keys to staff-allocation
 * and platform tables.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemovedUserAssignments : DbMigration
    {
        public override void Up()
        {
            DropTable("StaffAllocation.UserAssignments");
        }
        
        public override void Down()
        {
            // Version is a rowversion column the database stamps on every write, and Team_Id and
            // DeviceAddress_Id are the only nullable references, so a restored row may have no
            // team or device address.
            CreateTable(
                "StaffAllocation.UserAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        DeletedFlag = c.Boolean(nullable: false),
                        Event_Id = c.Int(nullable: false),
                        Team_Id = c.Int(),
                        WorkShift_Id = c.Int(nullable: false),
                        DeviceAddress_Id = c.Int(),
                        User_Id = c.Int(nullable: false),
                        Location_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The table must exist before indexes and keys can refer to it; each of the six
            // foreign-key columns gets its own single-column index.
            CreateIndex("StaffAllocation.UserAssignments", "Event_Id");
            CreateIndex("StaffAllocation.UserAssignments", "Team_Id");
            CreateIndex("StaffAllocation.UserAssignments", "WorkShift_Id");
            CreateIndex("StaffAllocation.UserAssignments", "DeviceAddress_Id");
            CreateIndex("StaffAllocation.UserAssignments", "User_Id");
            CreateIndex("StaffAllocation.UserAssignments", "Location_Id");
            // Only the Event and WorkShift keys cascade, so deleting an event or work shift also
            // deletes its assignments, while deleting a referenced team, device address, user or
            // location is refused by the constraint.
            AddForeignKey("StaffAllocation.UserAssignments", "Event_Id", "StaffAllocation.Events", "Id", cascadeDelete: true);
            AddForeignKey("StaffAllocation.UserAssignments", "Team_Id", "StaffAllocation.Teams", "Id");
            AddForeignKey("StaffAllocation.UserAssignments", "WorkShift_Id", "StaffAllocation.WorkShifts", "Id", cascadeDelete: true);
            AddForeignKey("StaffAllocation.UserAssignments", "DeviceAddress_Id", "Platform.DeviceAddresses", "Id");
            AddForeignKey("StaffAllocation.UserAssignments", "User_Id", "Platform.Users", "Id");
            AddForeignKey("StaffAllocation.UserAssignments", "Location_Id", "Platform.Locations", "Id");
        }
    }
}
