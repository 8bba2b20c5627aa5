/*
 * Replaces the integer Status column and StatusDeactivatedSupported on EventView.ActiveEvents with
 * five separate non-nullable boolean columns; Down restores the two old columns and drops the five
 * new ones.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedActiveEventModel : DbMigration
    {
        public override void Up()
        {
            // No values are carried over from Status into the new flags, and the old column is
            // dropped afterward, so its data is lost on upgrade.
            AddColumn("EventView.ActiveEvents", "StateActivated", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusNursePresence", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusUserAck", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "StatusSilencedEquipment", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "StateDeactivatedSupported", c => c.Boolean(nullable: false));
            DropColumn("EventView.ActiveEvents", "Status");
            DropColumn("EventView.ActiveEvents", "StatusDeactivatedSupported");
        }
        
        public override void Down()
        {
            // Downgrade also loses data, because the restored Status column is not filled from the
            // dropped boolean columns.
            AddColumn("EventView.ActiveEvents", "StatusDeactivatedSupported", c => c.Boolean(nullable: false));
            AddColumn("EventView.ActiveEvents", "Status", c => c.Int(nullable: false));
            DropColumn("EventView.ActiveEvents", "StateDeactivatedSupported");
            DropColumn("EventView.ActiveEvents", "StatusSilencedEquipment");
            DropColumn("EventView.ActiveEvents", "StatusUserAck");
            DropColumn("EventView.ActiveEvents", "StatusNursePresence");
            DropColumn("EventView.ActiveEvents", "StateActivated");
        }
    }
}
