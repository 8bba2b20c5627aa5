/*
 * Creates two link tables that join messaging groups to Active Directory groups and to synced
 * Active Directory users, and adds an EnableSettingsGroups flag to ActiveDirectories. Each link
 * table has a composite key over its two ids and cascades deletes from both sides. Down undoes
 * this in dependency order: it drops constraints and indexes first, then the column, then the
 * tables.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddSettingsGroupsToAdSync : DbMigration
    {
        public override void Up()
        {
            // The composite key allows each group and messaging group pair only once, so inserting
            // a duplicate pair fails. Deleting either the Active Directory group or the messaging
            // group removes its link rows. Each column also gets its own index, which serves
            // lookups from either side.
            CreateTable(
                "Platform.ActiveDirectoryGroupSettingsGroups",
                c => new
                    {
                        ActiveDirectoryGroup_Id = c.Int(nullable: false),
                        MessagingGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ActiveDirectoryGroup_Id, t.MessagingGroup_Id })
                .ForeignKey("Platform.ActiveDirectoryGroups", t => t.ActiveDirectoryGroup_Id, cascadeDelete: true)
                .ForeignKey("Platform.MessagingGroups", t => t.MessagingGroup_Id, cascadeDelete: true)
                .Index(t => t.ActiveDirectoryGroup_Id)
                .Index(t => t.MessagingGroup_Id);
            
            // Same shape as the table above, but it links synced users instead of groups; a user
            // and messaging group pair can appear only once.
            CreateTable(
                "Platform.SyncActiveDirectoryUserSettingsGroups",
                c => new
                    {
                        SyncActiveDirectoryUser_Id = c.Int(nullable: false),
                        MessagingGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SyncActiveDirectoryUser_Id, t.MessagingGroup_Id })
                .ForeignKey("Platform.SyncActiveDirectoryUsers", t => t.SyncActiveDirectoryUser_Id, cascadeDelete: true)
                .ForeignKey("Platform.MessagingGroups", t => t.MessagingGroup_Id, cascadeDelete: true)
                .Index(t => t.SyncActiveDirectoryUser_Id)
                .Index(t => t.MessagingGroup_Id);
            
            // The default of false fills this column in for existing ActiveDirectories rows, so
            // the feature starts switched off.
            AddColumn("Platform.ActiveDirectories", "EnableSettingsGroups", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            // The foreign keys go first, since each table must lose its constraints before its
            // indexes and the table itself are dropped.
            DropForeignKey("Platform.SyncActiveDirectoryUserSettingsGroups", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropForeignKey("Platform.SyncActiveDirectoryUserSettingsGroups", "SyncActiveDirectoryUser_Id", "Platform.SyncActiveDirectoryUsers");
            DropForeignKey("Platform.ActiveDirectoryGroupSettingsGroups", "MessagingGroup_Id", "Platform.MessagingGroups");
            DropForeignKey("Platform.ActiveDirectoryGroupSettingsGroups", "ActiveDirectoryGroup_Id", "Platform.ActiveDirectoryGroups");
            DropIndex("Platform.SyncActiveDirectoryUserSettingsGroups", new[] { "MessagingGroup_Id" });
            DropIndex("Platform.SyncActiveDirectoryUserSettingsGroups", new[] { "SyncActiveDirectoryUser_Id" });
            DropIndex("Platform.ActiveDirectoryGroupSettingsGroups", new[] { "MessagingGroup_Id" });
            DropIndex("Platform.ActiveDirectoryGroupSettingsGroups", new[] { "ActiveDirectoryGroup_Id" });
            // The column is independent of the link tables, so its place in this sequence does not
            // matter.
            DropColumn("Platform.ActiveDirectories", "EnableSettingsGroups");
            // The tables are dropped last, after their constraints and indexes are gone; any link
            // rows they hold are lost.
            DropTable("Platform.SyncActiveDirectoryUserSettingsGroups");
            DropTable("Platform.ActiveDirectoryGroupSettingsGroups");
        }
    }
}
