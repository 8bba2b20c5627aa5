/*
 * Schema migration that links API versions to a module API through a new optional column and adds
 * two required user-count limits. Reverting removes exactly those pieces again. The Entity
 * Framework migrations runner calls Up and Down and orders migrations by the Id string.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed class AddRtlsUserApi : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddRtlsUserApi));

        string IMigrationMetadata.Id => "201401212343294_AddRtlsUserApi";

        string IMigrationMetadata.Source => null;

        string IMigrationMetadata.Target => Resources.GetString("Target");
        
        public override void Up()
        {
            // Nullable, so existing API version rows need no value and may stay unlinked from any
            // module API.
            AddColumn("Platform.ApiVersions", "ModuleApiRtlsUser_Id", c => c.Int());
            AddColumn("Platform.Limitations", "MaxNoRtlsUsers", c => c.Int(nullable: false));
            AddColumn("Platform.Limitations", "MaxNoIpDectUsers", c => c.Int(nullable: false));
            AddForeignKey("Platform.ApiVersions", "ModuleApiRtlsUser_Id", "Platform.ModuleApis", "Id");
            CreateIndex("Platform.ApiVersions", "ModuleApiRtlsUser_Id");
        }
        
        public override void Down()
        {
            // The index and foreign key go before the column, since the database cannot drop a
            // column they still depend on.
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiRtlsUser_Id" });
            DropForeignKey("Platform.ApiVersions", "ModuleApiRtlsUser_Id", "Platform.ModuleApis");
            DropColumn("Platform.Limitations", "MaxNoIpDectUsers");
            DropColumn("Platform.Limitations", "MaxNoRtlsUsers");
            DropColumn("Platform.ApiVersions", "ModuleApiRtlsUser_Id");
        }
    }
}
