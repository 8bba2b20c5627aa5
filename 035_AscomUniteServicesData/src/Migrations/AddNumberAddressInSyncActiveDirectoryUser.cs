/*
 * Entity Framework migration that adds a NumberAddress string column to
 * Platform.SyncActiveDirectoryUsers, and whose Down step reverses it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddNumberAddressInSyncActiveDirectoryUser : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.SyncActiveDirectoryUsers", "NumberAddress", c => c.String());
        }
        
        public override void Down()
        {
            // Rolling back drops the column, so any values stored in it are lost.
            DropColumn("Platform.SyncActiveDirectoryUsers", "NumberAddress");
        }
    }
}
