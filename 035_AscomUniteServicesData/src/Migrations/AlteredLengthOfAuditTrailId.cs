/*
 * Widens Platform.AuditTrails.AuditId from 40 to 256 characters; Down narrows it back to 40, so
 * stored ids longer than 40 characters would no longer fit.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AlteredLengthOfAuditTrailId : DbMigration
    {
        public override void Up()
        {
            AlterColumn("Platform.AuditTrails", "AuditId", c => c.String(maxLength: 256));
        }
        
        public override void Down()
        {
            AlterColumn("Platform.AuditTrails", "AuditId", c => c.String(maxLength: 40));
        }
    }
}
