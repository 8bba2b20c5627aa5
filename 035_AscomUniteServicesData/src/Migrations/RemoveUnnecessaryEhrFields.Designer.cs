using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations {
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class RemoveUnnecessaryEhrFields : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveUnnecessaryEhrFields));
        
        string IMigrationMetadata.Id {
            get { return "201603072323287_RemoveUnnecessaryEhrFields"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
