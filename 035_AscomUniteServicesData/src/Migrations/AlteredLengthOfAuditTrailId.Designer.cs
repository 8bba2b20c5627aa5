namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class AlteredLengthOfAuditTrailId : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AlteredLengthOfAuditTrailId));
        
        string IMigrationMetadata.Id
        {
            get { return "201506291515042_AlteredLengthOfAuditTrailId"; }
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
