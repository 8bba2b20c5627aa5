/*
 * Adds the same four required Boolean flags to StaffAllocation.Events that the template migration
 * adds to StaffAllocation.EventTemplates. Down drops them in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddedNewEventPropertiesForView : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.Events", "ShowInView", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.Events", "Dispatchable", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.Events", "RunMessagingEscalation", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.Events", "ExternalClear", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Dropping these columns discards every stored flag value, so reapplying Up cannot
            // bring them back.
            DropColumn("StaffAllocation.Events", "ExternalClear");
            DropColumn("StaffAllocation.Events", "RunMessagingEscalation");
            DropColumn("StaffAllocation.Events", "Dispatchable");
            DropColumn("StaffAllocation.Events", "ShowInView");
        }
    }
}
