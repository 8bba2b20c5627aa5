/*
 * Adds a non-nullable IsImported flag to Platform.SyncMulticastMessagingGroups on Up and drops it
 * on Down. It is an Entity Framework code-first migration, and its Id, Source and Target come from
 * the explicit IMigrationMetadata members.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddIsImportedToSyncMulticastMessagingGroup : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// The ResourceManager looks up resources under this class's full name, and only the Target
        /// property reads from it.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsImportedToSyncMulticastMessagingGroup));

        string IMigrationMetadata.Id
        {
            get { return "201305081152537_AddIsImportedToSyncMulticastMessagingGroup"; }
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
            // The false default fills every row already in the table, so adding a NOT NULL column
            // to a populated table does not fail.
            AddColumn("Platform.SyncMulticastMessagingGroups", "IsImported", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncMulticastMessagingGroups", "IsImported");
        }
    }
}
