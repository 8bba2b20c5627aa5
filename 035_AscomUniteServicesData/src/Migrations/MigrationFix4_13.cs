/*
 * Up and Down do nothing, so this migration alters no tables either way.
 */
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class MigrationFix4_13 : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
