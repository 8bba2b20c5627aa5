namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddDomainContainerToActiveDirectoryTable : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDomainContainerToActiveDirectoryTable));
        string IMigrationMetadata.Id
        {
            get { return "201401290734442_AddDomainContainerToActiveDirectoryTable"; }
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
