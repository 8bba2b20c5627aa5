/*
 * Schema migration that adds a string Title column to Platform.SyncUsers and drops it on rollback.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class AddSyncUserTitle : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof (AddSyncUserTitle));

        string IMigrationMetadata.Id
        {
            // Entity Framework orders migrations by this Id and records it in the history table
            // once applied, so it must stay unique and unchanged.
            get { return "201304100936417_AddSyncUserTitle"; }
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
            // With no arguments the column allows nulls, so existing rows simply get null.
            AddColumn("Platform.SyncUsers", "Title", c => c.String());
        }

        public override void Down()
        {
            DropColumn("Platform.SyncUsers", "Title");
        }
    }
}
