namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class DetectedBeacon : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DetectedBeacon));
        
        string IMigrationMetadata.Id
        {
            get { return "201707041151344_DetectedBeacon"; }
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
