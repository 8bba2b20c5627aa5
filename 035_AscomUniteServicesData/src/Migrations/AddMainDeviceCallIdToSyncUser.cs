/*
 * Adds a MainDeviceCallId string column to Platform.SyncUsers, and Down drops it. This is an
 * Entity Framework migration with explicit metadata.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddMainDeviceCallIdToSyncUser : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddMainDeviceCallIdToSyncUser));

        string IMigrationMetadata.Id
        {
            get { return "201305070759209_AddMainDeviceCallIdToSyncUser"; }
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
            // No nullable or maxLength argument is given, so the column accepts nulls and existing
            // rows hold null after Up.
            AddColumn("Platform.SyncUsers", "MainDeviceCallId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncUsers", "MainDeviceCallId");
        }
    }
}
