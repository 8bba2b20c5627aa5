using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class SyncMulticastMessagingGroupsAndSyncMulticastMessagingGroupMembers : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SyncMulticastMessagingGroupsAndSyncMulticastMessagingGroupMembers));
        
        string IMigrationMetadata.Id
        {
            get { return "201304241600208_SyncMulticastMessagingGroupsAndSyncMulticastMessagingGroupMembers"; }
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
