using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddRtlsBadgeToWorkshiftAssignment : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            this.AddColumn("Platform.RtlsBadges", "Organization_Id", c => c.Int());
            this.AddColumn("StaffAllocation.WorkShiftAssignments", "RtlsBadge_Id", c => c.Int());
            this.CreateIndex("Platform.RtlsBadges", "Organization_Id");
            this.CreateIndex("StaffAllocation.WorkShiftAssignments", "RtlsBadge_Id");
            this.AddForeignKey("Platform.RtlsBadges", "Organization_Id", "Platform.Organizations", "Id");
            this.AddForeignKey("StaffAllocation.WorkShiftAssignments", "RtlsBadge_Id", "Platform.RtlsBadges", "Id");
        }

        public override void Down()
        {
            this.DropForeignKey("StaffAllocation.WorkShiftAssignments", "RtlsBadge_Id", "Platform.RtlsBadges");
            this.DropForeignKey("Platform.RtlsBadges", "Organization_Id", "Platform.Organizations");
            this.DropIndex("StaffAllocation.WorkShiftAssignments", new[] { "RtlsBadge_Id" });
            this.DropIndex("Platform.RtlsBadges", new[] { "Organization_Id" });
            this.DropColumn("StaffAllocation.WorkShiftAssignments", "RtlsBadge_Id");
            this.DropColumn("Platform.RtlsBadges", "Organization_Id");
        }

        string IMigrationMetadata.Id
        {
            get { return "201605041447353_AddRtlsBadgeToWorkshiftAssignment"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddRtlsBadgeToWorkshiftAssignment));
    }
}
