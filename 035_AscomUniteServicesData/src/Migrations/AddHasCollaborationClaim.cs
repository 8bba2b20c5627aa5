/*
 * Adds a required boolean HasCollaborationClaim column to Platform.Users. Down drops the column
 * again, together with every value stored in it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AddHasCollaborationClaim : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Users", "HasCollaborationClaim", c => c.Boolean(nullable: false));
        }

        public override void Down()
        {
            DropColumn("Platform.Users", "HasCollaborationClaim");
        }
    }
}
