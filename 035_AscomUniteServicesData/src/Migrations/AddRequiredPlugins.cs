/*
 * Adds a nullable string column for required plugins to integration templates; existing rows get
 * null, and Down drops it with its contents.
 */
using System;
using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class AddRequiredPlugins : DbMigration
    {
        public override void Up()
        {
	        AddColumn("StaffAllocation.IntegrationTemplates", "RequiredPlugins", c => c.String());
        }
        
        public override void Down()
        {
			DropColumn("StaffAllocation.IntegrationTemplates", "RequiredPlugins");
        }
    }
}
