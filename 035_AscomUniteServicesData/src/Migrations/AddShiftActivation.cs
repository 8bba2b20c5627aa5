/*
 * Creates the StaffAllocation.ShiftActivations table, in which each row belongs to one assignment
 * area, and Down removes the table again. The migrations runner calls Up or Down and pairs this
 * class with its metadata partial through the migration id.
 */
using System;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddShiftActivation : DbMigration
    {
        public override void Up()
        {
            // Deleting an assignment area also deletes its activation rows, because the key to it
            // is required and cascades. The index speeds up lookups by area.
            CreateTable(
                "StaffAllocation.ShiftActivations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.DateTime(nullable: false),
                        AssignmentAreaName = c.String(nullable: false),
                        DiagnosticInformationMessage_Raw = c.Binary(),
                        PreviousCriticalPeriod = c.Int(nullable: false),
                        CurrentCriticalPeriod = c.Int(nullable: false),
                        AssignmentArea_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.AssignmentAreas", t => t.AssignmentArea_Id, cascadeDelete: true)
                .Index(t => t.AssignmentArea_Id);
        }
        
        public override void Down()
        {
            // Undoes Up in reverse order: first the constraint, then the index, then the table.
            DropForeignKey("StaffAllocation.ShiftActivations", "AssignmentArea_Id", "StaffAllocation.AssignmentAreas");
            DropIndex("StaffAllocation.ShiftActivations", new[] { "AssignmentArea_Id" });
            DropTable("StaffAllocation.ShiftActivations");
        }
    }
}
