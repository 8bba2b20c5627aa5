namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class RemoveEmptyIndexAnnotationFromSettingKey : DbMigration
    {
        public override void Up()
        {
            DropIndex("Platform.ApplicationSettings", new[] { "SettingKey" });
        }
        
        public override void Down()
        {
            CreateIndex("Platform.ApplicationSettings", "SettingKey");
        }
    }
}
