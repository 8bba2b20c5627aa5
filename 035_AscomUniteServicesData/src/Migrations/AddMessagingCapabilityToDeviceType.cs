/*
 * Adds an optional, unbounded string column MessagingCapability to Platform.DeviceTypes, and
 * existing rows read null. Down drops the column and its values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AddMessagingCapabilityToDeviceType : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.DeviceTypes", "MessagingCapability", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.DeviceTypes", "MessagingCapability");
        }
    }
}
