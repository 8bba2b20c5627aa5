/*
 * Up and Down are empty, so applying or reverting this migration changes no schema. It only
 * records its entry and model snapshot in the migration history.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class DummyMigrationToHandleMerge : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
