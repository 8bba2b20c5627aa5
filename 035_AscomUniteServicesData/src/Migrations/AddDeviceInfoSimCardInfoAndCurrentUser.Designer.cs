namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddDeviceInfoSimCardInfoAndCurrentUser : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDeviceInfoSimCardInfoAndCurrentUser));
        
        string IMigrationMetadata.Id
        {
            get { return "201905211351122_AddDeviceInfoSimCardInfoAndCurrentUser"; }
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
