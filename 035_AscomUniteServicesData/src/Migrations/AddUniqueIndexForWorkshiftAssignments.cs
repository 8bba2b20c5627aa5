/*
 * Makes WorkShiftAssignments.User_Id required and adds a unique index on (WorkShift_Id, User_Id),
 * so a user can be assigned to a given shift at most once. Up removes the foreign key and the
 * index that depend on the column, alters it, and then rebuilds them. Down reverses these steps in
 * the opposite order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddUniqueIndexForWorkshiftAssignments : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddUniqueIndexForWorkshiftAssignments));

        string IMigrationMetadata.Id
        {
            get { return "201306041143487_AddUniqueIndexForWorkshiftAssignments"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // The foreign key and the index on User_Id must be dropped first, because the column
            // cannot be altered while they depend on it.
            DropForeignKey("StaffAllocation.WorkShiftAssignments", "FK_WorkShiftAssignments_Users_User_Id");
            DropIndex("StaffAllocation.WorkShiftAssignments", new[] { "User_Id" });
            // This fails if any existing assignment has a null User_Id.
            AlterColumn("StaffAllocation.WorkShiftAssignments", "User_Id", c => c.Int(nullable: false));
            AddForeignKey("StaffAllocation.WorkShiftAssignments", "User_Id", "Platform.Users", "Id", cascadeDelete: false);
            CreateIndex("StaffAllocation.WorkShiftAssignments", "User_Id");
            // Creating this index fails if duplicate pairs already exist. After that, inserting an
            // existing pair is rejected.
            CreateIndex("StaffAllocation.WorkShiftAssignments", new[] { "WorkShift_Id", "User_Id" }, unique: true);
        }
        
        public override void Down()
        {
            // The composite index is dropped first, by the name that Entity Framework generated
            // for it.
            DropIndex("StaffAllocation.WorkShiftAssignments", "IX_WorkShift_Id_User_Id");
            DropIndex("StaffAllocation.WorkShiftAssignments", new[] { "User_Id" });
            DropForeignKey("StaffAllocation.WorkShiftAssignments", "User_Id", "Platform.Users");
            AlterColumn("StaffAllocation.WorkShiftAssignments", "User_Id", c => c.Int());
            CreateIndex("StaffAllocation.WorkShiftAssignments", "User_Id");
            // The foreign key is restored under its earlier explicit name, so a later Up can drop
            // it by that name.
            AddForeignKey("StaffAllocation.WorkShiftAssignments", "User_Id", "Platform.Users", "Id", name: "FK_WorkShiftAssignments_Users_User_Id");
        }
    }
}
