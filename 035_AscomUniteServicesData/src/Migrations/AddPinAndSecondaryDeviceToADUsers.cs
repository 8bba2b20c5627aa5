/*
 * Extends Platform.SyncActiveDirectoryUsers with a PIN, a secondary number address and an optional
 * link to Platform.DeviceTypeWithCategories, and Down undoes each step in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPinAndSecondaryDeviceToADUsers : DbMigration
    {
        public override void Up()
        {
            AddColumn("Platform.SyncActiveDirectoryUsers", "Pin", c => c.String(maxLength: 50));
            AddColumn("Platform.SyncActiveDirectoryUsers", "SecondaryNumberAddress", c => c.String());
            // The key column is a nullable int, so existing rows stay valid with no secondary
            // device and the foreign key below is optional.
            AddColumn("Platform.SyncActiveDirectoryUsers", "SecondaryDeviceTypeWithCategory_Id", c => c.Int());
            // The key column is indexed before the constraint is added, and Down removes them in
            // the opposite order.
            CreateIndex("Platform.SyncActiveDirectoryUsers", "SecondaryDeviceTypeWithCategory_Id");
            AddForeignKey("Platform.SyncActiveDirectoryUsers", "SecondaryDeviceTypeWithCategory_Id", "Platform.DeviceTypeWithCategories", "Id");
        }
        
        public override void Down()
        {
            // The constraint goes first because the column cannot be dropped while a foreign key
            // still refers to it.
            DropForeignKey("Platform.SyncActiveDirectoryUsers", "SecondaryDeviceTypeWithCategory_Id", "Platform.DeviceTypeWithCategories");
            DropIndex("Platform.SyncActiveDirectoryUsers", new[] { "SecondaryDeviceTypeWithCategory_Id" });
            DropColumn("Platform.SyncActiveDirectoryUsers", "SecondaryDeviceTypeWithCategory_Id");
            DropColumn("Platform.SyncActiveDirectoryUsers", "SecondaryNumberAddress");
            DropColumn("Platform.SyncActiveDirectoryUsers", "Pin");
        }
    }
}
