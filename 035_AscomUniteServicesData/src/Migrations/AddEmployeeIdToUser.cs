/*
 * Adds a nullable EmployeeId text column to Platform.Users, so existing user rows simply get NULL;
 * Down drops it and discards stored values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddEmployeeIdToUser : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.Users", "EmployeeId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.Users", "EmployeeId");
        }
    }
}
