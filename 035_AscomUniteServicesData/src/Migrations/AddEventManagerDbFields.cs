/*
 * Adds two nullable binary columns, FactoryDb and CurrentDb, to Connect.EventManagers on upgrade,
 * and removes them again on downgrade.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddEventManagerDbFields : DbMigration
    {
        public override void Up()
        {
            AddColumn("Connect.EventManagers", "FactoryDb", c => c.Binary());
            AddColumn("Connect.EventManagers", "CurrentDb", c => c.Binary());
        }
        
        public override void Down()
        {
            // Down drops the columns in the reverse order of Up, and any data held in them is
            // lost.
            DropColumn("Connect.EventManagers", "CurrentDb");
            DropColumn("Connect.EventManagers", "FactoryDb");
        }
    }
}
