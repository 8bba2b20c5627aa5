/*
 * Renames the InterfaceIds column to ModuleCategoryIds in Platform.SyncBroadcastMessagingGroups
 * and in Platform.SyncMulticastMessagingGroups. Because the columns are renamed rather than
 * dropped and re-added, their data is kept. Down renames them back.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class RenameSyncMulticastMessagingGroupInterfaceIdsAndSyncBroadcastMessagingGroupInterfaceIds : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameSyncMulticastMessagingGroupInterfaceIdsAndSyncBroadcastMessagingGroupInterfaceIds));

        string IMigrationMetadata.Id
        {
            get { return "201304251356569_RenameSyncMulticastMessagingGroupInterfaceIdsAndSyncBroadcastMessagingGroupInterfaceIds"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // Each call renames the column in place, keeping its type and values. Entity model
            // properties must use the new name after Up.
            RenameColumn("Platform.SyncBroadcastMessagingGroups", "InterfaceIds", "ModuleCategoryIds");
            RenameColumn("Platform.SyncMulticastMessagingGroups", "InterfaceIds", "ModuleCategoryIds");
        }
        
        public override void Down()
        {
            // Down reverses both renames, which restores the schema exactly as it was before Up.
            RenameColumn("Platform.SyncBroadcastMessagingGroups", "ModuleCategoryIds", "InterfaceIds");
            RenameColumn("Platform.SyncMulticastMessagingGroups", "ModuleCategoryIds", "InterfaceIds");
        }
    }
}
