namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ApplicationSettingsMore : DbMigration, IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApplicationSettingsMore));
        
        string IMigrationMetadata.Id {
            get { return "201810221656141_ApplicationSettingsMore"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            DropIndex("Platform.ApplicationSettingCategories", new[] { "ApplicationIdentifier" });
            DropPrimaryKey("Platform.ApplicationSettings");
            AddColumn("Platform.ApplicationSettingCategories", "CategoryKey", c => c.String(nullable: false, maxLength: 128));
            Sql("UPDATE Platform.ApplicationSettingCategories SET CategoryKey = CAST(Id AS nvarchar(128))");
            AddColumn("Platform.ApplicationSettings", "CategoryKey", c => c.String(nullable: false, maxLength: 128));
            AddColumn("Platform.ApplicationSettings", "ReadOnly", c => c.Boolean(nullable: false));
            AddColumn("Platform.ApplicationSettings", "PreviousValue", c => c.String());
            AddPrimaryKey("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "CategoryKey", "SettingKey" });
            CreateIndex("Platform.ApplicationSettingCategories", new[] { "ApplicationIdentifier", "CategoryKey" }, unique: true, name: "IX_AppAndKey");
        }
        
        public override void Down() {
            DropIndex("Platform.ApplicationSettingCategories", "IX_AppAndKey");
            DropPrimaryKey("Platform.ApplicationSettings");
            DropColumn("Platform.ApplicationSettings", "PreviousValue");
            DropColumn("Platform.ApplicationSettings", "ReadOnly");
            DropColumn("Platform.ApplicationSettings", "CategoryKey");
            DropColumn("Platform.ApplicationSettingCategories", "CategoryKey");
            AddPrimaryKey("Platform.ApplicationSettings", new[] { "ApplicationIdentifier", "SettingKey" });
            CreateIndex("Platform.ApplicationSettingCategories", "ApplicationIdentifier");
        }
    }
}
