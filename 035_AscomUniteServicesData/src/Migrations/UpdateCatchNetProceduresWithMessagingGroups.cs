/*
 * Replaces the single Procedure column on StaffAllocation.CatchNetProcedures with a many-to-many
 * link to Platform.MessagingGroups, plus a UsesAllOnShift flag. Up creates the join table, then
 * adds the flag and drops Procedure. Down reverses this and drops the indexes and foreign keys
 * before the join table itself.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class UpdateCatchNetProceduresWithMessagingGroups : DbMigration
    {
        public override void Up()
        {
            // The composite key on both ids stops a procedure being linked to the same group
            // twice. Cascade delete removes the links when either side is deleted.
            CreateTable(
                "StaffAllocation.CatchNetProcedureMessagingGroups",
                c => new
                    {
                        CatchNetProcedure_Id = c.Int(nullable: false),
                        MessagingGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.CatchNetProcedure_Id, t.MessagingGroup_Id })
                .ForeignKey("StaffAllocation.CatchNetProcedures", t => t.CatchNetProcedure_Id, cascadeDelete: true)
                .ForeignKey("Platform.MessagingGroups", t => t.MessagingGroup_Id, cascadeDelete: true)
                .Index(t => t.CatchNetProcedure_Id)
                .Index(t => t.MessagingGroup_Id);

            AddColumn("StaffAllocation.CatchNetProcedures", "UsesAllOnShift", c => c.Boolean(nullable: false));
            DropColumn("StaffAllocation.CatchNetProcedures", "Procedure");
        }
        
        public override void Down()
        {
            // Procedure returns as a required int, but the values it held before Up dropped it are
            // not recovered.
            AddColumn("StaffAllocation.CatchNetProcedures", "Procedure", c => c.Int(nullable: false));
            DropIndex("StaffAllocation.CatchNetProcedureMessagingGroups", new[] { "MessagingGroup_Id" });
            DropIndex("StaffAllocation.CatchNetProcedureMessagingGroups", new[] { "CatchNetProcedure_Id" });
            DropForeignKey("StaffAllocation.CatchNetProcedureMessagingGroups", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropForeignKey("StaffAllocation.CatchNetProcedureMessagingGroups", "CatchNetProcedure_Id", "StaffAllocation.CatchNetProcedures");
            DropColumn("StaffAllocation.CatchNetProcedures", "UsesAllOnShift");
            DropTable("StaffAllocation.CatchNetProcedureMessagingGroups");
        }
    }
}
