namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ModuleSynchronizations : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModuleSynchronizations));
        
        string IMigrationMetadata.Id
        {
            get { return "201301310635383_ModuleSynchronizations"; }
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
