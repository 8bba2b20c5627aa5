/*
 * Adds a non-nullable IsImported flag to Platform.SyncSequentialMessagingGroups on Up and drops it
 * on Down, as an Entity Framework migration that carries its own metadata.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed class AddIsImportedToSyncSequentialMessagingGroup : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsImportedToSyncSequentialMessagingGroup));

        string IMigrationMetadata.Id
        {
            get { return "201305081055387_AddIsImportedToSyncSequentialMessagingGroup"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // Target is the model snapshot after this migration, read from the resource entry
            // named Target that is embedded with this class.
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // Existing rows receive false through the default, which the NOT NULL constraint
            // requires.
            AddColumn("Platform.SyncSequentialMessagingGroups", "IsImported", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncSequentialMessagingGroups", "IsImported");
        }
    }
}
