namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddHasCollaborationClaim : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddHasCollaborationClaim));
        
        string IMigrationMetadata.Id
        {
            get { return "201910280700106_AddHasCollaborationClaim"; }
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
