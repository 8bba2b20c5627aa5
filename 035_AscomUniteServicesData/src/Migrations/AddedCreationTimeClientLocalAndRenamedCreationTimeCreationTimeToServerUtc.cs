/*
 * Changes the UniteMessages and UniteMessageRecipients tables in a reversible Entity Framework
 * migration. Up renames two time columns and adds one column, and Down undoes each of those steps
 * so the schema returns to its earlier shape.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class AddedCreationTimeClientLocalAndRenamedCreationTimeCreationTimeToServerUtc : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedCreationTimeClientLocalAndRenamedCreationTimeCreationTimeToServerUtc));

        public override void Up()
        {
            // Renaming rather than dropping and re-adding keeps the values already stored in the
            // column.
            this.RenameColumn("Platform.UniteMessages", "CreationTime", "CreationTimeServerUtc");
            this.AddColumn("Platform.UniteMessages", "CreationTimeClientLocal", c => c.DateTime(nullable: false));
            this.RenameColumn("Platform.UniteMessageRecipients", "UsdResponseReceived", "UsdResponseReceivedServerUtc");
        }

        public override void Down()
        {
            this.RenameColumn("Platform.UniteMessages", "CreationTimeServerUtc", "CreationTime");
            // Unlike the two renames, dropping the added column discards whatever values it held.
            this.DropColumn("Platform.UniteMessages", "CreationTimeClientLocal");
            this.RenameColumn("Platform.UniteMessageRecipients", "UsdResponseReceivedServerUtc", "UsdResponseReceived");
        }

        string IMigrationMetadata.Id
        {
            // Entity Framework records this Id in its migration history to tell whether this
            // migration has already been applied.
            get { return "201304170840175_AddedCreationTimeClientLocalAndRenamedCreationTimeCreationTimeToServerUtc"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }
    }
}
