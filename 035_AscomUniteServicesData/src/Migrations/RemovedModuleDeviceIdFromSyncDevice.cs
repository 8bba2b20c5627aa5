/*
 * Drops the ModuleDeviceId column from Platform.SyncDevices, and Down restores it as a required
 * integer.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed class RemovedModuleDeviceIdFromSyncDevice : System.Data.Entity.Migrations.DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemovedModuleDeviceIdFromSyncDevice));

        string IMigrationMetadata.Id
        {
            get { return "201305130908264_RemovedModuleDeviceIdFromSyncDevice"; }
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
            // Dropping the column discards its stored values.
            DropColumn("Platform.SyncDevices", "ModuleDeviceId");
        }
        
        public override void Down()
        {
            // Every row gets 0 on restore, not its earlier value. The default is what lets a NOT
            // NULL column be added to rows that already exist.
            AddColumn("Platform.SyncDevices", "ModuleDeviceId", c => c.Int(nullable: false, defaultValue: 0));
        }
    }
}
