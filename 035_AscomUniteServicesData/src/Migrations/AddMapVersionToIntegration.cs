/*
 * Adds a required Guid column MapVersion to StaffAllocation.Integrations. Down drops the column
 * along with its values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddMapVersionToIntegration : DbMigration
    {
        public override void Up()
        {
            // Because nullable is false, every existing row must receive a value when the column
            // is added.
            AddColumn("StaffAllocation.Integrations", "MapVersion", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("StaffAllocation.Integrations", "MapVersion");
        }
    }
}
