/*
 * Entity Framework migration that adds a TemplateRevision string column to
 * StaffAllocation.Integrations, and whose Down step reverses it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AddTemplateRevisionToIntegrations : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.Integrations", "TemplateRevision", c => c.String());
        }

        public override void Down()
        {
            // Rolling back drops the column together with any values it holds.
            DropColumn("StaffAllocation.Integrations", "TemplateRevision");
        }
    }
}
