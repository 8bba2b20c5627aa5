/*
 * Creates, and on rollback removes, a join table that links users to modules through a composite
 * key of both ids, so each user and module pair is stored at most once.
 */
namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Add_UserModuleAuthorization : DbMigration {
        public override void Up() {
            // Cascade delete on both foreign keys removes a pair when its user or its module is
            // deleted, and the two single-column indexes serve lookups by either id.
            CreateTable(
                "Platform.UserModuleAuthorizations",
                c => new {
                    UserId = c.Int(nullable: false),
                    ModuleId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.UserId, t.ModuleId })
                .ForeignKey("Platform.Modules", t => t.ModuleId, cascadeDelete: true)
                .ForeignKey("Platform.Users", t => t.UserId, cascadeDelete: true)
                .Index(t => t.UserId)
                .Index(t => t.ModuleId);
            
        }
        
        public override void Down() {
            // Down reverses Up: the foreign keys and indexes are dropped before the table itself.
            DropForeignKey("Platform.UserModuleAuthorizations", "UserId", "Platform.Users");
            DropForeignKey("Platform.UserModuleAuthorizations", "ModuleId", "Platform.Modules");
            DropIndex("Platform.UserModuleAuthorizations", new[] { "ModuleId" });
            DropIndex("Platform.UserModuleAuthorizations", new[] { "UserId" });
            DropTable("Platform.UserModuleAuthorizations");
        }
    }
}
