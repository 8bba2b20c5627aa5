/*
 * Adds five required integer columns to the UniteMessages table through an Entity Framework
 * migration. Down drops them again in the reverse order of their creation.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed class AddedPrioritySupportToUniteMessage : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedPrioritySupportToUniteMessage));

        public override void Up()
        {
            // All five columns are non-nullable ints. Up and Down must list the same five names,
            // or a rollback would leave a column behind or fail on one that does not exist.
            this.AddColumn("Platform.UniteMessages", "MessageKind", c => c.Int(nullable: false));
            this.AddColumn("Platform.UniteMessages", "UspIndicationCode", c => c.Int(nullable: false));
            this.AddColumn("Platform.UniteMessages", "PriorityKind", c => c.Int(nullable: false));
            this.AddColumn("Platform.UniteMessages", "UsdPriority", c => c.Int(nullable: false));
            this.AddColumn("Platform.UniteMessages", "UspPriority", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            this.DropColumn("Platform.UniteMessages", "UspPriority");
            this.DropColumn("Platform.UniteMessages", "UsdPriority");
            this.DropColumn("Platform.UniteMessages", "PriorityKind");
            this.DropColumn("Platform.UniteMessages", "UspIndicationCode");
            this.DropColumn("Platform.UniteMessages", "MessageKind");
        }

        string IMigrationMetadata.Id
        {
            get { return "201304151010375_AddedPrioritySupportToUniteMessage"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // Target is read under the key "Target" from the resources embedded for this class.
            // Entity Framework treats it as the model the database matches once this migration has
            // run.
            get { return this.Resources.GetString("Target"); }
        }
    }
}
