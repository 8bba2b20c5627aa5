namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ApplicationSettingsAgain : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(ApplicationSettingsAgain));
        
        public override void Up()
        {
            this.AddColumn("Platform.ApplicationSettingCategories", "Visibility", c => c.String());
            this.AddColumn("Platform.ApplicationSettingCategories", "ParentId", c => c.Int());
            this.AddColumn("Platform.ApplicationSettings", "Advanced", c => c.Boolean(nullable: false, defaultValue: false));
            this.AddColumn("Platform.ApplicationSettings", "Visibilities", c => c.String());
            this.AddColumn("Platform.ApplicationSettings", "No_Visibilities", c => c.String());
            this.CreateIndex("Platform.ApplicationSettingCategories", "ParentId");
            this.AddForeignKey("Platform.ApplicationSettingCategories", "ParentId", "Platform.ApplicationSettingCategories", "Id");
        }
        
        public override void Down()
        {
            this.DropForeignKey("Platform.ApplicationSettingCategories", "ParentId", "Platform.ApplicationSettingCategories");
            this.DropIndex("Platform.ApplicationSettingCategories", new[] { "ParentId" });
            this.DropColumn("Platform.ApplicationSettings", "No_Visibilities");
            this.DropColumn("Platform.ApplicationSettings", "Visibilities");
            this.DropColumn("Platform.ApplicationSettings", "Advanced");
            this.DropColumn("Platform.ApplicationSettingCategories", "ParentId");
            this.DropColumn("Platform.ApplicationSettingCategories", "Visibility");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201811141429009_ApplicationSettingsAgain"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
