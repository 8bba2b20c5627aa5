/*
 * Adds a required Mandatory flag to assignment roles, and Down drops it again.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class MandatoryRoles : DbMigration
    {
        public override void Up()
        {
            // The false default fills this non-nullable column for rows that already exist.
            AddColumn("StaffAllocation.AssignmentRoles", "Mandatory", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.AssignmentRoles", "Mandatory");
        }
    }
}
