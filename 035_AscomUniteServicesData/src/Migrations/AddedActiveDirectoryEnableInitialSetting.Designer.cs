namespace Ascom.Unite.Services.Data.Migrations {
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.CodeDom.Compiler;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddedActiveDirectoryEnableInitialSetting : DbMigration, IMigrationMetadata {
        
        public override void Up() {
            AddColumn("Platform.ActiveDirectories", "EnableInitialSetting", c => c.Int(nullable: false));
        }
        
        public override void Down() {
            DropColumn("Platform.ActiveDirectories", "EnableInitialSetting");
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedActiveDirectoryEnableInitialSetting));
        
        string IMigrationMetadata.Id {
            get { return "201505061356342_AddedActiveDirectoryEnableInitialSetting"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
