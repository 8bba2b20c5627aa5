/*
 * Moves work shifts from a stored length to a shift kind with an optional link to a template item,
 * and adds a shift strategy to assignment areas. Down restores the earlier columns.
 */
using System;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AdoptedForStaticWorkShifts : DbMigration
    {
        public override void Up()
        {
            // The default values fill rows that already exist, so the new non-nullable columns can
            // be added to tables that already hold data.
            AddColumn("StaffAllocation.AssignmentAreas", "WorkShiftStrategy", c => c.Int(nullable: false,defaultValue:0));
            AddColumn("StaffAllocation.WorkShifts", "WorkShiftKind", c => c.Int(nullable: false, defaultValue: 0));
            AddColumn("StaffAllocation.WorkShifts", "IsBase", c => c.Boolean(nullable: false, defaultValue: false));
            // The column is nullable, so existing work shifts start unlinked. The index is created
            // before the foreign key that uses it.
            AddColumn("StaffAllocation.WorkShifts", "WorkShiftTemplateItem_Id", c => c.Int());
            CreateIndex("StaffAllocation.WorkShifts", "WorkShiftTemplateItem_Id");
            AddForeignKey("StaffAllocation.WorkShifts", "WorkShiftTemplateItem_Id", "StaffAllocation.WorkShiftTemplateItems", "Id");
            // The values in Length are discarded here.
            DropColumn("StaffAllocation.WorkShifts", "Length");
        }
        
        public override void Down()
        {
            // Length returns as a required time column. The durations dropped by Up are not
            // recovered.
            AddColumn("StaffAllocation.WorkShifts", "Length", c => c.Time(nullable: false, precision: 7));
            // Removes the template link in reverse order: foreign key, then index, then column.
            DropForeignKey("StaffAllocation.WorkShifts", "WorkShiftTemplateItem_Id", "StaffAllocation.WorkShiftTemplateItems");
            DropIndex("StaffAllocation.WorkShifts", new[] { "WorkShiftTemplateItem_Id" });
            DropColumn("StaffAllocation.WorkShifts", "WorkShiftTemplateItem_Id");
            DropColumn("StaffAllocation.WorkShifts", "IsBase");
            DropColumn("StaffAllocation.WorkShifts", "WorkShiftKind");
            DropColumn("StaffAllocation.AssignmentAreas", "WorkShiftStrategy");
        }
    }
}
