/*
 * Changes no schema in either direction; applying it only records its history entry and stored
 * model snapshot.
 */
using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class MigrationSyncVersion340 : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
