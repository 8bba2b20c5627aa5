namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddAdSyncOptionallyEnableNumericalUserIdAndPin : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddAdSyncOptionallyEnableNumericalUserIdAndPin));
        
        string IMigrationMetadata.Id
        {
            get { return "202001281545350_AddAdSyncOptionallyEnableNumericalUserIdAndPin"; }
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
            AddColumn("Platform.ActiveDirectories", "EnablePinSetting", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("Platform.ActiveDirectories", "EnableNumericalUserIdSetting", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.ActiveDirectories", "EnableNumericalUserIdSetting");
            DropColumn("Platform.ActiveDirectories", "EnablePinSetting");
        }
    }
}
