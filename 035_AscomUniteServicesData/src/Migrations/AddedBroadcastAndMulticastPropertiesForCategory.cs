/*
 * Entity Framework code-first migration that adds two boolean columns, Broadcast and Multicast, to
 * Platform.Categories. Up adds them and Down removes them. The metadata gives the fixed Id that EF
 * records as applied, no Source model, and a Target model string read from the class's embedded
 * resources.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddedBroadcastAndMulticastPropertiesForCategory : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedBroadcastAndMulticastPropertiesForCategory));

        string IMigrationMetadata.Id
        {
            get { return "201301101005260_AddedBroadcastAndMulticastPropertiesForCategory"; }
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
            // Both columns are non-nullable, so every row must end up with a Broadcast and a
            // Multicast value.
            AddColumn("Platform.Categories", "Broadcast", c => c.Boolean(nullable: false));
            AddColumn("Platform.Categories", "Multicast", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // The columns are dropped in the reverse of the order Up added them.
            DropColumn("Platform.Categories", "Multicast");
            DropColumn("Platform.Categories", "Broadcast");
        }
    }
}
