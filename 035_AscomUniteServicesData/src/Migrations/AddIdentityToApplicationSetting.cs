/*
 * Replaces the composite primary key of Platform.ApplicationSettings with a surrogate identity Id.
 * A named unique index keeps the old three-column uniqueness, and Down restores the composite key.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddIdentityToApplicationSetting : DbMigration
    {
        public override void Up()
        {
            DropIndex("Platform.ApplicationSettings", new[] { "ApplicationIdentifier" });
            // A table holds only one primary key, so the existing key must be dropped before
            // AddPrimaryKey can be called on Id.
            DropPrimaryKey("Platform.ApplicationSettings");
            AddColumn("Platform.ApplicationSettings", "Id", c => c.Int(nullable: false, identity: true));
            AddPrimaryKey("Platform.ApplicationSettings", "Id");
            // Keeps each application, category and setting key combination unique, as the old
            // composite key did, so Down can rebuild that key without meeting duplicates.
            CreateIndex("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey" }, unique: true, name: "IX_AppCategoryAndKey");
            CreateIndex("Platform.ApplicationSettings", "SettingKey");
        }
        
        public override void Down()
        {
            DropIndex("Platform.ApplicationSettings", new[] { "SettingKey" });
            DropIndex("Platform.ApplicationSettings", "IX_AppCategoryAndKey");
            DropPrimaryKey("Platform.ApplicationSettings");
            DropColumn("Platform.ApplicationSettings", "Id");
            AddPrimaryKey("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey" });
            CreateIndex("Platform.ApplicationSettings", "ApplicationIdentifier");
        }
    }
}
