/*
 * Swaps the alert template location option list for a differently spelled column, adds a
 * sender-locked flag and drops a location-kinds column; Down reverses each step.
 */
using System;
using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class ModifyAlertDeliveryAndTemplate : DbMigration
    {
        public override void Up()
        {
	        AddColumn("Platform.AlertTemplates", "LocationWithOptionsList", c => c.String());
	        // The default of false fills existing rows, as the non-nullable column requires.
	        AddColumn("Platform.AlertTemplates", "IncludeSenderInAlertLocked", c => c.Boolean(nullable: false, defaultValue: false));
	        // Dropped without copying into the new column, so its values are lost.
	        DropColumn("Platform.AlertTemplates", "LocationWithOptionList");
	        DropColumn("Platform.AlertTemplates", "LocationKindsToDisplayInAlerterApplication");
        }
        
        public override void Down()
        {
            // Restored columns come back null, not with their former contents.
            AddColumn("Platform.AlertTemplates", "LocationKindsToDisplayInAlerterApplication", c => c.String());
            AddColumn("Platform.AlertTemplates", "LocationWithOptionList", c => c.String());
            DropColumn("Platform.AlertTemplates", "IncludeSenderInAlertLocked");
            DropColumn("Platform.AlertTemplates", "LocationWithOptionsList");
        }
    }
}
