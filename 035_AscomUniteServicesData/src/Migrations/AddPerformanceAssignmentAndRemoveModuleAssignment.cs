/*
 * Replaces the module assignment table with a performance user assignment table in the
 * StaffAllocation schema. Up creates the new table with its keys and indexes, then drops the old
 * one. Down runs the reverse, rebuilding the old table's shape but none of its rows.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddPerformanceAssignmentAndRemoveModuleAssignment : DbMigration
    {
        public override void Up()
        {
            // Each row ties one location to one work shift, and RowVersion is a store-generated
            // rowversion. Deleting a work shift deletes its rows, while a location that rows still
            // reference cannot be deleted.
            CreateTable(
                "StaffAllocation.PerformanceUserAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Location_Id = c.Int(nullable: false),
                        WorkShift_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Locations", t => t.Location_Id)
                .ForeignKey("StaffAllocation.WorkShifts", t => t.WorkShift_Id, cascadeDelete: true)
                .Index(t => t.Location_Id)
                .Index(t => t.WorkShift_Id);
            
            // Any rows in the old table are lost here, because nothing copies them into the new
            // table.
            DropTable("StaffAllocation.ModuleAssignments");
        }
        
        public override void Down()
        {
            // The old table comes back empty with only its primary key, so its columns already
            // exist when the indexes and foreign keys are added at the end. Event_Id alone stays
            // nullable.
            CreateTable(
                "StaffAllocation.ModuleAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Location_Id = c.Int(nullable: false),
                        Event_Id = c.Int(),
                        User_Id = c.Int(nullable: false),
                        DeviceAddress_Id = c.Int(nullable: false),
                        Organization_Id = c.Int(nullable: false),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The new table's indexes and foreign keys are removed before the table itself is
            // dropped, in the reverse of the order in which Up added them.
            DropIndex("StaffAllocation.PerformanceUserAssignments", new[] { "WorkShift_Id" });
            DropIndex("StaffAllocation.PerformanceUserAssignments", new[] { "Location_Id" });
            DropForeignKey("StaffAllocation.PerformanceUserAssignments", "WorkShift_Id", "StaffAllocation.WorkShifts");
            DropForeignKey("StaffAllocation.PerformanceUserAssignments", "Location_Id", "Platform.Locations");
            DropTable("StaffAllocation.PerformanceUserAssignments");
            CreateIndex("StaffAllocation.ModuleAssignments", "Event_Id");
            CreateIndex("StaffAllocation.ModuleAssignments", "Module_Id");
            CreateIndex("StaffAllocation.ModuleAssignments", "Organization_Id");
            CreateIndex("StaffAllocation.ModuleAssignments", "DeviceAddress_Id");
            CreateIndex("StaffAllocation.ModuleAssignments", "User_Id");
            CreateIndex("StaffAllocation.ModuleAssignments", "Location_Id");
            // None of these foreign keys cascades, so rows they reference cannot be deleted while
            // old assignments still point at them.
            AddForeignKey("StaffAllocation.ModuleAssignments", "Event_Id", "StaffAllocation.Events", "Id");
            AddForeignKey("StaffAllocation.ModuleAssignments", "Module_Id", "Platform.Modules", "Id");
            AddForeignKey("StaffAllocation.ModuleAssignments", "Organization_Id", "Platform.Organizations", "Id");
            AddForeignKey("StaffAllocation.ModuleAssignments", "DeviceAddress_Id", "Platform.DeviceAddresses", "Id");
            AddForeignKey("StaffAllocation.ModuleAssignments", "User_Id", "Platform.Users", "Id");
            AddForeignKey("StaffAllocation.ModuleAssignments", "Location_Id", "Platform.Locations", "Id");
        }
    }
}
