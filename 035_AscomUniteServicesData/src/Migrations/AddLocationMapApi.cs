/*
 * Adds an optional link from each Platform.ApiVersions row to a Platform.ModuleApis row, and
 * removes it on rollback. Down runs Up's steps in reverse: foreign key first, then its index, then
 * the column.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddLocationMapApi : DbMigration
    {
        public override void Up()
        {
            // c.Int() without nullable: false gives a nullable column, so existing rows simply
            // hold null.
            this.AddColumn("Platform.ApiVersions", "ModuleApiLocationMap_Id", c => c.Int());
            this.CreateIndex("Platform.ApiVersions", "ModuleApiLocationMap_Id");
            this.AddForeignKey("Platform.ApiVersions", "ModuleApiLocationMap_Id", "Platform.ModuleApis", "Id");
        }
        
        public override void Down()
        {
            this.DropForeignKey("Platform.ApiVersions", "ModuleApiLocationMap_Id", "Platform.ModuleApis");
            this.DropIndex("Platform.ApiVersions", new[] { "ModuleApiLocationMap_Id" });
            this.DropColumn("Platform.ApiVersions", "ModuleApiLocationMap_Id");
        }
    }
}
