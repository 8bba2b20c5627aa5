/*
 * Creates the Platform.ModuleSynchronizations table, where each row is tied to one
 * Platform.Modules row through the required Module_Id foreign key, and Down removes the table
 * again. Up and Down must mirror each other, because rolling back runs Down to undo what Up built.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ModuleSynchronizations : DbMigration
    {
        public override void Up()
        {
            // RowVersion is a rowversion stamp kept by the database, and StartDate and EndDate are
            // stored as non-nullable integers rather than date types.
            CreateTable(
                "Platform.ModuleSynchronizations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Kind = c.String(),
                        StartDate = c.Int(nullable: false),
                        EndDate = c.Int(nullable: false),
                        CreatedById = c.Int(nullable: false),
                        ModifiedById = c.Int(nullable: false),
                        Details = c.String(),
                        Result = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
        }
        
        public override void Down()
        {
            // The index and foreign key are removed before the table, reversing the order in which
            // Up built them.
            DropIndex("Platform.ModuleSynchronizations", new[] { "Module_Id" });
            DropForeignKey("Platform.ModuleSynchronizations", "Module_Id", "Platform.Modules");
            DropTable("Platform.ModuleSynchronizations");
        }
    }
}
