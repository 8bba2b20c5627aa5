/*
 * Adds two nullable string columns, SipId and SipPassword, to Platform.SyncUsers, and Down drops
 * them again along with their values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSipIdAndSipPasswordToSyncUser : DbMigration
    {
        public override void Up()
        {
            // Since no maxLength is given, Entity Framework maps the column to nvarchar(max) on
            // SQL Server.
            AddColumn("Platform.SyncUsers", "SipId", c => c.String());
            AddColumn("Platform.SyncUsers", "SipPassword", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("Platform.SyncUsers", "SipPassword");
            DropColumn("Platform.SyncUsers", "SipId");
        }
    }
}
