/*
 * Retires StaticAssignments by cutting its link to Platform.Locations and renaming it to
 * ZZZ_OldStaticAssignments instead of dropping it, so its rows stay in the database. Down builds a
 * new, empty table with the old shape.
 */
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class MigrateStaticAssignments : DbMigration
    {
        public override void Up()
        {
            // The foreign key and its Location_Id index are removed before the rename, so no
            // constraint on the old table points at Locations.
            DropForeignKey("StaffAllocation.StaticAssignments", "Location_Id", "Platform.Locations");
            DropIndex("StaffAllocation.StaticAssignments", new[] { "Location_Id" });
            // RenameTable changes only the name and keeps the StaffAllocation schema.
            RenameTable("StaffAllocation.StaticAssignments", "ZZZ_OldStaticAssignments");
        }

        public override void Down()
        {
            // Down creates an empty table instead of renaming the retired one back. The rows kept
            // under the old name are not copied into it.
            CreateTable(
                "StaffAllocation.StaticAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        WorkplaceTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        AssignmentAreaTimestamp = c.Binary(timestamp: true, storeType: "rowversion"),
                        AssignmentArea_Id = c.Int(nullable: false),
                        Location_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Restores the index first and then the cascade-delete foreign key to Locations that
            // Up removed.
            CreateIndex("StaffAllocation.StaticAssignments", "Location_Id");
            AddForeignKey("StaffAllocation.StaticAssignments", "Location_Id", "Platform.Locations", "Id", cascadeDelete: true);
        }
    }
}
