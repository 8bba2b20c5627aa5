/*
 * Adds a non-null IsDeleteMessage flag to Platform.UniteMessageArchiveItems and drops it on Down;
 * the metadata members give the migration's ordered Id and its target model.
 */
using System;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class AddIsDeleteMessageToUniteMessageArchiveItems : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsDeleteMessageToUniteMessageArchiveItems));
    
        public override void Up()
        {
			// The default of false fills every existing row, which is what allows a non-null
			// column to be added to a table that already holds data.
			AddColumn("Platform.UniteMessageArchiveItems", "IsDeleteMessage", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
			DropColumn("Platform.UniteMessageArchiveItems", "IsDeleteMessage");
        }

        string IMigrationMetadata.Id
        {
            get { return "201308081210215_AddIsDeleteMessageToUniteMessageArchiveItems"; }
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
