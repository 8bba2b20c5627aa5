/*
 * Adds three nullable string columns to alert deliveries and drops them on Down in reverse order.
 */
using System;
using System.Data.Entity.Migrations;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
    public partial class ExtendAlertDelivery : DbMigration
    {
        public override void Up()
        {
            // No maximum length is given, so each column is unbounded, and existing deliveries
            // hold null in all three.
            AddColumn("Platform.AlertDeliveries", "SubAddress", c => c.String());
            AddColumn("Platform.AlertDeliveries", "Ip", c => c.String());
            AddColumn("Platform.AlertDeliveries", "Service", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.AlertDeliveries", "Service");
            DropColumn("Platform.AlertDeliveries", "Ip");
            DropColumn("Platform.AlertDeliveries", "SubAddress");
        }
    }
}
