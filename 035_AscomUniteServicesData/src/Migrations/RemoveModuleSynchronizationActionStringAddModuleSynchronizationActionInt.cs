/*
 * Replaces the string CurrentAction column of Platform.ModuleSynchronizations with a non-nullable
 * int Action column in Up, and does the reverse in Down. No values are converted between the two
 * columns.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed class RemoveModuleSynchronizationActionStringAddModuleSynchronizationActionInt : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveModuleSynchronizationActionStringAddModuleSynchronizationActionInt));

        string IMigrationMetadata.Id
        {
            get { return "201302180804370_RemoveModuleSynchronizationActionStringAddModuleSynchronizationActionInt"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }

        public override void Up()
        {
            // A non-nullable column added to a table that may already have rows needs a default.
            // EF supplies the type's default, which is 0 for int.
            this.AddColumn("Platform.ModuleSynchronizations", "Action", c => c.Int(nullable: false));
            this.DropColumn("Platform.ModuleSynchronizations", "CurrentAction");
        }
        
        public override void Down()
        {
            this.AddColumn("Platform.ModuleSynchronizations", "CurrentAction", c => c.String());
            // CurrentAction comes back null on each row, and the Action values are lost.
            this.DropColumn("Platform.ModuleSynchronizations", "Action");
        }
    }
}
