/*
 * Adds a required integer LicensingRole column to Platform.Modules on Up and removes it on Down.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddModuleLicensingRole : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Modules", "LicensingRole", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.Modules", "LicensingRole");
        }
    }
}
