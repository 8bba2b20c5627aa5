/*
 * Links platform users to many device types with category through a new join table. Up also adds
 * two text columns: ShareCapabilities on device types and SharedServices on sync users. Down
 * removes the join table's keys and indexes, then both columns, then the table, reversing Up.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class MoreSharedDeviceWithDeviceExtension : DbMigration
    {
        public override void Up()
        {
            // Each user and device type pair is stored only once, as the composite key requires;
            // deleting user 7 removes all of its rows, such as (7, 3).
            CreateTable(
                "Platform.UserDeviceTypeWithCategories",
                c => new
                    {
                        User_Id = c.Int(nullable: false),
                        DeviceTypeWithCategory_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.User_Id, t.DeviceTypeWithCategory_Id })
                .ForeignKey("Platform.Users", t => t.User_Id, cascadeDelete: true)
                .ForeignKey("Platform.DeviceTypeWithCategories", t => t.DeviceTypeWithCategory_Id, cascadeDelete: true)
                .Index(t => t.User_Id)
                .Index(t => t.DeviceTypeWithCategory_Id);
            
            // Both columns are nullable strings, so existing rows hold null until a value is
            // written.
            AddColumn("Platform.DeviceTypes", "ShareCapabilities", c => c.String());
            AddColumn("Platform.SyncUsers", "SharedServices", c => c.String());
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.UserDeviceTypeWithCategories", "DeviceTypeWithCategory_Id", "Platform.DeviceTypeWithCategories");
            DropForeignKey("Platform.UserDeviceTypeWithCategories", "User_Id", "Platform.Users");
            DropIndex("Platform.UserDeviceTypeWithCategories", new[] { "DeviceTypeWithCategory_Id" });
            DropIndex("Platform.UserDeviceTypeWithCategories", new[] { "User_Id" });
            DropColumn("Platform.SyncUsers", "SharedServices");
            DropColumn("Platform.DeviceTypes", "ShareCapabilities");
            DropTable("Platform.UserDeviceTypeWithCategories");
        }
    }
}
