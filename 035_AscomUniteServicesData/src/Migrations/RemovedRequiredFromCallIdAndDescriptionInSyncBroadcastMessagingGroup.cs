/*
 * Entity Framework migration that makes Description and CallId on
 * Platform.SyncBroadcastMessagingGroups plain strings, which are nullable and have no length
 * limit. Rolling back restores the not-null, 100-character definition that the creating migration
 * used.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed class RemovedRequiredFromCallIdAndDescriptionInSyncBroadcastMessagingGroup : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AlterColumn("Platform.SyncBroadcastMessagingGroups", "Description", c => c.String());
            AlterColumn("Platform.SyncBroadcastMessagingGroups", "CallId", c => c.String());
        }
        
        public override void Down()
        {
            // Restoring not null and the 100-character limit can fail if rows now hold nulls or
            // longer values in these columns.
            AlterColumn("Platform.SyncBroadcastMessagingGroups", "CallId", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("Platform.SyncBroadcastMessagingGroups", "Description", c => c.String(nullable: false, maxLength: 100));
        }
        string IMigrationMetadata.Id {
            get { return "201304231057265_RemovedRequiredFromCallIdAndDescriptionInSyncBroadcastMessagingGroup"; }
        }

        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }

        /// <summary>
        /// The ResourceManager is keyed by this type, so Target reads this migration's own resource
        /// file.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(RemovedRequiredFromCallIdAndDescriptionInSyncBroadcastMessagingGroup));
    }
}
