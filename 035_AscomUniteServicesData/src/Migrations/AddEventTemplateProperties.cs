/*
 * Adds four required Boolean flag columns to StaffAllocation.EventTemplates and drops them again
 * when reverted. Down removes them in the reverse order of Up, so each step mirrors the other.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddEventTemplateProperties : DbMigration
    {
        public override void Up()
        {
            // Non-nullable with no explicit default, so the database must supply a value for
            // template rows that already exist.
            AddColumn("StaffAllocation.EventTemplates", "ShowInView", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.EventTemplates", "Dispatchable", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.EventTemplates", "RunMessagingEscalation", c => c.Boolean(nullable: false));
            AddColumn("StaffAllocation.EventTemplates", "ExternalClear", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.EventTemplates", "ExternalClear");
            DropColumn("StaffAllocation.EventTemplates", "RunMessagingEscalation");
            DropColumn("StaffAllocation.EventTemplates", "Dispatchable");
            DropColumn("StaffAllocation.EventTemplates", "ShowInView");
        }
    }
}
