/*
 * Adds an Operation column of at most one character to Platform.AuditTrails; Down drops it,
 * discarding every stored operation value.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedOperationColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.AuditTrails", "Operation", c => c.String(maxLength: 1));
        }
        
        public override void Down()
        {
            DropColumn("Platform.AuditTrails", "Operation");
        }
    }
}
