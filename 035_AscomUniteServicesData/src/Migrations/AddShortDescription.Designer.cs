namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.CodeDom.Compiler;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddShortDescription : DbMigration, IMigrationMetadata {
        
        public override void Up() {
            AddColumn("Platform.Locations", "ShortDescription", c => c.String());
        }
        
        public override void Down() {
            DropColumn("Platform.Locations", "ShortDescription");
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddShortDescription));
        
        string IMigrationMetadata.Id {
            get { return "201504022020454_Add ShortDescription"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
