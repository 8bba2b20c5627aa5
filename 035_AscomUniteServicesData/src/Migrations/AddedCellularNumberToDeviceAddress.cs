/*
 * Adds an optional CellularNumber string column, capped at 100 characters, to
 * Platform.DeviceAddresses. Down drops the column with its values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AddedCellularNumberToDeviceAddress : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.DeviceAddresses", "CellularNumber", c => c.String(maxLength: 100));
        }
        
        public override void Down()
        {
            DropColumn("Platform.DeviceAddresses", "CellularNumber");
        }
    }
}
