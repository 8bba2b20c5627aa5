/*
 * Reshapes the static-assignment table so each row keeps only its location link and stores its
 * assignments as a binary blob tagged with an integer kind, plus a rowversion. Up removes the
 * event, device address and messaging group links and the level; Down restores them and drops the
 * new columns.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateStaticAssignments : DbMigration
    {
        public override void Up()
        {
            // Keys and indexes on the three columns go first because SQL Server will not drop a
            // column a constraint or index still uses; the location key and index stay.
            DropForeignKey("StaffAllocation.StaticAssignments", "Event_Id", "StaffAllocation.Events");
            DropForeignKey("StaffAllocation.StaticAssignments", "DeviceAddress_Id", "Platform.DeviceAddresses");
            DropForeignKey("StaffAllocation.StaticAssignments", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropIndex("StaffAllocation.StaticAssignments", new[] { "Event_Id" });
            DropIndex("StaffAllocation.StaticAssignments", new[] { "DeviceAddress_Id" });
            DropIndex("StaffAllocation.StaticAssignments", new[] { "MessagingGroup_Id" });
            // The database fills and changes a rowversion on every row update, so the migration
            // supplies no value.
            AddColumn("StaffAllocation.StaticAssignments", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("StaffAllocation.StaticAssignments", "AssignmentsBlob", c => c.Binary());
            AddColumn("StaffAllocation.StaticAssignments", "AssignmentsBlobKind", c => c.Int(nullable: false));
            // Nothing copies these values into the blob, so they are lost on upgrade.
            DropColumn("StaffAllocation.StaticAssignments", "Level");
            DropColumn("StaffAllocation.StaticAssignments", "Event_Id");
            DropColumn("StaffAllocation.StaticAssignments", "DeviceAddress_Id");
            DropColumn("StaffAllocation.StaticAssignments", "MessagingGroup_Id");
        }
        
        public override void Down()
        {
            AddColumn("StaffAllocation.StaticAssignments", "MessagingGroup_Id", c => c.Int());
            AddColumn("StaffAllocation.StaticAssignments", "DeviceAddress_Id", c => c.Int());
            AddColumn("StaffAllocation.StaticAssignments", "Event_Id", c => c.Int(nullable: false));
            AddColumn("StaffAllocation.StaticAssignments", "Level", c => c.Int(nullable: false));
            DropColumn("StaffAllocation.StaticAssignments", "AssignmentsBlobKind");
            DropColumn("StaffAllocation.StaticAssignments", "AssignmentsBlob");
            DropColumn("StaffAllocation.StaticAssignments", "Timestamp");
            // Indexes and keys come back only after their columns exist; only the event key
            // regains cascade delete.
            CreateIndex("StaffAllocation.StaticAssignments", "MessagingGroup_Id");
            CreateIndex("StaffAllocation.StaticAssignments", "DeviceAddress_Id");
            CreateIndex("StaffAllocation.StaticAssignments", "Event_Id");
            AddForeignKey("StaffAllocation.StaticAssignments", "MessagingGroup_Id", "Platform.MessagingGroups", "Id");
            AddForeignKey("StaffAllocation.StaticAssignments", "DeviceAddress_Id", "Platform.DeviceAddresses", "Id");
            AddForeignKey("StaffAllocation.StaticAssignments", "Event_Id", "StaffAllocation.Events", "Id", cascadeDelete: true);
        }
    }
}
