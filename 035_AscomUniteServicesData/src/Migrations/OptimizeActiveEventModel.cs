/*
 * Removes the rowversion Timestamp column from EventView.ActiveEvents, and Down restores it. The
 * metadata members supply Entity Framework with the Id and target model.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
	public sealed class OptimizeActiveEventModel : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(OptimizeActiveEventModel));

		public override void Up()
		{
			DropColumn("EventView.ActiveEvents", "Timestamp");
		}
		
		public override void Down()
		{
			// The database generates rowversion values for every existing row itself, so the
			// column can be re-added as non-nullable without a default.
			AddColumn("EventView.ActiveEvents", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
		}
		
        string IMigrationMetadata.Id
        {
            get { return "201301301000277_OptimizeActiveEventModel"; }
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
