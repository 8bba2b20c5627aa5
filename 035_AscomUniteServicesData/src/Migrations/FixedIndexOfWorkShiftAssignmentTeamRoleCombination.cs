namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class FixedIndexOfWorkShiftAssignmentTeamRoleCombination : DbMigration
    {
        public override void Up()
        {
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "IX_WorkShiftUserTeamRole");
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", new[] { "WorkShiftAssignment_Id" });
            CreateIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", new[] { "WorkShiftAssignment_Id", "Team_Id", "Role_Id" }, unique: true, name: "IX_WorkShiftAssignmentTeamRole");
            CreateIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "WorkShift_Id");
        }
        
        public override void Down()
        {
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", new[] { "WorkShift_Id" });
            DropIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "IX_WorkShiftAssignmentTeamRole");
            CreateIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", "WorkShiftAssignment_Id");
            CreateIndex("StaffAllocation.WorkShiftAssignmentTeamRoleCombinations", new[] { "WorkShift_Id", "Team_Id", "Role_Id" }, unique: true, name: "IX_WorkShiftUserTeamRole");
        }
    }
}
