namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddMapVersionToIntegration : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddMapVersionToIntegration));
        string IMigrationMetadata.Id
        {
            get { return "201401302047122_AddMapVersionToIntegration"; }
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
