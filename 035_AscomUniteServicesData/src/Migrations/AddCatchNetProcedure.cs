/*
 * Schema migration that adds catch-net procedures: Up creates a procedure table tied to one
 * organization and one event, plus a many-to-many link table to device addresses, and Down removes
 * them in reverse. The paired partial class declaration supplies the migration Id and the stored
 * target model that Entity Framework records in its migration history.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddCatchNetProcedure : DbMigration
    {
        public override void Up()
        {
            // Id is an identity key, and Timestamp is a rowversion that SQL Server changes on
            // every update, usable for optimistic concurrency checks. Both foreign keys cascade,
            // so deleting an organization or an event deletes its procedures.
            this.CreateTable(
                "StaffAllocation.CatchNetProcedures",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Organization_Id = c.Int(nullable: false),
                        Event_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Organizations", t => t.Organization_Id, cascadeDelete: true)
                .ForeignKey("StaffAllocation.Events", t => t.Event_Id, cascadeDelete: true)
                .Index(t => t.Organization_Id)
                .Index(t => t.Event_Id);
            
            // This table is created second because its foreign key points at CatchNetProcedures.
            // The composite key (CatchNetProcedure_Id, DeviceAddress_Id) lets an address link to a
            // given procedure at most once. Cascades on both sides remove link rows when either
            // end is deleted.
            this.CreateTable(
                "StaffAllocation.CatchNetProcedureDeviceAddresses",
                c => new
                    {
                        CatchNetProcedure_Id = c.Int(nullable: false),
                        DeviceAddress_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.CatchNetProcedure_Id, t.DeviceAddress_Id })
                .ForeignKey("StaffAllocation.CatchNetProcedures", t => t.CatchNetProcedure_Id, cascadeDelete: true)
                .ForeignKey("Platform.DeviceAddresses", t => t.DeviceAddress_Id, cascadeDelete: true)
                .Index(t => t.CatchNetProcedure_Id)
                .Index(t => t.DeviceAddress_Id);
        }
        
        public override void Down()
        {
            // Undoes Up in reverse order: indexes and foreign keys go first, then the link table
            // is dropped before CatchNetProcedures, which it references.
            this.DropIndex("StaffAllocation.CatchNetProcedureDeviceAddresses", new[] { "DeviceAddress_Id" });
            this.DropIndex("StaffAllocation.CatchNetProcedureDeviceAddresses", new[] { "CatchNetProcedure_Id" });
            this.DropIndex("StaffAllocation.CatchNetProcedures", new[] { "Event_Id" });
            this.DropIndex("StaffAllocation.CatchNetProcedures", new[] { "Organization_Id" });
            this.DropForeignKey("StaffAllocation.CatchNetProcedureDeviceAddresses", "DeviceAddress_Id", "Platform.DeviceAddresses");
            this.DropForeignKey("StaffAllocation.CatchNetProcedureDeviceAddresses", "CatchNetProcedure_Id", "StaffAllocation.CatchNetProcedures");
            this.DropForeignKey("StaffAllocation.CatchNetProcedures", "Event_Id", "StaffAllocation.Events");
            this.DropForeignKey("StaffAllocation.CatchNetProcedures", "Organization_Id", "Platform.Organizations");
            this.DropTable("StaffAllocation.CatchNetProcedureDeviceAddresses");
            this.DropTable("StaffAllocation.CatchNetProcedures");
        }
    }
}
