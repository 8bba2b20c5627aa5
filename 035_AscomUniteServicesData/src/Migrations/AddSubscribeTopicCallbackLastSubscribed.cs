/*
 * Schema migration that adds a non-nullable LastSubscribed date-time column and a non-nullable
 * integer SubscribeWithCallbackState column to Platform.SubscribeTopicCallbacks, and drops both on
 * rollback. Entity Framework reads the metadata properties to identify this step, then calls Up or
 * Down.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class AddSubscribeTopicCallbackLastSubscribed : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Reads resources embedded under this class's full name, and Target takes its value from
        /// here.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSubscribeTopicCallbackLastSubscribed));

        string IMigrationMetadata.Id
        {
            get { return "201304120713308_AddSubscribeTopicCallbackLastSubscribed"; }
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
            AddColumn("Platform.SubscribeTopicCallbacks", "LastSubscribed", c => c.DateTime(nullable: false));
            AddColumn("Platform.SubscribeTopicCallbacks", "SubscribeWithCallbackState", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Drops the columns in the reverse of the order Up added them.
            DropColumn("Platform.SubscribeTopicCallbacks", "SubscribeWithCallbackState");
            DropColumn("Platform.SubscribeTopicCallbacks", "LastSubscribed");
        }
    }
}
