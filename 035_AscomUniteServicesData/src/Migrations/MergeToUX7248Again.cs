/*
 * Up and Down change no schema, so applying or reverting this migration only updates the migration
 * history.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MergeToUX7248Again : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
