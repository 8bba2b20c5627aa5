/*
 * Renames one Platform.Limitations column, changing only the case of a single letter, and Down
 * renames it back. The metadata members supply the Id and target model.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
	public sealed class RenamedMaxNoMCastGroupMembersMaxNoMcastGroupMembers : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(RenamedMaxNoMCastGroupMembersMaxNoMcastGroupMembers));

		public override void Up()
		{
			// A rename, unlike dropping and re-adding the column, keeps the stored limit values.
			RenameColumn("Platform.Limitations", "MaxNoMCastGroupMembers", "MaxNoMcastGroupMembers");
		}
		
		public override void Down()
		{
			// This is the exact reverse of Up, so upgrading and then downgrading leaves the
			// original column name.
			RenameColumn("Platform.Limitations", "MaxNoMcastGroupMembers", "MaxNoMCastGroupMembers");
		}

        string IMigrationMetadata.Id
        {
            get { return "201301301530007_RenamedMaxNoMCastGroupMembersMaxNoMcastGroupMembers"; }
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
