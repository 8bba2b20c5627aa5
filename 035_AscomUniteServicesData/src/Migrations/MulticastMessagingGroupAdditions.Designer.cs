namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class MulticastMessagingGroupAdditions : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MulticastMessagingGroupAdditions));
        
        string IMigrationMetadata.Id
        {
            get { return "201302180554295_MulticastMessagingGroupAdditions"; }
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
