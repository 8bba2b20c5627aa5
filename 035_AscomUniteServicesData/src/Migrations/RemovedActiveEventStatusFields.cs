/*
 * Drops six boolean state and status columns from EventView.ActiveEvents, and Down adds them back
 * in reverse order. As in the other migrations, Entity Framework reads the Id and target model
 * through IMigrationMetadata.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
	public sealed class RemovedActiveEventStatusFields : DbMigration, IMigrationMetadata
	{
		/// <summary>
		/// The resources are looked up by this class's full type name. Only Target reads them.
		/// </summary>
		private readonly ResourceManager Resources = new ResourceManager(typeof(RemovedActiveEventStatusFields));

		public override void Up()
		{
			DropColumn("EventView.ActiveEvents", "StateActivated");
			DropColumn("EventView.ActiveEvents", "StateDeactivated");
			DropColumn("EventView.ActiveEvents", "StatusUserPresence");
			DropColumn("EventView.ActiveEvents", "StatusUserAck");
			DropColumn("EventView.ActiveEvents", "StatusSilencedEquipment");
			DropColumn("EventView.ActiveEvents", "StatusUnhandled");
		}
		
		public override void Down()
		{
			// Down restores only the schema. The flag values lost in Up are not recovered, and the
			// re-added non-nullable columns must get some value for existing rows.
			AddColumn("EventView.ActiveEvents", "StatusUnhandled", c => c.Boolean(nullable: false));
			AddColumn("EventView.ActiveEvents", "StatusSilencedEquipment", c => c.Boolean(nullable: false));
			AddColumn("EventView.ActiveEvents", "StatusUserAck", c => c.Boolean(nullable: false));
			AddColumn("EventView.ActiveEvents", "StatusUserPresence", c => c.Boolean(nullable: false));
			AddColumn("EventView.ActiveEvents", "StateDeactivated", c => c.Boolean(nullable: false));
			AddColumn("EventView.ActiveEvents", "StateActivated", c => c.Boolean(nullable: false));
		}

        string IMigrationMetadata.Id
        {
            // This string is matched exactly against the migrations history, so it must stay
            // exactly as written, spaces included.
            get { return "201301291214237_Removed ActiveEventStatusFields"; }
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
