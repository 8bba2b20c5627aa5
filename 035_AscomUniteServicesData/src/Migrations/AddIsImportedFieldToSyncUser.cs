/*
 * Adds a non-null IsImported flag to Platform.SyncUsers, removes it on Down, and reports the
 * migration Id and target model through IMigrationMetadata.
 */
using System;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class AddIsImportedFieldToSyncUser : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsImportedFieldToSyncUser));
    
        public override void Up()
        {
			// Existing rows receive false from the default, so the non-null column can be added
			// without supplying a value per row.
			AddColumn("Platform.SyncUsers", "IsImported", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
			DropColumn("Platform.SyncUsers", "IsImported");
        }

        string IMigrationMetadata.Id
        {
            // The numeric prefix of the Id orders this migration among the others.
            get { return "201308301313535_AddIsImportedFieldToSyncUser"; }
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
