namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class RemoveModuleSynchronizationKindStringAddModuleSynchronizationKindInt : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveModuleSynchronizationKindStringAddModuleSynchronizationKindInt));
        
        string IMigrationMetadata.Id
        {
            get { return "201302140900035_RemoveModuleSynchronizationKindStringAddModuleSynchronizationKindInt"; }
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
