namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class MergeUX7248AndRenameApplicationSettingIndex : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MergeUX7248AndRenameApplicationSettingIndex));
        
        string IMigrationMetadata.Id
        {
            get { return "202002081503321_MergeUX7248AndRenameApplicationSettingIndex"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropIndex("Platform.ApplicationSettings", "IX_AppCategoryAndKey");
            CreateIndex("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey", "MessagingGroup_Id" }, unique: true, name: "IX_AppCategoryKeyAndMessagingGroup");
        }
        
        public override void Down()
        {
            DropIndex("Platform.ApplicationSettings", "IX_AppCategoryKeyAndMessagingGroup");
            CreateIndex("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey", "MessagingGroup_Id" }, unique: true, name: "IX_AppCategoryAndKey");
        }
    }
}
