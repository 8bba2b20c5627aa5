namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddWorkShiftAssignmentTeamRoleCombination : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "StaffAllocation.WorkShiftAssignmentTeamRoleCombinations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        WorkShift_Id = c.Int(nullable: false),
                        Team_Id = c.Int(nullable: false),
                        Role_Id = c.Int(),
                        WorkShiftAssignment_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.AssignmentRoles", t => t.Role_Id)
                .ForeignKey("StaffAllocation.Teams", t => t.Team_Id)
                .ForeignKey("StaffAllocation.WorkShifts", t => t.WorkShift_Id)
                .ForeignKey("StaffAllocation.WorkShiftAssignments", t => t.WorkShiftAssignment_Id, cascadeDelete: true)
                .Index(t => new { t.WorkShift_Id, t.Team_Id, t.Role_Id }, unique: true, name: "IX_WorkShiftUserTeamRole")
                .Index(t => t.Role_Id)
                .Index(t => t.WorkShiftAssignment_Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "WorkShiftAssignment_Id", "StaffAllocation.WorkShiftAssignments");
            DropForeignKey("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "WorkShift_Id", "StaffAllocation.WorkShifts");
            DropForeignKey("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "Team_Id", "StaffAllocation.Teams");
            DropForeignKey("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "Role_Id", "StaffAllocation.AssignmentRoles");
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", new[] { "WorkShiftAssignment_Id" });
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", new[] { "Role_Id" });
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "IX_WorkShiftUserTeamRole");
            DropTable("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations");
        }
    }
}
