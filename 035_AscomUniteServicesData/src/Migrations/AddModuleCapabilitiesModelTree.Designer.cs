namespace Ascom.Unite.Services.Data.Migrations {
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.Utilities;
    using System.Data.Entity.Spatial;
    
    public sealed partial class AddModuleCapabilitiesModelTree : DbMigration, IMigrationMetadata {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddModuleCapabilitiesModelTree));
        
        public AddModuleCapabilitiesModelTree() {
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
