/*
 * Creates a link table that pairs modules with role key strings, and removes it again on rollback.
 * Up and Down are exact inverses.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddModuleRole : DbMigration
    {
        public override void Up()
        {
            // The composite key allows each role key only once per module. Deleting a module also
            // deletes its role rows through the cascading foreign key.
            CreateTable(
                "Platform.ModuleRoles",
                c => new
                    {
                        ModuleId = c.Int(nullable: false),
                        RoleKey = c.String(nullable: false, maxLength: 255),
                    })
                .PrimaryKey(t => new { t.ModuleId, t.RoleKey })
                .ForeignKey("Platform.Modules", t => t.ModuleId, cascadeDelete: true)
                .Index(t => t.ModuleId);
            
        }
        
        public override void Down()
        {
            // The foreign key is dropped first because it depends on the index and the table that
            // are removed after it.
            DropForeignKey("Platform.ModuleRoles", "ModuleId", "Platform.Modules");
            DropIndex("Platform.ModuleRoles", new[] { "ModuleId" });
            DropTable("Platform.ModuleRoles");
        }
    }
}
