/*
 * Renames ModuleId to ModuleCategoryId in Platform.Categories and back again in Down. A rename
 * keeps the column's data, so neither direction loses values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RenameCategoryModuleIdToModuleCategoryId : DbMigration
    {
        public override void Up()
        {
            RenameColumn("Platform.Categories", "ModuleId", "ModuleCategoryId");
        }
        
        public override void Down()
        {
            RenameColumn("Platform.Categories", "ModuleCategoryId", "ModuleId");
        }
    }
}
