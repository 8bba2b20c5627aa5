/*
 * Sets an explicit precision of 7 on one DateTimeOffset column and two Time columns on upgrade,
 * and drops that argument again on downgrade.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class EF6_2 : DbMigration
    {
        public override void Up()
        {
            // Only precision changes here, meaning seven fractional-second digits; nullable: false
            // keeps each column required.
            AlterColumn("Platform.Installations", "Created", c => c.DateTimeOffset(nullable: false, precision: 7));
            AlterColumn("StaffAllocation.WorkShifts", "Length", c => c.Time(nullable: false, precision: 7));
            AlterColumn("StaffAllocation.WorkShiftTemplateItems", "Start", c => c.Time(nullable: false, precision: 7));
        }
        
        public override void Down()
        {
            // Down alters the same three columns in the reverse order of Up.
            AlterColumn("StaffAllocation.WorkShiftTemplateItems", "Start", c => c.Time(nullable: false));
            AlterColumn("StaffAllocation.WorkShifts", "Length", c => c.Time(nullable: false));
            AlterColumn("Platform.Installations", "Created", c => c.DateTimeOffset(nullable: false));
        }
    }
}
