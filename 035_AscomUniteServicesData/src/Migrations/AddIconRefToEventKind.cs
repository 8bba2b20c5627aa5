/*
 * Adds a required Guid column, IconRef, to the EventKinds table in the StaffAllocation schema;
 * Down removes it again and discards its values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddIconRefToEventKind : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.EventKinds", "IconRef", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.EventKinds", "IconRef");
        }
    }
}
