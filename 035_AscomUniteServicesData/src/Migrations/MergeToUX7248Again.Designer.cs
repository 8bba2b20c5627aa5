using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class MergeToUX7248Again : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MergeToUX7248Again));
        
        string IMigrationMetadata.Id
        {
            get { return "202002122338501_MergeToUX7248Again"; }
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
