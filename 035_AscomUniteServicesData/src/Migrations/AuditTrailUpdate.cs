/*
 * Reshapes Platform.AuditTrails: Up adds a 256-character Username plus RelatedEntity and RelatedId
 * columns, caps AuditEntity at 100 and AuditId at 40 characters, then drops User. Down undoes each
 * step in reverse order, restoring unbounded User, AuditId and AuditEntity.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AuditTrailUpdate : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.AuditTrails", "Username", c => c.String(maxLength: 256));
            AddColumn("Platform.AuditTrails", "RelatedEntity", c => c.String(maxLength: 100));
            AddColumn("Platform.AuditTrails", "RelatedId", c => c.String(maxLength: 40));
            AlterColumn("Platform.AuditTrails", "AuditEntity", c => c.String(maxLength: 100));
            AlterColumn("Platform.AuditTrails", "AuditId", c => c.String(maxLength: 40));
            // Nothing copies User into Username first, so existing rows lose their stored user
            // values.
            DropColumn("Platform.AuditTrails", "User");
        }
        
        public override void Down()
        {
            AddColumn("Platform.AuditTrails", "User", c => c.String());
            AlterColumn("Platform.AuditTrails", "AuditId", c => c.String());
            AlterColumn("Platform.AuditTrails", "AuditEntity", c => c.String());
            DropColumn("Platform.AuditTrails", "RelatedId");
            DropColumn("Platform.AuditTrails", "RelatedEntity");
            DropColumn("Platform.AuditTrails", "Username");
        }
    }
}
