/*
 * Adds the non-nullable boolean IsCatchNetChanged to StaffAllocation.AssignmentAreas, and Down
 * drops it again; both must name the same table and column so rollback undoes Up.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddIsCatchNetChanged : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.AssignmentAreas", "IsCatchNetChanged", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.AssignmentAreas", "IsCatchNetChanged");
        }
    }
}
