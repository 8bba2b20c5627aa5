/*
 * Up adds an optional text UniteId column to StaffAllocation.Events, and Down drops it, discarding
 * any values stored there.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddUniteIdToEvents : DbMigration
    {
        public override void Up()
        {
            AddColumn("StaffAllocation.Events", "UniteId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.Events", "UniteId");
        }
    }
}
