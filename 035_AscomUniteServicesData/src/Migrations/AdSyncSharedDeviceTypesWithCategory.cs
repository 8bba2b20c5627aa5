/*
 * Adds the schema that lets Active Directory groups and synchronised Active Directory users each
 * be linked to many device types with category, plus a Boolean column on ActiveDirectories. Up
 * builds two join tables and then adds the column. Each join table is keyed on its pair of ids and
 * cascades from both parent tables. Down undoes the same steps in reverse. Entity Framework runs
 * Up when the database is migrated forward past this migration and Down when it is rolled back
 * below it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AdSyncSharedDeviceTypesWithCategory : DbMigration
    {
        public override void Up()
        {
            // Join table for groups and device types. The composite key lets a pair such as group
            // 5 with device type 12 be stored only once. Cascade delete removes that row when
            // either the group row or the device type row is deleted.
            CreateTable(
                "Platform.ActiveDirectoryGroupDeviceTypeWithCategories",
                c => new
                    {
                        ActiveDirectoryGroup_Id = c.Int(nullable: false),
                        DeviceTypeWithCategory_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ActiveDirectoryGroup_Id, t.DeviceTypeWithCategory_Id })
                .ForeignKey("Platform.ActiveDirectoryGroups", t => t.ActiveDirectoryGroup_Id, cascadeDelete: true)
                .ForeignKey("Platform.DeviceTypeWithCategories", t => t.DeviceTypeWithCategory_Id, cascadeDelete: true)
                .Index(t => t.ActiveDirectoryGroup_Id)
                .Index(t => t.DeviceTypeWithCategory_Id);
            
            // Same shape as the group table, but it links synchronised users, and a user's link is
            // removed when either side is deleted.
            CreateTable(
                "Platform.SyncActiveDirectoryUserDeviceTypeWithCategories",
                c => new
                    {
                        SyncActiveDirectoryUser_Id = c.Int(nullable: false),
                        DeviceTypeWithCategory_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SyncActiveDirectoryUser_Id, t.DeviceTypeWithCategory_Id })
                .ForeignKey("Platform.SyncActiveDirectoryUsers", t => t.SyncActiveDirectoryUser_Id, cascadeDelete: true)
                .ForeignKey("Platform.DeviceTypeWithCategories", t => t.DeviceTypeWithCategory_Id, cascadeDelete: true)
                .Index(t => t.SyncActiveDirectoryUser_Id)
                .Index(t => t.DeviceTypeWithCategory_Id);
            
            AddColumn("Platform.ActiveDirectories", "EnableSharedDeviceTypesWithCategorySetting", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Reverses Up: the join tables' foreign keys and indexes are removed first, then the
            // column, and the two tables last, leaving the schema as it was before this migration.
            DropForeignKey("Platform.SyncActiveDirectoryUserDeviceTypeWithCategories", "DeviceTypeWithCategory_Id", "Platform.DeviceTypeWithCategories");
            DropForeignKey("Platform.SyncActiveDirectoryUserDeviceTypeWithCategories", "SyncActiveDirectoryUser_Id", "Platform.SyncActiveDirectoryUsers");
            DropForeignKey("Platform.ActiveDirectoryGroupDeviceTypeWithCategories", "DeviceTypeWithCategory_Id", "Platform.DeviceTypeWithCategories");
            DropForeignKey("Platform.ActiveDirectoryGroupDeviceTypeWithCategories", "ActiveDirectoryGroup_Id", "Platform.ActiveDirectoryGroups");
            DropIndex("Platform.SyncActiveDirectoryUserDeviceTypeWithCategories", new[] { "DeviceTypeWithCategory_Id" });
            DropIndex("Platform.SyncActiveDirectoryUserDeviceTypeWithCategories", new[] { "SyncActiveDirectoryUser_Id" });
            DropIndex("Platform.ActiveDirectoryGroupDeviceTypeWithCategories", new[] { "DeviceTypeWithCategory_Id" });
            DropIndex("Platform.ActiveDirectoryGroupDeviceTypeWithCategories", new[] { "ActiveDirectoryGroup_Id" });
            DropColumn("Platform.ActiveDirectories", "EnableSharedDeviceTypesWithCategorySetting");
            DropTable("Platform.SyncActiveDirectoryUserDeviceTypeWithCategories");
            DropTable("Platform.ActiveDirectoryGroupDeviceTypeWithCategories");
        }
    }
}
