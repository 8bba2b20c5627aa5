namespace Ascom.Unite.Services.Data.Migrations {
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddViewClientSettingEventKind : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddViewClientSettingEventKind));
        
        string IMigrationMetadata.Id {
            get { return "201311071029119_AddViewClientSettingEventKind"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
