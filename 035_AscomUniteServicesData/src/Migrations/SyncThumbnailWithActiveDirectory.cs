namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed class SyncThumbnailWithActiveDirectory : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SyncThumbnailWithActiveDirectory));
        
        public override void Up() {
            this.AddColumn("Platform.ActiveDirectoryGroups", "SyncThumbnailWithActiveDirectory", c => c.Boolean(nullable: false, defaultValue: false));
            this.AddColumn("Platform.SyncActiveDirectoryUsers", "Thumbnail", c => c.Binary());
        }
        
        public override void Down() {
            this.DropColumn("Platform.SyncActiveDirectoryUsers", "Thumbnail");
            this.DropColumn("Platform.ActiveDirectoryGroups", "SyncThumbnailWithActiveDirectory");
        }
        
        string IMigrationMetadata.Id {
            get { return "201405071232327_SyncThumbnailWithActiveDirectory"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
