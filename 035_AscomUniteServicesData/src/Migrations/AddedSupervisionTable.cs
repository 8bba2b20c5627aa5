/*
 * Adds, and on rollback drops, a supervisions table whose only column is a non-null GUID primary
 * key.
 */
namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedSupervisionTable : DbMigration {
        public override void Up() {
            CreateTable(
                "Platform.Supervisions",
                c => new {
                    Id = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down() {
            // Dropping the table also removes its primary key and every stored row.
            DropTable("Platform.Supervisions");
        }
    }
}
