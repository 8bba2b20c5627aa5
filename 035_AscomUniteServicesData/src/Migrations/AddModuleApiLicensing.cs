/*
 * Links each Platform.ApiVersions row optionally to one Platform.ModuleApis row through a new
 * column, a foreign key and an index; Down undoes these in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddModuleApiLicensing : DbMigration
    {
        public override void Up()
        {
            // Nullable, so existing rows receive null and need no matching ModuleApis row.
            AddColumn("Platform.ApiVersions", "ModuleApiLicensing_Id", c => c.Int());
            AddForeignKey("Platform.ApiVersions", "ModuleApiLicensing_Id", "Platform.ModuleApis", "Id");
            CreateIndex("Platform.ApiVersions", "ModuleApiLicensing_Id");
        }
        
        public override void Down()
        {
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiLicensing_Id" });
            DropForeignKey("Platform.ApiVersions", "ModuleApiLicensing_Id", "Platform.ModuleApis");
            DropColumn("Platform.ApiVersions", "ModuleApiLicensing_Id");
        }
    }
}
