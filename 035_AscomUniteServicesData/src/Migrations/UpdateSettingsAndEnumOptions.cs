namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class UpdateSettingsAndEnumOptions : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdateSettingsAndEnumOptions));
        
        public override void Up()
        {
            DropForeignKey("Connect.DriverSettings", "Driver_Id", "Connect.Drivers");
            DropForeignKey("Connect.DriverSettings", "Setting_Id", "Connect.Settings");
            DropForeignKey("Connect.ImagePresentationServerSettings", "ImagePresentationServer_Id", "Connect.ImagePresentationServers");
            DropForeignKey("Connect.ImagePresentationServerSettings", "Setting_Id", "Connect.Settings");
            DropForeignKey("Connect.SettingEnumOptions", "Setting_Id", "Connect.Settings");
            DropIndex("Connect.SettingEnumOptions", new[] { "Setting_Id" });
            DropIndex("Connect.DriverSettings", new[] { "Driver_Id" });
            DropIndex("Connect.DriverSettings", new[] { "Setting_Id" });
            DropIndex("Connect.ImagePresentationServerSettings", new[] { "ImagePresentationServer_Id" });
            DropIndex("Connect.ImagePresentationServerSettings", new[] { "Setting_Id" });
            AddColumn("Connect.Settings", "Driver_Id", c => c.Int());
            AddColumn("Connect.Settings", "ImagePresentationServer_Id", c => c.Int());
            AlterColumn("Connect.SettingEnumOptions", "Setting_Id", c => c.Guid(nullable: false));
            CreateIndex("Connect.Settings", "Driver_Id");
            CreateIndex("Connect.Settings", "ImagePresentationServer_Id");
            CreateIndex("Connect.SettingEnumOptions", "Setting_Id");
            AddForeignKey("Connect.Settings", "Driver_Id", "Connect.Drivers", "Id");
            AddForeignKey("Connect.Settings", "ImagePresentationServer_Id", "Connect.ImagePresentationServers", "Id");
            AddForeignKey("Connect.SettingEnumOptions", "Setting_Id", "Connect.Settings", "Id");
            DropTable("Connect.DriverSettings");
            DropTable("Connect.ImagePresentationServerSettings");
        }
        
        public override void Down()
        {
            CreateTable(
                "Connect.ImagePresentationServerSettings",
                c => new
                    {
                        ImagePresentationServer_Id = c.Int(nullable: false),
                        Setting_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ImagePresentationServer_Id, t.Setting_Id });
            
            CreateTable(
                "Connect.DriverSettings",
                c => new
                    {
                        Driver_Id = c.Int(nullable: false),
                        Setting_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Driver_Id, t.Setting_Id });
            
            DropForeignKey("Connect.SettingEnumOptions", "Setting_Id", "Connect.Settings");
            DropForeignKey("Connect.Settings", "ImagePresentationServer_Id", "Connect.ImagePresentationServers");
            DropForeignKey("Connect.Settings", "Driver_Id", "Connect.Drivers");
            DropIndex("Connect.SettingEnumOptions", new[] { "Setting_Id" });
            DropIndex("Connect.Settings", new[] { "ImagePresentationServer_Id" });
            DropIndex("Connect.Settings", new[] { "Driver_Id" });
            AlterColumn("Connect.SettingEnumOptions", "Setting_Id", c => c.Guid());
            DropColumn("Connect.Settings", "ImagePresentationServer_Id");
            DropColumn("Connect.Settings", "Driver_Id");
            CreateIndex("Connect.ImagePresentationServerSettings", "Setting_Id");
            CreateIndex("Connect.ImagePresentationServerSettings", "ImagePresentationServer_Id");
            CreateIndex("Connect.DriverSettings", "Setting_Id");
            CreateIndex("Connect.DriverSettings", "Driver_Id");
            CreateIndex("Connect.SettingEnumOptions", "Setting_Id");
            AddForeignKey("Connect.SettingEnumOptions", "Setting_Id", "Connect.Settings", "Id", cascadeDelete: false);
            AddForeignKey("Connect.ImagePresentationServerSettings", "Setting_Id", "Connect.Settings", "Id", cascadeDelete: true);
            AddForeignKey("Connect.ImagePresentationServerSettings", "ImagePresentationServer_Id", "Connect.ImagePresentationServers", "Id", cascadeDelete: true);
            AddForeignKey("Connect.DriverSettings", "Setting_Id", "Connect.Settings", "Id", cascadeDelete: true);
            AddForeignKey("Connect.DriverSettings", "Driver_Id", "Connect.Drivers", "Id", cascadeDelete: true);
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201705031748455_UpdateSettingsAndEnumOptions"; }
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
