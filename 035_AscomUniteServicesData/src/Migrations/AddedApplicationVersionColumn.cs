/*
 * Entity Framework migration that adds a nullable Version string column to Platform.Applications
 * and makes XapName, ModuleName and ModuleType nullable strings; Down undoes these steps in
 * reverse order.
 */
using System.Data.Entity.Migrations;
    
namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddedApplicationVersionColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Applications", "Version", c => c.String());
            AlterColumn("Platform.Applications", "XapName", c => c.String());
            AlterColumn("Platform.Applications", "ModuleName", c => c.String());
            AlterColumn("Platform.Applications", "ModuleType", c => c.String());
        }
        
        public override void Down()
        {
            // Making these columns non-nullable again needs every existing row to hold a value in
            // them.
            AlterColumn("Platform.Applications", "ModuleType", c => c.String(nullable: false));
            AlterColumn("Platform.Applications", "ModuleName", c => c.String(nullable: false));
            AlterColumn("Platform.Applications", "XapName", c => c.String(nullable: false));
            DropColumn("Platform.Applications", "Version");
        }
    }
}
