/*
 * Renames StaffAllocation.PerformanceUserAssignments to UserAssignments by first dropping the
 * foreign keys, indexes and primary key on the old table and then recreating them on the renamed
 * one.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RenamePerformanceUserAssignmentToUserAssignment : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("StaffAllocation.PerformanceUserAssignments", "Location_Id", "Platform.Locations");
            DropForeignKey("StaffAllocation.PerformanceUserAssignments", "WorkShift_Id", "StaffAllocation.WorkShifts");
            DropIndex("StaffAllocation.PerformanceUserAssignments", new[] { "Location_Id" });
            DropIndex("StaffAllocation.PerformanceUserAssignments", new[] { "WorkShift_Id" });
            // The primary key is dropped last and restored first, so the table has no constraints
            // during the rename; the foreign keys come back only after the indexes on their
            // columns exist.
            DropPrimaryKey("StaffAllocation.PerformanceUserAssignments");
            RenameTable(name: "StaffAllocation.PerformanceUserAssignments", newName: "UserAssignments");
            AddPrimaryKey("StaffAllocation.UserAssignments", "Id");
            CreateIndex("StaffAllocation.UserAssignments", "WorkShift_Id");
            CreateIndex("StaffAllocation.UserAssignments", "Location_Id");
            AddForeignKey("StaffAllocation.UserAssignments", "WorkShift_Id", "StaffAllocation.WorkShifts", "Id", cascadeDelete: true);
            AddForeignKey("StaffAllocation.UserAssignments", "Location_Id", "Platform.Locations", "Id");
        }
        
        public override void Down()
        {
        }
    }
}
