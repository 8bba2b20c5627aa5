namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ApplicationSettingAddMessagingGroupId : DbMigration
    {
        public override void Up()
        {
            DropIndex("Platform.ApplicationSettings", "IX_AppCategoryAndKey");
            AddColumn("Platform.ApplicationSettings", "MessagingGroup_Id", c => c.Int());
            CreateIndex("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey", "MessagingGroup_Id" }, unique: true, name: "IX_AppCategoryAndKey");
            AddForeignKey("Platform.ApplicationSettings", "MessagingGroup_Id", "Platform.MessagingGroups", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.ApplicationSettings", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropIndex("Platform.ApplicationSettings", "IX_AppCategoryAndKey");
            DropColumn("Platform.ApplicationSettings", "MessagingGroup_Id");
            CreateIndex("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey" }, unique: true, name: "IX_AppCategoryAndKey");
        }
    }
}
