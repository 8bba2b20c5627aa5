/*
 * Adds four non-nullable integer columns holding group member limits to the Platform.Limitations
 * table, and Down drops them again. Entity Framework runs Up or Down and reads this migration's
 * identity and resulting model through the explicit IMigrationMetadata members.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
	public sealed class AddedMessagingGroupLimitations : DbMigration, IMigrationMetadata
	{
		/// <summary>
		/// The resources are looked up by this class's full type name. Only Target reads them.
		/// </summary>
		private readonly ResourceManager Resources = new ResourceManager(typeof(AddedMessagingGroupLimitations));

		public override void Up()
		{
			AddColumn("Platform.Limitations", "MaxNoMembersInSeqGroup", c => c.Int(nullable: false));
			AddColumn("Platform.Limitations", "MaxNoSeqGroupMembers", c => c.Int(nullable: false));
			AddColumn("Platform.Limitations", "MaxNoMembersInMcastGroup", c => c.Int(nullable: false));
			AddColumn("Platform.Limitations", "MaxNoMCastGroupMembers", c => c.Int(nullable: false));
		}
		
		public override void Down()
		{
			// Drops run in the reverse order of Up, so the downgrade mirrors the upgrade step by
			// step.
			DropColumn("Platform.Limitations", "MaxNoMCastGroupMembers");
			DropColumn("Platform.Limitations", "MaxNoMembersInMcastGroup");
			DropColumn("Platform.Limitations", "MaxNoSeqGroupMembers");
			DropColumn("Platform.Limitations", "MaxNoMembersInSeqGroup");
		}

        string IMigrationMetadata.Id
        {
            // Entity Framework stores this Id in its migrations history and orders migrations by
            // it. It must not change once the migration has been applied.
            get { return "201301301339356_AddedMessagingGroupLimitations"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // Returns the model snapshot the database matches after Up, read from the "Target"
            // resource.
            get { return Resources.GetString("Target"); }
        }
    }
}
