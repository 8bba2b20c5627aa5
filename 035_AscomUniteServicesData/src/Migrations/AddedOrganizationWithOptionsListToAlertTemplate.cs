/*
 * Replaces the organization ID list column on alert templates with an organization-with-options
 * list column, in both directions.
 */
using System;
using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddedOrganizationWithOptionsListToAlertTemplate : DbMigration
    {
        public override void Up()
        {
	        AddColumn("Platform.AlertTemplates", "OrganizationWithOptionsList", c => c.String());
	        // Nothing is copied across, so the new column starts null on every row and the old
	        // values go with the dropped column.
	        DropColumn("Platform.AlertTemplates", "OrganizationIdList");
        }
        
        public override void Down()
        {
			AddColumn("Platform.AlertTemplates", "OrganizationIdList", c => c.String());
			DropColumn("Platform.AlertTemplates", "OrganizationWithOptionsList");
        }
    }
}
