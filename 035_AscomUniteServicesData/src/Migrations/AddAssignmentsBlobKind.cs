/*
 * Adds a required integer AssignmentsBlobKind column to the PerformanceUserAssignments table,
 * which the preceding migration creates; Down drops the column again.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddAssignmentsBlobKind : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.PerformanceUserAssignments", "AssignmentsBlobKind", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.PerformanceUserAssignments", "AssignmentsBlobKind");
        }
    }
}
